/*
 * Carries a single integer version code and no other data.
 */
using NumerologyExplorer.Classes;

namespace NumerologyExplorer.Models
{
    public class VersionModel
    {
        public int VersionCode { get; set; }
    }
}

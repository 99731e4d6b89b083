/*
 * A class with no members; its instances carry no data.
 */
namespace NumerologyExplorer.Models
{
    public class ThumbModel
    {
    }
}

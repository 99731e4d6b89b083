/*
 * Wraps a Data object; FacebookProfile uses it as its Picture property.
 */
namespace NumerologyExplorer.Classes
{
    public class Picture
    {
        public Data Data { get; set; }
    }
}

/*
 * An empty class with no members or behavior.
 */
namespace NumerologyExplorer.Classes
{
    public class Data
    {
    }
}

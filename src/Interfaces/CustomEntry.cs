/*
 * An Entry subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Interfaces
{
    public class CustomEntry : Entry
    {
    }
}

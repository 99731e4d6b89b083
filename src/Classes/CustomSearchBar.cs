/*
 * Subclasses SearchBar without adding members, so it behaves exactly like SearchBar.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Classes
{
    public class CustomSearchBar : SearchBar
    {

    }
}

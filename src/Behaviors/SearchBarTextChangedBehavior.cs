/*
 * Forwards every text change of an attached SearchBar to its SelectUserViewModel binding context:
 * it stores the trimmed text in TextSearchBox, then runs SearchCommand with that text. The handler
 * is added on attach and removed on detach.
 */
using System;
using NumerologyExplorer.ViewModel.Pages_ViewModel;
using Xamarin.Forms;

namespace NumerologyExplorer.Behaviors
{
    public class SearchBarTextChangedBehavior : Behavior<SearchBar>
    {
        protected override void OnAttachedTo(SearchBar searchBar)
        {
            searchBar.TextChanged += SearchBar_TextChanged;
            base.OnAttachedTo(searchBar);
        }

        protected override void OnDetachingFrom(SearchBar searchBar)
        {
            searchBar.TextChanged -= SearchBar_TextChanged;
            base.OnDetachingFrom(searchBar);
        }

        void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any other binding context type, or null text, throws here; the exception is only
            // written to debug output, so typing never crashes the page.
            try
            {
                var viewModel = (SelectUserViewModel)((SearchBar)sender).BindingContext;
                viewModel.TextSearchBox = ((SearchBar)sender).Text.Trim();
                viewModel.SearchCommand.Execute(((SearchBar)sender).Text.Trim());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
    }
}

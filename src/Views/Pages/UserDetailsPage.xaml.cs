/*
 * Code-behind for a Xamarin.Forms page that loads its XAML and binds it to a view model, either
 * default or built from given numerology data.
 */
using NumerologyExplorer.ViewModel.Pages_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NumerologyExplorer.Models.NumerologyModel;
namespace NumerologyExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDetailsPage : ContentPage
    {
        public UserDetailsPage()
        {
            InitializeComponent();
            this.BindingContext = new UserDetailsPageViewModel();
        }

        public UserDetailsPage(NumerologyData userData) : this()
        {
            // The chained parameterless constructor has already set a default view model, so this
            // assignment replaces it with one built from userData.
            this.BindingContext = new UserDetailsPageViewModel(userData);
        }
    }
}

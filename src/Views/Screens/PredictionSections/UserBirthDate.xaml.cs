/*
 * The birth-date section of the predictions screen. Its binding context is a
 * UserBirthDateViewModel that is given this view's Navigation.
 */
using NumerologyExplorer.ViewModel.UserPredictionViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserBirthDate : ContentView
    {
        public UserBirthDate()
        {
            InitializeComponent();
            BindingContext = new UserBirthDateViewModel(Navigation);
        }
    }
}

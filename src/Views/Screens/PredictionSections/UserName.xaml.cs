/*
 * The name section of the predictions screen. Its binding context is a UserNameViewModel that is
 * given this view's Navigation.
 */
using NumerologyExplorer.ViewModel.UserPredictionViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserName : ContentView
    {
        public UserName()
        {
            InitializeComponent();
            BindingContext = new UserNameViewModel(Navigation);
        }
    }
}

/*
 * The section of the predictions screen that shows predictions. Its binding context is a
 * UserPredictionViewModel that is given this view's Navigation.
 */
using NumerologyExplorer.ViewModel.UserPredictionViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPredictions : ContentView
    {
        public UserPredictions()
        {
            InitializeComponent();
            BindingContext = new UserPredictionViewModel(Navigation);
        }
    }
}

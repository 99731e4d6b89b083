using NumerologyExplorer.ViewModel.Pages_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Pages
{
    /// <summary>
    /// Sign in / sign up page with the obralin.com account; the view model switches between the two forms.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            this.BindingContext = new LoginViewModel();
        }
    }
}

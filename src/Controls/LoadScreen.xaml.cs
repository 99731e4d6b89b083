using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Controls
{
    /// <summary>
    /// Busy popup shown while the app waits for obralin.com; Globals.ClosePopup() takes it away.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreen : PopupPage
    {
        public LoadScreen()
        {
            InitializeComponent();
        }
    }
}

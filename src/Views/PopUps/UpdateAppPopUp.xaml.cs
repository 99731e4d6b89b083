/*
 * A popup that tells the user an update exists: its labels are set on the main thread, "Later"
 * just closes it, and "Update Now" closes it and then opens the app's store listing.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPopUp : PopupPage
    {
        public UpdateAppPopUp()
        {
            InitializeComponent();

            // This call is not awaited, and it queues the label texts to the main thread after the
            // XAML controls exist.
            LoadInterface();
        }

        public async Task LoadInterface() 
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                lblHeading.Text = "Update Available";
                lblSubheading.Text = "There's a new version avaialble.";
                btnUpdate.Text = "Update Now";
                btnLater.Text = "Later";
            });
        }

        private async void btnLater_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void btnUpdate_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            // The store listing is found by this app's own package name from AppInfo.
            await Launcher.OpenAsync(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
        }
    }
}

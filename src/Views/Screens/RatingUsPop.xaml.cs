/*
 * Asks the user to rate the app: one button opens the app's Play Store page, another saves a
 * "LATER" property as false and closes the popup, and the back button closes the popup.
 */
using Android.App;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RatingUsPop : PopupPage
	{
        public int CompleteBW { get; private set; }

        public RatingUsPop ()
		{
			InitializeComponent ();
            
        }
        public void Button_Clicked(Object sender,EventArgs e)
        {
            // The link uses the running app's package name, so it opens that app's store listing.
            Device.OpenUri(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
        }
        void RateLater_Clicked(Object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.Properties["LATER"] = false;
            Xamarin.Forms.Application.Current.SavePropertiesAsync();
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            
        }
        protected override bool OnBackButtonPressed()
        {
            // Pops only when a popup is on the stack.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count != 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            }
            
            // Returning true marks the back press as handled, so default back navigation does not
            // run.
            return true;
        }
    }
}

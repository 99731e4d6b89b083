/*
 * Popup where the user writes feedback. Sending blank text shows the lblFeedback warning and keeps
 * the popup open. Otherwise the popup closes and the phone's mail app opens with a mailto link to
 * FeedbackAddress; the subject carries the app version and the body carries the trimmed text.
 * Validate shows or hides the warning as the user types.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.PopUps
{
    /// <summary>
    /// Lets the user write feedback and sends it through the phone's mail app.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackPopUp : PopupPage
    {
        public const string FeedbackAddress = "feedback@obralin.example";

        public SendFeedbackPopUp()
        {
            InitializeComponent();
        }

        private async void ButtonClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void ButtonSend_Clicked(object sender, EventArgs e)
        {
            string feedback = txtFeedback.Text;
            if (string.IsNullOrWhiteSpace(feedback))
            {
                lblFeedback.IsVisible = true;
                return;
            }
            string subject = "Numerology Explorer " + AppInfo.VersionString + " feedback";
            // The popup is closed before the mail app is launched, so it is already gone when the
            // user comes back from the mail app.
            await PopupNavigation.Instance.PopAsync();
            // Subject and body are percent-encoded so spaces, "&", "?" and line breaks cannot
            // split the query. For example, "a&b" is sent as "a%26b".
            await Launcher.OpenAsync(new Uri("mailto:" + FeedbackAddress + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(feedback.Trim())));
        }

        private void Validate(object sender, TextChangedEventArgs e)
        {
            // The warning tracks every text change, so it disappears as soon as any non-blank
            // character is typed.
            lblFeedback.IsVisible = string.IsNullOrWhiteSpace(e.NewTextValue);
        }
    }
}

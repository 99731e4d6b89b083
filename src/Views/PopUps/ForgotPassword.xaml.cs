/*
 * Collects an email address and asks the API to send a password recovery link, first checking
 * connectivity and the address format. The recover button validates through IsValidEmail, which
 * also fills the error label. It then pops this form and pushes a LoadScreen while
 * AstroAPI.IsUserExist and AstroAPI.ForgotPassword run. Each outcome calls Globals.ClosePopup and
 * then shows an AlertPopUp. Validate gives the same label feedback as the user types.
 */
using NumerologyExplorer.Api;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Controls;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ForgotPassword()
        {
            InitializeComponent();
        }

        private async void ButtonClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void ButtonRecoverPassoword_Clicked(object sender, EventArgs e)
        {
            try
            {
                var current = Connectivity.NetworkAccess;
                var profiles = Connectivity.ConnectionProfiles;
                // Continues when NetworkAccess reports Internet or any connection profile is WiFi;
                // otherwise it shows an alert and leaves this form open.
                if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
                {
                    string emailId = txtEmail.Text;
                    // Empty or malformed input returns here with the form still open and lblEmail
                    // showing the reason; no request is made.
                    if (!IsValidEmail(emailId))
                        return;
                    // From here on the form is gone, so every result, success or failure, reaches
                    // the user only through an AlertPopUp.
                    await PopupNavigation.Instance.PopAsync();
                    await PopupNavigation.Instance.PushAsync(new LoadScreen());
                    // Both API calls get the trimmed address, while the format check above used
                    // the text as typed.
                    if (await AstroAPI.IsUserExist(emailId.Trim()))
                    {
                        if (await AstroAPI.ForgotPassword(emailId.Trim()))
                        {
                            // Called before each alert on this path, with the LoadScreen pushed
                            // above.
                            Globals.ClosePopup();
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Success", "We processed your password recovery request!" + Environment.NewLine + Environment.NewLine +
                                "A password recovery link has been sent to your email id. Please check your email in a few minutes" + Environment.NewLine + Environment.NewLine + "If you don't find the email in your inbox, please look in the Updates, Promotions & the Spam folders too."));
                        }
                        else
                        {
                            Globals.ClosePopup();
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Sorry! We couldn't send you a password retrieval link"));
                        }

                    }
                    else
                    {
                        Globals.ClosePopup();
                        await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Sorry! We couldn't send you a password retrieval link" + Environment.NewLine + "We ran into an error trying to send you the link. The error we encountered is below" + Environment.NewLine + Environment.NewLine + "* This email id does not exist. Please sign up."));
                    }

                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the API calls, ends here and its message
                // is shown. Globals.ClosePopup is called however far the method got.
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", ex.Message));
            }
        }

        /// <summary>
        /// True only for a non-empty address that passes Globals.IsValidEmail. On failure it makes
        /// lblEmail visible with the matching message; on success it leaves the label as it was.
        /// </summary>
        private bool IsValidEmail(string emailId)
        {
            if (string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = "Please enter your email address";
                return false;
            }
            else if (!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = "Email address is not valid";
                lblEmail.IsVisible = true;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// TextChanged handler that acts only on an Entry whose ClassId is "Email". Clearing the
        /// text shows the "please enter" message, and any other text shows the invalid-address
        /// message unless it passes Globals.IsValidEmail.
        /// </summary>
        private void Validate(object sender, TextChangedEventArgs e)
        {
            if (((Entry)sender).ClassId == "Email")
            {

                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    lblEmail.IsVisible = false;
                    if (!Globals.IsValidEmail(e.NewTextValue))
                    {
                        lblEmail.Text = "Email address is not valid";
                        lblEmail.IsVisible = true;
                    }
                    else
                    {
                        lblEmail.IsVisible = false;
                    }
                }
                else
                {
                    lblEmail.IsVisible = true;
                    lblEmail.Text = "Please enter your email address";
                }
            }
        }
    }
}

/*
 * Email-and-password sign-in view for the app. A button click checks connectivity, validates the
 * fields, then runs a two-stage sign-in: SignInStep1 asks AstroAPI whether the credentials are
 * valid, and SignInStep2 fetches the user, requires a verified email, and fills
 * Globals.LoginModel. A loading popup is pushed at the start of step 1 and closed with
 * Globals.ClosePopup on every outcome, either before an alert or by the click handler before it
 * opens SideBar. Validate hides or shows the inline error labels as the user types, and
 * IsValidEmail sets their text on submit.
 */
using NumerologyExplorer.Api;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Controls;
using NumerologyExplorer.Models;
using static NumerologyExplorer.Models.AstroAPIModel;
using NumerologyExplorer.Models.UserLoginInfoModel;
using NumerologyExplorer.Views.Forms;
using NumerologyExplorer.Views.PopUps;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignIn : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignIn"/> class.
        /// </summary>
        public SignIn()
        {
            InitializeComponent();
            // LoadInterface is called without awaiting, so the label texts are set by a queued
            // main-thread action after the constructor returns.
            LoadInterface();

        }

        /// <summary>
        /// This method is to update the UI
        /// </summary>
        public async Task LoadInterface()
        {
            // All label and placeholder writes are marshalled onto the UI thread, so calling this
            // from a background context does not touch controls off-thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                signInHeadingLbl.Text = "Please Sign in";
                EmailId.Text = "Email ID";
                txtEmail.Placeholder = "Email ID";
                Pass.Text = "Password";
                txtPassword.Placeholder = "Password";
                Forget.Text = "Forgot Password";
                EmailLogIn.Text = "Sign In";
                lblEmail.Text = "Please enter your email address";
                lblPassword.Text = "Please enter a password";
            });

        }
        #region Event Handlers

        /// <summary>
        /// Event to SignIn to app using Email-Id and Password.
        /// </summary>
        /// <param name="sender">object contains information about the control that raised the event</param>
        /// <param name="e">EventArgs contains event data</param>
        private async void ButtonEmail_Clicked(object sender, EventArgs e)
        {
            // Sign-in is attempted when there is internet access or any Wi-Fi profile is listed,
            // so a Wi-Fi connection without internet still proceeds and fails later inside the API
            // calls.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                UserLoginInfo userLoginInfo = new UserLoginInfo();
                string email = txtEmail.Text;
                string password = txtPassword.Text;

                // Validation for Email
                if (!IsValidEmail(email))
                    return;
                // Validation for Password
                if (string.IsNullOrEmpty(password))
                {
                    lblPassword.Text = "Please enter a password";
                    lblPassword.IsVisible = true;
                    return;
                }

                userLoginInfo.EmailId = email.Trim();
                // The trimmed password goes through Encryption.Encrypt with a fixed second
                // argument, and only that result is sent to the API, never the raw text.
                userLoginInfo.Password = Encryption.Encrypt(password.Trim(), "Sorry, can't share the password");
                userLoginInfo.Platform = AuthPlatform.Email;
                if (await this.SignInStep1(userLoginInfo))
                {
                    // On success step 2 leaves the loading popup open, so it is closed here before
                    // the SideBar page is pushed modally.
                    Globals.ClosePopup();
                    await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
            }

        }

        private async void ForgotPassword(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new ForgotPassword(), true);
        }

        /// <summary>
        /// Attempts to sign in on clicking ButtonEmail_Clicked event.
        /// </summary>
        private async Task<bool> SignInStep1(UserLoginInfo userLoginInfo)
        {
            try
            {
                bool isUserExist = false;
                bool isPasswordValid = false;

                // The loading popup pushed here must be closed on every failure path below before
                // an alert is shown; each branch calls Globals.ClosePopup first.
                await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                // If email is incorrect, then display a message that the email account is not linked to any correct account.
                isPasswordValid = false;
                // Email sign-in uses a single API call whose Error flag means the user is unknown
                // and whose Data is the password result; other platforms only check that the user
                // exists, and isPasswordValid stays false.
                if (userLoginInfo.Platform == AuthPlatform.Email)
                {
                    CorrectPasswordModel correctPass = await AstroAPI.IsPasswordValid(userLoginInfo.EmailId, userLoginInfo.Password);
                    if (correctPass.Error)
                    {
                        isUserExist = false;
                        isPasswordValid = false;
                    }
                    else
                    {
                        isUserExist = true;
                        isPasswordValid = correctPass.Data;
                    }
                }
                else
                {
                    isUserExist = await AstroAPI.IsUserExist(userLoginInfo.EmailId.Trim());
                }

                if (isUserExist)
                {
                    // Email users need both an existing account and a valid password, while Gmail
                    // and Facebook users go to step 2 on existence alone. An existing Email user
                    // with a wrong password falls to the else branch.
                    if (isPasswordValid && userLoginInfo.Platform == AuthPlatform.Email)
                    {
                        if (await this.SignInStep2(userLoginInfo))
                        {
                            return true;
                        }
                    }
                    else if (userLoginInfo.Platform == AuthPlatform.Gmail || userLoginInfo.Platform == AuthPlatform.Facebook)
                    {
                        // If step 2 returns false, it has already closed the popup and shown its
                        // own alert, so control falls through to return false.
                        if (await SignInStep2(userLoginInfo))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        Globals.ClosePopup();
                        lblPassword.Text = "The password is not valid";
                        lblPassword.IsVisible = true;
                    }
                }
                else
                {
                    Globals.ClosePopup();
                    string msgStep1 = null;

                    // Switch between Email, Gmail, Facebook id.
                    if(userLoginInfo.Platform == AuthPlatform.Gmail || userLoginInfo.Platform == AuthPlatform.Facebook)
                    {
                        msgStep1 = "account";
                    }
                    else
                    {
                        msgStep1 = "id";
                    }
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", $"This {userLoginInfo.Platform} {msgStep1} is not associated with a Obralin account. " +
                        $"Please try using a different {userLoginInfo.Platform} {msgStep1}."), true);
                }
            }
            catch (Exception error)
            {
                // This also catches exceptions from SignInStep2, since it is awaited inside this
                // try. The exception message is shown as an error popup and false is returned.
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", error.Message), true);
            }

            return false;
        }

        /// <summary>
        /// Second step to verify the user credentials
        /// </summary>
        private async Task<bool> SignInStep2(UserLoginInfo userLoginInfo)
        {
            // The user record is fetched by the trimmed email. If Data is null, the property
            // access throws, and the catch in SignInStep1 handles it.
            UserLoginModel userLoginModel = await AstroAPI.GetUser(userLoginInfo.EmailId.Trim());
            string email = userLoginModel.Data.Email;
            bool verified = userLoginModel.Data.Verified;

            // Both a non-null email and the Verified flag are required. An unverified account ends
            // with the verification alert and no change to Globals.LoginModel.
            if (email != null && verified)
            {
                Globals.LoginModel = new LoginModel.Login();
                Globals.LoginModel.Name = userLoginModel.Data.Name;
                Globals.LoginModel.EmailId = userLoginModel.Data.Email;
                Globals.LoginModel.Active = true;

                // After Globals.LoginModel is filled, UpdateUserLoginInfo is chosen when
                // GetUserLoginInfo returns something and InsertUserLoginInfo otherwise.
                if (LoginModel.GetUserLoginInfo() != null)
                {
                    LoginModel.UpdateUserLoginInfo();
                }
                else
                {
                    LoginModel.InsertUserLoginInfo();
                }
                return true;
            }
            Globals.ClosePopup();
            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Your account is not verified, please check the verification mail."), true);
            return false;
        }

        /// <summary>
        /// To validate the user input
        /// </summary>
        /// <param name="sender">object contains information about the control issuing the event.</param>
        /// <param name="e">TextChangedEventArgs contains the information in the event data</param>
        private void Validate(object sender, TextChangedEventArgs e)
        {
            // The Entry's ClassId picks the field; any ClassId other than "Email" or "Password"
            // changes nothing.
            switch (((Entry)sender).ClassId)
            {
                case "Email":
                    // This only toggles visibility and never sets lblEmail.Text, so the label
                    // keeps its last text. For example, after a submit set "Email address is not
                    // valid", clearing the field shows that same text rather than the empty-field
                    // prompt.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        lblEmail.IsVisible = false;
                        if (!Globals.IsValidEmail(e.NewTextValue))
                            lblEmail.IsVisible = true;
                        else
                            lblEmail.IsVisible = false;
                    }
                    else
                        lblEmail.IsVisible = true;
                    break;
                case "Password":
                    // The password label is shown only while the field is empty; there is no other
                    // password rule here.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                        lblPassword.IsVisible = false;
                    else
                        lblPassword.IsVisible = true;
                    break;

            }
        }
        #endregion

        /// <summary>
        /// To check is the user email-Id is a valid one
        /// </summary>
        /// <param name="emailId">Email-Id</param>
        /// <returns>True if Email is valid</returns>
        private bool IsValidEmail(string emailId)
        {
            // This is the submit-time check, unlike Validate. It sets both the text and the
            // visibility of lblEmail, so the message matches the reason: empty input versus a
            // malformed address.
            if (string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = "Please enter your email address";
                return false;
            }
            // The format rule is delegated to Globals.IsValidEmail, the same check Validate uses
            // while typing, so the live label and the submit check agree on which addresses pass.
            if (!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = "Email address is not valid";
                lblEmail.IsVisible = true;
                return false;
            }
            return true;
        }
    }
}

/*
 * A sign-up screen that sets its own label texts, checks the name, email and password entries as
 * the user types and again on submit, and then registers the account remotely. A tap on the
 * continue button first checks connectivity. It then builds a login record with trimmed fields and
 * an encrypted password and passes it to step 1, which checks whether the email exists and creates
 * the user. Step 1 calls step 2, which fetches the user, requires a verified email and stores the
 * login locally. A loading popup opened in step 1 is closed through Globals.ClosePopup before any
 * alert is shown or the app moves on to the SideBar page.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Views.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using NumerologyExplorer.Api;
using NumerologyExplorer.Views.PopUps;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUp : ContentView
    {
       
        public SignUp()
        {
            InitializeComponent();
            // Called without awaiting; the texts are posted to the main thread rather than set
            // inline, so they may appear just after the constructor returns.
            LoadInterface();
        }
        public async Task LoadInterface()
        {
            // Posting through BeginInvokeOnMainThread keeps these control updates on the UI
            // thread, whichever thread runs this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                signUpHeadingLbl.Text = "Sign Up";
                Name.Text = "Name";
                EmailId.Text = "Email ID";
                Pass.Text = "Password";
                txtName.Placeholder = "Name";
                txtEmail.Placeholder = "Email ID";
                txtPassword.Placeholder = "Password";
                ButtonContinue.Text = "Sign Up";
                lblName.Text = "Please enter your name";
                lblEmail.Text = "Please enter your email address";
                lblPassword.Text = "Please enter a password";
            });
        }
        private async void ButtonContinue_Clicked(object sender, EventArgs e)
        {
            var current = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;

            // Passes when internet access is reported or when WiFi is among the active profiles,
            // so a WiFi link without confirmed internet still proceeds.
            if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                var userLoginInfo = new Models.UserLoginInfoModel.UserLoginInfo();
                var name = txtName.Text;
                var emailId = txtEmail.Text;
                var password = txtPassword.Text;
                // Checks run in order name, email, password and stop at the first failure, so only
                // that field's hint is revealed on this tap.
                if (string.IsNullOrEmpty(name))
                {
                    lblName.IsVisible = true;
                    return;
                }
                // IsValidEmail shows its own hint and chooses its text, so nothing more is needed
                // here.
                if(!IsValidEmail(emailId))
                {
                    return;
                }
                if(string.IsNullOrEmpty(password))
                {
                    lblPassword.IsVisible = true;
                    return;
                }
                userLoginInfo.Name = name.Trim();
                userLoginInfo.EmailId =  emailId.Trim();
                // The password is trimmed before encryption, so leading or trailing spaces are
                // never part of the stored credential.
                userLoginInfo.Password = password.Trim().Encrypt("Sorry, can't share the password");
                userLoginInfo.Platform = Models.UserLoginInfoModel.AuthPlatform.Email;
                var isCreated = await SignUpStep1(userLoginInfo);
                // True only when step 2 found a verified account and saved the login; the loading
                // popup is still open at this point and is closed before the modal push.
                if (isCreated)
                {
                    Globals.ClosePopup();
                    await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
            }
        }
        private async Task<bool> SignUpStep1(Models.UserLoginInfoModel.UserLoginInfo userLoginInfo)
        {
            try
            {
                // The loader opened here is closed on every failure path below: here directly, in
                // step 2's unverified branch, or in the catch.
                await PopupNavigation.Instance.PushAsync(new Controls.LoadScreen(), true);
                // An existing account with this email ends the sign-up with an alert and false,
                // before any creation call is made.
                var result = await AstroAPI.IsUserExist(userLoginInfo.EmailId.Trim());

                //user already exist
                if (result == true)
                {
                    Globals.ClosePopup();
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Someone's already using that email."), true);
                    return false; ;
                }

                //create the new user
                var isCreated = await AstroAPI.CreateUser(userLoginInfo);
                // If creation succeeds but step 2 returns false, control falls through to return
                // false; step 2 has already closed the loader and shown the verification notice.
                if (isCreated)
                {
                    var isValide = await SignUpStep2(userLoginInfo);
                    if (isValide)
                    {
                        return true;
                    }
                }
                else
                {
                    Globals.ClosePopup();
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Sorry! We couldn't create your account."), true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either API call or from step 2 land here, and their message is
                // shown to the user as is.
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", ex.Message), true);
            }
            return false;
        }
        private async Task<bool> SignUpStep2(Models.UserLoginInfoModel.UserLoginInfo userLoginInfo)
        {
            // A newly created account that the server does not yet report as verified gets the
            // email-verification alert and false, so the user stays on this screen.
            var userResult = await AstroAPI.GetUser(userLoginInfo.EmailId.Trim());
            var email = userResult.Data.Email;
            var verified = userResult.Data.Verified;
            if (email != null && verified == true)
            {
                Globals.LoginModel = new Models.LoginModel.Login();
                Globals.LoginModel.Name = userResult.Data.Name;
                Globals.LoginModel.EmailId = userResult.Data.Email;
                Globals.LoginModel.Active = true;
                // Updates the locally stored login info if one is already present, otherwise
                // inserts it.
                if (Models.LoginModel.GetUserLoginInfo() != null)
                {
                    Models.LoginModel.UpdateUserLoginInfo();
                }
                else
                {
                    Models.LoginModel.InsertUserLoginInfo();
                };
                return true;
            }
            Globals.ClosePopup();
            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", $"Thank you for signing up with Obralin.com. We have sent you an email to validate your Email ID. The Email has the verification link which will activate your memberships.{Environment.NewLine}{Environment.NewLine}The email should reach you within 5 minutes. Just check your inbox and if it is not there also check your SPAM/JUNK mail folder as sometimes the mail gets deposited there instead of the inbox.{Environment.NewLine}{Environment.NewLine}Once you activate your account you can enjoy the benefits of membership."), true);
            return false;
        }
        /// <summary>
        /// The label's text is reset on each failure because one label carries both the
        /// missing-address and invalid-address messages.
        /// </summary>
        private bool IsValidEmail(string emailId)
        {
            if (string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = "Please enter your email address";
                return false;
            }
            if (!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = "Email address is not valid";
                lblEmail.IsVisible = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles text changes for the entries whose ClassId is "Name", "Email" or "Password"; any
        /// other ClassId is ignored. The hint is hidden while text is present and shown again when
        /// the field is cleared.
        /// </summary>
        private void Validate(object sender, TextChangedEventArgs e)
        {
           var classId = ((Entry)sender).ClassId;
            switch (classId)
            {
                case "Name":
                    if(!string.IsNullOrEmpty(e.NewTextValue))
                        lblName.IsVisible = false;
                    else
                        lblName.IsVisible = true;
                    break;
                case "Email":
                    // For email, non-empty text is also checked with Globals.IsValidEmail. The
                    // shared label then switches between the invalid message and being hidden as
                    // the text becomes valid or invalid.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        lblEmail.IsVisible = false;
                        if (!Globals.IsValidEmail(e.NewTextValue))
                        {
                            lblEmail.Text = "Email address is not valid";
                            lblEmail.IsVisible = true;
                            return;
                        }
                        else
                        {
                            lblEmail.IsVisible = false;
                            return;
                        }
                    }
                    else
                    {
                        lblEmail.IsVisible = true;
                        lblEmail.Text = "Please enter your email address";
                        return;
                    }
                case "Password":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                        lblPassword.IsVisible = false;
                    else
                        lblPassword.IsVisible = true;
                    break;
            }
        }
    }
}

/*
 * Drives the app's account screens through a console host, against an ObralinServer that each test
 * instance starts and Dispose stops. Each test seeds one person into a database and starts the
 * app. It then types into fields and taps buttons by name, and checks the screen text each command
 * returns; popups are closed by tapping Close. Member is a verified account whose password is
 * Secret123. Some tests stop the server to reach the no-service path, or start the app again on
 * the same folder to see that sign-in or logout was stored.
 */
using NumerologyExplorer.Api;
using OnlineServices;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// The obralin.com account through the app's screens: sign in, sign up, password recovery, sync, logout, delete.
    /// </summary>
    public class AccountTests : IDisposable
    {
        private const string Member = "member@obralin.example";
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own server; tests that
        /// stop it early make the app see no service.
        /// </summary>
        private readonly ObralinServer _server = TestHost.StartServer();

        public void Dispose()
        {
            _server.Stop();
        }

        /// <summary>
        /// The person goes into the database before the app starts, so the app opens on the person
        /// list. Passing a folder the test opened itself lets it start the app again on the same
        /// data later.
        /// </summary>
        private static ConsoleHost StartWith(string first, string last, string date, string folder = null)
        {
            folder = folder ?? TestHost.OpenDatabase();
            TestHost.InsertPerson(first, last, date);
            return TestHost.StartApp(folder);
        }

        /// <summary>
        /// Expects the sign-in form to be showing already; the result is the screen after the
        /// EmailLogIn tap.
        /// </summary>
        private static string SignIn(ConsoleHost host, string email, string password)
        {
            return host.Run("type txtEmail " + email, "type txtPassword " + password, "tap EmailLogIn");
        }

        // the name label of each row of the person list
        private static string[] Names(string screen)
        {
            // Captures the text after the second "Label:" on each row line, trimmed, so the array
            // keeps the list's order.
            return Regex.Matches(screen, @"row \d+\s+\d+ +Label: \d+\s+\d+ +Label: (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
        }

        /// <summary>
        /// The checks run in order: an empty email, then a malformed one, then a valid one with no
        /// password, which clears the email message and leaves only the password one.
        /// </summary>
        [Fact]
        public void SignIn_EmptyOrMalformedEmailAndEmptyPassword_ShowTheirMessages()
        {
            var host = StartWith("John", "Smith", "15 Jul 1985");
            Assert.Contains("Button EmailLogIn: [Sign In]", host.Execute("tap Log In"));
            Assert.Contains("Label lblEmail: Please enter your email address", host.Execute("tap EmailLogIn"));
            Assert.Contains("Label lblEmail: Email address is not valid", host.Run("type txtEmail member@", "tap EmailLogIn"));
            string screen = host.Run("type txtEmail " + Member, "tap EmailLogIn");
            Assert.DoesNotContain("lblEmail", screen);
            Assert.Contains("Label lblPassword: Please enter a password", screen);
        }

        [Fact]
        public void SignIn_UnknownEmailWrongPasswordUnverifiedOrNoService_AreRefused()
        {
            var host = StartWith("John", "Smith", "15 Jul 1985");
            host.Execute("tap Log In");
            // An unknown email and an unverified account answer in a popup that needs Close, while
            // a wrong password is shown inline under its field, so no Close follows it.
            Assert.Contains("This Email id is not associated with a Obralin account.", SignIn(host, "nobody@obralin.example", "Secret123"));
            host.Execute("tap Close");
            Assert.Contains("Label lblPassword: The password is not valid", SignIn(host, Member, "Secret124"));
            Assert.Contains("Your account is not verified, please check the verification mail.", SignIn(host, "pending@obralin.example", "Pending456"));
            host.Execute("tap Close");
            // With the server stopped, the right credentials give an Error popup; closing it and
            // going back leaves the person list still logged out.
            _server.Stop();
            Assert.Contains("Label HeadingLbl: Error", SignIn(host, Member, "Secret123"));
            string screen = host.Run("tap Close", "back");
            Assert.Contains("== ChoosePerson ==", screen);
            Assert.Contains("Label: Log In", screen);
        }

        [Fact]
        public void SignIn_VerifiedAccount_ShowsItInTheMenu_AndIsKeptAcrossRestarts()
        {
            string folder = TestHost.OpenDatabase();
            var host = StartWith("John", "Smith", "15 Jul 1985", folder);
            host.Execute("tap Log In");
            // A successful sign-in returns to the person list, where Synchronize replaces Log In;
            // the name in the menu comes from the account on the server.
            string screen = SignIn(host, Member, "Secret123");
            Assert.Contains("== ChoosePerson ==", screen);
            Assert.Contains("Label: Synchronize", screen);
            string menu = host.Execute("menu");
            Assert.Contains("Label lblName: Verified Member", menu);
            Assert.Contains("Label lblEmail: " + Member, menu);
            Assert.Contains("Label: Logout", menu);

            // A second app started on the same folder shows Synchronize at once, so the sign-in
            // was stored in the database.
            Assert.Contains("Label: Synchronize", TestHost.StartApp(folder).Execute("screen"));
        }

        [Fact]
        public void SignUp_NewEmailIsToldToVerify_TakenEmailIsRefused()
        {
            var host = StartWith("John", "Smith", "15 Jul 1985");
            host.Run("tap Log In", "tap SignUpTab");
            // The name is checked first, before the email is looked up on the server.
            Assert.Contains("Label lblName: Please enter your name", host.Execute("tap ButtonContinue"));
            host.Run("type txtName New Member", "type txtEmail " + Member, "type txtPassword Secret789");
            Assert.Contains("Someone's already using that email.", host.Execute("tap ButtonContinue"));
            // Only the email is retyped after Close, so the name and password typed earlier are
            // still in the form.
            string screen = host.Run("tap Close", "type txtEmail new@obralin.example", "tap ButtonContinue");
            Assert.Contains("Thank you for signing up with Obralin.com. We have sent you an email to validate your Email ID.", screen);

            // the new account is there, with the password as sign-in encrypts it, and waits for its verification
            host.Run("tap Close", "tap SignInTab");
            Assert.Contains("Your account is not verified", SignIn(host, "new@obralin.example", "Secret789"));
        }

        [Fact]
        public void ForgotPassword_AnswersForKnownAndUnknownEmails()
        {
            var host = StartWith("John", "Smith", "15 Jul 1985");
            host.Run("tap Log In", "tap Forgot Password");
            // An empty email is refused on the form itself; a known email gets a Success popup and
            // an unknown one an Error popup.
            Assert.Contains("Label lblEmail: Please enter your email address", host.Execute("tap ButtonRecoverPassoword"));
            string screen = host.Run("type txtEmail " + Member, "tap ButtonRecoverPassoword");
            Assert.Contains("Label HeadingLbl: Success", screen);
            Assert.Contains("A password recovery link has been sent to your email id.", screen);
            screen = host.Run("tap Close", "tap Forgot Password", "type txtEmail nobody@obralin.example", "tap ButtonRecoverPassoword");
            Assert.Contains("Label HeadingLbl: Error", screen);
            Assert.Contains("This email id does not exist. Please sign up.", screen);
        }

        [Fact]
        public void Synchronize_AddsTheAccountsBirthRecords_Once()
        {
            var host = StartWith("John", "Smith", "15 Jul 1985");
            host.Execute("tap Log In");
            SignIn(host, Member, "Secret123");
            // The account's two records follow the local John Smith; the second tap below must
            // still leave three rows, so records already present are not added again.
            string screen = host.Execute("tap Synchronize");
            Assert.Contains("toast: Your data has been updated", screen);
            Assert.Equal(new[] { "John Smith", "Anna Grey", "Leo Hart" }, Names(screen));
            Assert.Contains("Label: 14 May 1990", screen);

            Assert.Equal(3, Names(host.Execute("tap Synchronize")).Length);

            // a birth date with an offset, and one before 1970, are read whole
            string seed = Path.Combine(TestHost.NewFolder(), "seed.json");
            // One millisecond date gains a +0200 suffix and the other is swapped for a negative
            // one; the checks then expect 14 May 1990 and 1 Jan 1965.
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))
                .Replace("642673800000", "642673800000+0200").Replace("499801500000", "-157723200000"));
            // The last tap expects Connection refused once this server is stopped, while _server
            // still runs, so the test relies on the app calling the server started last.
            var server = TestHost.StartServer(seed);
            try
            {
                screen = host.Execute("tap Synchronize");
                Assert.Contains("toast: Your data has been updated", screen);
                Assert.Contains("Label: 14 May 1990", screen);
                Assert.Contains("Label: 1 Jan 1965", screen);
            }
            finally
            {
                server.Stop();
            }

            // without the service, the cause is shown
            Assert.Contains("toast: Connection refused", host.Execute("tap Synchronize"));
        }

        [Fact]
        public void Logout_ReturnsTheMenuToItsLoggedOutForm_AndIsKeptAcrossRestarts()
        {
            string folder = TestHost.OpenDatabase();
            var host = StartWith("John", "Smith", "15 Jul 1985", folder);
            host.Execute("tap Log In");
            SignIn(host, Member, "Secret123");
            // The menu is opened, Logout tapped and the menu opened again, so the checks see the
            // menu as redrawn after logout.
            string menu = host.Run("menu", "tap Logout", "menu");
            Assert.Contains("Grid BeforeLogin", menu);
            Assert.DoesNotContain("lblName", menu);
            Assert.DoesNotContain("Label: Logout", menu);
            Assert.Contains("Label: Log In", host.Execute("back"));

            Assert.Contains("Label: Log In", TestHost.StartApp(folder).Execute("screen"));
        }

        [Fact]
        public async Task DeletePerson_WhenLoggedIn_DeletesItsBirthRecordOnTheAccount()
        {
            // The local person has the same name as one of the account's records, so deleting it
            // while signed in must also remove that record; the server is then asked directly.
            var host = StartWith("Leo", "Hart", "2 Nov 1985");
            host.Execute("tap Log In");
            SignIn(host, Member, "Secret123");
            host.Run("tap BtnDelete.png", "tap btnYes");
            Assert.Equal(new[] { "Anna Grey" }, (await AstroAPI.GetBirthRecord(Member)).Data.Select(r => r.Name));
        }
    }
}

/*
 * Starts the app, enters one person, then works through the side menu and the back button. The
 * checks read screen text and the events ConsoleHost records, such as opened links, shares and
 * toasts. ConsoleHost.Events is static and kept in order, so Take(5) and Last() depend on which
 * taps came before. The rating and update tests restart the app on the same database folder, where
 * the start count and the last update-check date are kept.
 */
using System;
using System.IO;
using System.Linq;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using Xamarin.Forms;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// The side menu, the rate-us popup, the daily update check and leaving the app with back.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void MenuItems_OpenTheirLinks_TheShareAndTheFeedbackPopup()
        {
            var host = TestHost.StartApp();
            host.SubmitPerson("John", "", "15 Jul 1985");

            // The first five items each record a link event, in this order, and Share Application
            // records a share event. The feedback mail link comes later, so only five links are
            // compared.
            foreach (var item in new[] { "Obralin Website", "YouTube Channel", "Facebook Page", "Other Apps", "Rate Us", "Share Application" })
            {
                host.Run("menu", "tap " + item);
            }
            // Send with an empty box shows a prompt. With text, it opens a mailto link whose
            // subject carries the app version, then goes back to the person list.
            string feedback = host.Run("menu", "tap Send Feedback", "tap ButtonSend");
            string afterSend = host.Run("type txtFeedback Nice app", "tap ButtonSend");

            Assert.Equal(new[]
            {
                "link: https://obralin.example/",
                "link: https://www.youtube.com/channel/YOUR_CHANNEL_ID",
                "link: https://www.facebook.com/obralin",
                "link: https://play.google.com/store/apps/developer?id=Example+Apps+Studio",
                "link: http://play.google.com/store/apps/details?id=NumerologyExplorer"
            }, ConsoleHost.Events.Where(e => e.StartsWith("link:")).Take(5));
            Assert.Contains(ConsoleHost.Events, e => e.StartsWith("share: Numerology Explorer by Obralin |") && e.EndsWith("details?id=NumerologyExplorer"));
            Assert.Contains("Please write your feedback", feedback);
            Assert.Equal("link: mailto:feedback@obralin.example?subject=Numerology Explorer 1.0.0 feedback&body=Nice app", ConsoleHost.Events.Last());
            Assert.Contains("== ChoosePerson ==", afterSend);
        }

        [Fact]
        public void Back_OnChoosePerson_LeavesWithTheToast_UntilSixStartsOpenTheRatingPopup()
        {
            var host = TestHost.StartApp();
            host.SubmitPerson("John", "", "15 Jul 1985");
            // Later starts reuse this folder, so the stored start count keeps growing.
            string folder = Path.GetDirectoryName(Globals.DbAndroidPath);

            // Before the sixth start, back on the person list ends the app with a thank-you toast.
            Assert.Contains("(the app has ended)", host.Execute("back"));
            Assert.Contains("toast: Thank you for using Obralin Numerology Explorer", ConsoleHost.Events);

            // Five more starts on the same folder bring the count to six, at which back opens the
            // rating popup instead of ending.
            for (int start = 2; start <= 6; start++)
            {
                host = TestHost.StartApp(folder);
            }
            Assert.Equal(6, ApplikeModel.Get().LikeCount);
            Assert.Contains("== RatingUsPop (popup) ==", host.Execute("back"));
            Assert.Contains("link: http://play.google.com/store/apps/details?id=NumerologyExplorer", host.Execute("tap Rate us"));
            // Rate us Later closes the popup; after it, back no longer ends the app.
            Assert.Contains("== ChoosePerson ==", host.Execute("tap Rate us Later"));
            host.Execute("back");
            Assert.Contains("== ChoosePerson ==", host.Execute("back"));
            Assert.False(host.Ended);
        }

        [Theory]
        [InlineData("1.0.1", true)]
        [InlineData("1.0.0", false)]
        [InlineData(null, false)]
        public void StartOnANewDay_ChecksTheStore_AndOffersTheUpdateOnlyForANewerVersion(string published, bool offered)
        {
            string seed = Path.Combine(TestHost.NewFolder(), "seed.json");
            // Puts the Theory's version in place of the seed's 1.0.1; null leaves an empty version
            // there, and that case also stops the server before the restart.
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")).Replace("\"1.0.1\"", "\"" + published + "\""));
            var server = TestHost.StartServer(seed);
            try
            {
                var host = TestHost.StartApp();
                host.SubmitPerson("John", "", "15 Jul 1985");
                // No offer on the first start; only after ShowDate is moved to yesterday does the
                // next start check the store.
                Assert.DoesNotContain("UpdateAppPopUp", host.Render());
                // The date is stored as dd/MM/yyyy, and yesterday makes the next start a new day.
                AppUpdateModel.Update(new AppUpdateModel.AppUpdate { ShowDate = DateTime.Now.AddDays(-1).ToString("dd/MM/yyyy") });
                if (published == null)
                {
                    // the store cannot be reached: the start goes on without the offer
                    server.Stop();
                }

                host = TestHost.StartApp(Path.GetDirectoryName(Globals.DbAndroidPath));

                // The date moves to today whether or not the store answered, and no error event is
                // recorded either way. Only 1.0.1, newer than the app's 1.0.0, brings the popup.
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), AppUpdateModel.Get().ShowDate);
                Assert.Equal(offered, host.Render().Contains("== UpdateAppPopUp (popup) =="));
                Assert.DoesNotContain(ConsoleHost.Events, e => e.StartsWith("error:"));
                if (offered)
                {
                    Assert.Contains("link: http://play.google.com/store/apps/details?id=NumerologyExplorer", host.Execute("tap Update Now"));
                    Assert.Contains("== ChoosePerson ==", host.Render());
                }
            }
            finally
            {
                // Stops the server however the test ends.
                server.Stop();
            }
        }
    }
}

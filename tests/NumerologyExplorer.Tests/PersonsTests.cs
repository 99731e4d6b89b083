/*
 * Drives the app through TestHost and ConsoleHost text commands, then checks both the rendered
 * screen and what the models read back from the database. Each test starts on a fresh database
 * folder. That folder is either empty, from StartApp alone, or seeded through InsertPerson before
 * the start. StartApp also clears the shared current-user, login and event state, so no test sees
 * another's leftovers. Screens are plain text, so assertions match page markers such as "==
 * ChoosePerson ==" and "control: value" lines.
 */
using System.Linq;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using Xamarin.Forms;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// The app's start on its own database, and the persons list: add, validate, search, edit, delete.
    /// </summary>
    public class PersonsTests
    {
        /// <summary>
        /// Seeding has to come after OpenDatabase has pointed Globals.DbAndroidPath at the new
        /// folder and before StartApp reuses that folder, so the app starts with both persons
        /// already stored.
        /// </summary>
        static ConsoleHost StartWithJohnAndMary()
        {
            string folder = TestHost.OpenDatabase();
            TestHost.InsertPerson("John", "Smith", "15 Jul 1985");
            TestHost.InsertPerson("Mary", "Jones", "3 Mar 1990");
            return TestHost.StartApp(folder);
        }

        [Fact]
        public void FirstStart_CreatesTheDatabase_AndOpensTheAddPersonPage()
        {
            var host = TestHost.StartApp();

            Assert.Contains("== UserDetailsPage ==", host.Render());
            // A first start on an empty folder must leave version 1, a start count of 1, no login
            // row and no persons.
            Assert.Equal(1, VersionInfoModel.GetVersionInfo().Version);
            Assert.Equal(1, ApplikeModel.Get().LikeCount);
            Assert.Null(LoginModel.GetUserLoginInfo());
            Assert.Empty(NumerologyModel.GetSetting());
        }

        [Fact]
        public void Submit_WithoutFirstName_ShowsItsMessage_AndSavesNothing()
        {
            var host = TestHost.StartApp();

            // The first name is never typed, so its message must appear, while the typed date
            // keeps the date message away and the page stays open.
            string screen = host.Run("type txtDate 15 Jul 1985", "type txtTime 2:30 PM", "tap SUBMIT");

            Assert.Contains("lblFirstNameValidate: Please enter your first name", screen);
            Assert.DoesNotContain("lblDateValidate", screen);
            Assert.Contains("== UserDetailsPage ==", screen);
            Assert.Empty(NumerologyModel.GetSetting());
        }

        [Fact]
        public void TwoPersons_AreListedWithTheirDates_NamesCasedAndPickersFillingTheFields()
        {
            var host = TestHost.StartApp();

            host.SubmitPerson("John", "Smith", "15 Jul 1985");
            // The second person reopens the add page with BtnAdd.png, leaves the last name empty
            // and fills the date and time pickers instead of the text fields.
            string screen = host.Run("tap BtnAdd.png", "type txtFirstName Mary", "type DatePicker 3 Mar 1990", "type BirthPicker 14:30", "tap SUBMIT");

            Assert.Contains("toast: Your data has been updated!", ConsoleHost.Events);
            Assert.Contains("== ChoosePerson ==", screen);
            // Each rendered line carries a leading number, hence the \d+ between labels; the
            // expected listing lowercases the vowels, and the picker's 14:30 must come back as
            // 2:30 PM.
            Assert.Matches(@"Label: 1\s+\d+ +Label: JoHN  SMiTH\s+\d+ +Label: 15 Jul 1985", screen);
            Assert.Matches(@"Label: 2\s+\d+ +Label: MaRY\s+\d+ +Label: 3 Mar 1990\s+\d+ +Label: 2:30 PM", screen);
        }

        [Fact]
        public void Search_NarrowsTheList_ToNamesStartingWithTheText()
        {
            var host = StartWithJohnAndMary();

            string screen = host.Execute("type txtSearchBox ma");

            Assert.Contains("Mary Jones", screen);
            Assert.DoesNotContain("John Smith", screen);
            Assert.Contains("John Smith", host.Execute("type txtSearchBox "));
        }

        [Fact]
        public void Edit_ChangesThePerson_SavedUnderTheSameFullName()
        {
            var host = TestHost.StartApp();
            host.SubmitPerson("John", "Smith", "15 Jul 1985");

            Assert.Contains("txtDate: 15 Jul 1985", host.Execute("tap BtnEdit.png"));
            string screen = host.Run("type txtDate 16 Jul 1985", "tap SUBMIT");

            Assert.Contains("Label: 16 Jul 1985", screen);
            // Single proves the edit rewrote the stored row instead of adding a second one.
            Assert.Equal("16 Jul 1985", NumerologyModel.GetSetting().Single().DateOfBirth);
        }

        [Fact]
        public void Delete_AsksFirst_AndYesRemovesThePerson()
        {
            var host = StartWithJohnAndMary();

            Assert.Contains("Are you sure you want to delete the selected profile?", host.Execute("tap BtnDelete.png"));
            Assert.Contains("John Smith", host.Execute("tap No"));
            string screen = host.Run("tap BtnDelete.png", "tap YES");

            Assert.DoesNotContain("John Smith", screen);
            Assert.Contains("Mary Jones", screen);
            Assert.Equal("Mary Jones", NumerologyModel.GetSetting().Single().FullName);
        }

        [Fact]
        public void SecondStart_KeepsThePersons_AndCountsTheStart()
        {
            var host = TestHost.StartApp();
            host.SubmitPerson("John", "Smith", "15 Jul 1985");

            // Restarts on the same folder; StartApp has reset the in-memory state, so the person
            // can only come from the database, and the start count must reach 2.
            host = TestHost.StartApp(System.IO.Path.GetDirectoryName(Globals.DbAndroidPath));

            Assert.Contains("JoHN  SMiTH", host.Render());
            Assert.Equal(2, ApplikeModel.Get().LikeCount);
        }
    }
}

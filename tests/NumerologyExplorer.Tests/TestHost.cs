using System;
using System.IO;
using System.Linq;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Droid;
using NumerologyExplorer.Interfaces;
using NumerologyExplorer.Models;
using OnlineServices;
using Xamarin.Forms;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// Starts the app as its Android head does, each run on a database folder of its own.
    /// </summary>
    public static class TestHost
    {
        static TestHost()
        {
            // The static constructor runs once, before any member is used, so ISQLite resolves in
            // every test.
            DependencyService.Register<SQLite_Android>();
            // No test reaches an outside address: until a test starts the stand-in server, nothing listens here
            Api.AstroAPI.BaseAddress = "http://127.0.0.1:9/api/";
            Globals.StoreUrl = "http://127.0.0.1:9/store/apps/details";
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "numerology-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Points the app at a fresh folder and opens its databases through the app's ISQLite.</summary>
        public static string OpenDatabase()
        {
            string folder = NewFolder();
            // Set before GetConnection so the databases open in the new folder.
            Globals.DbAndroidPath = Path.Combine(folder, Globals.DbName);
            DependencyService.Get<ISQLite>().GetConnection();
            return folder;
        }

        public static ConsoleHost StartApp(string folder = null)
        {
            // Set before new App() so the app opens its databases here; an earlier start's folder
            // reopens its data, null starts empty.
            Globals.DbAndroidPath = Path.Combine(folder ?? NewFolder(), Globals.DbName);
            // A start is a new process on the phone: nothing of the last run's state stays
            Globals.CurrentUserModel = new NumerologyModel.NumerologyData();
            Globals.LoginModel = null;
            ConsoleHost.Events.Clear();
            var host = new ConsoleHost(new App());
            host.Start();
            return host;
        }

        /// <summary>Runs the commands one after the other and returns the screen after the last.</summary>
        public static string Run(this ConsoleHost host, params string[] commands)
        {
            // Each command's screen replaces the one before, so only the last is kept; with no
            // commands nothing runs and the result is "".
            return commands.Aggregate("", (screen, command) => host.Execute(command));
        }

        /// <summary>Fills the open add-person page and submits it.</summary>
        public static string SubmitPerson(this ConsoleHost host, string first, string last, string date, string time = "2:30 PM")
        {
            return host.Run("type txtFirstName " + first, "type txtLastName " + last, "type txtDate " + date, "type txtTime " + time, "tap SUBMIT");
        }

        public static string AddPerson(this ConsoleHost host, string first, string last, string date, string time = "2:30 PM")
        {
            host.Execute("tap BtnAdd.png");
            return host.SubmitPerson(first, last, date, time);
        }

        public static void InsertPerson(string first, string last, string date, string time = "2:30 PM")
        {
            // Skips the add page; "Ann", "Lee" gives FullName "Ann Lee".
            SettingManager.InsertProfile(new NumerologyModel.NumerologyData
            {
                FirstName = first, LastName = last, FullName = first + " " + last, NickName = first, DateOfBirth = date, BirthTime = time
            });
        }

        /// <summary>The online-services stand-in on a free loopback port, the app pointed at it.</summary>
        public static ObralinServer StartServer(string seedPath = null)
        {
            var server = new ObralinServer();
            // Port 0 lets the system pick a free port; the seed defaults to seed.json beside the
            // test binaries.
            server.Start(0, seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Api.AstroAPI.BaseAddress = server.BaseAddress + "api/";
            Globals.StoreUrl = server.BaseAddress + "store/apps/details";
            return server;
        }
    }
}

/*
 * Blocks app construction until a background task finishes, and only then shows the side bar page.
 * That task opens the database connection, upgrades the schema when its stored version is behind,
 * and increments the like counter unless IsNeverShow is set. It then runs the store version lookup
 * at most once per calendar day and loads saved login info into Globals.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Interfaces;
using NumerologyExplorer.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            InitializeComponent();
            // Wait blocks the UI thread; ConfigureAwait(false) in CheckDbVersion lets it finish on
            // a pool thread instead of deadlocking on the blocked one.
            CheckDbVersion().Wait();
            MainPage = new Views.Forms.SideBar();
        }

        public async Task CheckDbVersion()
        {
            await Task.Run(async () =>
            {
                DependencyService.Get<ISQLite>().GetConnection();

                UpgradeDB();
                UpdateLikeAndUpdateTable();
                Globals.LoginModel = LoginModel.GetUserLoginInfo();
            }).ConfigureAwait(false);
        }

        private bool IsFirstAppStart()
        {
            if (AppStartManager.Get().AppStartCount < 1)
            {
                return true;
            }

            return false;
        }

        private void UpgradeDB()
        {
            // Upgrades only when the stored version is strictly lower; equal or newer databases
            // are left untouched.
            if (Globals.GetDatabaseVersion() < Globals.DATABASE_VERSION)
                Globals.UpgradeDB();
        }

        private void UpdateLikeAndUpdateTable()
        {
            var applike = ApplikeModel.Get();


            if (!applike.IsNeverShow)
            {
                applike.LikeCount++;
                ApplikeModel.Update(applike);
            }



            var appupdate = AppUpdateModel.Get();

            var TDay = DateTime.Now.ToString("dd/MM/yyyy");

            // Plain string comparison of day-precision dates, so a second launch on the same day
            // skips the store lookup.
            if (appupdate.ShowDate != TDay)
            {
                appupdate.ShowDate = TDay;
                AppUpdateModel.Update(appupdate);
                Globals.GetAndroidStoreAppVersion();
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}

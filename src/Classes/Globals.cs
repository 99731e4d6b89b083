/*
 * Holds app-wide state and helpers for the Android app: shared models and the login record, SQLite
 * paths and connections, a schema upgrade, a store version check, popups and toasts, and
 * birth-record sync with a remote API. UpgradeDB reads the stored schema version through
 * GetDatabaseVersion. When that version is zero, it runs DBUpgrader.Upg0To1, which creates tables
 * and seeds rows through Connection, so that connection must be open first. SyncBirthDetails and
 * DeleteBirthRecord need LoginModel set and active. SyncBirthDetails converts each remote record
 * with UnixTimeStampToDateTime before inserting or updating local profiles.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Android.Content;
using Android.App;
using Android.Widget;
using System.IO;
using Rg.Plugins.Popup.Pages;
using System.Net.Http;
using NumerologyExplorer.Views.PopUps;
using Newtonsoft.Json;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using NumerologyExplorer.Models;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Text.RegularExpressions;
using static NumerologyExplorer.Models.AppUpdateModel;
using FFImageLoading.Forms;
using NumerologyExplorer.Api;
using static NumerologyExplorer.Models.AstroAPIModel;
using SQLite;

namespace NumerologyExplorer.Classes
{
    public static class Globals
    {
        public static PredictionModel PredictionModel = new PredictionModel();
        /// <summary>
        /// Profile data for the person currently being worked on, held in one static field that
        /// every reader shares.
        /// </summary>
        public static NumerologyModel.NumerologyData CurrentUserModel = new NumerologyModel.NumerologyData();
        public static string Keyword;
        /// <summary>
        /// Base store page URL, taken from the environment variable when it is set;
        /// GetAndroidStoreAppVersion appends the id and hl query parameters to it.
        /// </summary>
        public static string StoreUrl = Environment.GetEnvironmentVariable("OBRALIN_STORE_URL") ?? "https://play.google.com/store/apps/details";

        /// <summary>
        /// Declared async void, so callers cannot await it or see its outcome; request failures are
        /// caught below and end the check silently. It runs only when the device reports internet
        /// access or a WiFi profile.
        /// </summary>
        public static async void GetAndroidStoreAppVersion()
        {
            var appVersion = AppInfo.VersionString;
            var current = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;
            if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                var packageName = AppInfo.PackageName;
                // For example, package com.x.y gives StoreUrl?id=com.x.y&hl=en.
                var packgeUrl = new Uri(StoreUrl + "?id=" + packageName + "&hl=en");
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, packgeUrl))
                {
                    request.Headers.TryAddWithoutValidation("Accept", "text/html");
                    request.Headers.TryAddWithoutValidation("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:19.0) Gecko/20100101 Firefox/19.0");
                    request.Headers.TryAddWithoutValidation("Accept-Charset", "ISO-8859-1");
                    try
                    {
                        using (var response = await client.SendAsync(request).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();
                            var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // Captures one to three digits, a dot, one to three digits and an
                            // optional third part of up to three digits, placed right after the
                            // quoted marker and before a closing span tag; e.g. a page holding
                            // ...>2.1.0</span> yields 2.1.0.
                            Regex re = new Regex(@"(?<=""htlgb"">)(\d{1,3}\.\d{1,3}\.{0,1}\d{0,3})(?=<\/span>)", RegexOptions.Compiled);
                            var matches = re.Matches(responseString);
                            // Only the first match counts; with no match the version is Unknown
                            // and no popup is shown.
                            var storeVersion = matches.Count > 0 ? matches[0].Value : "Unknown";
                            // This is a plain string comparison, so any difference opens the
                            // update popup, even when the store version is lower.
                            if (storeVersion != "Unknown" && storeVersion != appVersion)
                            {
                                await PopupNavigation.Instance.PushAsync(new UpdateAppPopUp(), true);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        public static int MantraDbVersion = 1;
        public static int InterfaceDbVersion = 1;
        public const int DATABASE_VERSION = 1;
        public static string DbName = "NumerologyDb";
        public static string PersonalPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static string InterfaceAndroidPath;
        /// <summary>
        /// Database file path: the Documents folder joined with DbName, e.g.
        /// &lt;Documents&gt;/NumerologyDb.
        /// </summary>
        public static string DbAndroidPath = Path.Combine(PersonalPath, DbName);

        /// <summary>
        /// Main database connection used by GetDatabaseVersion and DBUpgrader; it must be open
        /// before UpgradeDB runs.
        /// </summary>
        public static SQLiteConnection Connection;
        public static SQLiteConnection InterfaceConnection;

        /// <summary>
        /// Returns the stored schema version, or 0 when there is no row or the read throws. For a
        /// SQLiteException with the HResult checked below, it creates the version table so a later
        /// read can succeed. The result is still 0, which makes UpgradeDB run the upgrade.
        /// </summary>
        public static double GetDatabaseVersion()
        {
            double version = 0;
            try
            {
                VersionInfoModel.VersionInfo versionInfo = VersionInfoModel.GetVersionInfo();
                if (versionInfo != null)
                {
                    version = versionInfo.Version;
                }
            }
            catch (SQLiteException ex)
            {
                if (ex.HResult == -2146233088)
                {
                    string cmd = "CREATE TABLE version (version INTEGER)";
                    Connection.Execute(cmd);
                }
            }
            return version;
        }

        /// <summary>
        /// Runs the 0-to-1 upgrade only when no version is stored; since Upg0To1 writes version 1,
        /// later calls skip it.
        /// </summary>
        public static void UpgradeDB()
        {
            if(GetDatabaseVersion() == 0)
            {
                DBUpgrader.Upg0To1();
            }
        }

        public static class DBUpgrader
        {
            /// <summary>
            /// Each step sits in its own try block, so a failure such as a table that already
            /// exists does not stop the remaining steps. Each table is created before its seed row
            /// is inserted.
            /// </summary>
            public static void Upg0To1()
            {
                try
                {
                    VersionInfoModel.VersionInfo versionInfo = new VersionInfoModel.VersionInfo();
                    versionInfo.Version = 1;
                    VersionInfoModel.InsertVersionInfo(versionInfo);
                }
                catch (Exception ex)
                {

                }


                try
                {
                    string cmd = "CREATE TABLE applike (likeCount INTEGER, isNeverShow Boolean)";
                    Connection.Execute(cmd);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    ApplikeModel.Applike applike = new ApplikeModel.Applike();
                    applike.LikeCount = 0;
                    applike.IsNeverShow = false;
                    ApplikeModel.Insert(applike);
                }
                catch (Exception ex)
                {
                }


                try
                {
                    string cmd = "CREATE TABLE appUpdate (showDate TEXT)";
                    Connection.Execute(cmd);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    AppUpdate appUpdate = new AppUpdate();
                    // Stores the current date as text in dd/MM/yyyy form in the TEXT column
                    // created above.
                    appUpdate.ShowDate = DateTime.Now.ToString("dd/MM/yyyy");
                    AppUpdateModel.Insert(appUpdate);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Pops the top popup only when one is open. The pop is not awaited, so the method returns
        /// before the pop finishes, and errors thrown synchronously are swallowed.
        /// </summary>
        public static void ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0 )
                {
                    PopupNavigation.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void TostMessage(string message)
        {
            // Uses the application context, so no activity is needed; the toast is shown for the
            // long duration.
            var toast = Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long);
            toast.Show();
        }

        /// <summary>
        /// An address counts as valid when the MailAddress constructor accepts it. Null or empty
        /// input throws an ArgumentException subtype and yields false.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Pulls the logged-in user's birth records from the API and merges them into local
        /// profiles by full name. Returns true only when at least one record arrives. With no login
        /// or no records it shows the login message and returns false, and any exception is shown
        /// as a toast.
        /// </summary>
        public static async Task<bool> SyncBirthDetails()
        {
            try
            {
                if (Globals.LoginModel != null && Globals.LoginModel.Active)
                {
                    TostMessage("Please wait while we fetch your data from obralin.com");
                    var record = await AstroAPI.GetBirthRecord(Globals.LoginModel.EmailId);
                    if (record.Data.Count() > 0)
                    {
                        foreach (BirthRecordsData data in record.Data)
                        {
                            NumerologyModel.NumerologyData _userData = new NumerologyModel.NumerologyData();
                            _userData.FullName = data.Name;
                            // Takes the first run of digits, with an optional minus sign, as
                            // milliseconds since the epoch; e.g. /Date(86400000)/ gives 86400000,
                            // one day after the epoch in UTC, which is then shifted to local time.
                            string digitString = Regex.Match(data.BirthDate, @"-?\d+").Value;
                            double unixTimeStamp = Convert.ToDouble(digitString);
                            DateTime dateTime = UnixTimeStampToDateTime(unixTimeStamp);
                            _userData.DateOfBirth = dateTime.Date.ToString("d MMM yyyy");
                            var tsString = dateTime.TimeOfDay.ToString();
                            // TimeOfDay prints as, e.g., 14:30:00, which is parsed back as a time
                            // and formatted as 2:30 PM.
                            _userData.BirthTime = Convert.ToDateTime(tsString).ToString("h:mm tt").ToUpper();
                            // Matches an existing profile by full name, ignoring case; with
                            // several matches only the first is updated.
                            var dbdata = NumerologyModel.GetSetting().FirstOrDefault(u => u.FullName.ToLower() == _userData.FullName.ToLower());
                            if (dbdata != null)
                            {
                                //Update
                                _userData.Id = dbdata.Id;
                                // Keeps the local row's id, selection flag and name parts, so only
                                // the birth date and time change.
                                _userData.IsSelect = dbdata.IsSelect;
                                _userData.FirstName = dbdata.FirstName;
                                _userData.MiddleName = dbdata.MiddleName;
                                _userData.LastName = dbdata.LastName;
                                SettingManager.UpdateProfile(_userData);
                            }
                            else
                            {
                                // New profiles have no split name, so the whole name goes into
                                // FirstName.
                                _userData.FirstName = _userData.FullName;
                                SettingManager.InsertProfile(_userData);
                            }
                        }
                        TostMessage("Your data has been updated");
                        return true;
                    }
                }
                TostMessage("Please login with your email id");
                return false;
            }
            catch (Exception ex)
            {
                TostMessage(ex.Message);
                return false;
            }
        }

        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is milliseconds past epoch
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            // Adds the value to the UTC epoch and converts the result to device local time; e.g.
            // 3600000 gives 01:00 UTC, shown in local time.
            dateTime = dateTime.AddMilliseconds(unixTimeStamp).ToLocalTime();
            return dateTime;
        }

        /// <summary>
        /// Returns true only when logged in and the API reports the deletion. Otherwise, including
        /// a false reply while logged in, it shows the login message and returns false.
        /// </summary>
        public static async Task<bool> DeleteBirthRecord(string Name)
        {
            try
            {
                if (Globals.LoginModel != null && Globals.LoginModel.Active)
                {
                    var delete = await AstroAPI.DeleteBirthRecord(Globals.LoginModel.EmailId, Name);
                    if (delete)
                    {
                        return true;
                    }
                }
                TostMessage("Please login with your email id");
                return false;
            }
            catch (Exception ex)
            {
                TostMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// SyncBirthDetails and DeleteBirthRecord act only when this is non-null and Active.
        /// </summary>
        public static NumerologyExplorer.Models.LoginModel.Login LoginModel;
        public static string[] Intensity;
    }

    /// <summary>
    /// Numbered page identifiers: PredictionPages run from 1 to 4 in the listed order, and
    /// SidebarPages from 1 to 2.
    /// </summary>
    public class Navigator
    {
        public enum PredictionPages
        {
            YourName = 1,
            YourBirthDate,
            YourCharts,
            Predictions
        }
        public enum SidebarPages
        {
            AppSetting = 1,
            ChooseLanguage
        }
    }
}

/*
 * Android implementation of ISQLite, registered with DependencyService by the assembly attribute.
 * GetConnection opens the user database at Globals.DbAndroidPath and creates its UserLoginDetails
 * and profile tables only when the file did not yet exist. It then rebuilds the prediction
 * database in the same folder from the embedded Predictions.txt. It stores the two connections in
 * Globals.Connection and Globals.InterfaceConnection, which the model classes read, so it must run
 * before any of their queries. CloseAppWithToast shows a farewell toast and ends the app's own
 * process.
 */
using System.IO;
using System.Text;
using Android.Widget;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Droid;
using NumerologyExplorer.Interfaces;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(SQLite_Android))]
namespace NumerologyExplorer.Droid
{
    public class SQLite_Android : ISQLite
    {
        #region Methods

        public SQLiteConnection GetConnection()
        {
            // The check comes before opening, because opening the connection creates a missing
            // file. After that, existence could no longer tell a new database from an old one.
            bool isNewDb = !File.Exists(Globals.DbAndroidPath);
            Globals.Connection = new SQLiteConnection(Globals.DbAndroidPath);
            if (isNewDb)
            {
                Globals.Connection.Execute("CREATE TABLE UserLoginDetails (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, emailId TEXT, active Boolean)");
                Globals.Connection.Execute("CREATE TABLE profile (id INTEGER PRIMARY KEY AUTOINCREMENT, firstName TEXT, middleName TEXT, lastName TEXT, fullName TEXT, nickName TEXT, dateOfBirth TEXT, birthTime TEXT, isSelect Boolean)");
            }

            // The prediction texts ship with the app and are laid out afresh at every start
            Globals.InterfaceAndroidPath = Path.Combine(Path.GetDirectoryName(Globals.DbAndroidPath), "NumerologyInterfaceDb");
            // Deleting a file that does not exist raises no error, so the first start and later
            // starts follow the same path to an empty file.
            File.Delete(Globals.InterfaceAndroidPath);
            Globals.InterfaceConnection = new SQLiteConnection(Globals.InterfaceAndroidPath);
            LoadPredictions(Globals.InterfaceConnection);

            return Globals.Connection;
        }

        public void CloseAppWithToast()
        {
            Toast.MakeText(Android.App.Application.Context, "Thank you for using Obralin Numerology Explorer", ToastLength.Short).Show();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        // Each entry of Predictions.txt starts with "@Category|Head"; the lines up to the next entry are its text
        private static void LoadPredictions(SQLiteConnection connection)
        {
            // The file was just deleted, so the table is always created fresh and never holds rows
            // from an earlier start.
            connection.Execute("CREATE TABLE Numerology (Category TEXT, Head TEXT, Val TEXT)");
            using (var reader = new StreamReader(typeof(SQLite_Android).Assembly.GetManifestResourceStream("Predictions.txt")))
            {
                // All inserts run in one transaction, so the whole file is committed at once
                // instead of row by row.
                connection.RunInTransaction(() =>
                {
                    string[] key = null;
                    var val = new StringBuilder();
                    // The loop has no condition. It reads once past the end, where line is null,
                    // so that the last entry is still inserted before the break.
                    for (string line = reader.ReadLine(); ; line = reader.ReadLine())
                    {
                        // Text lines are collected until the next header. Lines before the first
                        // header are cleared without an insert, because key is still null then.
                        if (line != null && !line.StartsWith("@"))
                        {
                            val.AppendLine(line);
                            continue;
                        }
                        if (key != null)
                        {
                            // Example: the lines "@Life|1", "a", "b", "@Life|2", "c" and then end
                            // of file insert ("Life", "1", "a\nb") when the second header arrives,
                            // and ("Life", "2", "c") at the end. Trailing line breaks are trimmed
                            // from each text.
                            connection.Execute("INSERT INTO Numerology VALUES(?, ?, ?)", key[0], key[1], val.ToString().TrimEnd());
                        }
                        if (line == null)
                        {
                            break;
                        }
                        // The leading "@" is dropped and the rest is split on "|": the first part
                        // is the Category and the second is the Head. Any further parts are not
                        // stored.
                        key = line.Substring(1).Split('|');
                        val.Clear();
                    }
                });
            }
        }

        #endregion
    }
}

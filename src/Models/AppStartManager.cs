/*
 * Reads and rewrites the app-start counter kept in the appStart table through the shared
 * Globals.Connection, mapping the row onto AppStartModel. Get and Update each set the shared Query
 * field before running it.
 */
using NumerologyExplorer.Classes;
using static System.Net.Mime.MediaTypeNames;

namespace NumerologyExplorer.Models
{
    public static class AppStartManager
    {
        static string Query;

        public class AppStartModel
        {
            public int AppStartCount { get; set; }
        }

        /// <summary>
        /// Update Appstart
        /// </summary>
        /// <param name="appStart">AppStartModel</param>
        /// <returns>int</returns>
        public static int Update(AppStartModel appStart)
        {
            // With no WHERE clause this sets appStartCount on every row of appStart, so the table
            // is treated as a single-row store.
            Query = "UPDATE appStart " +
                    "SET appStartCount=@AppStartCount";

            return Globals.Connection.Execute(Query, new object[]
            {
                appStart.AppStartCount
            });
        }

        /// <summary>
        /// Get The appStart
        /// </summary>
        /// <returns>AppStartModel</returns>
        public static AppStartModel Get()
        {
            Query = "SELECT * FROM appStart";

            return Globals.Connection.FindWithQuery<AppStartModel>(Query);
        }
    }
}

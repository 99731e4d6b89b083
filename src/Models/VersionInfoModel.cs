/*
 * Writes and reads rows of the version table through Globals.Connection, with each row mapped to
 * one integer Version.
 */
using NumerologyExplorer.Classes;

namespace NumerologyExplorer.Models
{
    public class VersionInfoModel
    {
        public class VersionInfo
        {
            public int Version { get; set; }
        }

        public static int InsertVersionInfo(VersionInfo versionInfo)
        {
            // The insert gives no column list, so the single value goes to the table's columns in
            // order.
            string query = "INSERT INTO version VALUES(@Version);";

            return Globals.Connection.Execute(query, new object[]
            {
                versionInfo.Version
            });
        }

        public static VersionInfo GetVersionInfo()
        {
            string query = "SELECT * FROM version";
            // Returns the first row the query yields, or null when the table is empty.
            return Globals.Connection.FindWithQuery<VersionInfo>(query);
        }
    }
}

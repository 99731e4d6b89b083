/*
 * Stores a single ShowDate value in the appUpdate table: Insert adds the row, Update rewrites it
 * and Get reads it back as an AppUpdate.
 */
using NumerologyExplorer.Classes;

namespace NumerologyExplorer.Models
{
    public class AppUpdateModel
    {
        public class AppUpdate
        {
            public string ShowDate { get; set; }
        }

        public static int Insert(AppUpdate appUpdate)
        {
            // No column list is given, so the one value fills the table's columns in order.
            string query = "INSERT INTO appUpdate VALUES(@ShowDate);";

            return Globals.Connection.Execute(query, new object[]
            {
                appUpdate.ShowDate
            });
        }

        public static int Update(AppUpdate appUpdate)
        {
            // Without a WHERE clause every row of appUpdate gets the new showDate.
            string query = "UPDATE appUpdate " +
                " SET showDate=@ShowDate";

            return Globals.Connection.Execute(query, new object[]
            {
                appUpdate.ShowDate
            });
        }

        public static AppUpdate Get()
        {
            string query = "SELECT * FROM appUpdate";
            return Globals.Connection.FindWithQuery<AppUpdate>(query);
        }
    }
}

/*
 * Keeps a like count and a never-show flag in the applike table; Insert creates the row, Update
 * overwrites it and Get reads it back as an Applike.
 */
using NumerologyExplorer.Classes;

namespace NumerologyExplorer.Models
{
    public class ApplikeModel
    {
        public class Applike
        {
            public int LikeCount { get; set; }

            public bool IsNeverShow { get; set; }
        }

        public static int Insert(Applike applike)
        {
            // With no column list, LikeCount and IsNeverShow must match the order of the table's
            // columns.
            string query = "INSERT INTO applike VALUES(@LikeCount, @IsNeverShow);";

            return Globals.Connection.Execute(query, new object[]
            {
               applike.LikeCount, applike.IsNeverShow
            });
        }

        public static int Update(Applike applike)
        {
            // Lacking a WHERE clause, both columns are set on every row of applike.
            string query = "UPDATE applike " +
                " SET likeCount=@LikeCount, isNeverShow=@IsNeverShow";
            return Globals.Connection.Execute(query, new object[]
            {
               applike.LikeCount, applike.IsNeverShow
            });
        }

        public static Applike Get()
        {
            string query = "SELECT * FROM applike";
            return Globals.Connection.FindWithQuery<Applike>(query);
        }
    }
}

/*
 * Reads and deletes the saved persons in the profile table through Globals.Connection, so that
 * connection must be open first. Each row maps to one NumerologyData.
 */
using NumerologyExplorer.Classes;
using System.Collections.Generic;

namespace NumerologyExplorer.Models
{
    public class NumerologyModel
    {
        public class NumerologyData
        {
            public int Id { get; set; }

            public string FirstName { get; set; }

            public string MiddleName { get; set; }

            public string LastName { get; set; }

            public string FullName { get; set; }

            public string NickName { get; set; }

            public string DateOfBirth { get; set; }

            public string BirthTime { get; set; }

            /// <summary>
            /// This maps to the isSelect Boolean column of the profile table.
            /// </summary>
            public bool IsSelect { get; set; }

            /// <summary>
            /// The profile table has no column for Num, so it stays 0 in rows returned by
            /// GetSetting.
            /// </summary>
            public int Num { get; set; }
        }

        /// <summary>
        /// Get the persons from the table profile
        /// </summary>
        /// <returns>List of NumerologyData</returns>
        public static List<NumerologyData> GetSetting()
        {
            string query = "SELECT * FROM profile";
            return Globals.Connection.Query<NumerologyData>(query);
        }

        /// <summary>
        /// Delete a person from the table profile
        /// </summary>
        /// <returns>int</returns>
        public static int DeleteSetting(int id)
        {
            // There is one parameter and one value in the array, so the id binds to @Id by
            // position.
            string query = "DELETE FROM profile WHERE id=@Id";
            // Returns the count of deleted rows: 1 for an existing id and 0 when no profile has
            // it.
            return Globals.Connection.Execute(query, new object[]
            {
                id
            });
        }
    }
}

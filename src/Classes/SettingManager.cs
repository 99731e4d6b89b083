/*
 * Writes a person's profile to the local profile table, either inserting a new row or updating the
 * row whose id matches. Both methods pass the fields as an ordered array through
 * Globals.Connection.Execute and return what it returns.
 */
using NumerologyExplorer.Models;

namespace NumerologyExplorer.Classes
{
    public static class SettingManager
    {
        /// <summary>
        /// Insert a person into the table profile
        /// </summary>
        /// <returns>int</returns>
        public static int InsertProfile(NumerologyModel.NumerologyData profile)
        {
            string query = "INSERT INTO profile(firstName,middleName,lastName,fullName,nickName,dateOfBirth,birthTime,isSelect)" +
                "VALUES(@FirstName,@MiddleName,@LastName,@FullName,@NickName,@DateOfBirth,@BirthTime,@IsSelect);";

            // The array follows the placeholder order, FirstName through IsSelect; a value moved
            // in the array ends up in a different column.
            return Globals.Connection.Execute(query, new object[]
            {
                profile.FirstName, profile.MiddleName, profile.LastName, profile.FullName, profile.NickName, profile.DateOfBirth, profile.BirthTime, profile.IsSelect
            });
        }

        /// <summary>
        /// Update a person in the table profile
        /// </summary>
        /// <returns>int</returns>
        public static int UpdateProfile(NumerologyModel.NumerologyData profile)
        {
            string query = "UPDATE profile " +
                " SET firstName=@FirstName, middleName=@MiddleName, lastName=@LastName, fullName=@FullName, nickName=@NickName, dateOfBirth=@DateOfBirth, birthTime=@BirthTime, isSelect=@IsSelect" +
                " WHERE id=@Id";

            // Id comes last to match @Id in the WHERE clause; a profile whose Id matches no row
            // updates nothing.
            return Globals.Connection.Execute(query, new object[]
            {
                profile.FirstName, profile.MiddleName, profile.LastName, profile.FullName, profile.NickName, profile.DateOfBirth, profile.BirthTime, profile.IsSelect, profile.Id
            });
        }
    }
}

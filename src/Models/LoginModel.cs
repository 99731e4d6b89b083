/*
 * Persists the signed-in user's name, email and active flag in the UserLoginDetails table. Insert
 * and Update take no arguments: both read their values from Globals.LoginModel, so it must be
 * filled before either is called. GetUserLoginInfo reads the stored row back as a Login.
 */
using NumerologyExplorer.Classes;
using System.Linq;

namespace NumerologyExplorer.Models
{
    public class LoginModel
    {
        public class Login
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public string EmailId { get; set; }

            public bool Active { get; set; }
        }

        /// <summary>
        /// Insert into the table UserLoginDetails
        /// </summary>
        /// <returns>int</returns>
        public static int InsertUserLoginInfo()
        {
            // The column list leaves id out, so the table supplies it; the three values are given
            // in the same order as the placeholders.
            string query = "INSERT INTO UserLoginDetails(name,emailId,active)" +
                "VALUES(@Name,@EmailId,@Active);";

            return Globals.Connection.Execute(query, new object[]
            {
               Globals.LoginModel.Name, Globals.LoginModel.EmailId, Globals.LoginModel.Active
            });
        }

        /// <summary>
        /// Update into the table UserLoginDetails
        /// </summary>
        /// <returns>int</returns>
        public static int UpdateUserLoginInfo()
        {
            // No WHERE clause, so every stored login row is overwritten with the current
            // Globals.LoginModel values.
            string query = "UPDATE UserLoginDetails " +
                " SET name=@Name, emailId=@EmailId, active=@Active";
            return Globals.Connection.Execute(query, new object[]
            {
                 Globals.LoginModel.Name, Globals.LoginModel.EmailId, Globals.LoginModel.Active
            });
        }

        /// <summary>
        /// Get the data from the table UserLoginDetails
        /// </summary>
        /// <returns>Login</returns>
        public static Login GetUserLoginInfo()
        {
            string query = "SELECT * FROM UserLoginDetails";
            return Globals.Connection.FindWithQuery<Login>(query);
        }
    }
}

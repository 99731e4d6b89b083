/*
 * Sign-up details posted by AstroAPI.CreateUser; its StringEnumConverter sends Platform as a name
 * such as Gmail rather than a number.
 */
namespace NumerologyExplorer.Models.UserLoginInfoModel
{
    public class UserLoginInfo
    {
        public string Name { get; set; }

        public string EmailId { get; set; }

        public string Password { get; set; }

        public AuthPlatform Platform { get; set; }
    }

    public enum AuthPlatform
    {
        Email,
        Gmail,
        Facebook
    }
}

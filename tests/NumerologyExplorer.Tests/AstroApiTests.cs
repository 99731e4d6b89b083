/*
 * Calls AstroAPI directly, with no screens, against a server that each test instance starts on
 * port 0 and Dispose stops. The constructor points the static AstroAPI.BaseAddress at this server,
 * so every call in a test goes to it. Passwords are encrypted with Key before they are sent. The
 * checks tell an Error result apart from a false Data value.
 */
using NumerologyExplorer.Api;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models.UserLoginInfoModel;
using OnlineServices;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// AstroAPI against the online-services server, seeded from its seed.json, on a free loopback port.
    /// </summary>
    public class AstroApiTests : IDisposable
    {
        /// <summary>
        /// Every password is encrypted with this key before AstroAPI sends it.
        /// </summary>
        private const string Key = "Sorry, can't share the password";
        private const string Member = "member@obralin.example";
        private readonly ObralinServer _server = new ObralinServer();

        public AstroApiTests()
        {
            // Port 0 lets the server choose a port; BaseAddress then holds the address it got, and
            // the API sits under api/.
            _server.Start(0, Path.Combine(AppContext.BaseDirectory, "seed.json"));
            AstroAPI.BaseAddress = _server.BaseAddress + "api/";
        }

        public void Dispose()
        {
            _server.Stop();
        }

        [Fact]
        public async Task PasswordCheck_UnknownEmail_IsAnError()
        {
            // An email the server does not know sets Error, while a known email with a wrong
            // password gives Data false with no Error.
            Assert.True((await AstroAPI.IsPasswordValid("nobody@obralin.example", "Secret123".Encrypt(Key))).Error);
        }

        [Fact]
        public async Task PasswordCheck_WrongPassword_IsFalse()
        {
            var result = await AstroAPI.IsPasswordValid(Member, "Secret124".Encrypt(Key));
            Assert.False(result.Error);
            Assert.False(result.Data);
        }

        [Fact]
        public async Task PasswordCheck_RightPassword_IsTrue_ForAVerifiedUser()
        {
            var result = await AstroAPI.IsPasswordValid(Member, "Secret123".Encrypt(Key));
            Assert.False(result.Error);
            Assert.True(result.Data);
            Assert.True((await AstroAPI.GetUser(Member)).Data.Verified);
        }

        [Fact]
        public async Task CreateUser_ThenExists_Unverified()
        {
            var user = new UserLoginInfo { Name = "New Member", EmailId = "new@obralin.example", Password = "Secret789".Encrypt(Key), Platform = AuthPlatform.Email };
            Assert.False(await AstroAPI.IsUserExist(user.EmailId));
            Assert.True(await AstroAPI.CreateUser(user));
            Assert.True(await AstroAPI.IsUserExist(user.EmailId));
            var created = await AstroAPI.GetUser(user.EmailId);
            // A newly created account exists at once but is not yet verified.
            Assert.Equal(("New Member", false), (created.Data.Name, created.Data.Verified));
        }

        [Fact]
        public async Task ForgotPassword_OnlyForAKnownEmail()
        {
            Assert.True(await AstroAPI.ForgotPassword(Member));
            Assert.False(await AstroAPI.ForgotPassword("nobody@obralin.example"));
        }

        [Fact]
        public async Task BirthRecords_Listed_ThenOneDeleted()
        {
            var records = (await AstroAPI.GetBirthRecord(Member)).Data;
            Assert.Equal(new[] { "Anna Grey", "Leo Hart" }, records.Select(r => r.Name));
            // Records come back in the seed's order, and BirthDate is the raw /Date(milliseconds)/
            // string, not a converted date.
            Assert.Equal("/Date(642673800000)/", records[0].BirthDate);
            // Deleting goes by account email and record name.
            Assert.True(await AstroAPI.DeleteBirthRecord(Member, "Leo Hart"));
            Assert.Equal(new[] { "Anna Grey" }, (await AstroAPI.GetBirthRecord(Member)).Data.Select(r => r.Name));
        }
    }
}

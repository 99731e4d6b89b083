/*
 * Defines the JSON shapes of responses from the birth-record web service, each wrapped in an error
 * flag and a data payload: login details, a list of birth records, and a password-check result.
 * Newtonsoft.Json's JsonProperty attributes bind each property to its exact key in the response,
 * so a renamed property still reads the same key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace NumerologyExplorer.Models
{
    public static class AstroAPIModel
    {
        // Login Model
        public class UserLoginModel
        {
            [JsonProperty("error")]
            public bool Error { get; set; }

            /// <summary>
            /// The wrapper key is lower-case "data", while the keys inside UserLoginData are
            /// capitalised, so each attribute spells out its own casing.
            /// </summary>
            [JsonProperty("data")]
            public UserLoginData Data { get; set; }
        }

        public class UserLoginData
        {
            [JsonProperty("Name")]
            public string Name { get; set; }

            [JsonProperty("Email")]
            public string Email { get; set; }

            [JsonProperty("Password")]
            public string Password { get; set; }

            [JsonProperty("Verified")]
            public bool Verified { get; set; }
        }

        // BirthRecords Model
        public class BirthRecordsModel
        {
            [JsonProperty("error")]
            public bool Error { get; set; }

            /// <summary>
            /// A list because one response can carry several birth records, one per saved person.
            /// </summary>
            [JsonProperty("data")]
            public List<BirthRecordsData> Data { get; set; }
        }

        public class BirthRecordsData
        {
            /// <summary>
            /// IDs arrive as JSON numbers mapped to long, as does MemberID below.
            /// </summary>
            [JsonProperty("ID")]
            public long Id { get; set; }

            [JsonProperty("Name")]
            public string Name { get; set; }

            [JsonProperty("City")]
            public string City { get; set; }

            [JsonProperty("Country")]
            public string Country { get; set; }

            [JsonProperty("Latitude")]
            public double Latitude { get; set; }

            [JsonProperty("Longitude")]
            public double Longitude { get; set; }

            [JsonProperty("GMT")]
            public double Gmt { get; set; }

            [JsonProperty("MemberID")]
            public long MemberId { get; set; }

            [JsonProperty("Gender")]
            public bool Gender { get; set; }

            [JsonProperty("TimeCorrection")]
            public long TimeCorrection { get; set; }

            [JsonProperty("BirthDate")]
            public string BirthDate { get; set; }
        }

        // GetCorrectPassword Model
        public class CorrectPasswordModel
        {
            [JsonProperty("error")]
            public bool Error { get; set; }

            /// <summary>
            /// Here data is a plain boolean rather than an object, so the password-check answer is
            /// read directly from it.
            /// </summary>
            [JsonProperty("data")]
            public bool Data { get; set; }
        }
    }
}

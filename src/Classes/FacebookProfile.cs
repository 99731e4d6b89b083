/*
 * Holds a profile's email, id, picture and names, mapping the JSON keys last_name and first_name
 * onto their properties.
 */
using Newtonsoft.Json;

namespace NumerologyExplorer.Classes
{
    public class FacebookProfile
    {
        public string Email { get; set; }
        public string Id { get; set; }
        public Picture Picture { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }
    }
}

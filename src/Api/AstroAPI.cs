using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NumerologyExplorer.Models.UserLoginInfoModel;
using RestSharp;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using static NumerologyExplorer.Models.AstroAPIModel;

namespace NumerologyExplorer.Api
{
    /// <summary>
    /// Client of the obralin.com API (accounts and birth records).
    /// </summary>
    public static class AstroAPI
    {
        /// <summary>
        /// Base address of the API, from the OBRALIN_API_URL setting; the live address when it is not set.
        /// </summary>
        public static string BaseAddress = Setting("OBRALIN_API_URL", "https://obralin.com/api/");

        #region Users

        /// <summary>
        /// Checks the (encrypted) password of an account. Error is true when the email has no account.
        /// </summary>
        public static Task<CorrectPasswordModel> IsPasswordValid(string email, string password)
        {
            RestRequest request = new RestRequest("users/password", Method.Post);
            AddBody(request, new { email, password });
            return SendAsync<CorrectPasswordModel>(request);
        }

        /// <summary>
        /// True when an account with this email exists.
        /// </summary>
        public static async Task<bool> IsUserExist(string email)
        {
            RestRequest request = new RestRequest("users/exists", Method.Get);
            request.AddQueryParameter("email", email);
            return IsDone(await SendAsync<ResultModel>(request));
        }

        /// <summary>
        /// The account with this email (name, email, verified).
        /// </summary>
        public static Task<UserLoginModel> GetUser(string email)
        {
            RestRequest request = new RestRequest("users", Method.Get);
            request.AddQueryParameter("email", email);
            return SendAsync<UserLoginModel>(request);
        }

        /// <summary>
        /// Creates an account; the service sends it a verification mail.
        /// </summary>
        public static async Task<bool> CreateUser(UserLoginInfo userLoginInfo)
        {
            RestRequest request = new RestRequest("users", Method.Post);
            AddBody(request, userLoginInfo);
            return IsDone(await SendAsync<ResultModel>(request));
        }

        /// <summary>
        /// Asks the service to mail a password recovery link; false when the email has no account.
        /// </summary>
        public static async Task<bool> ForgotPassword(string email)
        {
            RestRequest request = new RestRequest("users/forgot-password", Method.Post);
            AddBody(request, new { email });
            return IsDone(await SendAsync<ResultModel>(request));
        }

        #endregion

        #region Birth records

        /// <summary>
        /// The birth records saved on obralin.com by the account with this email.
        /// </summary>
        public static Task<BirthRecordsModel> GetBirthRecord(string email)
        {
            RestRequest request = new RestRequest("birthrecords", Method.Get);
            request.AddQueryParameter("email", email);
            return SendAsync<BirthRecordsModel>(request);
        }

        /// <summary>
        /// Deletes the birth record with this name from the account with this email.
        /// </summary>
        public static async Task<bool> DeleteBirthRecord(string email, string name)
        {
            RestRequest request = new RestRequest("birthrecords", Method.Delete);
            request.AddQueryParameter("email", email);
            request.AddQueryParameter("name", name);
            return IsDone(await SendAsync<ResultModel>(request));
        }

        #endregion

        #region Helpers

        private class ResultModel
        {
            [JsonProperty("error")]
            public bool Error { get; set; }

            [JsonProperty("data")]
            public bool Data { get; set; }
        }

        private static bool IsDone(ResultModel result)
        {
            return !result.Error && result.Data;
        }

        private static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        private static void AddBody(RestRequest request, object body)
        {
            request.AddStringBody(JsonConvert.SerializeObject(body, new StringEnumConverter()), ContentType.Json);
        }

        private static async Task<T> SendAsync<T>(RestRequest request)
        {
            using (RestClient client = new RestClient(new RestClientOptions(BaseAddress)))
            {
                RestResponse response = await client.ExecuteAsync(request);
                if (!response.IsSuccessful)
                {
                    throw response.ErrorException ?? new HttpRequestException($"obralin.com answered {(int)response.StatusCode} {response.StatusDescription}");
                }
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
        }

        #endregion
    }
}

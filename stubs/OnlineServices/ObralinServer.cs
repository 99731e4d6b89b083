// Stand-in for the obralin.com API server (accounts, birth records) and the store page that shows the published app version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OnlineServices
{
    /// <summary>
    /// Serves, on 127.0.0.1, the API routes the app calls (under /api/) and the store page (/store/apps/details),
    /// from in-memory data seeded from a JSON file.
    /// </summary>
    public class ObralinServer
    {
        private readonly object _gate = new object();
        private HttpListener _listener;
        private List<User> _users = new List<User>();
        private Dictionary<string, List<JsonObject>> _birthRecords = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        private string _storeVersion;

        /// <summary>
        /// Address the server listens on, e.g. http://127.0.0.1:5080/ (the API base is this plus "api/").
        /// </summary>
        public string BaseAddress { get; private set; }

        public class User
        {
            public string Name { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public bool Verified { get; set; }
        }

        private class Seed
        {
            public List<User> Users { get; set; }
            public Dictionary<string, List<JsonObject>> BirthRecords { get; set; }
            public string StoreVersion { get; set; }
        }

        /// <summary>
        /// Loads the seed file and starts listening; port 0 picks a free port.
        /// </summary>
        public void Start(int port, string seedPath)
        {
            Seed seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            _users = seed.Users ?? new List<User>();
            foreach (KeyValuePair<string, List<JsonObject>> records in seed.BirthRecords ?? new Dictionary<string, List<JsonObject>>())
            {
                _birthRecords[records.Key] = records.Value;
            }
            _storeVersion = seed.StoreVersion;

            for (int attempt = 1; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                _listener = new HttpListener();
                _listener.Prefixes.Add($"http://127.0.0.1:{chosen}/");
                try
                {
                    _listener.Start();
                    BaseAddress = $"http://127.0.0.1:{chosen}/";
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    _listener.Close();
                }
            }
            Task.Run(Listen);
        }

        public void Stop()
        {
            if (_listener != null && _listener.IsListening)
            {
                _listener.Stop();
                _listener.Close();
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || !_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        #region Routes

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string route = request.HttpMethod + " " + request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
            try
            {
                lock (_gate)
                {
                    switch (route)
                    {
                        case "POST api/users/password":
                            {
                                JsonNode body = ReadBody(request);
                                User user = FindUser(Text(body, "email"));
                                if (user == null)
                                    Reply(context, new { error = true, data = false, message = "No account with this email." });
                                else
                                    Reply(context, new { error = false, data = user.Password == Text(body, "password") });
                                break;
                            }
                        case "GET api/users/exists":
                            Reply(context, new { error = false, data = FindUser(Query(request, "email")) != null });
                            break;
                        case "GET api/users":
                            {
                                User user = FindUser(Query(request, "email"));
                                if (user == null)
                                    Reply(context, new { error = true, data = (object)null, message = "No account with this email." });
                                else
                                    Reply(context, new { error = false, data = new { user.Name, user.Email, user.Verified } });
                                break;
                            }
                        case "POST api/users":
                            {
                                JsonNode body = ReadBody(request);
                                string email = Text(body, "EmailId");
                                if (FindUser(email) != null)
                                {
                                    Reply(context, new { error = true, data = false, message = "An account with this email exists." });
                                    break;
                                }
                                _users.Add(new User { Name = Text(body, "Name"), Email = email, Password = Text(body, "Password"), Verified = false });
                                Console.WriteLine($"OnlineServices: account created for {email}, verification mail sent");
                                Reply(context, new { error = false, data = true });
                                break;
                            }
                        case "POST api/users/forgot-password":
                            {
                                User user = FindUser(Text(ReadBody(request), "email"));
                                if (user == null)
                                {
                                    Reply(context, new { error = true, data = false, message = "No account with this email." });
                                    break;
                                }
                                Console.WriteLine($"OnlineServices: password recovery link sent to {user.Email}");
                                Reply(context, new { error = false, data = true });
                                break;
                            }
                        case "GET api/birthrecords":
                            {
                                User user = FindUser(Query(request, "email"));
                                if (user == null)
                                    Reply(context, new { error = true, data = new List<JsonObject>(), message = "No account with this email." });
                                else
                                    Reply(context, new { error = false, data = Records(user.Email) });
                                break;
                            }
                        case "DELETE api/birthrecords":
                            {
                                User user = FindUser(Query(request, "email"));
                                if (user == null)
                                {
                                    Reply(context, new { error = true, data = false, message = "No account with this email." });
                                    break;
                                }
                                string name = Query(request, "name");
                                int removed = Records(user.Email).RemoveAll(r => string.Equals((string)r["Name"], name, StringComparison.OrdinalIgnoreCase));
                                Reply(context, new { error = false, data = removed > 0 });
                                break;
                            }
                        case "GET store/apps/details":
                            Reply(context, 200, "text/html; charset=utf-8", StorePage(Query(request, "id")));
                            break;
                        default:
                            Reply(context, 404, "application/json", JsonSerializer.Serialize(new { error = true, message = "No route " + route }));
                            break;
                    }
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is ArgumentException || ex is InvalidOperationException)
            {
                Reply(context, 400, "application/json", JsonSerializer.Serialize(new { error = true, message = ex.Message }));
            }
        }

        private string StorePage(string id)
        {
            return "<!DOCTYPE html><html><head><title>" + WebUtility.HtmlEncode(id) + " - Apps</title></head><body>" +
                "<div class=\"hAyfc\"><div class=\"BgcNfc\">Current Version</div>" +
                "<span class=\"htlgb\"><div class=\"IQ1z0d\"><span class=\"htlgb\">" + WebUtility.HtmlEncode(_storeVersion) + "</span></div></span></div>" +
                "</body></html>";
        }

        #endregion

        #region Helpers

        private User FindUser(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new ArgumentException("An email is required.");
            return _users.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private List<JsonObject> Records(string email)
        {
            if (!_birthRecords.TryGetValue(email, out List<JsonObject> records))
            {
                records = new List<JsonObject>();
                _birthRecords[email] = records;
            }
            return records;
        }

        private static JsonNode ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonNode.Parse(reader.ReadToEnd());
            }
        }

        private static string Text(JsonNode body, string name)
        {
            return body?[name]?.GetValue<string>();
        }

        private static string Query(HttpListenerRequest request, string name)
        {
            return request.QueryString[name];
        }

        private static void Reply(HttpListenerContext context, object answer)
        {
            Reply(context, 200, "application/json", JsonSerializer.Serialize(answer));
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string content)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        #endregion
    }
}

// Stand-in for GroupShareKit (Sdl.Community.GroupShareKit): the client and its REST calls, only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Sdl.Community.GroupShareKit.Auth;
using Sdl.Community.GroupShareKit.Clients;
using Sdl.Community.GroupShareKit.Helpers;

namespace Sdl.Community.GroupShareKit
{
    /// <summary>
    /// Entry point: gets a bearer token from the server's login endpoint and gives access to the
    /// project server and management APIs of the server at the given address.
    /// </summary>
    public class GroupShareClient
    {
        /// <summary>The API scopes a token is asked for.</summary>
        public static IEnumerable<string> AllScopes { get; } = new[] { "ManagementRestApi", "ProjectServerRestApi", "MultiTermRestApi", "TMServerRestApi" };

        public GroupShareClient(GroupShareCredentials credentials, Uri baseAddress)
        {
            var connection = new ApiConnection(baseAddress, credentials);
            Project = new ProjectClient(connection);
            User = new UserClient(connection);
            Role = new RoleClient(connection);
            Organization = new OrganizationClient(connection);
        }

        public ProjectClient Project { get; }
        public UserClient User { get; }
        public RoleClient Role { get; }
        public OrganizationClient Organization { get; }

        /// <summary>
        /// Logs in with basic authentication, sending the scopes as a JSON array, and returns the
        /// token the server answers with. A refused login throws.
        /// </summary>
        public static async Task<string> GetRequestToken(string user, string password, Uri baseAddress, IEnumerable<string> scopes)
        {
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, ApiConnection.Combine(baseAddress, GroupShareApiPaths.Login));
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
                request.Content = new StringContent(JsonConvert.SerializeObject(scopes), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(ApiConnection.ErrorText(response, body));
                }
                body = body.Trim();
                return body.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(body) : body;
            }
        }

        /// <summary>Makes a client that sends the given token with every call.</summary>
        public static Task<GroupShareClient> AuthenticateClient(string token, string user, string password, Uri baseAddress, IEnumerable<string> scopes)
        {
            return Task.FromResult(new GroupShareClient(new GroupShareCredentials(token, user, password), baseAddress));
        }
    }
}

namespace Sdl.Community.GroupShareKit.Auth
{
    /// <summary>The bearer token and the login it was issued for.</summary>
    public class GroupShareCredentials
    {
        public GroupShareCredentials(string token, string login, string password)
        {
            Token = token;
            Login = login;
            Password = password;
        }

        public string Token { get; }
        public string Login { get; }
        public string Password { get; }

        public void Apply(HttpRequestMessage request)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
        }
    }
}

namespace Sdl.Community.GroupShareKit.Helpers
{
    /// <summary>Relative paths of the server's REST API.</summary>
    public static class GroupShareApiPaths
    {
        public const string Login = "authentication/api/1.0/login";
        public const string Projects = "api/projectserver/v2/projects";
        public const string Templates = "api/projectserver/v2/templates";
        public const string Users = "api/management/v2/users";
        public const string Roles = "api/management/v2/roles";
        public const string Organizations = "api/management/v2/organizations";
    }

    /// <summary>Sends JSON requests with the bearer token to one server and reads the JSON answers.</summary>
    public class ApiConnection
    {
        readonly Uri baseAddress;
        readonly GroupShareCredentials credentials;

        public ApiConnection(Uri baseAddress, GroupShareCredentials credentials)
        {
            this.baseAddress = baseAddress ?? throw new ArgumentNullException(nameof(baseAddress));
            this.credentials = credentials;
        }

        public static Uri Combine(Uri baseAddress, string path)
        {
            return new Uri(baseAddress.ToString().TrimEnd('/') + "/" + path.TrimStart('/'));
        }

        public static string ErrorText(HttpResponseMessage response, string body)
        {
            return string.Format("{0} {1}: {2}", (int)response.StatusCode, response.ReasonPhrase, body);
        }

        /// <summary>GETs the path and deserializes the answer; a failed status throws.</summary>
        public async Task<T> Get<T>(string path)
        {
            string body = await SendChecked(HttpMethod.Get, path, null).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(body);
        }

        /// <summary>PUTs the body as JSON; a failed status throws.</summary>
        public Task Put(string path, object body)
        {
            return SendChecked(HttpMethod.Put, path, body);
        }

        /// <summary>Sends the request and returns the status and the body text.</summary>
        public async Task<KeyValuePair<HttpResponseMessage, string>> Send(HttpMethod method, string path, object body)
        {
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(method, Combine(baseAddress, path));
                credentials?.Apply(request);
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }
                HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false);
                string text = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new KeyValuePair<HttpResponseMessage, string>(response, text);
            }
        }

        async Task<string> SendChecked(HttpMethod method, string path, object body)
        {
            KeyValuePair<HttpResponseMessage, string> result = await Send(method, path, body).ConfigureAwait(false);
            if (!result.Key.IsSuccessStatusCode)
            {
                throw new HttpRequestException(ErrorText(result.Key, result.Value));
            }
            return result.Value;
        }
    }
}

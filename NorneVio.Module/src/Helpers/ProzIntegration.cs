/*
 * REST client for the ProZ.com API v2. Every call goes to the address in the App.config setting
 * ProzApiUrl (default https://api.proz.com/v2/) with the user's OAuth access token as a bearer
 * token; the token is the one HelpersProz stored on the User and SessionParametersUser carries
 * after login. Answers are JSON read with Json.NET into the NonPersistent ProZ classes, so their
 * ShouldSerialize methods and JsonIgnore marks decide what is sent. A list may come as a bare
 * array or inside a "data" member, and a single record bare or inside "data" (or "wiwo" for WIWO
 * entries).
 *
 * Resources used: blueboard (search, q and page), blueboard/{id} (summary, contact, entries),
 * blueboard/{id}/contact (contact fields and LWA records), POST blueboard/{id}/entries;
 * definitions/languages, software, disciplines/general, disciplines/specific, language-services,
 * countries; wiwos (list with page, user_uuid, from_platform), wiwos/{id} (GET, PATCH, DELETE),
 * POST wiwos; users/me; jobs (list with page, POST); POST media (multipart part "file");
 * invoices (paged by _links.next). The token refresh posts to the OAuth token address in the
 * setting ProzTokenUrl (default https://www.proz.com/oauth/token).
 *
 * Reading calls return null when the server can't be reached or refuses; GetJobPostings throws
 * instead, because its caller stops on an exception.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace NorneVio.Module.Helpers
{
    public static class ProzIntegration
    {
        public const string DefaultApiUrl = "https://api.proz.com/v2/";
        public const string DefaultTokenUrl = "https://www.proz.com/oauth/token";
        /// <summary>
        /// Name under which this program marks the WIWO entries it posts (from_platform).
        /// </summary>
        public const string PlatformName = "evvavo";

        private const string ClientId = "YOUR_PROZ_CLIENT_ID";
        private const string ClientSecret = "YOUR_PROZ_CLIENT_SECRET";

        #region Plumbing
        /// <summary>
        /// Base address of the API, always ending with a slash.
        /// </summary>
        public static string ApiUrl
        {
            get
            {
                string url = Helpers.ServiceAddress("ProzApiUrl", DefaultApiUrl).Trim();
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        public static string TokenUrl
        {
            get
            {
                return Helpers.ServiceAddress("ProzTokenUrl", DefaultTokenUrl).Trim();
            }
        }

        /// <summary>
        /// Envelope of a paged list.
        /// </summary>
        private class ProzPage<T>
        {
            public Link _links { get; set; }
            public List<T> data { get; set; }
        }

        private static IRestResponse Execute(string resource, Method method, string accessToken = null, Action<RestRequest> prepare = null)
        {
            var client = new RestClient(ApiUrl);
            var request = new RestRequest(resource, method);
            string token = Helpers.IsNullOrWhiteSpace(accessToken) ? SessionParametersUser.ProzAccessToken : accessToken;
            if (!Helpers.IsNullOrWhiteSpace(token))
                request.AddHeader("Authorization", "Bearer " + token.Trim());
            request.AddHeader("Accept", "application/json");
            prepare?.Invoke(request);
            return client.Execute(request);
        }

        private static void AddJsonBody(RestRequest request, string json)
        {
            request.AddParameter("application/json", json, ParameterType.RequestBody);
        }

        private static bool IsSuccess(IRestResponse response)
        {
            return response != null && response.ResponseStatus == ResponseStatus.Completed
                && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
        }

        /// <summary>
        /// The member named by one of the keys when the answer is an object that has it,
        /// otherwise the whole answer.
        /// </summary>
        private static JToken Unwrap(string content, params string[] keys)
        {
            if (Helpers.IsNullOrWhiteSpace(content))
                return null;
            JToken token = JToken.Parse(content);
            if (token is JObject obj)
            {
                foreach (string key in keys)
                {
                    JToken inner = obj[key];
                    if (inner != null && inner.Type != JTokenType.Null)
                        return inner;
                }
            }
            return token;
        }

        private static T ReadRecord<T>(IRestResponse response, params string[] keys) where T : class
        {
            JToken token = Unwrap(response.Content, keys);
            if (token == null || token.Type != JTokenType.Object)
                return null;
            return token.ToObject<T>();
        }

        private static List<T> ReadList<T>(IRestResponse response)
        {
            JToken token = Unwrap(response.Content, "data");
            if (token == null || token.Type != JTokenType.Array)
                return new List<T>();
            return token.ToObject<List<T>>();
        }

        /// <summary>
        /// GET of a single record; null on any failure.
        /// </summary>
        private static T GetRecord<T>(string resource, params string[] keys) where T : class
        {
            try
            {
                IRestResponse response = Execute(resource, Method.GET);
                if (!IsSuccess(response))
                    return null;
                return ReadRecord<T>(response, keys);
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: " + resource);
                return null;
            }
        }

        /// <summary>
        /// GET of a list; null on any failure.
        /// </summary>
        private static List<T> GetList<T>(string resource)
        {
            try
            {
                IRestResponse response = Execute(resource, Method.GET);
                if (!IsSuccess(response))
                    return null;
                return ReadList<T>(response);
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: " + resource);
                return null;
            }
        }

        /// <summary>
        /// Readable text of a refused request: the server's error messages when it sent any,
        /// otherwise the status and body.
        /// </summary>
        private static string ErrorText(IRestResponse response)
        {
            if (response == null)
                return "No response from ProZ.com.";
            if (response.ResponseStatus != ResponseStatus.Completed)
                return Helpers.IsNullOrWhiteSpace(response.ErrorMessage) ? "ProZ.com can't be reached." : response.ErrorMessage;
            try
            {
                JToken token = JToken.Parse(response.Content);
                if (token is JObject obj)
                {
                    JToken errors = obj["errors"];
                    if (errors is JArray array)
                    {
                        var lines = array.Select(x => x.Type == JTokenType.Object
                            ? (string)(x["detail"] ?? x["message"] ?? x["title"]) ?? x.ToString(Formatting.None)
                            : x.ToString());
                        return string.Join(Environment.NewLine, lines);
                    }
                    if (errors is JObject errorObject)
                        return string.Join(Environment.NewLine, errorObject.Properties().Select(x => x.Name + ": " + x.Value.ToString(Formatting.None)));
                    JToken message = obj["message"] ?? obj["error_description"] ?? obj["error"];
                    if (message != null)
                        return message.ToString();
                }
            }
            catch (Exception)
            {
            }
            return ((int)response.StatusCode).ToString() + " " + response.StatusDescription + Environment.NewLine + response.Content;
        }
        #endregion

        #region Blue Board
        /// <summary>
        /// One page of the outsourcer search; an empty search lists all.
        /// </summary>
        public static BlueBoardRequestResult GetBlueBoardData(string search, int page)
        {
            string resource = "blueboard?page=" + Math.Max(page, 1);
            if (!Helpers.IsNullOrWhiteSpace(search))
                resource += "&q=" + Uri.EscapeDataString(search.Trim());
            return GetRecord<BlueBoardRequestResult>(resource);
        }

        /// <summary>
        /// Summary, contact details and all entries of one outsourcer.
        /// </summary>
        public static BlueBoardEntryFullResponse GetBlueBoardDataFull(int blueBoardId)
        {
            if (blueBoardId < 1)
                return null;
            return GetRecord<BlueBoardEntryFullResponse>("blueboard/" + blueBoardId);
        }

        /// <summary>
        /// Contact fields and LWA records of one outsourcer.
        /// </summary>
        public static BlueBoardSingleEntry GetBlueBoardEntry(int blueBoardId)
        {
            if (blueBoardId < 1)
                return null;
            return GetRecord<BlueBoardSingleEntry>("blueboard/" + blueBoardId + "/contact", "data");
        }

        /// <summary>
        /// Posts the user's entry (a new rating, a change, or a removal request when op is set)
        /// and returns the id the server gave it. On failure it returns null and leaves the
        /// server's reason in SessionParameters.CantCloseReason.
        /// </summary>
        public static int? BlueboardPost(BlueBoardEntry entry, int blueBoardId)
        {
            if (entry == null || blueBoardId < 1)
                return null;
            try
            {
                string json = JsonConvert.SerializeObject(entry);
                IRestResponse response = Execute("blueboard/" + blueBoardId + "/entries", Method.POST, null, r => AddJsonBody(r, json));
                if (!IsSuccess(response))
                {
                    SessionParameters.CantCloseReason = ErrorText(response);
                    return null;
                }
                BlueBoardEntryPostResponse result = JsonConvert.DeserializeObject<BlueBoardEntryPostResponse>(response.Content);
                if (result?.data != null)
                    return result.data.id;
                BlueBoardEntry plain = ReadRecord<BlueBoardEntry>(response);
                return plain?.id ?? entry.id;
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: Blue Board entry");
                SessionParameters.CantCloseReason = ex.Message;
                return null;
            }
        }
        #endregion

        #region Definitions
        public static List<ProzLanguage> GetLanguages()
        {
            return GetList<ProzLanguage>("definitions/languages");
        }

        public static List<ProzSoftware> GetSoftware()
        {
            return GetList<ProzSoftware>("definitions/software");
        }

        public static List<ProzDisciplineGeneral> GetDisciplinesGen()
        {
            return GetList<ProzDisciplineGeneral>("definitions/disciplines/general");
        }

        public static List<ProzDiscipline> GetDisciplines()
        {
            return GetList<ProzDiscipline>("definitions/disciplines/specific");
        }

        public static List<ProzLanguageService> GetLanguageServices()
        {
            return GetList<ProzLanguageService>("definitions/language-services");
        }

        /// <summary>
        /// Countries as lookup items for the editors.
        /// </summary>
        public static List<ProzCountry> GetCountriesDef()
        {
            return GetList<ProzCountry>("definitions/countries");
        }

        /// <summary>
        /// Countries as plain code/name pairs; an empty list when they can't be read.
        /// </summary>
        public static List<CountryCode> GetCountries()
        {
            return GetList<CountryCode>("definitions/countries") ?? new List<CountryCode>();
        }
        #endregion

        #region WIWO
        /// <summary>
        /// One page of WIWO entries. source 0: the user's own entries (prozId is the user's uuid);
        /// 1: entries posted from this program; 2: all entries.
        /// </summary>
        public static WIWOEntries GetWIWOEntries(string prozId, int page, int source)
        {
            string resource = "wiwos?page=" + Math.Max(page, 1);
            if (source == 0)
            {
                if (Helpers.IsNullOrWhiteSpace(prozId))
                    return new WIWOEntries { wiwos = new List<WIWOEntry>() };
                resource += "&user_uuid=" + Uri.EscapeDataString(prozId.Trim());
            }
            else if (source == 1)
            {
                resource += "&from_platform=" + PlatformName;
            }
            return GetRecord<WIWOEntries>(resource);
        }

        /// <summary>
        /// The entry with the id, or null when there is none (an id of 0 asks nothing).
        /// </summary>
        public static WIWOEntry GetWIWOEntry(int id)
        {
            if (id < 1)
                return null;
            return GetRecord<WIWOEntry>("wiwos/" + id, "wiwo", "data");
        }

        /// <summary>
        /// Creates the entry (id 0) or updates it (id set) and returns it as the server stored
        /// it, or null on failure. The user's token is used when a user is given, otherwise the
        /// session's.
        /// </summary>
        public static WIWOEntry WIWOPost(WIWOEntry entry, User user)
        {
            if (entry == null)
                return null;
            string token = user != null && !Helpers.IsNullOrWhiteSpace(user.ProzAccessToken) ? user.ProzAccessToken : null;
            string resource = entry.id > 0 ? "wiwos/" + entry.id : "wiwos";
            Method method = entry.id > 0 ? Method.PATCH : Method.POST;
            try
            {
                string json = JsonConvert.SerializeObject(entry);
                IRestResponse response = Execute(resource, method, token, r => AddJsonBody(r, json));
                if (!IsSuccess(response))
                {
                    SessionParameters.CantCloseReason = ErrorText(response);
                    return null;
                }
                return ReadRecord<WIWOEntry>(response, "wiwo", "data");
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: " + resource);
                return null;
            }
        }

        public static bool WIWODelete(int id)
        {
            if (id < 1)
                return false;
            IRestResponse response = Execute("wiwos/" + id, Method.DELETE);
            return IsSuccess(response);
        }

        /// <summary>
        /// Uploads a picture (PNG bytes) and returns its media record, or null on failure.
        /// </summary>
        public static ProzImage ImagePost(byte[] image)
        {
            if (image == null || image.Length == 0)
                return null;
            try
            {
                IRestResponse response = Execute("media", Method.POST, null, r => r.AddFile("file", image, "image.png", "image/png"));
                if (!IsSuccess(response))
                    return null;
                return ReadRecord<ProzImage>(response, "data");
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: media");
                return null;
            }
        }
        #endregion

        #region User
        /// <summary>
        /// The signed-in user's profile with membership details, or null.
        /// </summary>
        public static ProzUser GetUserData()
        {
            return GetRecord<ProzUser>("users/me", "data");
        }

        /// <summary>
        /// The signed-in user's uuid, or null.
        /// </summary>
        public static string GetUserProzId()
        {
            return GetUserData()?.uuid;
        }

        /// <summary>
        /// Trades the user's refresh token for a new access token and saves both on the user
        /// (committing the object space). Returns false when there is no refresh token or the
        /// server refuses it; the caller then clears the stored access data.
        /// </summary>
        public static bool RefreshToken(IObjectSpace os, User user)
        {
            if (user == null || Helpers.IsNullOrWhiteSpace(user.ProzRefreshToken))
                return false;

            var client = new RestClient(TokenUrl);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Accept", "application/json");
            request.AddParameter("grant_type", "refresh_token");
            request.AddParameter("refresh_token", user.ProzRefreshToken.Trim());
            request.AddParameter("client_id", ClientId);
            request.AddParameter("client_secret", ClientSecret);
            IRestResponse response = client.Execute(request);
            if (!IsSuccess(response))
                return false;

            Dictionary<string, string> tokens = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
            string accessToken;
            if (tokens == null || !tokens.TryGetValue("access_token", out accessToken) || Helpers.IsNullOrWhiteSpace(accessToken))
                return false;

            user.ProzAccessToken = accessToken.Trim();
            user.ProzAccessTokenDue = DateTime.Now.AddDays(13);
            string refreshToken;
            if (tokens.TryGetValue("refresh_token", out refreshToken) && !Helpers.IsNullOrWhiteSpace(refreshToken))
            {
                user.ProzRefreshToken = refreshToken.Trim();
                user.ProzRefreshTokenDue = DateTime.Now.AddDays(59);
            }
            SessionParametersUser.ProzAccessToken = user.ProzAccessToken;
            os?.CommitChanges();
            return true;
        }
        #endregion

        #region Jobs
        /// <summary>
        /// The user's job postings, starting at the page given and following the next links.
        /// Throws when the server can't be read.
        /// </summary>
        public static List<ProzJobPostingDomain> GetJobPostings(int page)
        {
            var result = new List<ProzJobPostingDomain>();
            int current = Math.Max(page, 1);
            while (true)
            {
                IRestResponse response = Execute("jobs?page=" + current, Method.GET);
                if (!IsSuccess(response))
                    throw new InvalidOperationException("ProZ.com job postings can't be read: " + ErrorText(response));
                JToken token = JToken.Parse(response.Content);
                if (token.Type == JTokenType.Array)
                {
                    result.AddRange(token.ToObject<List<ProzJobPostingDomain>>());
                    break;
                }
                var pageData = token.ToObject<ProzPage<ProzJobPostingDomain>>();
                if (pageData?.data != null)
                    result.AddRange(pageData.data);
                if (pageData?.data == null || pageData.data.Count == 0 || pageData._links?.next == null || Helpers.IsNullOrWhiteSpace(pageData._links.next.href))
                    break;
                current++;
            }
            return result;
        }

        /// <summary>
        /// Posts a job (the JSON built by the job posting editor). Key true with the stored
        /// posting as Value on success; Key false with the error text as Value otherwise.
        /// </summary>
        public static KeyValuePair<bool, object> PostJob(string json)
        {
            try
            {
                IRestResponse response = Execute("jobs", Method.POST, null, r => AddJsonBody(r, json));
                if (!IsSuccess(response))
                    return new KeyValuePair<bool, object>(false, ErrorText(response));
                ProzJobPostingDomain posted = ReadRecord<ProzJobPostingDomain>(response, "data");
                if (posted == null)
                    return new KeyValuePair<bool, object>(false, "ProZ.com returned no job posting.");
                return new KeyValuePair<bool, object>(true, posted);
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, object>(false, ex.Message);
            }
        }
        #endregion

        #region Invoices
        /// <summary>
        /// All invoices of the user's ProZ.com invoicing, each keyed by its uuid (or its id when
        /// it has none); null when they can't be read.
        /// </summary>
        public static List<KeyValuePair<string, ProzInvoice>> GetInvoices()
        {
            var result = new List<KeyValuePair<string, ProzInvoice>>();
            int page = 1;
            try
            {
                while (true)
                {
                    IRestResponse response = Execute("invoices?page=" + page, Method.GET);
                    if (!IsSuccess(response))
                        return page == 1 ? null : result;
                    JToken token = JToken.Parse(response.Content);
                    List<ProzInvoice> invoices;
                    Link links = null;
                    if (token.Type == JTokenType.Array)
                    {
                        invoices = token.ToObject<List<ProzInvoice>>();
                    }
                    else
                    {
                        var pageData = token.ToObject<ProzPage<ProzInvoice>>();
                        invoices = pageData?.data ?? new List<ProzInvoice>();
                        links = pageData?._links;
                    }
                    foreach (ProzInvoice invoice in invoices.Where(x => x != null))
                    {
                        string key = Helpers.IsNullOrWhiteSpace(invoice.uuid) ? invoice.id.ToString() : invoice.uuid;
                        result.Add(new KeyValuePair<string, ProzInvoice>(key, invoice));
                    }
                    if (invoices.Count == 0 || links?.next == null || Helpers.IsNullOrWhiteSpace(links.next.href))
                        break;
                    page++;
                }
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, "ProZ.com: invoices");
                return null;
            }
            return result;
        }
        #endregion
    }
}

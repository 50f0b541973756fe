/*
 * Wraps the translation service's REST API in blocking static calls that read and create clients,
 * domains, projects, jobs, analyses, translation memories, term bases and users. Every public call
 * first gets an access token through GetToken. GetToken reuses a token cached in application
 * settings or session parameters until its stored due time; otherwise it logs in with the first
 * User's stored credentials through Connect, which refreshes both caches. Each request then passes
 * the token as a query or form parameter, treats only status 200 or 201 as success, and
 * deserializes the JSON reply into the matching model type. Create and update calls hand failed
 * replies to ProcessError, which shows the error code and description to the user, while read
 * calls fail quietly with null or an empty list.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NorneVio.Module.Helpers.Memsource
{
    /// <summary>
    /// Has no instance state; the only shared state is the token and due-time pair kept in
    /// AppSetting and SessionParametersUser. Connect writes that pair and both GetToken overloads
    /// read it, so the public methods can be called in any order and each one logs in by itself
    /// when needed.
    /// </summary>
    public static class HelpersMemsource {
        /// <summary>
        /// Root of the service's web API: the MemsourceWebUrl setting, else the address below. The
        /// legacy v2, v4 and v8 calls append their api/... paths to it.
        /// </summary>
        static readonly string webUri = Helpers.ServiceAddress("MemsourceWebUrl", "https://cloud.memsource.com/web/");
        /// <summary>
        /// Prefix for the v1 endpoints built from a relative service path. A call appends a path
        /// such as clients or projects/{id}/jobs, then the token query parameter. Several methods
        /// below use other versioned paths under webUri instead of this prefix.
        /// </summary>
        static readonly string baseUri = webUri + "api2/v1/";

        //získat zákazníky
        public static List<MemsourceClient> GetClients(IObjectSpace os, int pageNumber = 0) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            // A blank token means no cached token is valid and no login could be made. The caller
            // then gets null, which it can tell apart from the empty list returned when the
            // request itself fails.
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat zákazníky
            string service = "clients";
            string uri = baseUri + service + "?token=" + token;
            // Only positive page numbers are sent; 0 or a negative value leaves the parameter out,
            // so the service returns its default page. With 2 the URI ends in &pageNumber=2.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceClient>();
            // A new HttpClient is created per call and disposed by the using block; .Result blocks
            // the calling thread until the response arrives.
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                // Both 200 and 201 count as success. Any other status leaves result as the empty
                // list created above, and no message is shown.
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    // Null values and JSON members with no matching property are ignored, so extra
                    // fields in the reply do not make deserialization fail.
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The reply is a page wrapper, and only its content list is handed back to the
                    // caller.
                    var clientList = JsonConvert.DeserializeObject<MemsourceClientList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (clientList != null) {
                        result = clientList.content;
                    }
                }
            }

            return result;
        } //GetClients

        //založit zákazníka
        public static MemsourceClient CreateClient(XafApplication application, IObjectSpace os, MemsourceClient clientToCreate) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit zákazníka
            string service = "clients";
            string uri = baseUri + service + "?token=" + token;
            // These settings are used for both the request and the reply. Null properties are left
            // out of the posted JSON, so only fields that were set reach the service, and dates
            // are converted to UTC and written with the custom format whose K adds the zone
            // marker.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                // The whole client object is serialized as the body and sent as UTF-8 JSON.
                var content = new StringContent(JsonConvert.SerializeObject(clientToCreate, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                // On success a new object is built from the reply body; clientToCreate itself is
                // not updated. On any other status the reply goes to ProcessError, which may show
                // a message.
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceClient>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            // Reached both after an error status and when the reply deserializes to null, so a
            // null result does not by itself mean a message was shown.
            return null;
        } //CreateClient

        //založit doménu
        public static MemsourceDomain CreateDomain(XafApplication application, IObjectSpace os, MemsourceDomain domainToCreate) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit doménu
            string service = "domains";
            // Same request shape as CreateClient, but posted to the domains endpoint and read back
            // as MemsourceDomain.
            string uri = baseUri + service + "?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                var content = new StringContent(JsonConvert.SerializeObject(domainToCreate, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                // As with clients, a failed status is shown through ProcessError and the method
                // returns null.
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceDomain>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //CreateDomain

        //založit subdoménu
        public static MemsourceSubDomain CreateSubDomain(XafApplication application, IObjectSpace os, MemsourceSubDomain domainToCreate) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit subdoménu
            string service = "subDomains";
            // Same pattern as CreateDomain, posted to the subDomains endpoint and read back as
            // MemsourceSubDomain.
            string uri = baseUri + service + "?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                var content = new StringContent(JsonConvert.SerializeObject(domainToCreate, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceSubDomain>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //CreateSubDomain

        //získat doménu
        public static List<MemsourceDomain> GetDomains(IObjectSpace os, int pageNumber = 0) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat domény
            string service = "domains";
            string uri = baseUri + service + "?token=" + token;
            // Paging follows the same rule as GetClients: only a positive page number is appended.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceDomain>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The content list of the domain page wrapper becomes the result. A failed
                    // status or a null wrapper leaves the empty list.
                    var domainList = JsonConvert.DeserializeObject<MemsourceDomainList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (domainList != null) {
                        result = domainList.content;
                    }
                }
            }

            return result;
        } //GetDomains

        //získat subdoménu
        public static List<MemsourceSubDomain> GetSubDomains(IObjectSpace os, int pageNumber = 0) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat subdomény
            string service = "subDomains";
            // Sub-domains are listed from their own endpoint, with the same paging and empty-list
            // rules as domains.
            string uri = baseUri + service + "?token=" + token;
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceSubDomain>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var subDomainList = JsonConvert.DeserializeObject<MemsourceSubDomainList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (subDomainList != null) {
                        result = subDomainList.content;
                    }
                }
            }

            return result;
        } //GetSubDomains

        //připojit se a získat token
        //pokud existuje v AppSetting platný token (MemsourceToken, MemsourceTokenDue), vrátí ho
        //jinak použije login prvního uživatele
        public static string GetToken(IObjectSpace os) {
            // The cached token and its due time are read from application settings, so every
            // caller that uses the same settings shares one token.
            string result = AppSetting.GetStringValue("MemsourceToken", "");
            DateTime resultDue = AppSetting.GetDateValue("MemsourceTokenDue", DateTime.MinValue);
            // A token is reused only while it is non-blank and its due time is still in the
            // future. DateTime.MinValue, the default when no due time was saved, always fails this
            // test.
            if (!Helpers.IsNullOrWhiteSpace(result) && resultDue > DateTime.Now) {
                return result;
            }


            //přihlásit se jinak
            var user = os.GetObjects<User>().FirstOrDefault();
            // Falls back to logging in with the credentials of whatever User the object space
            // returns first. Login and password must both be non-blank; otherwise the method
            // returns null and every API call returns its no-token result.
            if (user != null && !Helpers.IsNullOrWhiteSpace(user.MemSourceLogin) && !Helpers.IsNullOrWhiteSpace(user.MemSourcePassword)) {
                return Connect(user.MemSourceLogin, user.MemSourcePassword);
            }

            return null;
        } //GetToken

        /// <summary>
        /// Variant for code that works with XPO sessions rather than object spaces. It prefers the
        /// values held in SessionParametersUser and reads application settings only to fill in
        /// blanks.
        /// </summary>
        public static string GetToken(Session session) {
            string result = SessionParametersUser.MemsourceToken;
            DateTime resultDue = SessionParametersUser.MemsourceTokenDue;
            // Each half of the pair is refilled on its own: a blank token is reloaded from
            // settings, and a MinValue due time is reloaded from settings. Each reloaded value is
            // written back to the session parameters, so later calls skip the settings read.
            if (Helpers.IsNullOrWhiteSpace(result)) {
                result = AppSetting.GetStringValue("MemsourceToken", "");
                SessionParametersUser.MemsourceToken = result;
            }
            if (resultDue == DateTime.MinValue) {
                resultDue = AppSetting.GetDateValue("MemsourceTokenDue", DateTime.MinValue);
                SessionParametersUser.MemsourceTokenDue = resultDue;
            }

            // A due time already held in session parameters is not refreshed from settings. Once
            // it has passed, this overload logs in again through Connect even if settings hold a
            // newer token.
            if (!Helpers.IsNullOrWhiteSpace(result) && resultDue > DateTime.Now) {
                return result;
            }


            //přihlásit se jinak
            var user = session.Query<User>().FirstOrDefault();
            // Login uses the first User from the session query, the same rule as in the
            // object-space overload.
            if (user != null && !Helpers.IsNullOrWhiteSpace(user.MemSourceLogin) && !Helpers.IsNullOrWhiteSpace(user.MemSourcePassword)) {
                return Connect(user.MemSourceLogin, user.MemSourcePassword);
            }

            return null;
        } //GetToken

        /// <summary>
        /// Posts the user name and password as JSON to the login endpoint and returns the token
        /// string. It returns null when the reply has no token object or when anything throws. On
        /// success it stores the token with a due time 23.5 hours from now in both application
        /// settings and session parameters, so the next GetToken call of either overload reuses it;
        /// a login at 10:00 is reused until 09:30 the next day.
        /// </summary>
        public static string Connect(string userName, string password) {
            string uri = baseUri + "auth/login";
            HttpClient client = new HttpClient();

            HttpMethod method = new HttpMethod("POST");
            // JObject writes the two fields with proper JSON escaping, so quotes or backslashes in
            // either value keep the body valid.
            JObject jsonObject = new JObject();
            jsonObject.Add("userName", userName);
            jsonObject.Add("password", password);
            HttpRequestMessage request = new HttpRequestMessage(method, uri) {
                Content = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json")
            };

            // Before sending, the try block sets the process-wide ServicePointManager protocol to
            // TLS 1.2, which affects later requests in the process that go through the .NET
            // Framework HTTP stack, not only this one. Any exception, including a network failure
            // or an unparsable reply, returns null.
            try {
                //domy config raději na Tls12
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpResponseMessage response = client.SendAsync(request).Result;
                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                // Only the token field of the reply is used; the due time is computed locally
                // below rather than read from the reply.
                var tokenObject = JsonConvert.DeserializeObject<MemsourceToken>(response.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                if (tokenObject != null) {
                    //uložit a vrátit token
                    AppSetting.SaveStringValue("MemsourceToken", tokenObject.token);
                    // The settings pair and the session pair get the same token and each a due
                    // time 23.5 hours from its own DateTime.Now call.
                    AppSetting.SaveDateValue("MemsourceTokenDue", DateTime.Now.AddHours(23.5));
                    SessionParametersUser.MemsourceToken = tokenObject.token;
                    SessionParametersUser.MemsourceTokenDue = DateTime.Now.AddHours(23.5);
                    return tokenObject.token;
                }
            } catch (Exception) {
                return null;
            } finally {
                request.Dispose();
                client.Dispose();
            }

            //default
            return null;
        } //Connect

        //chyba
        private static void ProcessError(XafApplication application, HttpResponseMessage res, string resStr = null) {
            // resStr lets a caller pass a body it has already read; when resStr is null the body
            // is read from res. No caller in this class passes it.
            string content = resStr;
            if (content == null && res != null) {
                content = res.Content.ReadAsStringAsync().Result;
            }
            // An empty or whitespace body produces no message at all, so a failed call with no
            // body stays silent.
            if (Helpers.IsNullOrWhiteSpace(content)) {
                return;
            }
            try {
                // The body must be a JSON object. An array or non-JSON text throws, and the catch
                // then shows the exception text instead of the formatted message.
                var data = JsonConvert.DeserializeObject<JObject>(content);
                // Only replies that carry errorDescription show the formatted message; any other
                // JSON object is ignored silently.
                if (data.ContainsKey("errorDescription")) {
                    //zobrazit okno s chybou
                    string msgResponse = CaptionHelper.GetLocalizedText("Messages", "ServerError1");
                    // ServerError2 and ServerError3 are used as format strings whose first
                    // placeholder receives the error code and the description; ServerError1 is the
                    // heading line.
                    string msgErrorCode = CaptionHelper.GetLocalizedText("Messages", "ServerError2");
                    string msgDescription = CaptionHelper.GetLocalizedText("Messages", "ServerError3");
                    string errCode = string.Empty;
                    string errDescription = string.Empty;

                    // errorCode is optional; when it is missing, the code slot is filled with an
                    // empty string.
                    if (data.ContainsKey("errorCode")) {
                        errCode = data["errorCode"].Value<string>();
                    }
                    if (data.ContainsKey("errorDescription")) {
                        errDescription = data["errorDescription"].Value<string>();
                    }

                    // The message is laid out as heading, blank line, code line and description
                    // line, and shown as an error notification.
                    Helpers.ShowMessage(application, msgResponse + Environment.NewLine + Environment.NewLine + string.Format(msgErrorCode, errCode) + Environment.NewLine + string.Format(msgDescription, errDescription), InformationType.Error);
                }
            } catch (Exception ex) {
                // Exceptions from parsing or reading the fields are not rethrown; the full
                // exception text is shown as an error instead.
                Helpers.ShowMessage(application, ex.ToString(), InformationType.Error);
            }
        } //ProcessError

        //získat mailové šablony
        public static List<MemsourceMailTemplate> GetMailTemplates(IObjectSpace os, int pageNumber) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat šablony mailů
            string service = "emailTemplates";
            string uri = baseUri + service + "?token=" + token;
            // Mail templates follow the same paging rule; a positive page number is appended.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceMailTemplate>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The content list of the template page is returned. A failed status or a null
                    // wrapper leaves the empty list.
                    var templateList = JsonConvert.DeserializeObject<MemsourceMailTemplateList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (templateList != null) {
                        result = templateList.content;
                    }
                }
            }

            return result;
        } //GetMailTemplates

        //získat joby
        public static List<MemsourceJob> GetJobs(IObjectSpace os, int pageNumber, string projectId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat joby projektu
            string service = "projects/" + projectId + "/jobs";
            // Jobs are listed per project, so projectId becomes a path segment in front of jobs.
            string uri = baseUri + service + "?token=" + token;
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }

            var result = new List<MemsourceJob>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The content list of the job page wrapper is returned; a failed status leaves
                    // the empty list.
                    var jobList = JsonConvert.DeserializeObject<MemsourceJobList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (jobList != null) {
                        result = jobList.content;
                    }
                }
            }

            return result;
        } //GetJobs

        //získat job
        public static MemsourceJob GetJob(Session session, string projectId, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(session);
            // This overload gets its token through the session-parameter path of GetToken, while
            // the object-space overload below goes through application settings only.
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat job
            string service = "projects/" + projectId + "/jobs/" + id;
            // Project id and job id both become path segments, giving
            // projects/{projectId}/jobs/{id}.
            string uri = baseUri + service + "?token=" + token;

            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // Returns the single job from the reply, or null on any failed status or empty
                    // reply.
                    var job = JsonConvert.DeserializeObject<MemsourceJob>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (job != null) {
                        return job;
                    }
                }
            }

            return null;
        } //GetJob

        //získat job
        public static MemsourceJob GetJob(IObjectSpace os, string projectId, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat job
            string service = "projects/" + projectId + "/jobs/" + id;
            // Same request as the session overload, but the token comes from
            // GetToken(IObjectSpace).
            string uri = baseUri + service + "?token=" + token;

            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var job = JsonConvert.DeserializeObject<MemsourceJob>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (job != null) {
                        return job;
                    }
                }
            }

            return null;
        } //GetJob

        //založit job (starý postup)
        public static object CreateJob(XafApplication application, IObjectSpace os, string projectId, MemsourceJobCreate job) {
            // The return type is object because the result has three shapes. On success it is a
            // List<KeyValuePair<string,string>> of job part uid and target language. On a failed
            // status it is a single KeyValuePair whose key is error and whose value is the
            // service's description. In every other case it is null, so callers must test the
            // runtime type.
            if (job == null) {
                return null;
            }

            // A non-blank TargetLanguageEditable replaces TargetLanguage: it is split on
            // semicolons and each code is trimmed, so "de; fr" becomes ["de","fr"].
            if (!Helpers.IsNullOrWhiteSpace(job.TargetLanguageEditable)) {
                job.TargetLanguage = job.TargetLanguageEditable.Split(';')
                    .Select(x => x.Trim())
                    .ToArray();
            }
            // With no target language at all, no request is made.
            if (job.TargetLanguage == null) {
                return null;
            }

            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit soubor pro překlad
            string service = webUri + "api/v8/job/create?token=" + token + "&project=" + projectId + "&due=" + job.Deadline.ToString("yyyy-MM-dd H:mm");
            // One targetLang parameter is appended per language, so two languages put targetLang
            // twice in the query. The deadline is written as date, a space, then 24-hour time.
            foreach (var lang in job.TargetLanguage) {
                service += "&targetLang=" + lang;
            }
            // The linguist parameter takes the contractor's MemsourceId and is omitted when no
            // contractor is set.
            if (job.Contractor != null) {
                service += "&linguist=" + job.Contractor.MemsourceId;
            }
            // EscapeUriString escapes characters not allowed in a URI, such as the space in the
            // due value, but leaves ?, & and = as they are, so the query structure built above is
            // kept.
            service = Uri.EscapeUriString(service);
            var client = new RestClient(service);
            var request = new RestRequest(Method.POST);
            // The file is sent as a multipart form part named file, with the bytes and the file
            // name taken from the job.
            request.AddFile("file", job.FileContents, job.FileName);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                var json = JsonConvert.DeserializeObject<JObject>(response.Content);
                // Each element of jobParts yields one pair of uid and targetLang. A reply without
                // jobParts, or with an empty array, falls through to the null return.
                if (json.ContainsKey("jobParts")) {
                    var jobParts = (JArray)json["jobParts"];
                    if (jobParts.Any()) {
                        var output = new List<KeyValuePair<string, string>>();
                        foreach (var jobPart in jobParts) {
                            output.Add(new KeyValuePair<string, string>(jobPart["uid"].ToString(), jobPart["targetLang"].ToString()));
                        }
                        return output;
                    }
                }
            } else {
                //chyba
                try {
                    // On a failed status the body is parsed for errorDescription. If the body is
                    // not JSON or lacks that field, the exception is swallowed and null is
                    // returned.
                    var json = JsonConvert.DeserializeObject<JObject>(response.Content);
                    return new KeyValuePair<string, string>("error", json["errorDescription"].ToString());
                } catch { return null; }
            }

            return null;
        } //CreateJob

        //nastavit status jobu
        //Status joby: CREATEDJOB,TRANSLATING,TRANSLATED,DELIVERED,COMPLETED,CANCELLED,ASSIGNED,DECLINED_BY_PM, REJECTED
        public static bool SetJobStatus(XafApplication application, IObjectSpace os, string jobId, string status) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            //nastavit status
            var client = new RestClient(webUri + "api/v8/job/setStatus");
            // Token, job part id and status are sent as form parameters of a POST. The status
            // string is passed on exactly as given.
            var request = new RestRequest(Method.POST);
            request.AddParameter("token", token);
            request.AddParameter("jobPart", jobId);
            request.AddParameter("status", status);
            IRestResponse response = client.Execute(request);
            // Any status other than 200 or 201 returns false, and no message is shown to the user.
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                return true;
            }

            return false;
        } //setJobStatus

        //zjistit hotov job
        public static JToken GetJobProgress(Session session, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(session);
            // A blank id returns null before any request is made, and so does a missing token.
            if (Helpers.IsNullOrWhiteSpace(token) || Helpers.IsNullOrWhiteSpace(id)) {
                return null;
            }

            //získat počty segmentů
            string service = webUri + "api/v8/job/getSegmentsCount?token=" + token + "&jobPart=" + id;

            // Any exception, including a reply that is not a JSON array, returns null.
            try {
                using (HttpClient client = new HttpClient()) {
                    HttpResponseMessage res = client.GetAsync(service).Result;
                    if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                        JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };
                        // The reply is read as a JSON array, and only its first element is
                        // returned, as a raw JToken the caller reads fields from. An empty array
                        // returns null.
                        var segmentCounts = JsonConvert.DeserializeObject<JArray>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                        if (segmentCounts != null && segmentCounts.Any()) {
                            return segmentCounts[0];
                        }
                    }
                }
            } catch {
                return null;
            }

            return null;
        } //GetJobProgress

        //poslat e-mail
        public static bool NotifyVendor(XafApplication application, IObjectSpace os, string jobId, string templateId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            //upozornit přiřazeného lingvistu
            var client = new RestClient(webUri + "api/v8/job/notifyAssignedLinguist");
            // The job part id and the mail template id are sent as form parameters. The method
            // returns true only on 200 or 201 and shows no message on failure.
            var request = new RestRequest(Method.POST);
            request.AddParameter("token", token);
            request.AddParameter("jobPart", jobId);
            request.AddParameter("emailTemplate", templateId);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                return true;
            }

            return false;
        } //notifyVendor

        //vytvořit analýzu jobů
        public static bool CreateJobAnalysis(XafApplication application, IObjectSpace os, string[] jobId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            //založit analýzu
            var client = new RestClient(webUri + "api/v2/analyse/create");
            var request = new RestRequest(Method.POST);
            request.AddParameter("token", token);
            // jobPart is added once per id, so RestSharp sends the parameter repeatedly; three ids
            // put three jobPart entries in the form. An empty array sends only the token. Only
            // success or failure is reported, not the created analysis.
            foreach (var job in jobId) {
                request.AddParameter("jobPart", job);
            }
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                return true;
            }

            return false;
        } //CreateJobAnalysis

        //získat projekty
        public static List<MemsourceProject> GetProjects(IObjectSpace os, int pageNumber, string projectName) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat projekty
            string uri = baseUri + "projects" + "?token=" + token;
            // Paging follows the usual rule: only a positive page number is added to the query.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            // The name filter is escaped with EscapeDataString, so a name such as R&D becomes
            // R%26D and cannot break the query into extra parameters.
            if (!Helpers.IsNullOrWhiteSpace(projectName)) {
                uri += "&name=" + Uri.EscapeDataString(projectName);
            }

            var result = new List<MemsourceProject>();
            using (HttpClient client = new HttpClient()) {
                // The GET is started on the default thread-pool scheduler and awaited with
                // GetAwaiter().GetResult(). The inner awaits of GetAsync then run without the
                // calling thread's synchronization context, and a failure surfaces as its original
                // exception rather than the AggregateException that .Result throws elsewhere in
                // this class.
                HttpResponseMessage res = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default).StartNew(
                    () => client.GetAsync(uri)).Unwrap().GetAwaiter().GetResult();
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The content list of the project page is returned, and a failed status leaves
                    // the empty list.
                    var projectList = JsonConvert.DeserializeObject<MemsourceProjectList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (projectList != null) {
                        result = projectList.content;
                    }
                }
            }

            return result;
        } //GetProjects


        //získat projekt
        public static MemsourceProject GetProject(Session session, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(session);
            // Token lookup uses the session-parameter path, so this overload suits code holding
            // only an XPO session.
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat projekt
            string uri = baseUri + "projects/" + id + "?token=" + token;

            // Fetches one project by id and returns null on a failed status or an empty reply.
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var project = JsonConvert.DeserializeObject<MemsourceProject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (project != null) {
                        return project;
                    }
                }
            }

            return null;
        } //GetProject

        //založit projekt
        public static MemsourceProject CreateProject(XafApplication application, IObjectSpace os, MemsourceProjectPost project) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit projekt
            string uri = baseUri + "projects?token=" + token;
            // MemsourceProjectPost is the request shape and MemsourceProject the reply shape. Null
            // fields of the post object are omitted from the body, and dates are sent in UTC.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTHH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                var content = new StringContent(JsonConvert.SerializeObject(project, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    // The created project is built from the reply. A failed status goes to
                    // ProcessError instead.
                    var result = JsonConvert.DeserializeObject<MemsourceProject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //CreateProject

        //nahrát referenční soubor
        public static bool UploadReferenceFile(XafApplication application, IObjectSpace os, string projectId, string fileName, string notes, byte[] fileContents) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            //volat službu
            var client = new RestClient(webUri + "api/v2/referenceFile/create");
            // A form POST to a versioned reference-file endpoint, carrying the token and project
            // id.
            var request = new RestRequest(Method.POST);
            request.AddParameter("token", token);
            request.AddParameter("project", projectId);
            // notes is sent only when it is non-blank.
            if (!Helpers.IsNullOrWhiteSpace(notes)) {
                request.AddParameter("notes", notes);
            }
            // The bytes go as a multipart part named file under the given file name. Success is
            // 200 or 201; any other status returns false without a message.
            request.AddFile("file", fileContents, fileName);
            var response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                return true;
            }

            return false;
        } //UploadReferenceFile

        //Analýza projektu
        public static List<MemsourceAnalysis> GetAnalysisByProject(IObjectSpace os, int pageNumber, string projectId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat analýzy projektu
            string service = "projects/" + projectId + "/analyses";
            // Analyses are listed per project, with the usual page rule.
            string uri = baseUri + service + "?token=" + token;
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }

            var result = new List<MemsourceAnalysis>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // Each analysis in the page carries per-language parts, which
                    // ProcessAnalysisAllLanguages turns into quoting rows.
                    var analysisList = JsonConvert.DeserializeObject<MemsourceAnalysisList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (analysisList != null) {
                        result = analysisList.content;
                    }
                }
            }

            return result;
        } //GetAnalysisByProject

        //Termbázy projektu
        public static List<MemsourceProjectTbs> GetProjectTermbases(IObjectSpace os, string projectId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat termbáze projektu
            string uri = baseUri + "projects/" + projectId + "/termBases?token=" + token;
            // Unlike the paged lists, this reply is an object that holds a termBases array rather
            // than a content page. A missing key, a non-array value or a failed status leaves the
            // empty list.
            var result = new List<MemsourceProjectTbs>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var resObj = JsonConvert.DeserializeObject<JObject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    // The is JArray test guards against the key holding null or an object, which
                    // the as cast below would turn into null.
                    if (resObj != null && resObj.ContainsKey("termBases") && resObj["termBases"] is JArray) {
                        return (resObj["termBases"] as JArray).ToObject<List<MemsourceProjectTbs>>();
                    }
                }
            }

            return result;
        } //GetProjectTermbases

        //Translation memory projektu
        public static List<MemsourceProjectTms> GetProjectTranslationMemories(IObjectSpace os, string projectId) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat translation memories projektu
            string uri = baseUri + "projects/" + projectId + "/transMemories?token=" + token;
            var result = new List<MemsourceProjectTms>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var resObj = JsonConvert.DeserializeObject<JObject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    // Same shape as the term base reply, read from the transMemories key.
                    if (resObj != null && resObj.ContainsKey("transMemories") && resObj["transMemories"] is JArray) {
                        return (resObj["transMemories"] as JArray).ToObject<List<MemsourceProjectTms>>();
                    }
                }
            }

            return result;
        } //GetProjectTranslationMemories

        //Project Templates
        public static List<MemsourceProjectTemplate> GetProjectTemplates(IObjectSpace os, int pageNumber) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat šablony projektů
            string uri = baseUri + "projectTemplates?token=" + token;
            // The usual page rule applies to project templates.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceProjectTemplate>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var resObj = JsonConvert.DeserializeObject<JObject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    // The content array is read from a raw JObject instead of a typed wrapper,
                    // then converted to the template list.
                    if (resObj != null && resObj.ContainsKey("content") && resObj["content"] is JArray) {
                        return (resObj["content"] as JArray).ToObject<List<MemsourceProjectTemplate>>();
                    }
                }
            }

            return result;
        } //GetProjectTemplates

        //založit projekt z šablony
        public static MemsourceProject CreateProjectFromTemplate(XafApplication application, IObjectSpace os, string templateId,  string projectName, string sourceLang, List<string> targetLangs, DateTime dateDue, string note) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //založit projekt
            string uri = baseUri + "projects/applyTemplate/" + templateId + "?token=" + token;
            // These settings are used only to deserialize the reply; the request body is built by
            // hand below.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            //sestavit JSON
            var postJson = new JObject();
            // The token is sent both in the query string and as a body field.
            postJson.Add("token", token);
            postJson.Add("name", projectName);
            // sourceLang is added only when non-blank, so a blank value lets the template decide.
            if (!Helpers.IsNullOrWhiteSpace(sourceLang)) {
                postJson.Add("sourceLang", sourceLang);
            }

            //target languages
            if (targetLangs != null && targetLangs.Any()) {
                // Target languages go as a JSON array only when at least one exists; null or empty
                // leaves the field out.
                postJson.Add("targetLangs", new JArray(targetLangs));
            }

            //deadline
            if (dateDue.Year > 1900) {
                // The year test above keeps an unset deadline, such as DateTime.MinValue, out of
                // the body. A set deadline is written as text with the custom format shown.
                postJson.Add("dateDue", dateDue.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
            }

            //notes
            if (!Helpers.IsNullOrWhiteSpace(note)) {
                postJson.Add("note", note);
            }

            //poslat
            using (HttpClient client = new HttpClient()) {
                // The hand-built JSON is posted. A failed status is reported through ProcessError,
                // and a null reply returns null silently.
                var content = new StringContent(postJson.ToString(), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceProject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //CreateProjectFromTemplate

        //zpracovat analýzu (všechny jazyky) (targetTag = TranslationJob nebo TranlationProject)
        public static void ProcessAnalysisAllLanguages(XafApplication Application, IObjectSpace ObjectSpace, string projectId, bool showLanguageSelector, object targetTag) {
            // Builds a results object of quoting rows from the service's analysis and shows it in
            // a popup detail view. With showLanguageSelector the user first picks one language
            // part from a list. Otherwise every language part of every analysis on the default
            // page is added.
            FuzzyTypeKit fuzzyKit = null;
            string memsourceProjectId = string.Empty;
            // targetTag decides the fuzzy scheme and the remote project id. A TranslationJob uses
            // Helpers.DetectDefaultFuzzyKit and the MemsourceId of its TranslationProjectBig,
            // which is null when there is none. A TranslationProject uses its own FuzzyScheme and
            // MemsourceId. Any other object leaves both empty.
            if (targetTag is TranslationJob) {
                var casttag = (TranslationJob)targetTag;
                fuzzyKit = Helpers.DetectDefaultFuzzyKit(targetTag, casttag.Session);
                memsourceProjectId = casttag.TranslationProjectBig?.MemsourceId;
            } else if (targetTag is TranslationProject) {
                var casttag = (TranslationProject)targetTag;
                fuzzyKit = casttag.FuzzyScheme;
                memsourceProjectId = casttag.MemsourceId;
            }

            // The results object lives in its own object space created for
            // NPImportAnalysisResults, separate from ObjectSpace, and starts with the fuzzy scheme
            // chosen above.
            IObjectSpace osres = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
            NPImportAnalysisResults npres = osres.CreateObject<NPImportAnalysisResults>();
            npres.FuzzyScheme = fuzzyKit;
            DetailView viewres = Application.CreateDetailView(osres, npres);
            // The results view carries targetTag in Tag, and so does the selector list below, so
            // the target travels with each view.
            viewres.Tag = targetTag;

            if (showLanguageSelector) {
                //vybírání jazyků
                IObjectSpace os = Application.CreateObjectSpace(typeof(MemsourceAnalysisLanguagePart));
                ListView listView = Application.CreateListView(os, typeof(MemsourceAnalysisLanguagePart), false);
                listView.Tag = targetTag;
                // StopLongOperation is called before a popup is shown, in both branches.
                LongOperations.StopLongOperation(Application);
                // The accept callback processes only the currently focused language part and then
                // opens the results popup. With no current object, or a part without data, it
                // returns and no results view opens.
                Application.ShowViewStrategy.ShowViewInPopupWindow(listView, () => {
                    var lngpart = (MemsourceAnalysisLanguagePart)listView.CurrentObject;
                    if (lngpart == null || lngpart.data == null) {
                        return;
                    }
                    ProcessAnalysisSingleLanguagePart(lngpart, npres);
                    Application.ShowViewStrategy.ShowViewInPopupWindow(viewres, null, null, null, null);
                }, null, null, null);
            } else {
                // Analyses are read from the default page only (page 0), through the object space
                // passed in, using the project id taken from targetTag.
                var projAnalysis = GetAnalysisByProject(ObjectSpace, 0, memsourceProjectId);
                LongOperations.StopLongOperation(Application);
                //postupně zpracuj výsledky analýz z jednotlivých analyzovaných jazyků
                foreach (var instance in projAnalysis ?? new List<MemsourceAnalysis>()) {
                    // Rows from all parts go into the same npres, so row IDs keep counting across
                    // languages and analyses.
                    foreach (var lngpart in instance.analyseLanguageParts) {
                        if (lngpart == null || lngpart.data == null) {
                            continue;
                        }
                        ProcessAnalysisSingleLanguagePart(lngpart, npres);
                    }
                }

                //zobrazit okno s výsledky
                Application.ShowViewStrategy.ShowViewInPopupWindow(viewres, null, null, null, null);
            }
        } //ProcessAnalysisAllLanguages

        //zpracuj data analýzy pro jeden jazyk (vol. z ProcessAnalysisAllLanguages)
        private static void ProcessAnalysisSingleLanguagePart(MemsourceAnalysisLanguagePart data, NPImportAnalysisResults npres) {
            // Both language objects are created once and shared by every row added for this part.
            // They carry only the ISO code from the analysis.
            var tradosSource = new NorneVio.Module.Interfaces.TradosPluginLanguageDomain() { Iso = data.sourceLang };
            var tradosTarget = new NorneVio.Module.Interfaces.TradosPluginLanguageDomain() { Iso = data.targetLang };

            // Rows are appended in a fixed order: 101 percent as perfect, then repetitions, the
            // fuzzy bands 95-99, 85-94, 75-84 and 50-74, then 100 percent, and finally new text
            // from match0. A band whose object is null is skipped, so IDs stay consecutive. ID is
            // Count+1 at the moment of adding; with 8 rows already present, the next row gets 9.
            if (data.data.transMemoryMatches?.match101 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "perfect",
                    Words = data.data.transMemoryMatches.match101.words,
                    Characters = data.data.transMemoryMatches.match101.characters,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }

            // Repetitions are read from data.data directly, not from transMemoryMatches, and carry
            // no fuzzy range.
            if (data.data.repetitions != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "repeated",
                    Words = data.data.repetitions.words,
                    Characters = data.data.repetitions.characters,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }

            // Fuzzy rows carry inclusive band limits in FuzzyMin and FuzzyMax. Together the four
            // bands cover 50 through 99 without gaps.
            if (data.data.transMemoryMatches?.match95 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "fuzzy",
                    Words = data.data.transMemoryMatches.match95.words,
                    Characters = data.data.transMemoryMatches.match95.characters,
                    FuzzyMin = 95,
                    FuzzyMax = 99,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }
            if (data.data.transMemoryMatches?.match85 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "fuzzy",
                    Words = data.data.transMemoryMatches.match85.words,
                    Characters = data.data.transMemoryMatches.match85.characters,
                    FuzzyMin = 85,
                    FuzzyMax = 94,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }
            if (data.data.transMemoryMatches?.match75 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "fuzzy",
                    Words = data.data.transMemoryMatches.match75.words,
                    Characters = data.data.transMemoryMatches.match75.characters,
                    FuzzyMin = 75,
                    FuzzyMax = 84,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }
            if (data.data.transMemoryMatches?.match50 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "fuzzy",
                    Words = data.data.transMemoryMatches.match50.words,
                    Characters = data.data.transMemoryMatches.match50.characters,
                    FuzzyMin = 50,
                    FuzzyMax = 74,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }

            // 100 percent matches are added after the fuzzy bands with both limits set to 100,
            // whereas the 101 perfect row has no limits.
            if (data.data.transMemoryMatches?.match100 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "100%",
                    Words = data.data.transMemoryMatches.match100.words,
                    Characters = data.data.transMemoryMatches.match100.characters,
                    FuzzyMin = 100,
                    FuzzyMax = 100,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }

            // match0 becomes the row of type new, with no fuzzy limits.
            if (data.data.transMemoryMatches?.match0 != null) {
                npres.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() {
                    FuzzyTypeSource = "new",
                    Words = data.data.transMemoryMatches.match0.words,
                    Characters = data.data.transMemoryMatches.match0.characters,
                    ID = npres.NPImportAnalysisResultsRowCollection.Count + 1,
                    TradosSourceLanguage = tradosSource,
                    TradosTargetLanguage = tradosTarget
                });
            }
        } //ProcessAnalysisSingleLanguagePart

        //založit projekt z prostředí
        public static string CreateProjectFromUI(XafApplication application, TranslationProject project) {
            // A null project returns string.Empty without opening any view.
            if (project == null) {
                return string.Empty;
            }

            //projekt
            IObjectSpace os = application.CreateObjectSpace(typeof(MemsourceProject));
            // A MemsourceProject draft in a fresh object space is prefilled from the project and
            // shown for editing. It only serves as a form; the remote project is created from the
            // edited values when the popup is accepted.
            var memsource = os.CreateObject<MemsourceProject>();
            memsource.dateCreated = DateTime.Now;
            memsource.dateDue = project.Term;
            memsource.purchaseOrder = project.PONumber;
            memsource.name = project.ProjectName;

            //client
            List<MemsourceClient> memsourceClients = GetClients(os, 0);
            // Client matching uses only the first page of clients and compares names exactly
            // against the customer's Name or NameShort. The first hit wins, and no hit leaves
            // client empty.
            if (memsourceClients != null && memsourceClients.Any() && project.Customer != null) {
                var clientData = memsourceClients.FirstOrDefault(x => x.name == project.Customer.Name || x.name == project.Customer.NameShort);
                if (clientData != null) {
                    memsource.client = clientData;
                }
            }

            //domain
            if (project.Field != null) {
                // Domain lookup tries three names in order and stops at the first match: the
                // field's category name, the field name, then the field's full path. Each later
                // step runs only while domain is still null.
                List<MemsourceDomain> memsourceDomains = GetDomains(os, 0);
                //category
                if (project.Field.Category != null && memsourceDomains != null) {
                    var domData = memsourceDomains.FirstOrDefault(x => x.name == project.Field.Category.Name);
                    if (domData != null) {
                        memsource.domain = domData;
                    }
                }

                //field name
                if (memsource.domain == null && memsourceDomains != null) {
                    var domData = memsourceDomains.FirstOrDefault(x => x.name == project.Field.Name);
                    if (domData != null) {
                        memsource.domain = domData;
                    }
                }

                //field full path
                if (memsource.domain == null && memsourceDomains != null) {
                    var domData = memsourceDomains.FirstOrDefault(x => x.name == project.Field.FullPath);
                    if (domData != null) {
                        memsource.domain = domData;
                    }
                }
            }

            //jazyky
            memsource.sourceLang = project.SourceLanguage?.Iso2.Replace("-", "_");
            // The source code swaps hyphens for underscores, so en-US becomes en_US. Targets are
            // kept as Language objects fetched into os and are converted the same way when
            // posting.
            foreach (var targetLang in project.TargetLanguageCollection) {
                memsource.TargetLangsList.Add(os.GetObject<Language>(targetLang));
            }

            //detail + obsluha
            DetailView view = application.CreateDetailView(os, memsource);
            // resultId is set inside the accept callback. The method returns the value it holds
            // when ShowViewInPopupWindow returns, so it stays empty if the callback has not run or
            // CreateProject returned null.
            string resultId = string.Empty;
            application.ShowViewStrategy.ShowViewInPopupWindow(view, () => {
                // Returns without posting when the popup closes with no current object or an
                // object of another type.
                if (view.CurrentObject == null || !(view.CurrentObject is MemsourceProject)) {
                    return;
                }

                var editedProject = (MemsourceProject)view.CurrentObject;
                // The post object carries only ids for client, domain and subdomain, each wrapped
                // in MemsourceReferenceId, not the full objects shown in the form.
                var postMemsource = new MemsourceProjectPost();
                if (editedProject.client != null) {
                    postMemsource.client = new MemsourceReferenceId() { id = editedProject.client.id };
                }

                postMemsource.dateDue = editedProject.dateDue;
                if (editedProject.domain != null) {
                    postMemsource.domain = new MemsourceReferenceId() { id = editedProject.domain.id };
                }
                if (editedProject.subDomain != null) {
                    postMemsource.subDomain = new MemsourceReferenceId() { id = editedProject.subDomain.id };
                }

                postMemsource.name = editedProject.name;
                postMemsource.note = editedProject.note;
                postMemsource.sourceLang = editedProject.sourceLang;
                postMemsource.targetLangs = new List<string>();
                // useDefaultProjectSettings is always true for projects created here.
                postMemsource.useDefaultProjectSettings = true;
                foreach (var targetLang in editedProject.TargetLangsList) {
                    postMemsource.targetLangs.Add(targetLang.Iso2.Replace("-", "_"));
                }

                postMemsource.purchaseOrder = editedProject.purchaseOrder;

                // CreateProject shows the service error on failure; the success message appears
                // only when a project comes back.
                MemsourceProject result = CreateProject(application, os, postMemsource);
                if (result != null) {
                    resultId = result.id;
                    Helpers.ShowMessage(application, null, InformationType.Success, "Messages", "SuccessfullyCreated");
                }
            }, null, null, null);

            return resultId;
        } //CreateProjectFromUI

        //vytvoření Translation Memory
        public static MemsourceTranslationMemory TMCreate(XafApplication application, IObjectSpace os, MemsourceTranslationMemory tm) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //vytvoření tm
            string uri = baseUri + "transMemories?token=" + token;
            // Same settings as the other create calls: null properties are omitted, and dates are
            // sent in UTC.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                // The translation memory object is posted as is, and the reply is read back as a
                // new object.
                var content = new StringContent(JsonConvert.SerializeObject(tm, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceTranslationMemory>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //TMCreate

        //vypsat seznam Translation Memory pro projekt
        //get
        public static List<MemsourceTranslationMemory> GetTranslationmemories(XafApplication application, IObjectSpace os, TranslationProject project) {
            // A null project returns null before any token lookup.
            if (project == null) {
                return null;
            }

            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //volat službu
            var client = new RestClient(webUri + "api/v4/transMemory/listByProject");
            var request = new RestRequest(Method.POST);
            request.AddParameter("token", token);
            // A form POST to a versioned listing endpoint, with the project's MemsourceId as the
            // project parameter.
            request.AddParameter("project", project.MemsourceId);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                var json = JsonConvert.DeserializeObject<JObject>(response.Content);
                // Only the relevant array is read. A reply without it, an empty array or a failed
                // status all return null rather than an empty list.
                if (json.ContainsKey("relevant")) {
                    var relevantArr = (JArray)json["relevant"];
                    if (relevantArr.Any()) {
                        return relevantArr.ToObject<List<MemsourceTranslationMemory>>();
                    }
                }
            }

            //default
            return null;
        } //GetTranslationmemories

        //apply na project
        public static bool TranslationMemoryApply(XafApplication application, IObjectSpace os, string projectId, List<MemsourceProjectTms> tms) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            // projectId becomes a path segment of the project's transMemories endpoint.
            string uri = baseUri + "projects/" + projectId + "/transMemories?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            using (HttpClient client = new HttpClient()) {
                var postJson = new JObject();

                JArray readJsonArray = new JArray();
                JArray writeArray = new JArray();
                // Entries without a transMemory are skipped. An entry with both readMode and
                // writeMode appears in both arrays, and each array holds objects with just the id.
                foreach (var tm in tms.Where(x => x.transMemory != null)) {
                    if (tm.readMode) {
                        var json = new JObject();
                        json.Add("id", tm.transMemory.id);
                        readJsonArray.Add(json);
                    }
                    if (tm.writeMode) {
                        var json = new JObject();
                        json.Add("id", tm.transMemory.id);
                        writeArray.Add(json);
                    }
                }

                // Empty arrays are left out, so with no modes set the body is {}.
                if (readJsonArray.Count > 0) {
                    postJson.Add("readTransMemories", readJsonArray);
                }
                if (writeArray.Count > 0) {
                    postJson.Add("writeTransMemories", writeArray);
                }

                var content = new StringContent(JsonConvert.SerializeObject(postJson, jsonSerializerSettings), Encoding.UTF8, "application/json");
                // Sent with PUT. Success is 200 or 201, and other statuses are shown through
                // ProcessError.
                HttpResponseMessage res = client.PutAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    return true;
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            //default
            return false;
        } //TranslationMemoryApply

        //TERMBÁZE

        //vytvoření termbáze
        public static MemsourceTermbaseCreate TermbaseCreate(XafApplication application, IObjectSpace os, MemsourceTermbaseCreate tb) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //vytvoření tb
            string uri = baseUri + "termBases?token=" + token;
            // Create settings as elsewhere; the term base object is posted and the reply is read
            // back as the same type.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                var content = new StringContent(JsonConvert.SerializeObject(tb, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceTermbaseCreate>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //TermbaseCreate

        //vypsat seznam termbází pro projekt
        //get
        public static List<MemsourceTermbaseCreate> GetTermbases(XafApplication application, IObjectSpace os, TranslationProject project) {
            if (project == null) {
                return null;
            }

            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //volat službu
            string uri = baseUri + "termBases?token=" + token;
            // project.Languages holds comma-separated LanguageCombination ids. Each trimmed piece
            // is matched against Id.ToString(), and ids with no match are skipped.
            if (!Helpers.IsNullOrWhiteSpace(project.Languages)) {
                var otherProjLanguages = project.Languages.Split(',');
                var otherLanguageCombinations = new List<LanguageCombination>();
                var otherProjLanguagesLanguages = new List<Language>();
                foreach (var lang in otherProjLanguages) {
                    var data = os.GetObjects<LanguageCombination>().FirstOrDefault(x => x.Id.ToString() == lang.Trim());
                    if (data != null) {
                        otherLanguageCombinations.Add(data);
                    }
                }
                // Source languages are collected before targets, and the Iso2 codes are
                // de-duplicated, so combinations en→de and en→fr give lang=en&lang=de&lang=fr.
                // These codes are appended unchanged, without the hyphen swap used in
                // CreateProjectFromUI.
                otherProjLanguagesLanguages.AddRange(otherLanguageCombinations.Where(x => x.LanguageSource != null).Select(x => x.LanguageSource));
                otherProjLanguagesLanguages.AddRange(otherLanguageCombinations.Where(x => x.LanguageTarget != null).Select(x => x.LanguageTarget));
                foreach (var lang in otherProjLanguagesLanguages.Select(x => x.Iso2).Distinct()) {
                    uri += "&lang=" + lang;
                }
            }
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var resObj = JsonConvert.DeserializeObject<JObject>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    // Reads the content array of the reply. A failed status is shown through
                    // ProcessError and returns null.
                    if (resObj != null && resObj.ContainsKey("content") && resObj["content"] is JArray) {
                        return (resObj["content"] as JArray).ToObject<List<MemsourceTermbaseCreate>>();
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }
      
            return null;
        } //GetTermbases

        //apply na project
        public static bool TermbaseApply(XafApplication application, IObjectSpace os, string projectId, string writeTbId, List<MemsourceProjectTbs> tbs) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            string uri = baseUri + "projects/" + projectId + "/termBases?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };

            using (HttpClient client = new HttpClient()) {
                // The write term base comes only from writeTbId, as a single object. The list
                // supplies read-only bases from entries with readMode; their writeMode is not
                // read.
                var postJson = new JObject();

                //write
                if (!Helpers.IsNullOrWhiteSpace(writeTbId)) {
                    var writeTb = new JObject();
                    writeTb.Add("id", writeTbId);
                    postJson.Add("writeTermBase", writeTb);
                }

                //readonly
                JArray readJsonArray = new JArray();
                foreach (var tb in tbs.Where(x => x.termBase != null)) {
                    if (tb.readMode) {
                        var json = new JObject();
                        json.Add("id", tb.termBase.id);
                        readJsonArray.Add(json);
                    }
                }
                // An empty read list and a blank writeTbId both leave their fields out of the
                // body.
                if (readJsonArray.Count > 0) {
                    postJson.Add("readTermBases", readJsonArray);
                }

                var content = new StringContent(JsonConvert.SerializeObject(postJson, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PutAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    return true;
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            //default
            return false;
        } //TermbaseApply

        //Uživatelé
        //získat uživatele
        public static List<MemsourceUser> GetUsers(IObjectSpace os, int pageNumber) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat uživatele
            string uri = baseUri + "users?token=" + token;
            // The usual page rule applies to users.
            if (pageNumber > 0) {
                uri += string.Format("&pageNumber={0}", pageNumber);
            }
            var result = new List<MemsourceUser>();
            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    // The content list of the user page is returned; a failed status leaves the
                    // empty list.
                    var userList = JsonConvert.DeserializeObject<MemsourceUserList>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (userList != null) {
                        result = userList.content;
                    }
                }
            }

            return result;
        } //GetUsers

        /// <summary>
        /// Fetches one user by id. It returns null when there is no token, on a failed status, or
        /// when the reply is empty.
        /// </summary>
        public static MemsourceUser GetUser(IObjectSpace os, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //získat uživatele
            string uri = baseUri + "users/" + id + "?token=" + token;

            using (HttpClient client = new HttpClient()) {
                HttpResponseMessage res = client.GetAsync(uri).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var user = JsonConvert.DeserializeObject<MemsourceUser>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (user != null) {
                        return user;
                    }
                }
            }

            return null;
        } //GetUser

        //vytvořit
        public static MemsourceUser CreateUser(XafApplication application, IObjectSpace os, MemsourceUserCreate user) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //vytvoření uživatele
            string uri = baseUri + "users?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                // MemsourceUserCreate is posted, and the reply is read as MemsourceUser.
                var content = new StringContent(JsonConvert.SerializeObject(user, jsonSerializerSettings), Encoding.UTF8, "application/json");
                HttpResponseMessage res = client.PostAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceUser>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //CreateUser

        //editovat
        public static MemsourceUser EditUser(XafApplication application, IObjectSpace os, MemsourceUserCreate user) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return null;
            }

            //úprava uživatele
            string service = "users/" + user.id;
            // The user's own id forms the path, so user must be non-null and carry the id of an
            // existing user.
            string uri =  baseUri + service + "?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                DateFormatString = "yyyy-MM-ddTH:mm:ssK",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            using (HttpClient client = new HttpClient()) {
                var content = new StringContent(JsonConvert.SerializeObject(user, jsonSerializerSettings), Encoding.UTF8, "application/json");
                // The same create-shaped object is sent with PUT, with null properties left out.
                // The updated user is read from the reply.
                HttpResponseMessage res = client.PutAsync(uri, content).Result;
                if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created) {
                    var result = JsonConvert.DeserializeObject<MemsourceUser>(res.Content.ReadAsStringAsync().Result, jsonSerializerSettings);
                    if (result != null) {
                        return result;
                    }
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return null;
        } //EditUser

        //send new login details
        public static bool UserSendLoginDetails(XafApplication application, IObjectSpace os, string id) {
            //získat token
            string token = HelpersMemsource.GetToken(os);
            if (Helpers.IsNullOrWhiteSpace(token)) {
                return false;
            }

            //odeslání přihlašovacích údajů
            string uri = baseUri + "users/" + id + "/emailLoginInformation?token=" + token;
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            jsonSerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
            jsonSerializerSettings.DateFormatString = "yyyy-MM-ddTH:mm:ssK";
            jsonSerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
            using (HttpClient client = new HttpClient()) {
                // A POST with no body. Only 204 No Content counts as success here, unlike the
                // other calls; any other status goes to ProcessError, which stays silent when the
                // body is empty.
                HttpResponseMessage res = client.PostAsync(uri, null).Result;
                if (res.StatusCode == HttpStatusCode.NoContent) {
                    return true;
                } else {
                    //chyba
                    HelpersMemsource.ProcessError(application, res);
                }
            }

            return false;
        } //UserSendLoginDetails
    } //HelpersMemsource
} //ns NorneVio.Module.Helpers.Memsource

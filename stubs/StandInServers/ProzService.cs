// Stand-in for ProZ.com as NorneVio calls it: the OAuth sign-in (authorize page, token endpoint, and the page
// that shows the code in manual mode), the REST API v2 ProzIntegration uses (Blue Board, definitions, WIWO,
// media, users/me, job postings, invoices), the web pages its links open and the invoicing form that makes an
// invoice. It answers from its own accounts, tokens, outsourcers and their entries, WIWO entries, postings, invoices
// and lists; requests change them. Membership is never a Plus package.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddProz(StandInHost host) { host.Add(new ProzService()); }
    }

    /// <summary>A ProZ.com account: profile, membership status, and its own job postings and invoices.</summary>
    public class ProzAccount
    {
        public string Uuid { get; set; }
        public int Eid { get; set; }
        public string SiteName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>"member" or "non-member"; a member still has no Plus package.</summary>
        public string MembershipStatus { get; set; } = "non-member";
        public List<JObject> JobPostings { get; } = new List<JObject>();
        public List<JObject> Invoices { get; } = new List<JObject>();
    }

    /// <summary>An outsourcer of the Blue Board with its contact fields and the entries users left.</summary>
    public class ProzOutsourcer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public JObject Contact { get; set; } = new JObject();
        /// <summary>Entries as the API shows them (id, blueboard_id, time_created, user, lwa, comment, ratings...).</summary>
        public List<JObject> Entries { get; } = new List<JObject>();
    }

    /// <summary>A WIWO ("who is working on what") entry.</summary>
    public class ProzWiwo
    {
        public int id { get; set; }
        [JsonIgnore] public string UserUuid { get; set; }
        [JsonIgnore] public string Platform { get; set; }
        public DateTime time { get; set; }
        public string message { get; set; }
        public string message_language { get; set; }
        public string source_language { get; set; }
        public string target_language { get; set; }
        public int wordcount { get; set; }
        public string discipline { get; set; }
        public string cat_tool { get; set; }
        [JsonProperty("public")] public bool is_public { get; set; }
        public int percent_complete { get; set; }
        public string[] representative_terms { get; set; }
        public int image_media_id { get; set; }
        public JToken location { get; set; }
    }

    public class ProzService : IStandInService
    {
        private const string Prefix = "/proz/";
        private const string Api = "/proz/api/v2/";

        private static readonly string[] WiwoEditable = { "message", "message_language", "source_language", "target_language", "wordcount",
            "discipline", "cat_tool", "public", "percent_complete", "representative_terms", "image_media_id", "location" };
        private static readonly string[] EntryServerFields = { "id", "blueboard_id", "blueboard_link", "time_created", "user", "user_is_proz_member",
            "user_is_id_verified", "user_date_registered", "op", "removal_reason", "comment_reply", "vet_status" };

        private class Grant
        {
            public string ClientId;
            public string Uuid;
            public string RedirectUri;
        }

        private readonly Dictionary<string, Grant> codes = new Dictionary<string, Grant>();
        private readonly Dictionary<string, Grant> accessTokens = new Dictionary<string, Grant>();
        private readonly Dictionary<string, Grant> refreshTokens = new Dictionary<string, Grant>();
        private int nextId;

        /// <summary>Registered OAuth clients: id -> secret.</summary>
        public Dictionary<string, string> ClientSecrets { get; } = new Dictionary<string, string>();
        /// <summary>Registered OAuth clients: id -> platform name their WIWO entries carry (from_platform).</summary>
        public Dictionary<string, string> ClientPlatforms { get; } = new Dictionary<string, string>();
        public List<ProzAccount> Accounts { get; } = new List<ProzAccount>();
        /// <summary>Uuid of the account the authorize page signs in (the user at the browser).</summary>
        public string SignInUuid { get; set; }
        public List<ProzOutsourcer> Outsourcers { get; } = new List<ProzOutsourcer>();
        public List<ProzWiwo> Wiwos { get; } = new List<ProzWiwo>();
        public Dictionary<int, KeyValuePair<string, byte[]>> Media { get; } = new Dictionary<int, KeyValuePair<string, byte[]>>();
        public List<JObject> Languages { get; } = new List<JObject>();
        public List<JObject> Software { get; } = new List<JObject>();
        public List<JObject> DisciplinesGeneral { get; } = new List<JObject>();
        public List<JObject> DisciplinesSpecific { get; } = new List<JObject>();
        public List<JObject> LanguageServices { get; } = new List<JObject>();
        public List<JObject> Countries { get; } = new List<JObject>();
        /// <summary>Records per page of every paged list.</summary>
        public int PageSize { get; set; }

        public ProzService()
        {
            Reset();
        }

        /// <summary>Back to the starting state: one client, two accounts, the lists, three outsourcers, nothing else.</summary>
        public void Reset()
        {
            lock (this)
            {
                codes.Clear(); accessTokens.Clear(); refreshTokens.Clear();
                ClientSecrets.Clear(); ClientPlatforms.Clear(); Accounts.Clear(); Outsourcers.Clear(); Wiwos.Clear(); Media.Clear();
                Languages.Clear(); Software.Clear(); DisciplinesGeneral.Clear(); DisciplinesSpecific.Clear(); LanguageServices.Clear(); Countries.Clear();
                nextId = 100;
                PageSize = 20;
                ClientSecrets["YOUR_PROZ_CLIENT_ID"] = "YOUR_PROZ_CLIENT_SECRET";
                ClientPlatforms["YOUR_PROZ_CLIENT_ID"] = "evvavo";
                var me = new ProzAccount { Uuid = Guid.NewGuid().ToString(), Eid = 1001, SiteName = "Ana Horvat", Email = "ana@translator.example", FirstName = "Ana", LastName = "Horvat" };
                var other = new ProzAccount { Uuid = Guid.NewGuid().ToString(), Eid = 1002, SiteName = "Piotr Nowak", Email = "piotr@translator.example", FirstName = "Piotr", LastName = "Nowak", MembershipStatus = "member" };
                Accounts.Add(me);
                Accounts.Add(other);
                SignInUuid = me.Uuid;
                AddPairs(Languages, "language_code", "language_name", "eng", "English", "ger", "German", "fra", "French", "spa", "Spanish", "ita", "Italian", "pol", "Polish", "hrv", "Croatian", "rus", "Russian");
                AddPairs(Software, "software_id", "software_name", 1, "SDL Trados Studio", 2, "memoQ", 3, "Memsource", 4, "Wordfast");
                AddPairs(DisciplinesGeneral, "disc_gen_id", "disc_gen_name", 1, "Tech/Engineering", 2, "Law/Patents", 3, "Medical", 4, "Bus/Financial", 5, "Marketing");
                AddPairs(DisciplinesSpecific, "disc_spec_id", "disc_spec_name", 1, "Law: Contract(s)", 2, "Law: Patents, Trademarks, Copyright", 3, "Medical: Pharmaceuticals",
                    4, "Engineering (general)", 5, "IT (Information Technology)", 6, "Finance (general)");
                AddPairs(LanguageServices, "lang_service_id", "lang_service_name", 1, "Translation", 2, "Editing/proofreading", 3, "Interpreting", 4, "Subtitling");
                AddPairs(Countries, "country_code", "country_name", "DE", "Germany", "FR", "France", "GB", "United Kingdom", "HR", "Croatia", "PL", "Poland", "US", "United States");
                AddOutsourcer("Lingua Berlin GmbH", "Germany", "Friedrichstr. 10", "Berlin", "10117", "http://lingua-berlin.example");
                AddOutsourcer("Traduction Lyon SARL", "France", "Rue de la Republique 5", "Lyon", "69002", "http://traduction-lyon.example");
                var third = AddOutsourcer("Words Ltd", "United Kingdom", "1 High Street", "Leeds", "LS1 1AA", "http://words.example");
                third.Entries.Add(NewEntry(third, other, new JObject { { "lwa", 4 }, { "did_work_for", true }, { "comment", "Pays on time." } }));
            }
        }

        private static void AddPairs(List<JObject> list, string idKey, string nameKey, params object[] pairs)
        {
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                list.Add(new JObject { { idKey, JToken.FromObject(pairs[i]) }, { nameKey, (string)pairs[i + 1] } });
        }

        /// <summary>Adds an outsourcer with its contact fields and returns it.</summary>
        public ProzOutsourcer AddOutsourcer(string name, string country, string address, string city, string postalCode, string uri)
        {
            lock (this)
            {
                var o = new ProzOutsourcer { Id = ++nextId, Name = name, Country = country };
                o.Contact = new JObject { { "name", name }, { "contact_name", null }, { "address", address }, { "city", city }, { "region", null },
                    { "postal_code", postalCode }, { "country", country }, { "uri", uri }, { "phone", null }, { "fax", null } };
                Outsourcers.Add(o);
                return o;
            }
        }

        public ProzAccount Account(string uuid)
        {
            return Accounts.FirstOrDefault(x => x.Uuid == uuid);
        }

        /// <summary>A code the authorize page would hand to the redirect address, as if the browser went through it.</summary>
        public string IssueCode(string clientId, string redirectUri)
        {
            lock (this)
            {
                string code = NewSecret();
                codes[code] = new Grant { ClientId = clientId, Uuid = SignInUuid, RedirectUri = redirectUri };
                return code;
            }
        }

        /// <summary>Whether the access token is one this service issued and has not replaced.</summary>
        public bool IsAccessTokenValid(string token)
        {
            lock (this) return token != null && accessTokens.ContainsKey(token);
        }

        /// <summary>Forgets every token, as when the user withdraws the program's access.</summary>
        public void RevokeTokens()
        {
            lock (this) { accessTokens.Clear(); refreshTokens.Clear(); }
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Prefix, StringComparison.Ordinal))
                return false;
            lock (this)
            {
                string method = context.Request.HttpMethod.ToUpperInvariant();
                if (path == Prefix + "oauth/authorize" && method == "GET")
                    Authorize(context);
                else if (path == Prefix + "oauth/token" && method == "POST")
                    Token(context);
                else if (path == Prefix + "connect/end" && method == "GET")
                    StandInHost.Reply(context, 200, "text/html", "<html><body><p>Paste this code into the program:</p><pre id=\"code\">"
                        + WebUtility.HtmlEncode(context.Request.QueryString["code"] ?? context.Request.QueryString["error"] ?? "") + "</pre></body></html>");
                else if (path == Prefix + "invoicing/invoices" && method == "POST")
                    InvoiceCreate(context);
                else if (path.StartsWith(Prefix + "blueboard/", StringComparison.Ordinal) || path.StartsWith(Prefix + "jobs/", StringComparison.Ordinal))
                    WebPage(context, path.Substring(Prefix.Length).Split('/'));
                else if (path.StartsWith(Api, StringComparison.Ordinal))
                    ApiCall(context, method, path.Substring(Api.Length).TrimEnd('/'));
                else
                    return false;
                return true;
            }
        }

        /// <summary>The public pages web_url points at (an outsourcer's Blue Board page, a job posting).</summary>
        private void WebPage(HttpListenerContext context, string[] parts)
        {
            int id;
            int.TryParse(parts[1], out id);
            ProzOutsourcer o = parts[0] == "blueboard" ? Outsourcers.FirstOrDefault(x => x.Id == id) : null;
            JObject job = parts[0] == "jobs" ? Accounts.SelectMany(x => x.JobPostings).FirstOrDefault(x => (int?)x["id"] == id) : null;
            string text = o != null ? o.Name + " (" + o.Country + "): " + Summary(o, "")["overall_lwa_avg"] + " LWA from " + o.Entries.Count + " entries"
                : job != null ? (string)job["summary"] + ": " + (string)job["description"] : null;
            if (text == null)
                StandInHost.Reply(context, 404, "text/plain", "no such page");
            else
                StandInHost.Reply(context, 200, "text/html", "<html><body><h1>" + WebUtility.HtmlEncode(text) + "</h1></body></html>");
        }

        /// <summary>The invoicing page's form: the signed-in user (the one at the browser) makes an invoice, which gets its id and uuid.</summary>
        private void InvoiceCreate(HttpListenerContext context)
        {
            JObject invoice = Body(context);
            ProzAccount me = Account(SignInUuid);
            if (invoice == null || me == null || string.IsNullOrWhiteSpace((string)invoice["invoice_number"]))
            {
                Error(context, 422, "An invoice needs an invoice_number.");
                return;
            }
            invoice["id"] = ++nextId;
            invoice["uuid"] = Guid.NewGuid().ToString();
            me.Invoices.Add(invoice);
            Json(context, 201, new JObject { { "data", invoice } });
        }

        #region OAuth
        /// <summary>
        /// Unlike the real authorize page, which shows a sign-in and approval page before
        /// redirecting, this stub never shows a page: it redirects at once with a code for the
        /// SignInUuid account. A missing client or redirect address gets a plain 400 here, and any
        /// response_type other than code, or a missing sign-in account, gets
        /// error=unsupported_response_type.
        /// </summary>
        private void Authorize(HttpListenerContext context)
        {
            var q = context.Request.QueryString;
            string clientId = q["client_id"], redirect = q["redirect_uri"];
            if (clientId == null || !ClientSecrets.ContainsKey(clientId) || string.IsNullOrWhiteSpace(redirect))
            {
                StandInHost.Reply(context, 400, "text/plain", "unknown client or no redirect_uri");
                return;
            }
            string target = q["response_type"] != "code" || Account(SignInUuid) == null
                ? redirect + (redirect.Contains("?") ? "&" : "?") + "error=unsupported_response_type"
                : redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + IssueCode(clientId, redirect);
            context.Response.Redirect(target);
            StandInHost.Reply(context, 302, "text/plain", target);
        }

        private void Token(HttpListenerContext context)
        {
            Dictionary<string, string> form = ParseForm(StandInHost.ReadBody(context));
            string clientId = Value(form, "client_id");
            string secret;
            if (clientId == null || !ClientSecrets.TryGetValue(clientId, out secret) || secret != Value(form, "client_secret"))
            {
                Json(context, 401, new JObject { { "error", "invalid_client" } });
                return;
            }
            Grant grant = null;
            string grantType = Value(form, "grant_type");
            if (grantType == "authorization_code")
            {
                string code = Value(form, "code") ?? "";
                if (codes.TryGetValue(code, out grant) && (grant.ClientId != clientId || grant.RedirectUri != Value(form, "redirect_uri")))
                    grant = null;
                codes.Remove(code);
            }
            else if (grantType == "refresh_token")
            {
                string refresh = Value(form, "refresh_token") ?? "";
                if (refreshTokens.TryGetValue(refresh, out grant) && grant.ClientId == clientId)
                {
                    refreshTokens.Remove(refresh);
                    foreach (string old in accessTokens.Where(x => x.Value == grant).Select(x => x.Key).ToList())
                        accessTokens.Remove(old);
                }
                else
                    grant = null;
            }
            if (grant == null)
            {
                Json(context, 400, new JObject { { "error", "invalid_grant" } });
                return;
            }
            string access = NewSecret(), refreshToken = NewSecret();
            accessTokens[access] = grant;
            refreshTokens[refreshToken] = grant;
            // The stub reports a lifetime of fourteen days but never expires an access token,
            // refresh token or code. A real OAuth server stops accepting a token once its lifetime
            // runs out. Here a token ends only when it is refreshed away, when RevokeTokens runs,
            // or when Reset runs.
            Json(context, 200, new JObject { { "access_token", access }, { "token_type", "Bearer" }, { "expires_in", 14 * 24 * 3600 }, { "refresh_token", refreshToken } });
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in (body ?? "").Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    result[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return result;
        }

        private static string Value(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : null;
        }

        private static string NewSecret()
        {
            return Guid.NewGuid().ToString("N");
        }
        #endregion

        #region API
        private void ApiCall(HttpListenerContext context, string method, string resource)
        {
            string[] parts = resource.Split('/');
            string baseUrl = context.Request.Url.GetLeftPart(UriPartial.Authority) + Api;
            int id;
            // Pictures are public, so WIWO images load without a token.
            if (parts[0] == "media" && parts.Length == 2 && method == "GET")
            {
                KeyValuePair<string, byte[]> media;
                if (int.TryParse(parts[1], out id) && Media.TryGetValue(id, out media))
                    StandInHost.Reply(context, 200, media.Key, media.Value);
                else
                    Error(context, 404, "No such media.");
                return;
            }
            string auth = context.Request.Headers["Authorization"] ?? "";
            Grant grant;
            if (!auth.StartsWith("Bearer ") || !accessTokens.TryGetValue(auth.Substring(7).Trim(), out grant) || Account(grant.Uuid) == null)
            {
                Json(context, 401, new JObject { { "error", "invalid_token" }, { "error_description", "The access token is missing, expired or revoked." } });
                return;
            }
            ProzAccount me = Account(grant.Uuid);
            int page;
            if (!int.TryParse(context.Request.QueryString["page"], out page) || page < 1)
                page = 1;

            if (parts[0] == "definitions" && method == "GET")
            {
                string name = string.Join("/", parts.Skip(1));
                List<JObject> list = name == "languages" ? Languages : name == "software" ? Software : name == "disciplines/general" ? DisciplinesGeneral
                    : name == "disciplines/specific" ? DisciplinesSpecific : name == "language-services" ? LanguageServices : name == "countries" ? Countries : null;
                if (list == null)
                    Error(context, 404, "No such definition list.");
                else
                    Json(context, 200, new JObject { { "data", new JArray(list) } });
            }
            else if (parts[0] == "users" && parts.Length == 2 && parts[1] == "me" && method == "GET")
                Json(context, 200, new JObject { { "data", UserJson(me, baseUrl) } });
            else if (parts[0] == "blueboard")
                BlueBoard(context, method, parts, me, page, baseUrl);
            else if (parts[0] == "wiwos")
                WiwoCall(context, method, parts, me, grant, page, baseUrl);
            else if (parts[0] == "media" && parts.Length == 1 && method == "POST")
                MediaPost(context, baseUrl);
            else if (parts[0] == "jobs" && parts.Length == 1 && method == "GET")
                Paged(context, me.JobPostings, page, baseUrl + "jobs", "data", null);
            else if (parts[0] == "jobs" && parts.Length == 1 && method == "POST")
                JobPost(context, me, baseUrl);
            else if (parts[0] == "invoices" && parts.Length == 1 && method == "GET")
                Paged(context, me.Invoices, page, baseUrl + "invoices", "data", null);
            else
                Error(context, 404, "No such resource: " + method + " " + resource);
        }

        private JObject UserJson(ProzAccount a, string baseUrl)
        {
            return new JObject
            {
                { "uuid", a.Uuid }, { "site_name", a.SiteName }, { "email", a.Email }, { "profile_url", baseUrl + "users/" + a.Uuid },
                { "contact_info", new JObject { { "email", a.Email }, { "first_name", a.FirstName }, { "middle_name", null }, { "last_name", a.LastName } } },
                { "proz_membership", new JObject { { "status", a.MembershipStatus }, { "expiration_date", null }, { "expired_date", null },
                    { "certified_pro_network_status", null }, { "plus_package", false } } }
            };
        }

        private static JObject UserSummary(ProzAccount a, string baseUrl)
        {
            return new JObject { { "uuid", a.Uuid }, { "self_link", baseUrl + "users/" + a.Uuid }, { "site_name", a.SiteName }, { "account_type", 1 },
                { "is_proz_member", a.MembershipStatus == "member" }, { "country", null } };
        }

        /// <summary>One page of the records under the key, with self/next/prev links; extra members are added beside them.</summary>
        private void Paged(HttpListenerContext context, IList<JObject> all, int page, string link, string key, Action<JObject, List<JObject>> extra)
        {
            List<JObject> items = all.Skip((page - 1) * PageSize).Take(PageSize).ToList();
            string sep = link.Contains("?") ? "&" : "?";
            var links = new JObject { { "self", new JObject { { "href", link + sep + "page=" + page } } } };
            if (page * PageSize < all.Count)
                links["next"] = new JObject { { "href", link + sep + "page=" + (page + 1) } };
            if (page > 1)
                links["prev"] = new JObject { { "href", link + sep + "page=" + (page - 1) } };
            var result = new JObject { { "_links", links }, { key, new JArray(items) } };
            extra?.Invoke(result, items);
            Json(context, 200, result);
        }

        private static JObject Body(HttpListenerContext context)
        {
            string body = StandInHost.ReadBody(context);
            try
            {
                return JObject.Parse(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static void Json(HttpListenerContext context, int status, JToken body)
        {
            StandInHost.Reply(context, status, "application/json", body.ToString(Formatting.None));
        }

        private static void Error(HttpListenerContext context, int status, params string[] details)
        {
            Json(context, status, new JObject { { "errors", new JArray(details.Select(d => new JObject { { "detail", d } })) } });
        }

        private static bool Known(List<JObject> list, string key, JToken value)
        {
            return list.Any(x => JToken.DeepEquals(x[key], value));
        }
        #endregion

        #region Blue Board
        private static JObject Summary(ProzOutsourcer o, string baseUrl)
        {
            List<int> all = o.Entries.Select(x => (int?)x["lwa"] ?? 0).Where(x => x > 0).ToList();
            DateTime yearAgo = DateTime.Now.AddMonths(-12);
            List<int> recent = o.Entries.Where(x => DateTime.Parse((string)x["time_created"]) >= yearAgo).Select(x => (int?)x["lwa"] ?? 0).Where(x => x > 0).ToList();
            return new JObject
            {
                { "id", o.Id }, { "web_url", baseUrl.Replace(Api, Prefix) + "blueboard/" + o.Id }, { "name", o.Name }, { "country", o.Country },
                { "overall_lwa_avg", all.Count == 0 ? 0 : Math.Round(all.Average(), 2) }, { "overall_lwa_num_entries", all.Count },
                { "12mo_lwa_avg", recent.Count == 0 ? 0 : Math.Round(recent.Average(), 2) }, { "12mo_lwa_num_entries", recent.Count }
            };
        }

        private JObject NewEntry(ProzOutsourcer o, ProzAccount author, JObject fields)
        {
            // Every entry made here reports user_is_id_verified as false and the same registration
            // date, whoever the author is. The real service reports each user's own values.
            var entry = new JObject { { "id", ++nextId }, { "blueboard_id", o.Id }, { "blueboard_link", "blueboard/" + o.Id },
                { "time_created", DateTime.Now.ToString("s") }, { "user", UserSummary(author, "") },
                { "user_is_proz_member", author.MembershipStatus == "member" }, { "user_is_id_verified", false }, { "user_date_registered", "2015-01-01" } };
            Apply(entry, fields);
            return entry;
        }

        private static void Apply(JObject entry, JObject fields)
        {
            foreach (JProperty p in fields.Properties().Where(p => !EntryServerFields.Contains(p.Name)))
                entry[p.Name] = p.Value.DeepClone();
        }

        private void BlueBoard(HttpListenerContext context, string method, string[] parts, ProzAccount me, int page, string baseUrl)
        {
            if (parts.Length == 1 && method == "GET")
            {
                string q = context.Request.QueryString["q"];
                string link = baseUrl + "blueboard" + (string.IsNullOrWhiteSpace(q) ? "" : "?q=" + Uri.EscapeDataString(q));
                List<JObject> found = Outsourcers.Where(o => string.IsNullOrWhiteSpace(q) || o.Name.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(o => Summary(o, baseUrl)).ToList();
                Paged(context, found, page, link, "data", null);
                return;
            }
            int id;
            ProzOutsourcer outsourcer = int.TryParse(parts.Length > 1 ? parts[1] : null, out id) ? Outsourcers.FirstOrDefault(x => x.Id == id) : null;
            if (outsourcer == null)
            {
                Error(context, 404, "No Blue Board record with this id.");
                return;
            }
            if (parts.Length == 2 && method == "GET")
            {
                Json(context, 200, new JObject { { "data", new JObject { { "summary", Summary(outsourcer, baseUrl) }, { "contact", outsourcer.Contact.DeepClone() },
                    { "entries", new JArray(outsourcer.Entries.Select(x => x.DeepClone())) } } } });
            }
            else if (parts.Length == 3 && parts[2] == "contact" && method == "GET")
            {
                var lwas = new JArray(outsourcer.Entries.Select(x => new JObject
                {
                    { "provider_uuid", x["user"]["uuid"] }, { "provider_name", x["user"]["site_name"] }, { "provider_is_member", x["user_is_proz_member"] },
                    { "provider_is_verified", x["user_is_id_verified"] }, { "time", x["time_created"] }, { "comment", x["comment"] }, { "comment_reply", x["comment_reply"] }, { "lwa", x["lwa"] }
                }));
                Json(context, 200, new JObject { { "data", new JObject { { "contact_fields", outsourcer.Contact.DeepClone() }, { "lwas", lwas } } } });
            }
            else if (parts.Length == 3 && parts[2] == "entries" && method == "POST")
                EntryPost(context, outsourcer, me);
            else
                Error(context, 404, "No such Blue Board resource.");
        }

        private void EntryPost(HttpListenerContext context, ProzOutsourcer outsourcer, ProzAccount me)
        {
            JObject body = Body(context);
            if (body == null)
            {
                Error(context, 400, "The entry is not valid JSON.");
                return;
            }
            JObject mine = outsourcer.Entries.FirstOrDefault(x => (string)x["user"]["uuid"] == me.Uuid);
            string op = (string)body["op"];
            if (op == "request_removal")
            {
                if (mine == null)
                    Error(context, 404, "You have no entry for this outsourcer.");
                else if (string.IsNullOrWhiteSpace((string)body["removal_reason"]))
                    Error(context, 422, "A removal reason is required.");
                else
                {
                    outsourcer.Entries.Remove(mine);
                    Json(context, 200, new JObject { { "data", mine } });
                }
                return;
            }
            int lwa = body["lwa"] != null && body["lwa"].Type == JTokenType.Integer ? (int)body["lwa"] : 0;
            if (lwa < 1 || lwa > 5)
            {
                Error(context, 422, "lwa: the likelihood of working again must be between 1 and 5.");
                return;
            }
            if (op == "request_edit")
            {
                if (mine == null)
                {
                    Error(context, 404, "You have no entry for this outsourcer.");
                    return;
                }
                Apply(mine, body);
                Json(context, 200, new JObject { { "data", mine } });
                return;
            }
            if (mine != null)
            {
                Error(context, 409, "You already have an entry for this outsourcer; edit it instead.");
                return;
            }
            JObject entry = NewEntry(outsourcer, me, body);
            outsourcer.Entries.Add(entry);
            Json(context, 201, new JObject { { "data", entry } });
        }
        #endregion

        #region WIWO
        private JObject WiwoJson(ProzWiwo w, string baseUrl)
        {
            JObject json = JObject.FromObject(w);
            ProzAccount author = Account(w.UserUuid);
            json["self_link"] = baseUrl + "wiwos/" + w.id;
            json["user_eid"] = author?.Eid ?? 0;
            json["user_link"] = baseUrl + "users/" + w.UserUuid;
            json["image_url"] = w.image_media_id > 0 ? baseUrl + "media/" + w.image_media_id : null;
            json["from_platform"] = w.Platform == null ? null : new JObject { { "label", w.Platform }, { "url", null } };
            // Replies to WIWO entries are never stored in this stub, so every entry shows no
            // replies and a count of zero. On ProZ.com, users can reply to WIWO entries.
            json["num_replies"] = 0;
            json["replies"] = new JArray();
            return json;
        }

        private void WiwoCall(HttpListenerContext context, string method, string[] parts, ProzAccount me, Grant grant, int page, string baseUrl)
        {
            if (parts.Length == 1 && method == "GET")
            {
                string user = context.Request.QueryString["user_uuid"], platform = context.Request.QueryString["from_platform"];
                List<ProzWiwo> found = Wiwos.Where(w => (user == null || w.UserUuid == user) && (platform == null || string.Equals(w.Platform, platform, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(w => w.time).ThenByDescending(w => w.id).ToList();
                string link = baseUrl + "wiwos" + (user != null ? "?user_uuid=" + user : platform != null ? "?from_platform=" + platform : "");
                Paged(context, found.Select(w => WiwoJson(w, baseUrl)).ToList(), page, link, "wiwos", (result, items) =>
                    result["users"] = new JArray(items.Select(x => (string)x["user_link"]).Distinct()
                        .Select(l => Account(l.Substring(l.LastIndexOf('/') + 1))).Where(a => a != null).Select(a => UserSummary(a, baseUrl))));
                return;
            }
            if (parts.Length == 1 && method == "POST")
            {
                var wiwo = new ProzWiwo { UserUuid = me.Uuid, Platform = Value(ClientPlatforms, grant.ClientId), time = DateTime.Now };
                if (ApplyWiwo(context, wiwo))
                {
                    wiwo.id = ++nextId;
                    Wiwos.Add(wiwo);
                    Json(context, 201, new JObject { { "wiwo", WiwoJson(wiwo, baseUrl) } });
                }
                return;
            }
            int id;
            ProzWiwo entry = parts.Length == 2 && int.TryParse(parts[1], out id) ? Wiwos.FirstOrDefault(w => w.id == id) : null;
            if (entry == null)
                Error(context, 404, "No WIWO entry with this id.");
            else if (method == "GET")
                Json(context, 200, new JObject { { "wiwo", WiwoJson(entry, baseUrl) } });
            else if (entry.UserUuid != me.Uuid)
                Error(context, 403, "Only the author can change or delete a WIWO entry.");
            else if (method == "PATCH")
            {
                var changed = JObject.FromObject(entry).ToObject<ProzWiwo>();
                changed.id = entry.id; changed.UserUuid = entry.UserUuid; changed.Platform = entry.Platform; changed.time = entry.time;
                if (ApplyWiwo(context, changed))
                {
                    Wiwos[Wiwos.IndexOf(entry)] = changed;
                    Json(context, 200, new JObject { { "wiwo", WiwoJson(changed, baseUrl) } });
                }
            }
            else if (method == "DELETE")
            {
                Wiwos.Remove(entry);
                StandInHost.Reply(context, 204, "application/json", "");
            }
            else
                Error(context, 405, "Method not allowed.");
        }

        /// <summary>Copies the editable members of the request into the entry and checks it; false (after an error reply) when it is not valid.</summary>
        private bool ApplyWiwo(HttpListenerContext context, ProzWiwo wiwo)
        {
            JObject body = Body(context);
            if (body == null)
            {
                Error(context, 400, "The entry is not valid JSON.");
                return false;
            }
            var fields = new JObject(body.Properties().Where(p => WiwoEditable.Contains(p.Name)));
            JsonConvert.PopulateObject(fields.ToString(), wiwo);
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(wiwo.message))
                errors.Add("message: a WIWO entry needs a text.");
            foreach (string code in new[] { wiwo.source_language, wiwo.target_language }.Where(c => !string.IsNullOrWhiteSpace(c)))
                if (!Known(Languages, "language_code", code))
                    errors.Add("Unknown language code: " + code);
            if (wiwo.wordcount < 0 || wiwo.percent_complete < 0 || wiwo.percent_complete > 100)
                errors.Add("wordcount and percent_complete must be within range.");
            if (wiwo.image_media_id > 0 && !Media.ContainsKey(wiwo.image_media_id))
                errors.Add("No media with id " + wiwo.image_media_id);
            if (errors.Count > 0)
                Error(context, 422, errors.ToArray());
            return errors.Count == 0;
        }

        /// <summary>Stores the part named "file" of a multipart upload.</summary>
        private void MediaPost(HttpListenerContext context, string baseUrl)
        {
            byte[] body;
            using (var buffer = new System.IO.MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string contentType = context.Request.ContentType ?? "";
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            // Latin-1 maps each byte to one char, so positions in the text are positions in the bytes.
            string text = Encoding.GetEncoding(28591).GetString(body);
            string boundary = b < 0 ? null : "--" + contentType.Substring(b + 9).Trim('"', ' ');
            int part = boundary == null ? -1 : text.IndexOf("name=\"file\"", StringComparison.Ordinal);
            int start = part < 0 ? -1 : text.IndexOf("\r\n\r\n", part, StringComparison.Ordinal);
            int end = start < 0 ? -1 : text.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
            if (end < 0)
            {
                Error(context, 400, "Send the picture as the multipart part \"file\".");
                return;
            }
            string headers = text.Substring(part, start - part);
            int ct = headers.IndexOf("Content-Type:", StringComparison.OrdinalIgnoreCase);
            string mediaType = ct < 0 ? "application/octet-stream" : headers.Substring(ct + 13).Trim();
            byte[] data = body.Skip(start + 4).Take(end - start - 4).ToArray();
            int id = ++nextId;
            Media[id] = new KeyValuePair<string, byte[]>(mediaType, data);
            Json(context, 201, new JObject { { "data", new JObject { { "media_id", id }, { "size", data.Length }, { "media_type", mediaType } } } });
        }
        #endregion

        #region Jobs
        private void JobPost(HttpListenerContext context, ProzAccount me, string baseUrl)
        {
            JObject job = Body(context);
            if (job == null)
            {
                Error(context, 400, "The posting is not valid JSON.");
                return;
            }
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace((string)job["summary"]))
                errors.Add("summary: a job posting needs a summary.");
            foreach (JToken pair in job["language_pairs"] as JArray ?? new JArray())
            {
                string[] codesOfPair = ((string)pair ?? "").Split('_');
                if (codesOfPair.Length != 2 || codesOfPair.Any(c => !Known(Languages, "language_code", c)))
                    errors.Add("language_pairs: unknown language pair " + pair);
            }
            if ((int?)job["disc_spec_id"] > 0 && !Known(DisciplinesSpecific, "disc_spec_id", job["disc_spec_id"]))
                errors.Add("disc_spec_id: unknown specialization " + job["disc_spec_id"]);
            foreach (JToken service in job["language_service_ids"] as JArray ?? new JArray())
                if (!Known(LanguageServices, "lang_service_id", service))
                    errors.Add("language_service_ids: unknown service " + service);
            foreach (JToken soft in job["software_ids"] as JArray ?? new JArray())
                if (!Known(Software, "software_id", soft))
                    errors.Add("software_ids: unknown software " + soft);
            string country = (string)job["contact_info"]?["country"];
            if (!string.IsNullOrWhiteSpace(country) && !Known(Countries, "country_code", country))
                errors.Add("contact_info.country: unknown country " + country);
            if (errors.Count > 0)
            {
                Error(context, 422, errors.ToArray());
                return;
            }
            int id = ++nextId;
            job["id"] = id;
            job["web_url"] = baseUrl.Replace(Api, Prefix) + "jobs/" + id;
            job["time_posted"] = DateTime.Now;
            if (job["status"] == null)
                job["status"] = "pending";
            // Lists are always there in what the API returns, even when empty.
            foreach (string key in new[] { "language_pairs", "language_service_ids", "software_ids" })
                if (!(job[key] is JArray))
                    job[key] = new JArray();
            if (!(job["provider_requirements"] is JObject))
                job["provider_requirements"] = new JObject();
            foreach (string key in new[] { "disc_gen_ids", "disc_spec_ids", "software" })
                if (!(job["provider_requirements"][key] is JArray))
                    job["provider_requirements"][key] = new JArray();
            me.JobPostings.Add(job);
            Json(context, 201, new JObject { { "data", job } });
        }
        #endregion
    }
}

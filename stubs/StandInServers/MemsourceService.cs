// Stand-in for the Memsource (Phrase TMS) REST API that NorneVio calls in NorneVio.Module's HelpersMemsource:
// the api2/v1 paths and the legacy web/api v2, v4 and v8 paths, all under /memsource/web/ of the host. It keeps users
// (who are also the accounts that log in), clients, domains, subdomains, project and mail templates, projects, jobs with
// their files, reference files, analyses, term bases and translation memories in its own state and answers from it.
// Every call but the login needs a token that a login gave out; refusals carry errorCode and errorDescription as the
// real API's do. A new service holds one administrator account (admin / memsource), one mail template and one project
// template so that a run from the program's start can log in and pick them; tests add their own with the public members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddMemsource(StandInHost host) { host.Add(new MemsourceService()); }
    }

    /// <summary>
    /// Records are kept as the JSON objects the API sends (ids are numeric strings, uids are letters and digits; a
    /// project, job or user is found by either). Lists answer in pages of 50: {totalElements, totalPages, pageSize,
    /// pageNumber, numberOfElements, content}. A project made from a template also names it in templateId.
    /// </summary>
    public class MemsourceService : IStandInService
    {
        public const string Root = "/memsource/web/";
        public const int PageSize = 50;

        /// <summary>The account a new service holds (role ADMIN).</summary>
        public const string AdminUserName = "admin";
        public const string AdminPassword = "memsource";

        private static readonly string[] JobStatuses = { "NEW", "ACCEPTED", "DECLINED", "REJECTED", "DELIVERED", "EMAILED", "COMPLETED", "CANCELLED" };

        private int nextId = 1000;
        private JObject caller;

        public List<JObject> Users { get; } = new List<JObject>();
        public List<JObject> Clients { get; } = new List<JObject>();
        public List<JObject> Domains { get; } = new List<JObject>();
        public List<JObject> SubDomains { get; } = new List<JObject>();
        public List<JObject> MailTemplates { get; } = new List<JObject>();
        public List<JObject> ProjectTemplates { get; } = new List<JObject>();
        public List<JObject> Projects { get; } = new List<JObject>();
        public List<JObject> Jobs { get; } = new List<JObject>();
        public List<JObject> Analyses { get; } = new List<JObject>();
        public List<JObject> TermBases { get; } = new List<JObject>();
        public List<JObject> TransMemories { get; } = new List<JObject>();

        /// <summary>Passwords by user id.</summary>
        public Dictionary<string, string> Passwords { get; } = new Dictionary<string, string>();

        /// <summary>Tokens given out by the login, with the id of the user they stand for.</summary>
        public Dictionary<string, string> Tokens { get; } = new Dictionary<string, string>();

        /// <summary>Term bases and memories assigned to each project (by project uid): {termBase id, readMode, writeMode, ...}.</summary>
        public Dictionary<string, List<JObject>> ProjectTermBases { get; } = new Dictionary<string, List<JObject>>();
        public Dictionary<string, List<JObject>> ProjectTransMemories { get; } = new Dictionary<string, List<JObject>>();

        /// <summary>Uploaded files by job uid (a job's file) and by reference file id.</summary>
        public Dictionary<string, byte[]> JobFiles { get; } = new Dictionary<string, byte[]>();
        public Dictionary<string, byte[]> ReferenceFiles { get; } = new Dictionary<string, byte[]>();

        /// <summary>Confirmed segments by job uid (the job's first N segments count as done).</summary>
        public Dictionary<string, int> ConfirmedSegments { get; } = new Dictionary<string, int>();

        /// <summary>Mails the service sent: {type: LOGIN_INFORMATION|JOB_ASSIGNED, to, userId, jobUid, templateId, subject}.</summary>
        public List<JObject> SentMails { get; } = new List<JObject>();

        public MemsourceService()
        {
            AddUser(AdminUserName, AdminPassword, "ADMIN", "Project", "Manager", "pm@memsource.example");
            AddMailTemplate("Job assigned", "New job for you", "A new job is waiting for you in Memsource.");
            AddProjectTemplate("Standard en > de, fr", "en", "de", "fr");
        }

        // ----- state that tests and runs set -----

        /// <summary>Adds an active user who can log in with the password.</summary>
        public JObject AddUser(string userName, string password, string role, string firstName, string lastName, string email)
        {
            JObject user = NewRecord();
            user["userName"] = userName;
            user["firstName"] = firstName;
            user["lastName"] = lastName;
            user["email"] = email;
            user["role"] = role;
            user["timezone"] = "Europe/London";
            user["active"] = true;
            user["terminologist"] = false;
            user["sourceLangs"] = new JArray();
            user["targetLangs"] = new JArray();
            user["clients"] = new JArray();
            user["domains"] = new JArray();
            user["subDomains"] = new JArray();
            user["dateCreated"] = DateTime.UtcNow;
            Users.Add(user);
            Passwords[(string)user["id"]] = password;
            return user;
        }

        public JObject AddMailTemplate(string name, string subject, string body)
        {
            JObject template = NewRecord();
            template["name"] = name;
            template["subject"] = subject;
            template["type"] = "JOB_ASSIGNED";
            template["body"] = body;
            MailTemplates.Add(template);
            return template;
        }

        public JObject AddProjectTemplate(string templateName, string sourceLang, params string[] targetLangs)
        {
            JObject template = NewRecord();
            template["templateName"] = templateName;
            template["sourceLang"] = sourceLang;
            template["targetLangs"] = new JArray(targetLangs);
            ProjectTemplates.Add(template);
            return template;
        }

        /// <summary>Marks the first <paramref name="segments"/> segments of a job as confirmed.</summary>
        public void ConfirmSegments(string jobUid, int segments)
        {
            ConfirmedSegments[jobUid] = segments;
        }

        public JObject FindProject(string idOrUid) { return Find(Projects, idOrUid); }
        public JObject FindJob(string idOrUid) { return Find(Jobs, idOrUid); }
        public JObject FindUser(string idOrUid) { return Find(Users, idOrUid); }

        // ----- requests -----

        private class Request
        {
            public string Method;
            public string[] Path;
            public Dictionary<string, List<string>> Query;
            public Dictionary<string, List<string>> Form = new Dictionary<string, List<string>>();
            public Dictionary<string, KeyValuePair<string, byte[]>> Files = new Dictionary<string, KeyValuePair<string, byte[]>>();
            public JObject Json;

            public string Value(string name)
            {
                List<string> values;
                if (Query.TryGetValue(name, out values) || Form.TryGetValue(name, out values)) return values.FirstOrDefault();
                return null;
            }

            public List<string> Values(string name)
            {
                var result = new List<string>();
                List<string> values;
                if (Query.TryGetValue(name, out values)) result.AddRange(values);
                if (Form.TryGetValue(name, out values)) result.AddRange(values);
                return result;
            }
        }

        private class Reply
        {
            public int Status;
            public JToken Body;
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Root)) return false;
            var request = new Request
            {
                Method = context.Request.HttpMethod,
                Path = path.Substring(Root.Length).Trim('/').Split('/'),
                Query = ParsePairs(context.Request.Url.Query.TrimStart('?'))
            };
            ReadBody(context, request);
            Reply reply;
            try
            {
                reply = Answer(request);
            }
            catch (JsonException e)
            {
                reply = Error(400, "InvalidJson", e.Message);
            }
            if (reply.Status == 204)
            {
                context.Response.StatusCode = 204;
                context.Response.OutputStream.Close();
            }
            else
            {
                StandInHost.Reply(context, reply.Status, "application/json", reply.Body == null ? "" : reply.Body.ToString(Formatting.None));
            }
            return true;
        }

        private Reply Answer(Request r)
        {
            string p = string.Join("/", r.Path);
            if (p == "api2/v1/auth/login" && r.Method == "POST") return Login(r.Json);

            // The token is looked for only in the query string and in form fields named token, and
            // an Authorization header is ignored here; the real API also accepts the token in an
            // Authorization: ApiToken header.
            string token = r.Value("token");
            string userId;
            if (token == null || !Tokens.TryGetValue(token, out userId) || (caller = FindUser(userId)) == null)
                return Error(401, "AuthInvalidToken", "Missing or invalid authentication token.");

            if (r.Path[0] == "api")
            {
                switch (p)
                {
                    case "api/v8/job/create": return JobCreate(r);
                    case "api/v8/job/setStatus": return JobSetStatus(r);
                    case "api/v8/job/getSegmentsCount": return JobSegmentsCount(r);
                    case "api/v8/job/notifyAssignedLinguist": return JobNotify(r);
                    case "api/v2/analyse/create": return AnalyseCreate(r);
                    case "api/v2/referenceFile/create": return ReferenceFileCreate(r);
                    case "api/v4/transMemory/listByProject": return TransMemoryListByProject(r);
                }
                return NotFound(p);
            }
            if (r.Path.Length < 3 || r.Path[0] != "api2" || r.Path[1] != "v1") return NotFound(p);

            string[] s = r.Path.Skip(2).ToArray();
            string m = r.Method;
            switch (s[0])
            {
                case "clients":
                    if (s.Length == 1 && m == "GET") return Page(Clients, r);
                    if (s.Length == 1 && m == "POST") return CreateNamed(Clients, r.Json, "client");
                    break;
                case "domains":
                    if (s.Length == 1 && m == "GET") return Page(Domains, r);
                    if (s.Length == 1 && m == "POST") return CreateNamed(Domains, r.Json, "domain");
                    break;
                case "subDomains":
                    if (s.Length == 1 && m == "GET") return Page(SubDomains, r);
                    if (s.Length == 1 && m == "POST") return CreateNamed(SubDomains, r.Json, "subdomain");
                    break;
                case "emailTemplates":
                    if (s.Length == 1 && m == "GET") return Page(MailTemplates, r);
                    break;
                case "projectTemplates":
                    if (s.Length == 1 && m == "GET") return Page(ProjectTemplates, r);
                    break;
                case "projects":
                    return ProjectsPath(s, r);
                case "termBases":
                    if (s.Length == 1 && m == "GET") return Page(TermBases.Where(tb => HasAllLangs(tb["langs"], r.Values("lang"))), r);
                    if (s.Length == 1 && m == "POST") return TermBaseCreate(r.Json);
                    break;
                case "transMemories":
                    if (s.Length == 1 && m == "POST") return TransMemoryCreate(r.Json);
                    break;
                case "users":
                    return UsersPath(s, r);
            }
            return NotFound(p);
        }

        // ----- login and users -----

        private Reply Login(JObject body)
        {
            string userName = (string)body?["userName"];
            string password = (string)body?["password"];
            JObject user = Users.FirstOrDefault(u => string.Equals((string)u["userName"], userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || password == null || Passwords[(string)user["id"]] != password || !(bool)user["active"])
                return Error(401, "AuthUnauthorized", "Authentication failed. Please check your user name and password.");
            string token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            // Tokens never lapse here: the expires time sent back is not checked on later calls,
            // so a token works as long as the service object lives, whereas the real API refuses a
            // token once it has expired.
            Tokens[token] = (string)user["id"];
            return Ok(new JObject { ["user"] = UserRef(user), ["token"] = token, ["expires"] = DateTime.UtcNow.AddDays(1) });
        }

        private Reply UsersPath(string[] s, Request r)
        {
            if (s.Length == 1 && r.Method == "GET") return Page(Users.Select(UserView), r);
            if (s.Length == 1 && r.Method == "POST") return UserSave(null, r.Json);
            JObject user = s.Length > 1 ? FindUser(s[1]) : null;
            if (user == null) return Error(404, "UserNotFound", "User " + (s.Length > 1 ? s[1] : "") + " does not exist.");
            if (s.Length == 2 && r.Method == "GET") return Ok(UserView(user));
            if (s.Length == 2 && r.Method == "PUT") return UserSave(user, r.Json);
            if (s.Length == 3 && s[2] == "emailLoginInformation" && r.Method == "POST")
            {
                if (string.IsNullOrWhiteSpace((string)user["email"])) return Error(400, "UserHasNoEmail", "The user has no e-mail address.");
                // No mail leaves the process; the login mail is only appended to SentMails, where
                // the real service would e-mail the user.
                SentMails.Add(new JObject { ["type"] = "LOGIN_INFORMATION", ["to"] = user["email"], ["userId"] = user["id"], ["subject"] = "Your Memsource login" });
                return new Reply { Status = 204 };
            }
            return NotFound(string.Join("/", s));
        }

        /// <summary>Creates a user (user null) or changes the fields the body holds.</summary>
        private Reply UserSave(JObject user, JObject body)
        {
            body = body ?? new JObject();
            string userName = (string)body["userName"];
            if (user == null)
            {
                foreach (string field in new[] { "userName", "firstName", "lastName", "email", "role", "password" })
                {
                    if (string.IsNullOrWhiteSpace((string)body[field])) return Error(400, "ConstraintViolation", field + ": must not be blank");
                }
            }
            if (userName != null && Users.Any(u => u != user && string.Equals((string)u["userName"], userName, StringComparison.OrdinalIgnoreCase)))
                return Error(400, "UserNameAlreadyExists", "User name " + userName + " is already taken.");
            string role = (string)body["role"];
            if (role != null && !new[] { "SYS_ADMIN", "SYS_ADMIN_READ", "ADMIN", "PROJECT_MANAGER", "LINGUIST", "GUEST", "SUBMITTER" }.Contains(role))
                return Error(400, "ConstraintViolation", "role: unknown value " + role);
            var refs = new Dictionary<string, JArray>();
            foreach (var list in new[] { new { Field = "clients", Records = Clients }, new { Field = "domains", Records = Domains }, new { Field = "subDomains", Records = SubDomains } })
            {
                if (!(body[list.Field] is JArray given)) continue;
                var found = new JArray();
                foreach (JToken item in given)
                {
                    JObject record = Find(list.Records, (string)item["id"]);
                    if (record == null) return Error(400, "ConstraintViolation", list.Field + ": unknown id " + item["id"]);
                    found.Add(NamedRef(record));
                }
                refs[list.Field] = found;
            }

            bool created = user == null;
            if (created)
            {
                user = NewRecord();
                user["dateCreated"] = DateTime.UtcNow;
                user["createdBy"] = UserRef(caller);
                user["active"] = false;
                user["terminologist"] = false;
                foreach (string field in new[] { "sourceLangs", "targetLangs", "clients", "domains", "subDomains" }) user[field] = new JArray();
                Users.Add(user);
            }
            foreach (string field in new[] { "userName", "firstName", "lastName", "email", "role", "timezone", "note", "terminologist", "active" })
            {
                if (body[field] != null && body[field].Type != JTokenType.Null) user[field] = body[field].DeepClone();
            }
            foreach (string field in new[] { "sourceLangs", "targetLangs" })
            {
                if (body[field] is JArray langs) user[field] = new JArray(langs.Select(x => (string)x));
            }
            foreach (var pair in refs) user[pair.Key] = pair.Value;
            if (!string.IsNullOrEmpty((string)body["password"])) Passwords[(string)user["id"]] = (string)body["password"];
            return Ok(UserView(user), created ? 201 : 200);
        }

        private static JObject UserView(JObject user)
        {
            return (JObject)user.DeepClone();
        }

        private static JObject UserRef(JObject user)
        {
            if (user == null) return null;
            return new JObject { ["id"] = user["id"], ["uid"] = user["uid"], ["userName"] = user["userName"], ["firstName"] = user["firstName"], ["lastName"] = user["lastName"], ["email"] = user["email"], ["role"] = user["role"] };
        }

        // ----- clients, domains, subdomains -----

        private Reply CreateNamed(List<JObject> records, JObject body, string what)
        {
            string name = ((string)body?["name"])?.Trim();
            if (string.IsNullOrEmpty(name)) return Error(400, "ConstraintViolation", "name: must not be blank");
            if (records.Any(x => string.Equals((string)x["name"], name, StringComparison.OrdinalIgnoreCase)))
                return Error(400, "NameAlreadyExists", "A " + what + " named " + name + " already exists.");
            JObject record = NewRecord();
            record["name"] = name;
            if (records == Clients)
            {
                record["externalId"] = body["externalId"];
                record["note"] = body["note"];
                record["displayNoteInProject"] = (bool?)body["displayNoteInProject"] ?? false;
                record["createdBy"] = UserRef(caller);
            }
            records.Add(record);
            return Ok(record, 201);
        }

        private static JObject NamedRef(JObject record)
        {
            return record == null ? null : new JObject { ["id"] = record["id"], ["uid"] = record["uid"], ["name"] = record["name"] };
        }

        /// <summary>Resolves {id} references of a body; false when an id names nothing.</summary>
        private bool Resolve(JObject body, string field, List<JObject> records, out JObject reference)
        {
            reference = null;
            string id = (string)body?[field]?["id"];
            if (id == null) return true;
            reference = NamedRef(Find(records, id));
            return reference != null;
        }

        // ----- projects -----

        private Reply ProjectsPath(string[] s, Request r)
        {
            if (s.Length == 1 && r.Method == "GET")
            {
                string name = r.Value("name");
                return Page(Projects.Where(x => name == null || ((string)x["name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Select(ProjectView), r);
            }
            if (s.Length == 1 && r.Method == "POST") return ProjectCreate(r.Json, null);
            if (s.Length == 3 && s[1] == "applyTemplate" && r.Method == "POST")
            {
                JObject template = Find(ProjectTemplates, s[2]);
                if (template == null) return Error(404, "ProjectTemplateNotFound", "Project template " + s[2] + " does not exist.");
                return ProjectCreate(r.Json, template);
            }
            JObject project = FindProject(s[1]);
            if (project == null) return Error(404, "ProjectNotFound", "Project " + s[1] + " does not exist.");
            string uid = (string)project["uid"];
            if (s.Length == 2 && r.Method == "GET") return Ok(ProjectView(project));
            if (s.Length == 3 && s[2] == "jobs" && r.Method == "GET") return Page(Jobs.Where(j => (string)j["project"]["uid"] == uid).Select(JobView), r);
            if (s.Length == 4 && s[2] == "jobs" && r.Method == "GET")
            {
                JObject job = Jobs.FirstOrDefault(j => (string)j["project"]["uid"] == uid && ((string)j["uid"] == s[3] || (string)j["id"] == s[3]));
                return job == null ? Error(404, "JobNotFound", "Job " + s[3] + " does not exist in the project.") : Ok(JobView(job));
            }
            if (s.Length == 3 && s[2] == "analyses" && r.Method == "GET") return Page(Analyses.Where(a => (string)a["project"]["uid"] == uid), r);
            if (s.Length == 3 && s[2] == "termBases")
            {
                if (r.Method == "PUT")
                {
                    var read = ((r.Json?["readTermBases"] as JArray) ?? new JArray()).Select(x => (string)x["id"]).ToList();
                    string write = (string)r.Json?["writeTermBase"]?["id"];
                    Reply refused = Assign(ProjectTermBases, uid, TermBases, read, write == null ? new List<string>() : new List<string> { write }, "termBase", "TermBaseNotFound");
                    if (refused != null) return refused;
                }
                return Ok(new JObject { ["termBases"] = AssignedView(ProjectTermBases, uid, TermBases, "termBase") });
            }
            if (s.Length == 3 && s[2] == "transMemories")
            {
                if (r.Method == "PUT")
                {
                    var read = ((r.Json?["readTransMemories"] as JArray) ?? new JArray()).Select(x => (string)x["id"]).ToList();
                    var write = ((r.Json?["writeTransMemories"] as JArray) ?? new JArray()).Select(x => (string)x["id"]).ToList();
                    Reply refused = Assign(ProjectTransMemories, uid, TransMemories, read, write, "transMemory", "TransMemoryNotFound");
                    if (refused != null) return refused;
                }
                return Ok(new JObject { ["transMemories"] = AssignedView(ProjectTransMemories, uid, TransMemories, "transMemory") });
            }
            return NotFound(string.Join("/", s));
        }

        /// <summary>Creates a project from a body (a template gives the languages, client, domain and subdomain the body leaves out).</summary>
        private Reply ProjectCreate(JObject body, JObject template)
        {
            body = body ?? new JObject();
            string name = (string)body["name"];
            string sourceLang = (string)body["sourceLang"] ?? (string)template?["sourceLang"];
            JArray targetLangs = (body["targetLangs"] as JArray) ?? (template?["targetLangs"] as JArray);
            if (string.IsNullOrWhiteSpace(name)) return Error(400, "ConstraintViolation", "name: must not be blank");
            if (string.IsNullOrWhiteSpace(sourceLang)) return Error(400, "ConstraintViolation", "sourceLang: must not be blank");
            if (targetLangs == null || targetLangs.Count == 0) return Error(400, "ConstraintViolation", "targetLangs: must not be empty");
            JObject client, domain, subDomain;
            if (!Resolve(body, "client", Clients, out client)) return Error(400, "ClientNotFound", "Client " + body["client"]["id"] + " does not exist.");
            if (!Resolve(body, "domain", Domains, out domain)) return Error(400, "DomainNotFound", "Domain " + body["domain"]["id"] + " does not exist.");
            if (!Resolve(body, "subDomain", SubDomains, out subDomain)) return Error(400, "SubDomainNotFound", "Subdomain " + body["subDomain"]["id"] + " does not exist.");

            JObject project = NewRecord();
            project["internalId"] = Projects.Count + 1;
            project["name"] = name;
            project["client"] = client ?? template?["client"]?.DeepClone();
            project["domain"] = domain ?? template?["domain"]?.DeepClone();
            project["subDomain"] = subDomain ?? template?["subDomain"]?.DeepClone();
            project["sourceLang"] = sourceLang;
            project["targetLangs"] = new JArray(targetLangs.Select(x => (string)x));
            project["references"] = new JArray();
            project["userRole"] = caller["role"];
            project["shared"] = false;
            project["dateCreated"] = DateTime.UtcNow;
            project["dateDue"] = ParseDate((string)body["dateDue"]);
            project["status"] = "NEW";
            project["purchaseOrder"] = body["purchaseOrder"];
            project["isPublishedOnJobBoard"] = false;
            project["note"] = body["note"];
            project["createdBy"] = UserRef(caller);
            if (template != null) project["templateId"] = template["id"];
            Projects.Add(project);
            return Ok(ProjectView(project), 201);
        }

        /// <summary>The project with its progress counted from its jobs.</summary>
        private JObject ProjectView(JObject project)
        {
            var view = (JObject)project.DeepClone();
            var jobs = Jobs.Where(j => (string)j["project"]["uid"] == (string)project["uid"]).ToList();
            view["progress"] = new JObject
            {
                ["totalCount"] = jobs.Count,
                ["finishedCount"] = jobs.Count(IsFinished),
                ["overdueCount"] = jobs.Count(j => !IsFinished(j) && j["dateDue"].Type == JTokenType.Date && (DateTime)j["dateDue"] < DateTime.UtcNow)
            };
            return view;
        }

        private static bool IsFinished(JObject job)
        {
            string status = (string)job["status"];
            return status == "DELIVERED" || status == "COMPLETED";
        }

        // ----- term bases and translation memories -----

        private Reply TermBaseCreate(JObject body)
        {
            var langs = (body?["langs"] as JArray)?.Select(x => (string)x).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (string.IsNullOrWhiteSpace((string)body?["name"])) return Error(400, "ConstraintViolation", "name: must not be blank");
            if (langs == null || langs.Count == 0) return Error(400, "ConstraintViolation", "langs: must not be empty");
            JObject tb = NewLinguisticBase(body);
            if (tb == null) return Error(400, "ConstraintViolation", "client, domain or subdomain does not exist");
            tb["langs"] = new JArray(langs);
            TermBases.Add(tb);
            return Ok(tb, 201);
        }

        private Reply TransMemoryCreate(JObject body)
        {
            var targets = (body?["targetLangs"] as JArray)?.Select(x => (string)x).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (string.IsNullOrWhiteSpace((string)body?["name"])) return Error(400, "ConstraintViolation", "name: must not be blank");
            if (string.IsNullOrWhiteSpace((string)body["sourceLang"])) return Error(400, "ConstraintViolation", "sourceLang: must not be blank");
            if (targets == null || targets.Count == 0) return Error(400, "ConstraintViolation", "targetLangs: must not be empty");
            JObject tm = NewLinguisticBase(body);
            if (tm == null) return Error(400, "ConstraintViolation", "client, domain or subdomain does not exist");
            tm["sourceLang"] = (string)body["sourceLang"];
            tm["targetLangs"] = new JArray(targets);
            TransMemories.Add(tm);
            return Ok(tm, 201);
        }

        /// <summary>The fields term bases and memories share; null when a client, domain or subdomain id names nothing.</summary>
        private JObject NewLinguisticBase(JObject body)
        {
            JObject client, domain, subDomain;
            if (!Resolve(body, "client", Clients, out client) || !Resolve(body, "domain", Domains, out domain) || !Resolve(body, "subDomain", SubDomains, out subDomain)) return null;
            JObject record = NewRecord();
            record["name"] = ((string)body["name"]).Trim();
            record["client"] = client;
            record["domain"] = domain;
            record["subDomain"] = subDomain;
            record["note"] = body["note"];
            record["dateCreated"] = DateTime.UtcNow;
            record["createdBy"] = UserRef(caller);
            return record;
        }

        /// <summary>Replaces a project's assignments: every id read or written, with its modes (kept penalty of those it had).</summary>
        private Reply Assign(Dictionary<string, List<JObject>> assignments, string projectUid, List<JObject> records, List<string> read, List<string> write, string field, string notFound)
        {
            foreach (string id in read.Concat(write))
            {
                if (Find(records, id) == null) return Error(400, notFound, field + " " + id + " does not exist.");
            }
            List<JObject> old;
            assignments.TryGetValue(projectUid, out old);
            var list = new List<JObject>();
            foreach (string id in read.Concat(write).Distinct())
            {
                JObject before = old?.FirstOrDefault(x => (string)x["id"] == id);
                list.Add(new JObject
                {
                    ["id"] = id,
                    ["targetLocale"] = null,
                    ["readMode"] = read.Contains(id),
                    ["writeMode"] = write.Contains(id),
                    ["qualityAssurance"] = read.Contains(id),
                    ["penalty"] = before?["penalty"] ?? 0
                });
            }
            assignments[projectUid] = list;
            return null;
        }

        private JArray AssignedView(Dictionary<string, List<JObject>> assignments, string projectUid, List<JObject> records, string field)
        {
            var result = new JArray();
            List<JObject> list;
            if (!assignments.TryGetValue(projectUid, out list)) return result;
            foreach (JObject a in list)
            {
                var item = new JObject { ["targetLocale"] = a["targetLocale"], ["readMode"] = a["readMode"], ["writeMode"] = a["writeMode"], [field] = Find(records, (string)a["id"])?.DeepClone() };
                if (field == "termBase") item["qualityAssurance"] = a["qualityAssurance"];
                else item["penalty"] = a["penalty"];
                result.Add(item);
            }
            return result;
        }

        /// <summary>Memories whose source and some target language are the project's are relevant; the others are not.</summary>
        private Reply TransMemoryListByProject(Request r)
        {
            JObject project = FindProject(r.Value("project"));
            if (project == null) return Error(404, "ProjectNotFound", "Project " + r.Value("project") + " does not exist.");
            string source = Lang((string)project["sourceLang"]);
            var targets = project["targetLangs"].Select(x => Lang((string)x)).ToList();
            Func<JObject, bool> relevant = tm => Lang((string)tm["sourceLang"]) == source && tm["targetLangs"].Any(x => targets.Contains(Lang((string)x)));
            return Ok(new JObject { ["relevant"] = new JArray(TransMemories.Where(relevant)), ["other"] = new JArray(TransMemories.Where(tm => !relevant(tm))) });
        }

        private static bool HasAllLangs(JToken langs, List<string> wanted)
        {
            var have = (langs ?? new JArray()).Select(x => Lang((string)x)).ToList();
            return wanted.All(w => have.Contains(Lang(w)));
        }

        /// <summary>Language codes compare without case, and en-US equals en_US.</summary>
        private static string Lang(string code)
        {
            return (code ?? "").Trim().Replace('-', '_').ToLowerInvariant();
        }

        // ----- jobs -----

        /// <summary>v8 job/create: one job per target language from the uploaded file; linguist (a user id) becomes the provider.</summary>
        private Reply JobCreate(Request r)
        {
            JObject project = FindProject(r.Value("project"));
            if (project == null) return Error(404, "ProjectNotFound", "Project " + r.Value("project") + " does not exist.");
            KeyValuePair<string, byte[]> file;
            if (!r.Files.TryGetValue("file", out file) || file.Value == null || file.Value.Length == 0) return Error(400, "FileMissing", "No file to create the job from.");
            var langs = r.Values("targetLang").Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (langs.Count == 0) return Error(400, "TargetLangMissing", "targetLang: at least one target language is required.");
            foreach (string lang in langs)
            {
                if (!project["targetLangs"].Any(x => Lang((string)x) == Lang(lang)))
                    return Error(400, "JobCreateTargetLangNotInProject", "Target language " + lang + " is not a target language of the project.");
            }
            JObject linguist = null;
            string linguistId = r.Value("linguist");
            if (!string.IsNullOrWhiteSpace(linguistId))
            {
                linguist = FindUser(linguistId);
                if (linguist == null) return Error(400, "UserNotFound", "Linguist " + linguistId + " does not exist.");
            }
            DateTime? due = ParseDate(r.Value("due"));
            string[] segments = Segments(file.Value);
            var parts = new JArray();
            foreach (string lang in langs)
            {
                JObject job = NewRecord();
                job["filename"] = file.Key;
                job["sourceLang"] = project["sourceLang"];
                job["targetLang"] = lang;
                job["status"] = "NEW";
                job["dateCreated"] = DateTime.UtcNow;
                job["dateDue"] = due;
                job["wordsCount"] = segments.Sum(CountWords);
                job["providers"] = linguist == null ? new JArray() : new JArray(new JObject { ["type"] = "USER", ["id"] = linguist["id"], ["uid"] = linguist["uid"], ["userName"] = linguist["userName"], ["firstName"] = linguist["firstName"], ["lastName"] = linguist["lastName"], ["email"] = linguist["email"] });
                job["project"] = new JObject { ["uid"] = project["uid"], ["id"] = project["id"], ["name"] = project["name"] };
                job["workflowLevel"] = 1;
                job["lastWorkflowLevel"] = 1;
                job["beginIndex"] = 0;
                job["endIndex"] = Math.Max(0, segments.Length - 1);
                job["isParentJobSplit"] = false;
                // The job is stored as fully imported within the request, so its segments and
                // counts can be asked for at once; the real service imports job files in the
                // background and marks a job imported only when that is done.
                job["imported"] = true;
                Jobs.Add(job);
                JobFiles[(string)job["uid"]] = file.Value;
                parts.Add(new JObject { ["uid"] = job["uid"], ["id"] = job["id"], ["targetLang"] = lang, ["fileName"] = file.Key, ["status"] = "NEW", ["wordsCount"] = job["wordsCount"] });
            }
            return Ok(new JObject { ["unsupportedFiles"] = new JArray(), ["jobParts"] = parts });
        }

        /// <summary>A job as listed: its project reference carries the project's current name, PO number and date.</summary>
        private JObject JobView(JObject job)
        {
            var view = (JObject)job.DeepClone();
            JObject project = FindProject((string)job["project"]["uid"]);
            if (project != null) view["project"] = new JObject { ["uid"] = project["uid"], ["id"] = project["id"], ["name"] = project["name"], ["dateCreated"] = project["dateCreated"], ["purchaseOrder"] = project["purchaseOrder"] };
            return view;
        }

        /// <summary>v8 setStatus takes the v1 names and the legacy COMPLETED_BY_LINGUIST / DECLINED_BY_LINGUIST.</summary>
        private Reply JobSetStatus(Request r)
        {
            JObject job = FindJob(r.Value("jobPart"));
            if (job == null) return Error(404, "JobNotFound", "Job " + r.Value("jobPart") + " does not exist.");
            string status = r.Value("status");
            if (status == "COMPLETED_BY_LINGUIST") status = "DELIVERED";
            else if (status == "DECLINED_BY_LINGUIST") status = "DECLINED";
            if (!JobStatuses.Contains(status)) return Error(400, "InvalidArgument", "status: unknown value " + r.Value("status"));
            job["status"] = status;
            return Ok(null);
        }

        private Reply JobSegmentsCount(Request r)
        {
            var result = new JArray();
            foreach (string uid in r.Values("jobPart"))
            {
                JObject job = FindJob(uid);
                if (job == null) return Error(404, "JobNotFound", "Job " + uid + " does not exist.");
                string[] segments = Segments(JobFiles[(string)job["uid"]]);
                int confirmed;
                ConfirmedSegments.TryGetValue((string)job["uid"], out confirmed);
                var done = segments.Take(Math.Min(confirmed, segments.Length)).ToList();
                result.Add(new JObject
                {
                    ["jobPartUid"] = job["uid"],
                    ["counts"] = new JObject
                    {
                        ["segmentsCount"] = segments.Length,
                        ["completedSegmentsCount"] = done.Count,
                        ["wordsCount"] = segments.Sum(CountWords),
                        ["completedWordsCount"] = done.Sum(CountWords),
                        ["charsCount"] = segments.Sum(CountChars),
                        ["completedCharsCount"] = done.Sum(CountChars)
                    }
                });
            }
            return Ok(result);
        }

        /// <summary>Mails the job's providers with a mail template; a new job becomes EMAILED.</summary>
        private Reply JobNotify(Request r)
        {
            JObject job = FindJob(r.Value("jobPart"));
            if (job == null) return Error(404, "JobNotFound", "Job " + r.Value("jobPart") + " does not exist.");
            JObject template = Find(MailTemplates, r.Value("emailTemplate"));
            if (template == null) return Error(400, "EmailTemplateNotFound", "Mail template " + r.Value("emailTemplate") + " does not exist.");
            if (!job["providers"].Any()) return Error(400, "NoLinguistAssigned", "The job has no assigned linguist.");
            foreach (JToken provider in job["providers"])
            {
                // These mails are only appended to SentMails, one per provider, and nothing is
                // sent, unlike the real service, which e-mails the linguist.
                SentMails.Add(new JObject { ["type"] = "JOB_ASSIGNED", ["to"] = provider["email"], ["userId"] = provider["id"], ["jobUid"] = job["uid"], ["templateId"] = template["id"], ["subject"] = template["subject"] });
            }
            if ((string)job["status"] == "NEW") job["status"] = "EMAILED";
            return Ok(null);
        }

        // ----- analyses and reference files -----

        /// <summary>
        /// v2 analyse/create: one analysis of the jobs, with one part per target language. Segments met before in the
        /// part (same text) are repetitions; the others are new (match0), since the memories hold no segments here.
        /// </summary>
        private Reply AnalyseCreate(Request r)
        {
            var jobs = new List<JObject>();
            foreach (string uid in r.Values("jobPart"))
            {
                JObject job = FindJob(uid);
                if (job == null) return Error(404, "JobNotFound", "Job " + uid + " does not exist.");
                jobs.Add(job);
            }
            if (jobs.Count == 0) return Error(400, "InvalidArgument", "jobPart: at least one job is required.");
            if (jobs.Select(j => (string)j["project"]["uid"]).Distinct().Count() > 1) return Error(400, "AnalyseJobsFromDifferentProjects", "The jobs belong to different projects.");
            JObject project = FindProject((string)jobs[0]["project"]["uid"]);

            var parts = new JArray();
            foreach (var group in jobs.GroupBy(j => (string)j["targetLang"]))
            {
                var seen = new HashSet<string>();
                var repeated = new List<string>();
                var fresh = new List<string>();
                foreach (JObject job in group)
                {
                    foreach (string segment in Segments(JobFiles[(string)job["uid"]]))
                    {
                        (seen.Add(segment.ToLowerInvariant()) ? fresh : repeated).Add(segment);
                    }
                }
                var zero = Amounts(new List<string>());
                var data = new JObject
                {
                    ["all"] = Amounts(fresh.Concat(repeated).ToList()),
                    ["repetitions"] = Amounts(repeated),
                    ["transMemoryMatches"] = new JObject
                    {
                        ["match101"] = zero.DeepClone(), ["match100"] = zero.DeepClone(), ["match95"] = zero.DeepClone(), ["match85"] = zero.DeepClone(),
                        ["match75"] = zero.DeepClone(), ["match50"] = zero.DeepClone(), ["match0"] = Amounts(fresh)
                    }
                };
                parts.Add(new JObject
                {
                    ["id"] = (nextId++).ToString(CultureInfo.InvariantCulture),
                    ["sourceLang"] = project["sourceLang"],
                    ["targetLang"] = group.Key,
                    ["data"] = data,
                    ["discountedData"] = data.DeepClone(),
                    ["jobs"] = new JArray(group.Select(j => new JObject { ["uid"] = j["uid"], ["id"] = j["id"], ["filename"] = j["filename"], ["targetLang"] = j["targetLang"] }))
                });
            }
            JObject analysis = NewRecord();
            analysis["name"] = "Analysis #" + (Analyses.Count(a => (string)a["project"]["uid"] == (string)project["uid"]) + 1);
            analysis["type"] = "PreAnalyse";
            analysis["dateCreated"] = DateTime.UtcNow;
            analysis["createdBy"] = UserRef(caller);
            analysis["project"] = new JObject { ["uid"] = project["uid"], ["id"] = project["id"], ["name"] = project["name"] };
            analysis["analyseLanguageParts"] = parts;
            Analyses.Add(analysis);
            return Ok(new JObject { ["analyse"] = new JObject { ["id"] = analysis["id"], ["uid"] = analysis["uid"] } });
        }

        private static JObject Amounts(List<string> segments)
        {
            return new JObject { ["segments"] = segments.Count, ["words"] = segments.Sum(CountWords), ["characters"] = segments.Sum(CountChars) };
        }

        private Reply ReferenceFileCreate(Request r)
        {
            JObject project = FindProject(r.Value("project"));
            if (project == null) return Error(404, "ProjectNotFound", "Project " + r.Value("project") + " does not exist.");
            KeyValuePair<string, byte[]> file;
            if (!r.Files.TryGetValue("file", out file) || file.Value == null) return Error(400, "FileMissing", "No file to upload.");
            var reference = new JObject { ["id"] = (nextId++).ToString(CultureInfo.InvariantCulture), ["filename"] = file.Key, ["note"] = r.Value("notes") };
            ((JArray)project["references"]).Add(reference);
            ReferenceFiles[(string)reference["id"]] = file.Value;
            return Ok(reference);
        }

        // ----- text of files -----

        /// <summary>The file's text split into sentences and lines.</summary>
        private static string[] Segments(byte[] file)
        {
            string text = Encoding.UTF8.GetString(file ?? new byte[0]);
            // Every file is read as UTF-8 text whatever its format and split after ., ! or ?
            // followed by whitespace and at line breaks, so "Hi. Bye!\nOk" gives three segments;
            // the real service parses each file format with its own segmentation rules, so
            // segment, word and character counts here need not match it.
            return Regex.Split(text, @"(?<=[.!?])\s+|\r?\n").Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
        }

        private static int CountWords(string segment)
        {
            return segment.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        private static int CountChars(string segment)
        {
            return segment.Count(c => !char.IsWhiteSpace(c));
        }

        // ----- common -----

        private JObject NewRecord()
        {
            int id = nextId++;
            return new JObject { ["id"] = id.ToString(CultureInfo.InvariantCulture), ["uid"] = "Ms" + Convert.ToString(id * 7919L, 16) + "x" + id.ToString(CultureInfo.InvariantCulture) };
        }

        private static JObject Find(List<JObject> records, string idOrUid)
        {
            if (string.IsNullOrEmpty(idOrUid)) return null;
            return records.FirstOrDefault(x => (string)x["id"] == idOrUid || (string)x["uid"] == idOrUid);
        }

        private static Reply Page(IEnumerable<JObject> records, Request r)
        {
            var all = records.ToList();
            int page, size;
            if (!int.TryParse(r.Value("pageNumber"), out page) || page < 0) page = 0;
            if (!int.TryParse(r.Value("pageSize"), out size) || size < 1) size = PageSize;
            var content = all.Skip(page * size).Take(size).ToList();
            return Ok(new JObject
            {
                ["totalElements"] = all.Count,
                ["totalPages"] = (all.Count + size - 1) / size,
                ["pageSize"] = size,
                ["pageNumber"] = page,
                ["numberOfElements"] = content.Count,
                ["content"] = new JArray(content.Select(x => x.DeepClone()))
            });
        }

        private static Reply Ok(JToken body, int status = 200)
        {
            return new Reply { Status = status, Body = body };
        }

        private static Reply Error(int status, string code, string description)
        {
            return new Reply { Status = status, Body = new JObject { ["errorCode"] = code, ["errorDescription"] = description } };
        }

        private static Reply NotFound(string path)
        {
            return Error(404, "ResourceNotFound", "No such resource: " + path);
        }

        /// <summary>Dates as the program sends them (yyyy-MM-ddTH:mm:ssK, yyyy-MM-dd H:mm ...), read as UTC; null when blank.</summary>
        private static DateTime? ParseDate(string text)
        {
            DateTime date;
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (DateTime.TryParseExact(text, new[] { "yyyy-MM-ddTH:mm:ssK", "yyyy-MM-ddTH:mm:ssZ", "yyyy-MM-dd H:mm", "o" }, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                return DateTime.SpecifyKind(date, DateTimeKind.Utc);
            return null;
        }

        private static Dictionary<string, List<string>> ParsePairs(string text)
        {
            var result = new Dictionary<string, List<string>>();
            foreach (string pair in (text ?? "").Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
                List<string> values;
                if (!result.TryGetValue(name, out values)) result[name] = values = new List<string>();
                values.Add(value);
            }
            return result;
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>Reads a JSON body, a url-encoded form or a multipart form (fields and files).</summary>
        private static void ReadBody(HttpListenerContext context, Request request)
        {
            byte[] body;
            using (var memory = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            if (body.Length == 0) return;
            string type = context.Request.ContentType ?? "";
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                ReadMultipart(body, type, request);
            }
            else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                request.Form = ParsePairs(Encoding.UTF8.GetString(body));
            }
            else
            {
                using (var reader = new JsonTextReader(new StringReader(Encoding.UTF8.GetString(body))) { DateParseHandling = DateParseHandling.None })
                    request.Json = JToken.ReadFrom(reader) as JObject;
            }
        }

        private static void ReadMultipart(byte[] body, string contentType, Request request)
        {
            Match boundaryMatch = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
            if (!boundaryMatch.Success) return;
            // Latin-1 maps each byte to one char, so positions found in the text are byte positions.
            Encoding latin1 = Encoding.GetEncoding(28591);
            string text = latin1.GetString(body);
            string delimiter = "--" + boundaryMatch.Groups[1].Value;
            foreach (string part in text.Split(new[] { delimiter }, StringSplitOptions.None).Skip(1))
            {
                if (part.StartsWith("--")) break;
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0) continue;
                string headers = part.Substring(0, headerEnd);
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                string name = Regex.Match(headers, "name=\"([^\"]*)\"").Groups[1].Value;
                Match fileName = Regex.Match(headers, "filename=\"([^\"]*)\"");
                if (fileName.Success)
                {
                    request.Files[name] = new KeyValuePair<string, byte[]>(Encoding.UTF8.GetString(latin1.GetBytes(fileName.Groups[1].Value)), latin1.GetBytes(content));
                }
                else
                {
                    List<string> values;
                    if (!request.Form.TryGetValue(name, out values)) request.Form[name] = values = new List<string>();
                    values.Add(Encoding.UTF8.GetString(latin1.GetBytes(content)));
                }
            }
        }
    }
}

// Stand-in for a Trados GroupShare server (reached under /groupshare/, the address the user puts in the SDLGroupShareServer
// setting): the login endpoint (authentication/api/1.0/login), the management API (api/management/v2: users, roles,
// organizations) and the project server API (api/projectserver/v2: templates, projects, their files, phases, analysis
// reports, status, assignments and phase changes). It answers from its own organizations, roles, templates, users and
// projects; an uploaded zip of source files becomes the project's files, one per target language of the project's
// template, and the analysis reports are counted from their text. A new service holds one administrator account
// (admin / groupshare), the root organization, the standard roles and one project template (en-US to de-DE and fr-FR).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddGroupShare(StandInHost host) { host.Add(new GroupShareService()); }
    }

    public class GroupShareService : IStandInService
    {
        public const string Prefix = "/groupshare/";
        public const string AdminUserName = "admin";
        public const string AdminPassword = "groupshare";
        /// <summary>Phases of every project, in their order.</summary>
        public static readonly string[] PhaseNames = { "Preparation", "Translation", "Review", "Finalization" };

        public class GsUser
        {
            public string UniqueId;
            public string Name;
            public string Password;
            public string DisplayName;
            public string Description;
            public string EmailAddress;
            public string PhoneNumber;
            public string OrganizationId;
            public List<string> RoleIds = new List<string>();
        }

        public class GsOrganization
        {
            public string UniqueId;
            public string Name;
            public string Path;
        }

        public class GsTemplate
        {
            public string Id;
            public string Name;
            public string Description;
            public string SourceLanguage;
            public List<string> TargetLanguages = new List<string>();
        }

        public class GsFile
        {
            public string UniqueId;
            public string FileName;
            public string FileRole;
            public string LanguageCode;
            public string Text;
            public int Phase;
            public DateTime? DueDate;
            /// <summary>Assigned user ids per phase id; the file shows those of its current phase.</summary>
            public Dictionary<int, List<string>> Assignees = new Dictionary<int, List<string>>();
            public int TranslatedWords;
        }

        public class GsProject
        {
            public string ProjectId;
            public string Name;
            public string Description;
            public string OrganizationId;
            public string TemplateId;
            public DateTime? DueDate;
            public DateTime CreatedAt;
            public string Status = "Started";
            public List<GsFile> Files = new List<GsFile>();
            public List<string> Comments = new List<string>();
        }

        public List<GsUser> Users { get; } = new List<GsUser>();
        public List<GsOrganization> Organizations { get; } = new List<GsOrganization>();
        public List<JObject> Roles { get; } = new List<JObject>();
        public List<GsTemplate> Templates { get; } = new List<GsTemplate>();
        public List<GsProject> Projects { get; } = new List<GsProject>();
        /// <summary>Tokens handed out at login, and the user name each one is for.</summary>
        public Dictionary<string, string> Tokens { get; } = new Dictionary<string, string>();

        public GroupShareService()
        {
            var root = new GsOrganization { UniqueId = Guid.NewGuid().ToString(), Name = "Root Organization", Path = "/" };
            Organizations.Add(root);
            foreach (string role in new[] { "Administrator", "Power User", "Project Manager", "Translator", "Reviewer" })
                Roles.Add(new JObject { ["UniqueId"] = Guid.NewGuid().ToString(), ["Name"] = role });
            AddUser(AdminUserName, AdminPassword, "GroupShare Administrator", "admin@groupshare.example");
            Templates.Add(new GsTemplate { Id = Guid.NewGuid().ToString(), Name = "Standard template", Description = "English to German and French", SourceLanguage = "en-US", TargetLanguages = { "de-DE", "fr-FR" } });
        }

        public GsUser AddUser(string name, string password, string displayName, string email)
        {
            var user = new GsUser { UniqueId = Guid.NewGuid().ToString(), Name = name, Password = password, DisplayName = displayName, EmailAddress = email, OrganizationId = Organizations[0].UniqueId };
            lock (Users) Users.Add(user);
            return user;
        }

        public GsProject Project(string id)
        {
            lock (Projects) return Projects.FirstOrDefault(x => x.ProjectId == id);
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Prefix))
                return false;
            string p = path.Substring(Prefix.Length).TrimEnd('/');
            string method = context.Request.HttpMethod;
            if (p == "authentication/api/1.0/login" && method == "POST")
            {
                Login(context);
                return true;
            }
            string auth = context.Request.Headers["Authorization"] ?? "";
            string userName;
            lock (Tokens)
            {
                if (!auth.StartsWith("Bearer ") || !Tokens.TryGetValue(auth.Substring(7), out userName))
                {
                    Json(context, 401, new JObject { ["Message"] = "Authorization has been denied for this request." });
                    return true;
                }
            }
            lock (Projects)
            {
                // Any logged-in user reaches every management and project server endpoint, because
                // the role ids stored on users are never checked here; GroupShare itself limits
                // what a user may do by the permissions of their roles.
                if (p.StartsWith("api/management/v2/"))
                    Management(context, method, p.Substring("api/management/v2/".Length).Split('/'));
                else if (p.StartsWith("api/projectserver/v2/"))
                    ProjectServer(context, method, p.Substring("api/projectserver/v2/".Length).Split('/'));
                else
                    Json(context, 404, new JObject { ["Message"] = "No resource " + p });
            }
            return true;
        }

        private void Login(HttpListenerContext context)
        {
            string auth = context.Request.Headers["Authorization"] ?? "";
            string[] pair = auth.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new[] { ':' }, 2) : new string[0];
            GsUser user = pair.Length == 2 ? Users.FirstOrDefault(x => string.Equals(x.Name, pair[0], StringComparison.OrdinalIgnoreCase) && x.Password == pair[1]) : null;
            if (user == null)
            {
                Json(context, 401, new JObject { ["Message"] = "The user name or password is incorrect." });
                return;
            }
            string token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            lock (Tokens) Tokens[token] = user.Name;
            Json(context, 200, new JValue(token));
        }

        // ----- management -----

        private void Management(HttpListenerContext context, string method, string[] parts)
        {
            if (parts[0] == "users" && parts.Length == 1 && method == "GET")
            {
                int page = Int(context.Request.QueryString["page"], 1), limit = Int(context.Request.QueryString["limit"], 50);
                List<GsUser> items = Users.Skip(Math.Max(page - 1, 0) * limit).Take(limit).ToList();
                // Count is the number of users on the page, so a page past the last one has none.
                Json(context, 200, new JObject { ["Count"] = items.Count, ["Items"] = new JArray(items.Select(UserDetails)) });
            }
            else if (parts[0] == "users" && parts.Length == 2 && method == "GET")
            {
                GsUser user = Users.FirstOrDefault(x => x.UniqueId == parts[1]);
                if (user == null)
                    Json(context, 404, new JObject { ["Message"] = "User " + parts[1] + " not found." });
                else
                    Json(context, 200, new JObject { ["UniqueId"] = user.UniqueId, ["Name"] = user.Name, ["DisplayName"] = user.DisplayName, ["EmailAddress"] = user.EmailAddress, ["Description"] = user.Description, ["PhoneNumber"] = user.PhoneNumber, ["OrganizationId"] = user.OrganizationId });
            }
            else if (parts[0] == "users" && parts.Length == 1 && method == "POST")
                CreateUser(context);
            else if (parts[0] == "roles" && method == "GET")
                Json(context, 200, new JArray(Roles));
            else if (parts[0] == "organizations" && method == "GET")
                Json(context, 200, new JArray(Organizations.Select(x => new JObject { ["UniqueId"] = x.UniqueId, ["Name"] = x.Name, ["Path"] = x.Path })));
            else
                Json(context, 404, new JObject { ["Message"] = "No resource " + string.Join("/", parts) });
        }

        private static JObject UserDetails(GsUser user)
        {
            return new JObject { ["UserId"] = user.UniqueId, ["UserName"] = user.Name, ["DisplayName"] = user.DisplayName, ["Email"] = user.EmailAddress };
        }

        private void CreateUser(HttpListenerContext context)
        {
            JObject body = JObject.Parse(StandInHost.ReadBody(context));
            string name = (string)body["Name"];
            string error = null;
            if (string.IsNullOrWhiteSpace(name))
                error = "The user name is required.";
            else if (Users.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                error = "A user named " + name + " already exists.";
            else if (string.IsNullOrEmpty((string)body["Password"]))
                error = "The password is required.";
            else if (!Organizations.Any(x => x.UniqueId == (string)body["OrganizationId"]))
                error = "The organization does not exist.";
            if (error != null)
            {
                Json(context, 400, new JObject { ["Message"] = error });
                return;
            }
            string id = (string)body["UniqueId"];
            var user = new GsUser
            {
                UniqueId = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id,
                Name = name,
                Password = (string)body["Password"],
                DisplayName = (string)body["DisplayName"],
                Description = (string)body["Description"],
                EmailAddress = (string)body["EmailAddress"],
                PhoneNumber = (string)body["PhoneNumber"],
                OrganizationId = (string)body["OrganizationId"]
            };
            foreach (JToken role in (JArray)body["Roles"] ?? new JArray())
                user.RoleIds.Add((string)role["RoleId"]);
            lock (Users) Users.Add(user);
            Json(context, 201, new JValue(user.UniqueId));
        }

        // ----- project server -----

        private void ProjectServer(HttpListenerContext context, string method, string[] parts)
        {
            if (parts[0] == "templates" && method == "GET")
            {
                Json(context, 200, new JArray(Templates.Select(x => new JObject { ["Id"] = x.Id, ["Name"] = x.Name, ["Description"] = x.Description })));
                return;
            }
            if (parts[0] != "projects")
            {
                Json(context, 404, new JObject { ["Message"] = "No resource " + string.Join("/", parts) });
                return;
            }
            if (parts.Length == 1 && method == "GET")
            {
                Json(context, 200, new JObject { ["Count"] = Projects.Count, ["Items"] = new JArray(Projects.Select(ProjectJson)) });
                return;
            }
            if (parts.Length == 1 && method == "POST")
            {
                CreateProject(context);
                return;
            }
            GsProject project = Projects.FirstOrDefault(x => x.ProjectId == parts[1]);
            if (project == null)
            {
                Json(context, 404, new JObject { ["Message"] = "Project " + parts[1] + " not found." });
                return;
            }
            string action = parts.Length > 2 ? parts[2] : "";
            if (action == "" && method == "GET")
                Json(context, 200, ProjectJson(project));
            else if (action == "files" && parts.Length == 4 && parts[3] == "upload" && method == "POST")
                Upload(context, project);
            else if (action == "files" && method == "GET")
                Json(context, 200, new JArray(project.Files.Select(FileJson)));
            else if (action == "projectphases" && method == "GET")
                Json(context, 200, new JArray(PhaseNames.Select((x, i) => new JObject { ["ProjectPhaseId"] = i + 1, ["Name"] = x, ["Description"] = x + " phase", ["Order"] = i + 1 })));
            else if (action == "analysisreports" && method == "GET")
                Json(context, 200, new JArray(Reports(project, context.Request.QueryString["languageCode"])));
            else if (action == "changestatus" && parts.Length == 4 && method == "PUT")
            {
                if (parts[3] != "Started" && parts[3] != "Completed" && parts[3] != "Archived")
                {
                    Json(context, 400, new JObject { ["Message"] = "Unknown status " + parts[3] });
                    return;
                }
                project.Status = parts[3];
                StandInHost.Reply(context, 200, "application/json", "");
            }
            else if (action == "changeassignment" && method == "PUT")
                ChangeFiles(context, project, true);
            else if (action == "changephase" && method == "PUT")
                ChangeFiles(context, project, false);
            else
                Json(context, 404, new JObject { ["Message"] = "No resource " + string.Join("/", parts) });
        }

        private JObject ProjectJson(GsProject project)
        {
            GsTemplate template = Templates.FirstOrDefault(x => x.Id == project.TemplateId);
            return new JObject
            {
                ["ProjectId"] = project.ProjectId,
                ["Name"] = project.Name,
                ["ProjectDescription"] = project.Description,
                ["SourceLanguage"] = template?.SourceLanguage,
                ["TargetLanguage"] = template == null ? null : string.Join(",", template.TargetLanguages),
                ["CustomerName"] = Organizations.FirstOrDefault(x => x.UniqueId == project.OrganizationId)?.Name,
                ["DueDate"] = project.DueDate,
                ["CreatedAt"] = project.CreatedAt,
                ["Status"] = project.Status
            };
        }

        public GsProject NewProject(string name, string description, string organizationId, string templateId, DateTime? dueDate)
        {
            var project = new GsProject { ProjectId = Guid.NewGuid().ToString(), Name = name, Description = description, OrganizationId = organizationId, TemplateId = templateId, DueDate = dueDate, CreatedAt = DateTime.UtcNow };
            lock (Projects) Projects.Add(project);
            return project;
        }

        /// <summary>A source file of the project, and its translatable file for each target language of the project's template.</summary>
        public void AddSourceFile(GsProject project, string name, string text)
        {
            GsTemplate template = Templates.First(x => x.Id == project.TemplateId);
            project.Files.Add(new GsFile { UniqueId = Guid.NewGuid().ToString(), FileName = name, FileRole = "Source", LanguageCode = template.SourceLanguage, Text = text });
            foreach (string target in template.TargetLanguages)
                project.Files.Add(new GsFile { UniqueId = Guid.NewGuid().ToString(), FileName = name, FileRole = "Translatable", LanguageCode = target, Text = text, Phase = 1, DueDate = project.DueDate });
        }

        private void CreateProject(HttpListenerContext context)
        {
            JObject body = JObject.Parse(StandInHost.ReadBody(context));
            string error = null;
            if (string.IsNullOrWhiteSpace((string)body["Name"]))
                error = "The project name is required.";
            else if (Projects.Any(x => string.Equals(x.Name, (string)body["Name"], StringComparison.OrdinalIgnoreCase)))
                error = "A project named " + body["Name"] + " already exists.";
            else if (!Organizations.Any(x => x.UniqueId == (string)body["OrganizationId"]))
                error = "The organization does not exist.";
            else if (!Templates.Any(x => x.Id == (string)body["ProjectTemplateId"]))
                error = "The project template does not exist.";
            if (error != null)
            {
                Json(context, 400, new JObject { ["Message"] = error });
                return;
            }
            GsProject project = NewProject((string)body["Name"], (string)body["Description"], (string)body["OrganizationId"], (string)body["ProjectTemplateId"],
                body["DueDate"] == null ? (DateTime?)null : body["DueDate"].ToObject<DateTime>().ToUniversalTime());
            Json(context, 201, new JValue(project.ProjectId));
        }

        /// <summary>Takes the source files from the uploaded zip: one source file each, and one translatable file per target language.</summary>
        private void Upload(HttpListenerContext context, GsProject project)
        {
            byte[] zip = MultipartFile(context);
            if (zip == null)
            {
                Json(context, 400, new JValue("No file was uploaded."));
                return;
            }
            using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
            {
                // Each zip entry is read as plain text, and entry.Name drops any folder path, so
                // entries with the same name in different folders become separate source files
                // sharing one name. GroupShare itself reads uploaded files through Trados file
                // types rather than as raw text.
                foreach (ZipArchiveEntry entry in archive.Entries.Where(x => x.Length > 0))
                {
                    using (var reader = new StreamReader(entry.Open()))
                        AddSourceFile(project, entry.Name, reader.ReadToEnd());
                }
            }
            StandInHost.Reply(context, 200, "application/json", "");
        }

        private static byte[] MultipartFile(HttpListenerContext context)
        {
            string type = context.Request.ContentType ?? "";
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                return null;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(b + 9).Trim('"'));
            int start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int next = IndexOf(body, boundary, start + boundary.Length);
                if (headerEnd < 0 || next < 0)
                    return null;
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                if (headers.IndexOf("name=file", StringComparison.OrdinalIgnoreCase) >= 0 || headers.IndexOf("name=\"file\"", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    int from = headerEnd + 4, to = next - 2;
                    return body.Skip(from).Take(to - from).ToArray();
                }
                start = next;
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        private JObject FileJson(GsFile file)
        {
            // Nothing in this service changes TranslatedWords, so it stays 0 unless a caller sets
            // it on the file directly. GroupShare itself raises it as translators confirm
            // segments.
            var json = new JObject
            {
                ["UniqueId"] = file.UniqueId,
                ["FileName"] = file.FileName,
                ["FileRole"] = file.FileRole,
                ["LanguageCode"] = file.LanguageCode,
                ["Statistics"] = new JObject { ["TotalWords"] = Words(file.Text), ["TranslatedWords"] = file.TranslatedWords }
            };
            if (file.FileRole != "Source")
            {
                json["Assignment"] = new JObject { ["ProjectPhase"] = PhaseNames[file.Phase - 1], ["DueDate"] = file.DueDate };
                List<string> ids;
                json["Assignees"] = new JArray((file.Assignees.TryGetValue(file.Phase, out ids) ? ids : new List<string>())
                    .Select(id => Users.FirstOrDefault(u => u.UniqueId == id)).Where(u => u != null).Select(UserDetails));
            }
            return json;
        }

        private static int Words(string text)
        {
            return (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// One report per target language (or only the one asked for): every non-empty line of the source files is a segment;
        /// the first of its kind is new, a repeat in the same file repeated, a repeat from an earlier file cross-file repeated.
        /// </summary>
        private IEnumerable<JObject> Reports(GsProject project, string languageCode)
        {
            List<GsFile> sources = project.Files.Where(x => x.FileRole == "Source").ToList();
            foreach (string language in project.Files.Where(x => x.FileRole != "Source").Select(x => x.LanguageCode).Distinct())
            {
                // A code matches its language and, without a region, every region of it ("de_de" and "de" match de-DE).
                string code = (languageCode ?? "").Replace('_', '-');
                if (code.Length > 0 && !string.Equals(language, code, StringComparison.OrdinalIgnoreCase)
                    && !language.StartsWith(code + "-", StringComparison.OrdinalIgnoreCase))
                    continue;
                int[] newC = new int[2], repeated = new int[2], cross = new int[2];
                var seen = new Dictionary<string, GsFile>();
                foreach (GsFile file in sources)
                {
                    // Here every trimmed non-empty line is one segment, so a line holding two
                    // sentences counts as a single segment. Trados splits text into segments by
                    // sentence rules.
                    foreach (string segment in (file.Text ?? "").Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0))
                    {
                        GsFile first;
                        int[] bucket = !seen.TryGetValue(segment, out first) ? newC : first == file ? repeated : cross;
                        if (first == null) seen[segment] = file;
                        bucket[0] += Words(segment);
                        bucket[1] += segment.Length;
                    }
                }
                Func<int[], JObject> count = c => new JObject { ["Words"] = c[0].ToString(), ["Chars"] = c[1].ToString() };
                // Exact, InContextExact and Perfect are always zero and Fuzzy is always empty,
                // because this service keeps no translation memory to match against. GroupShare
                // fills these bands from the translation memories of the project.
                var none = new int[2];
                yield return new JObject
                {
                    ["LanguageCode"] = language,
                    ["Report"] = new JObject
                    {
                        ["Task"] = new JObject
                        {
                            ["BatchTotal"] = new JObject
                            {
                                ["Analyse"] = new JObject
                                {
                                    ["Exact"] = count(none), ["InContextExact"] = count(none), ["Perfect"] = count(none),
                                    ["Repeated"] = count(repeated), ["CrossFileRepeated"] = count(cross), ["New"] = count(newC),
                                    ["Fuzzy"] = new JArray()
                                }
                            }
                        }
                    }
                };
            }
        }

        /// <summary>Assigns users (by user name) to language files in a phase, or moves the files to a phase.</summary>
        private void ChangeFiles(HttpListenerContext context, GsProject project, bool assignment)
        {
            JObject body = JObject.Parse(StandInHost.ReadBody(context));
            foreach (JToken item in (JArray)body["Files"] ?? new JArray())
            {
                GsFile file = project.Files.FirstOrDefault(x => x.UniqueId == (string)item["LanguageFileId"] && x.FileRole != "Source");
                int phase = (int?)item["PhaseId"] ?? 0;
                if (file == null || phase < 1 || phase > PhaseNames.Length)
                {
                    Json(context, 400, new JObject { ["Message"] = "Unknown language file or phase: " + item["LanguageFileId"] + ", " + item["PhaseId"] });
                    return;
                }
                if (assignment)
                {
                    var ids = new List<string>();
                    foreach (JToken name in (JArray)item["AssignedUsers"] ?? new JArray())
                    {
                        GsUser user = Users.FirstOrDefault(x => string.Equals(x.Name, (string)name, StringComparison.OrdinalIgnoreCase));
                        if (user == null)
                        {
                            Json(context, 400, new JObject { ["Message"] = "Unknown user " + name });
                            return;
                        }
                        ids.Add(user.UniqueId);
                    }
                    file.Assignees[phase] = ids;
                    if (item["DueDate"] != null && item["DueDate"].Type != JTokenType.Null)
                        file.DueDate = item["DueDate"].ToObject<DateTime>();
                }
                else
                    file.Phase = phase;
            }
            if (!string.IsNullOrEmpty((string)body["Comment"]))
                project.Comments.Add((string)body["Comment"]);
            StandInHost.Reply(context, 200, "application/json", "");
        }

        private static int Int(string value, int fallback)
        {
            int result;
            return int.TryParse(value, out result) ? result : fallback;
        }

        private static void Json(HttpListenerContext context, int status, JToken body)
        {
            StandInHost.Reply(context, status, "application/json", body.ToString(Formatting.None));
        }
    }
}

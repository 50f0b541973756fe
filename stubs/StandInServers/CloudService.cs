// Stand-in for the cloud drives and calendars NorneVio calls: the connect pages that hand out the token to paste
// (Dropbox, Google Drive, OneDrive), the Dropbox API v2 (files/list_folder, files/download), Google's OAuth token
// endpoint, the Drive v3 files API (listing, metadata, download, export), the Calendar v3 events API, Microsoft's
// OAuth token endpoint and Microsoft Graph (OneDrive children, paged, and content, /me/events). It answers from its own
// drive items, tokens and calendar events; requests change them.
// The drives' files live on disk under $HOME/CloudDrives: Dropbox/, GoogleDrive/ and OneDrive/ each hold one drive's
// folders and files as they are (a tester puts files there; each request reads the folder again). Items added through
// AddFolder/AddFile are kept in memory beside them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
        public static void AddCloud(StandInHost host)
        {
            host.Add(new CloudService(Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", "CloudDrives")));
        }
    }

    /// <summary>A file or folder on one of the drives; a null Parent is the drive's root.</summary>
    public class CloudItem
    {
        public string Drive { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public CloudItem Parent { get; set; }
        public bool IsFolder { get; set; }
        public string MimeType { get; set; }
        public bool Trashed { get; set; }
        /// <summary>The file or folder on disk the item stands for; null for an item kept in memory.</summary>
        public string DiskPath { get; set; }

        public byte[] Content
        {
            get { return DiskPath != null ? File.ReadAllBytes(DiskPath) : content; }
            set { content = value; }
        }
        private byte[] content;

        /// <summary>The Dropbox path, e.g. /projects/offer.docx, lowercased as path_lower.</summary>
        public string PathLower
        {
            get { return ((Parent == null ? "" : Parent.PathLower) + "/" + Name).ToLowerInvariant(); }
        }
    }

    public class CloudService : IStandInService
    {
        public const string Dropbox = "dropbox";
        public const string Google = "google";
        public const string Microsoft = "microsoft";
        public const string GoogleFolderType = "application/vnd.google-apps.folder";
        /// <summary>Children of a OneDrive folder in one page of a listing, as many as Graph sends by default.</summary>
        public const int OneDrivePageSize = 200;

        private int next;

        /// <summary>Folder holding each drive's files (Dropbox, GoogleDrive, OneDrive); null keeps the drives in memory only.</summary>
        public string Root { get; }

        public CloudService(string root = null)
        {
            Root = root;
        }

        public List<CloudItem> Items { get; } = new List<CloudItem>();
        /// <summary>Valid access tokens and the provider each one is for.</summary>
        public Dictionary<string, string> AccessTokens { get; } = new Dictionary<string, string>();
        /// <summary>Valid refresh tokens and the provider each one is for.</summary>
        public Dictionary<string, string> RefreshTokens { get; } = new Dictionary<string, string>();
        /// <summary>Events of the Google calendar "primary", as the Calendar API shows them.</summary>
        public List<JObject> GoogleEvents { get; } = new List<JObject>();
        /// <summary>Events of the Outlook calendar, as Graph shows them.</summary>
        public List<JObject> OutlookEvents { get; } = new List<JObject>();

        private string NewId(string prefix)
        {
            lock (Items) return prefix + (++next) + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public CloudItem AddFolder(string drive, CloudItem parent, string name)
        {
            return Add(new CloudItem { Drive = drive, Parent = parent, Name = name, IsFolder = true, MimeType = drive == Google ? GoogleFolderType : null });
        }

        public CloudItem AddFile(string drive, CloudItem parent, string name, byte[] content, string mimeType = "application/octet-stream")
        {
            return Add(new CloudItem { Drive = drive, Parent = parent, Name = name, Content = content, MimeType = mimeType });
        }

        private CloudItem Add(CloudItem item)
        {
            item.Id = item.Drive == Dropbox ? "id:" + NewId("db") : NewId(item.Drive == Google ? "g" : "od");
            lock (Items) Items.Add(item);
            return item;
        }

        public string IssueAccessToken(string provider)
        {
            string token = provider + "-access-" + NewId("");
            lock (AccessTokens) AccessTokens[token] = provider;
            return token;
        }

        public string IssueRefreshToken(string provider)
        {
            string token = provider + "-refresh-" + NewId("");
            lock (RefreshTokens) RefreshTokens[token] = provider;
            return token;
        }

        private static string DiskFolder(string drive)
        {
            return drive == Dropbox ? "Dropbox" : drive == Google ? "GoogleDrive" : "OneDrive";
        }

        /// <summary>
        /// Brings the drive's items in line with its folder on disk: new files and folders become items (their ids
        /// come from their path, so they stay the same across restarts), removed ones go.
        /// </summary>
        private void ReadDisk(string drive)
        {
            if (Root == null) return;
            string top = Path.Combine(Root, DiskFolder(drive));
            lock (Items)
            {
                Items.RemoveAll(x => x.Drive == drive && x.DiskPath != null && !File.Exists(x.DiskPath) && !Directory.Exists(x.DiskPath));
                if (Directory.Exists(top)) ReadDisk(drive, top, top, null);
            }
        }

        private void ReadDisk(string drive, string top, string folder, CloudItem parent)
        {
            foreach (string path in Directory.GetFileSystemEntries(folder))
            {
                bool isFolder = Directory.Exists(path);
                CloudItem item = Items.FirstOrDefault(x => x.DiskPath == path);
                if (item == null)
                {
                    string hash;
                    using (var sha = System.Security.Cryptography.SHA1.Create())
                        hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(path.Substring(top.Length)))).Replace("-", "").Substring(0, 16).ToLowerInvariant();
                    item = new CloudItem { Drive = drive, Parent = parent, Name = Path.GetFileName(path), IsFolder = isFolder, DiskPath = path,
                        Id = (drive == Dropbox ? "id:db" : drive == Google ? "g" : "od") + hash,
                        MimeType = isFolder ? (drive == Google ? GoogleFolderType : null) : "application/octet-stream" };
                    Items.Add(item);
                }
                if (isFolder) ReadDisk(drive, top, path, item);
            }
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith("/cloud/")) return false;
            string p = path.Substring("/cloud/".Length);
            string method = context.Request.HttpMethod;
            Match m;

            // Connect pages: the user signs in there and gets the code to paste into the program.
            if ((m = Regex.Match(p, "^(DropboxConnect|GoogleDriveConnect|OneDriveConnect)/BeginConnect$")).Success)
            {
                string code = m.Groups[1].Value == "DropboxConnect" ? IssueAccessToken(Dropbox)
                    : IssueRefreshToken(m.Groups[1].Value == "GoogleDriveConnect" ? Google : Microsoft);
                StandInHost.Reply(context, 200, "text/html", "<html><body><p>Connected. Paste this code into the program:</p><code>" + code + "</code></body></html>");
                return true;
            }
            if (p == "google/token" && method == "POST")
            {
                Token(context, Google, false);
                return true;
            }
            if (p == "microsoft/token" && method == "POST")
            {
                Token(context, Microsoft, true);
                return true;
            }
            if (p.StartsWith("dropbox/"))
            {
                ReadDisk(Dropbox);
                if (Authorized(context, Dropbox)) DropboxApi(context, p.Substring("dropbox/".Length));
                return true;
            }
            if (p.StartsWith("google/drive/v3/files"))
            {
                ReadDisk(Google);
                if (Authorized(context, Google)) Drive(context, p.Substring("google/drive/v3/files".Length).TrimStart('/'));
                return true;
            }
            if ((m = Regex.Match(p, "^google/calendar/v3/calendars/([^/]+)/events(?:/([^/]+))?$")).Success)
            {
                // The calendar id in the path is never used, so every calendar name, not only
                // primary, reads and writes the same GoogleEvents list; the real Calendar API
                // keeps each calendar apart.
                if (Authorized(context, Google)) Events(context, GoogleEvents, m.Groups[2].Success ? m.Groups[2].Value : null, false);
                return true;
            }
            if ((m = Regex.Match(p, "^graph/v1.0/me/drive/(?:root|items/([^/]+))/(children|content)$")).Success)
            {
                ReadDisk(Microsoft);
                if (Authorized(context, Microsoft)) OneDrive(context, m.Groups[1].Success ? m.Groups[1].Value : null, m.Groups[2].Value);
                return true;
            }
            if ((m = Regex.Match(p, "^graph/v1.0/me/events(?:/([^/]+))?$")).Success)
            {
                if (Authorized(context, Microsoft)) Events(context, OutlookEvents, m.Groups[1].Success ? m.Groups[1].Value : null, true);
                return true;
            }
            return false;
        }

        private bool Authorized(HttpListenerContext context, string provider)
        {
            string header = context.Request.Headers["Authorization"] ?? "";
            string token = header.StartsWith("Bearer ") ? header.Substring(7) : "";
            string owner;
            lock (AccessTokens)
            {
                if (AccessTokens.TryGetValue(token, out owner) && owner == provider) return true;
            }
            // Every provider gets this Graph-style body, while Dropbox and Google answer a bad
            // token with 401 bodies of their own shapes.
            StandInHost.Reply(context, 401, "application/json", new JObject { { "error", new JObject { { "code", "InvalidAuthenticationToken" }, { "message", "invalid access token" } } } }.ToString());
            return false;
        }

        /// <summary>OAuth token endpoint: a known refresh token of the provider gets a new access token.</summary>
        private void Token(HttpListenerContext context, string provider, bool withRefreshToken)
        {
            Dictionary<string, string> form = StandInHost.ReadBody(context).Split('&').Select(x => x.Split(new[] { '=' }, 2))
                .ToDictionary(x => Uri.UnescapeDataString(x[0].Replace('+', ' ')), x => x.Length > 1 ? Uri.UnescapeDataString(x[1].Replace('+', ' ')) : "");
            // Only grant_type and refresh_token are read: client_id, which the real Google and
            // Microsoft endpoints require, is ignored, and the refresh grant is the only one
            // accepted.
            string grant = form.ContainsKey("grant_type") ? form["grant_type"] : "";
            string refresh = form.ContainsKey("refresh_token") ? form["refresh_token"] : "";
            string owner;
            bool known = false;
            if (grant == "refresh_token")
            {
                lock (RefreshTokens) known = RefreshTokens.TryGetValue(refresh, out owner) && owner == provider;
            }
            if (!known)
            {
                StandInHost.Reply(context, 400, "application/json", "{\"error\":\"invalid_grant\"}");
                return;
            }
            var answer = new JObject { { "access_token", IssueAccessToken(provider) }, { "token_type", "Bearer" }, { "expires_in", 3599 } };
            // Microsoft's endpoint returns a new refresh token on each refresh; this stub sends
            // back the one it was given, which stays valid.
            if (withRefreshToken) answer["refresh_token"] = refresh;
            StandInHost.Reply(context, 200, "application/json", answer.ToString());
        }

        private CloudItem Find(string drive, string id)
        {
            lock (Items) return Items.FirstOrDefault(x => x.Drive == drive && x.Id == id);
        }

        private List<CloudItem> Children(string drive, CloudItem parent)
        {
            lock (Items) return Items.Where(x => x.Drive == drive && x.Parent == parent).ToList();
        }

        private void DropboxApi(HttpListenerContext context, string route)
        {
            if (route == "api/2/files/list_folder")
            {
                string path = (string)JObject.Parse(StandInHost.ReadBody(context))["path"] ?? "";
                CloudItem folder = null;
                if (path != "" && ((folder = DropboxItem(path)) == null || !folder.IsFolder))
                {
                    StandInHost.Reply(context, 409, "application/json", "{\"error_summary\":\"path/not_found/\"}");
                    return;
                }
                // The whole folder comes back in one answer with has_more false and an empty
                // cursor, and any recursive flag in the request is ignored, unlike Dropbox, which
                // pages long listings and can list subfolders.
                var entries = new JArray(Children(Dropbox, folder).Select(DropboxJson));
                StandInHost.Reply(context, 200, "application/json", new JObject { { "entries", entries }, { "cursor", "" }, { "has_more", false } }.ToString());
            }
            else if (route == "content/2/files/download")
            {
                string path = (string)JObject.Parse(context.Request.Headers["Dropbox-API-Arg"] ?? "{}")["path"] ?? "";
                CloudItem file = DropboxItem(path);
                if (file == null || file.IsFolder)
                {
                    StandInHost.Reply(context, 409, "application/json", "{\"error_summary\":\"path/not_found/\"}");
                    return;
                }
                context.Response.Headers["Dropbox-API-Result"] = DropboxJson(file).ToString(Formatting.None);
                StandInHost.Reply(context, 200, "application/octet-stream", file.Content);
            }
            else
            {
                StandInHost.Reply(context, 404, "text/plain", "no such Dropbox route");
            }
        }

        /// <summary>An item by its "id:..." or by its path (case does not matter).</summary>
        private CloudItem DropboxItem(string path)
        {
            if (path.StartsWith("id:")) return Find(Dropbox, path);
            lock (Items) return Items.FirstOrDefault(x => x.Drive == Dropbox && x.PathLower == path.ToLowerInvariant());
        }

        private static JObject DropboxJson(CloudItem item)
        {
            // Dropbox metadata also carries path_display, rev, client_modified, server_modified
            // and content_hash; this stub sends none of them.
            var json = new JObject { { ".tag", item.IsFolder ? "folder" : "file" }, { "name", item.Name }, { "id", item.Id }, { "path_lower", item.PathLower } };
            if (!item.IsFolder) json["size"] = item.Content.Length;
            return json;
        }

        private void Drive(HttpListenerContext context, string rest)
        {
            string[] parts = rest.Split('/');
            if (rest == "")
            {
                // files?q='<id>' in parents and trashed = false ; without q every file is listed.
                string q = context.Request.QueryString["q"];
                IEnumerable<CloudItem> files;
                lock (Items) files = Items.Where(x => x.Drive == Google).ToList();
                if (q != null)
                {
                    // Only this one query shape is understood; the Drive query language accepts
                    // many more, and this stub answers 400 to all of them. The listing is never
                    // paged and no nextPageToken is sent.
                    Match m = Regex.Match(q, @"^'((?:[^'\\]|\\.)*)' in parents( and trashed = false)?$");
                    if (!m.Success)
                    {
                        StandInHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":400,\"message\":\"Invalid Value\"}}");
                        return;
                    }
                    string parentId = Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
                    files = files.Where(x => parentId == "root" ? x.Parent == null : x.Parent != null && x.Parent.Id == parentId);
                    if (m.Groups[2].Success) files = files.Where(x => !x.Trashed);
                }
                StandInHost.Reply(context, 200, "application/json", new JObject { { "kind", "drive#fileList" }, { "files", new JArray(files.Select(GoogleJson)) } }.ToString());
                return;
            }
            CloudItem file = Find(Google, parts[0]);
            if (file == null)
            {
                StandInHost.Reply(context, 404, "application/json", "{\"error\":{\"code\":404,\"message\":\"File not found: " + parts[0] + ".\"}}");
                return;
            }
            bool export = parts.Length > 1 && parts[1] == "export";
            if (export || context.Request.QueryString["alt"] == "media")
            {
                // Native Google documents can only be exported; stored files only downloaded.
                bool native = file.MimeType.StartsWith("application/vnd.google-apps.");
                if (file.IsFolder || native != export)
                {
                    StandInHost.Reply(context, 403, "application/json", "{\"error\":{\"code\":403,\"message\":\"Only files with binary content can be downloaded; use Export with Docs Editors files.\"}}");
                    return;
                }
                // Export hands back the stored bytes unchanged under the requested MIME type,
                // where Drive converts the document into that format.
                StandInHost.Reply(context, 200, export ? context.Request.QueryString["mimeType"] : file.MimeType, file.Content);
                return;
            }
            StandInHost.Reply(context, 200, "application/json", GoogleJson(file).ToString());
        }

        private static JObject GoogleJson(CloudItem item)
        {
            var json = new JObject { { "kind", "drive#file" }, { "id", item.Id }, { "name", item.Name }, { "mimeType", item.MimeType } };
            // size is added whether or not the fields parameter asks for it, while Drive v3 by
            // default sends only kind, id, name and mimeType.
            if (!item.IsFolder && !item.MimeType.StartsWith("application/vnd.google-apps.")) json["size"] = item.Content.Length.ToString();
            return json;
        }

        private void OneDrive(HttpListenerContext context, string id, string what)
        {
            CloudItem item = id == null ? null : Find(Microsoft, id);
            if (id != null && item == null)
            {
                StandInHost.Reply(context, 404, "application/json", "{\"error\":{\"code\":\"itemNotFound\",\"message\":\"Item not found\"}}");
                return;
            }
            // Graph answers a content request with a 302 redirect to a download URL; this stub
            // sends the bytes directly with 200.
            if (what == "content")
            {
                if (item == null || item.IsFolder)
                    StandInHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":\"invalidRequest\",\"message\":\"not a file\"}}");
                else
                    StandInHost.Reply(context, 200, item.MimeType, item.Content);
                return;
            }
            // Graph pages the children, OneDrivePageSize a page; a page with more after it links the next one.
            List<CloudItem> children = Children(Microsoft, item);
            int skip;
            // The skip token here is a plain offset such as 200 or 400, and $top and $select are
            // ignored, while Graph's tokens are opaque. A missing or bad token parses to 0, which
            // gives the first page.
            int.TryParse(context.Request.QueryString["$skiptoken"], out skip);
            // A folder's size is fixed at 0, where Graph gives the total size of its contents.
            var value = new JArray(children.Skip(skip).Take(OneDrivePageSize).Select(x => x.IsFolder
                ? new JObject { { "id", x.Id }, { "name", x.Name }, { "size", 0 }, { "folder", new JObject { { "childCount", Children(Microsoft, x).Count } } } }
                : new JObject { { "id", x.Id }, { "name", x.Name }, { "size", x.Content.Length }, { "file", new JObject { { "mimeType", x.MimeType } } } }));
            var page = new JObject { { "value", value } };
            if (skip + OneDrivePageSize < children.Count)
                page["@odata.nextLink"] = context.Request.Url.GetLeftPart(UriPartial.Path) + "?$skiptoken=" + (skip + OneDrivePageSize);
            StandInHost.Reply(context, 200, "application/json", page.ToString());
        }

        /// <summary>An event body as sent (the Google client gzips it), its date strings kept as they are.</summary>
        private static JObject ParseEvent(HttpListenerContext context)
        {
            string body;
            if (context.Request.Headers["Content-Encoding"] == "gzip")
            {
                using (var reader = new StreamReader(new GZipStream(context.Request.InputStream, CompressionMode.Decompress), Encoding.UTF8))
                    body = reader.ReadToEnd();
            }
            else
            {
                body = StandInHost.ReadBody(context);
            }
            return JsonConvert.DeserializeObject<JObject>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        /// <summary>Calendar events: list, insert, get, patch (fields of the body replace the stored ones), delete.</summary>
        private void Events(HttpListenerContext context, List<JObject> events, string id, bool graph)
        {
            string method = context.Request.HttpMethod;
            lock (events)
            {
                // Query parameters are ignored, so filters such as timeMin, timeMax or $filter
                // have no effect, and every stored event comes back in one answer, without the
                // paging either API uses.
                if (id == null && method == "GET")
                {
                    StandInHost.Reply(context, 200, "application/json", new JObject { { graph ? "value" : "items", new JArray(events) } }.ToString());
                    return;
                }
                if (id == null && method == "POST")
                {
                    JObject created = ParseEvent(context);
                    created["id"] = NewId(graph ? "AAMk" : "ev");
                    if (!graph && created["status"] == null) created["status"] = "confirmed";
                    events.Add(created);
                    StandInHost.Reply(context, graph ? 201 : 200, "application/json", created.ToString());
                    return;
                }
                JObject found = events.FirstOrDefault(x => (string)x["id"] == id);
                if (found == null)
                {
                    StandInHost.Reply(context, 404, "application/json", graph ? "{\"error\":{\"code\":\"ErrorItemNotFound\",\"message\":\"The specified object was not found in the store.\"}}" : "{\"error\":{\"code\":404,\"message\":\"Not Found\"}}");
                    return;
                }
                switch (method)
                {
                    case "GET":
                        StandInHost.Reply(context, 200, "application/json", found.ToString());
                        return;
                    case "PATCH":
                        foreach (JProperty field in ParseEvent(context).Properties().Where(x => x.Name != "id"))
                            found[field.Name] = field.Value;
                        StandInHost.Reply(context, 200, "application/json", found.ToString());
                        return;
                    case "DELETE":
                        events.Remove(found);
                        StandInHost.Reply(context, 204, "application/json", "");
                        return;
                }
                // Any other method, including the PUT update that the Calendar API offers, gets
                // 405 here.
                StandInHost.Reply(context, 405, "text/plain", "method not allowed");
            }
        }
    }
}

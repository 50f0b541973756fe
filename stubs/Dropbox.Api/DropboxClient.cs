// Stand-in for the Dropbox .NET SDK (Dropbox.Api, Dropbox.Api.Files): list a folder and download a file over the v2 HTTP API, only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Dropbox.Api.Files;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dropbox.Api
{
    /// <summary>
    /// A client for one access token. Calls go to ApiBaseAddress (RPC calls) and
    /// ContentBaseAddress (downloads); both default to the appSettings "Dropbox.ApiBaseAddress" and
    /// "Dropbox.ContentBaseAddress", else the real Dropbox hosts, and can be set, for all new clients
    /// through the static defaults.
    /// </summary>
    public class DropboxClient
    {
        public static string DefaultApiBaseAddress { get; set; } = ConfigurationManager.AppSettings["Dropbox.ApiBaseAddress"] ?? "https://api.dropboxapi.com/2/";
        public static string DefaultContentBaseAddress { get; set; } = ConfigurationManager.AppSettings["Dropbox.ContentBaseAddress"] ?? "https://content.dropboxapi.com/2/";

        public DropboxClient(string oauth2AccessToken)
        {
            AccessToken = oauth2AccessToken;
            ApiBaseAddress = DefaultApiBaseAddress;
            ContentBaseAddress = DefaultContentBaseAddress;
            Files = new FilesUserRoutes(this);
        }

        public string AccessToken { get; }
        public string ApiBaseAddress { get; set; }
        public string ContentBaseAddress { get; set; }
        public FilesUserRoutes Files { get; }

        internal async Task<HttpResponseMessage> Send(string baseAddress, string route, string jsonBody, string apiArg)
        {
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, baseAddress.TrimEnd('/') + "/" + route);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                if (apiArg != null)
                {
                    request.Headers.TryAddWithoutValidation("Dropbox-API-Arg", apiArg);
                    request.Content = new ByteArrayContent(new byte[0]);
                }
                else
                {
                    request.Content = new StringContent(jsonBody ?? "null", Encoding.UTF8, "application/json");
                }
                HttpResponseMessage response = await http.SendAsync(request, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Failures surface as an HttpRequestException holding the status code, reason
                    // and body, unlike the real SDK, which throws an ApiException carrying the
                    // route's error object.
                    throw new HttpRequestException(string.Format("{0} {1}: {2}", (int)response.StatusCode, response.ReasonPhrase, text));
                }
                return response;
            }
        }
    }
}

namespace Dropbox.Api.Files
{
    /// <summary>The files routes of the API.</summary>
    public class FilesUserRoutes
    {
        readonly DropboxClient client;

        public FilesUserRoutes(DropboxClient client)
        {
            this.client = client;
        }

        /// <summary>Lists the entries of a folder ("" is the root).</summary>
        public async Task<ListFolderResult> ListFolderAsync(string path, bool recursive = false, bool includeMediaInfo = false, bool includeDeleted = false, bool includeHasExplicitSharedMembers = false, bool includeMountedFolders = true)
        {
            var arg = new JObject
            {
                { "path", path ?? string.Empty },
                { "recursive", recursive },
                { "include_media_info", includeMediaInfo },
                { "include_deleted", includeDeleted },
                { "include_has_explicit_shared_members", includeHasExplicitSharedMembers },
                { "include_mounted_folders", includeMountedFolders }
            };
            HttpResponseMessage response = await client.Send(client.ApiBaseAddress, "files/list_folder", arg.ToString(Formatting.None), null).ConfigureAwait(false);
            JObject body = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            var result = new ListFolderResult();
            // Only the first page is read: has_more and cursor are dropped, while the real
            // ListFolderResult keeps Cursor and HasMore for ListFolderContinueAsync.
            foreach (JToken entry in (body["entries"] as JArray) ?? new JArray())
            {
                Metadata item = Metadata.FromJson(entry);
                if (item != null)
                {
                    result.Entries.Add(item);
                }
            }
            return result;
        }

        /// <summary>Downloads a file (a given revision when rev is set).</summary>
        public async Task<IDownloadResponse<FileMetadata>> DownloadAsync(string path, string rev = null)
        {
            var arg = new JObject { { "path", path } };
            if (rev != null)
            {
                arg.Add("rev", rev);
            }
            // The Dropbox-API-Result header is not read, so the answer carries no file metadata,
            // as the real Response property does, and the whole body is buffered before returning.
            HttpResponseMessage response = await client.Send(client.ContentBaseAddress, "files/download", null, arg.ToString(Formatting.None)).ConfigureAwait(false);
            byte[] content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            return new DownloadResponse<FileMetadata>(content);
        }
    }

    /// <summary>The answer of a download, holding the downloaded content.</summary>
    public interface IDownloadResponse<T>
    {
        Task<byte[]> GetContentAsByteArrayAsync();
    }

    class DownloadResponse<T> : IDownloadResponse<T>
    {
        readonly byte[] content;

        public DownloadResponse(byte[] content)
        {
            this.content = content;
        }

        public Task<byte[]> GetContentAsByteArrayAsync()
        {
            return Task.FromResult(content);
        }
    }

    public class ListFolderResult
    {
        public IList<Metadata> Entries { get; } = new List<Metadata>();
    }

    /// <summary>A folder entry: a file, a folder or a deleted entry.</summary>
    public class Metadata
    {
        public string Name { get; set; }
        public string PathLower { get; set; }

        public bool IsFile { get { return this is FileMetadata; } }
        public bool IsFolder { get { return this is FolderMetadata; } }
        public FileMetadata AsFile { get { return this as FileMetadata; } }
        public FolderMetadata AsFolder { get { return this as FolderMetadata; } }

        internal static Metadata FromJson(JToken json)
        {
            if (json == null || json.Type != JTokenType.Object)
            {
                return null;
            }
            Metadata item;
            switch ((string)json[".tag"])
            {
                case "file":
                    item = new FileMetadata { Id = (string)json["id"], Size = (ulong?)json["size"] ?? 0 };
                    break;
                case "folder":
                    item = new FolderMetadata { Id = (string)json["id"] };
                    break;
                // Any other tag, deleted included, yields a plain Metadata, unlike the SDK, which
                // has DeletedMetadata and IsDeleted.
                default:
                    item = new Metadata();
                    break;
            }
            item.Name = (string)json["name"];
            item.PathLower = (string)json["path_lower"];
            return item;
        }
    }

    public class FileMetadata : Metadata
    {
        public string Id { get; set; }
        public ulong Size { get; set; }
    }

    public class FolderMetadata : Metadata
    {
        public string Id { get; set; }
    }
}

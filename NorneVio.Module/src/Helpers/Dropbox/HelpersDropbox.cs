/*
 * Downloads files from the Dropbox account whose access token is stored on the first User in an
 * XAF object space. Each download method looks up that user and returns null when there is no user
 * or no usable token; otherwise it creates a DropboxClient and reads the whole file into memory.
 * The stream variant wraps those bytes, and the blocking variant runs the byte-array method on the
 * thread pool and waits for it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.ExpressApp;
using Dropbox.Api;
using Dropbox.Api.Files;
using NorneVio.Module.BusinessObjects;

namespace NorneVio.Module.Helpers.Dropbox
{
    public static class HelpersDropbox
    {
        public static bool DropboxConnect()
        {
            return false;
        }

        /// <summary>
        /// Takes whichever User the object space returns first and returns an empty string when
        /// there are none; the token is not screened, so a null or blank token is passed through
        /// unchanged.
        /// </summary>
        public static string GetDropboxToken(IObjectSpace os)
        {
            //get dropbox access token from owner
            string accessToken = string.Empty;
            User owner = os.GetObjects<User>().FirstOrDefault();
            if (owner != null)
            {
                accessToken = owner.DropboxAccessToken;
            }
            return accessToken;
        }

        /// <summary>
        /// Gets the contents of a file on given filepath from Dropbox
        /// </summary>
        /// <param name="id">file path</param>
        /// <returns>Dropbox file contents</returns>
        public static async Task<System.IO.MemoryStream> DropboxGetFileAsync(IObjectSpace os, string id)
        {
            //Vrati 401 Unauthorized exception ak sa nepodari nacitat subor!!!
            //Gets access token from user
            User owner = os.GetObjects<User>().FirstOrDefault();
            // A missing owner or a blank token gives a null result rather than an exception, so
            // callers must check for null.
            if ((owner == null) || (Helpers.IsNullOrWhiteSpace(owner.DropboxAccessToken)))
            {
                return null;
            }

            var client = new DropboxClient(owner.DropboxAccessToken);
            string rev = null;
            // With rev null no particular revision is requested, so the current version at the
            // path is fetched.
            var response = await client.Files.DownloadAsync(id, rev);

            // The whole file is buffered as a byte array first, so the returned MemoryStream
            // starts at position zero and the full file is held in memory.
            if (response != null)
            {
                //https://www.dropboxforum.com/t5/API-Support-Feedback/C-quot-Error-downloading-file-quot-message-even-when-file/m-p/199619/highlight/true#M6340
                return new System.IO.MemoryStream(await response.GetContentAsByteArrayAsync());
            }

            return null;
        }

        /// <summary>
        /// Gets the contents of a file on given filepath from Dropbox
        /// </summary>
        /// <param name="id">file path</param>
        /// <returns>Dropbox file contents</returns>
        public static async Task<byte[]> DropboxGetFileAsByteArrayAsync(IObjectSpace os, string id)
        {
            //Vrati 401 Unauthorized exception ak sa nepodari nacitat subor!!!
            //Gets access token from user
            User owner = os.GetObjects<User>().FirstOrDefault();
            if ((owner == null) || (Helpers.IsNullOrWhiteSpace(owner.DropboxAccessToken)))
            {
                return null;
            }

            var client = new DropboxClient(owner.DropboxAccessToken);
            string rev = null;
            var response = await client.Files.DownloadAsync(id, rev);

            if (response != null)
            {
                //https://www.dropboxforum.com/t5/API-Support-Feedback/C-quot-Error-downloading-file-quot-message-even-when-file/m-p/199619/highlight/true#M6340
                return await response.GetContentAsByteArrayAsync();
            }

            return null;
        }

        /// <summary>
        /// Blocking wrapper: StartNew runs the async method on the default thread-pool scheduler,
        /// so its awaits do not try to resume on the caller's synchronization context, which would
        /// deadlock a UI thread that is blocked waiting. Unwrap flattens the nested task, and
        /// GetAwaiter().GetResult() rethrows the original exception instead of an
        /// AggregateException.
        /// </summary>
        public static byte[] DropboxGetFile(IObjectSpace os, string id)
        {
            //kvoli ViewFile v PreFilter potrebujem nejako sync.
            //https://stackoverflow.com/questions/18364499/calling-an-async-method-from-synced-one
            var factory = new TaskFactory(System.Threading.CancellationToken.None,
                                          TaskCreationOptions.None,
                                          TaskContinuationOptions.None,
                                          TaskScheduler.Default);

            return factory.StartNew(() => DropboxGetFileAsByteArrayAsync(os, id)).Unwrap().GetAwaiter().GetResult();
        }
    }
}

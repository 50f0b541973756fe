// Stand-in for the update server the main window asks for the newest program version (NorneVio.Module.Win's
// MainWindowController.CheckUpdatesExist): GET {base}/{channel}/version.txt answers the published version ("1.2.3.4"), GET
// {base}/{channel}/versionDate.txt its release date (yyyy-MM-dd). Nothing is published at first (404, as for a missing
// file); POST {base}/publish with the form fields version and date (or Publish in a test) publishes a version.
using System;
using System.Collections.Generic;
using System.Net;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddUpdate(StandInHost host) { host.Add(new UpdateService()); }
    }

    /// <summary>
    ///   GET  /updates/{channel}/version.txt       the published version; 404 when none
    ///   GET  /updates/{channel}/versionDate.txt   its release date; 404 when none was given
    ///   POST /updates/publish                     form: version (required), date (optional) -> 200 "published"
    /// </summary>
    public class UpdateService : IStandInService
    {
        private const string Prefix = "/updates/";
        private readonly object gate = new object();
        private string version;
        private string date;

        /// <summary>Publishes a version (null: none) and its release date (null: none).</summary>
        public void Publish(string newVersion, string releaseDate)
        {
            lock (gate)
            {
                version = newVersion;
                date = releaseDate;
            }
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Prefix)) return false;
            string[] parts = path.Substring(Prefix.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string method = context.Request.HttpMethod;
            if (method == "POST" && parts.Length == 1 && parts[0] == "publish")
            {
                Dictionary<string, string> form = new Dictionary<string, string> { { "version", null }, { "date", null } };
                foreach (string pair in StandInHost.ReadBody(context).Split('&'))
                {
                    string[] nameValue = pair.Split(new[] { '=' }, 2);
                    if (nameValue.Length == 2)
                        form[Uri.UnescapeDataString(nameValue[0])] = Uri.UnescapeDataString(nameValue[1].Replace('+', ' '));
                }
                if (string.IsNullOrEmpty(form["version"]))
                {
                    StandInHost.Reply(context, 400, "text/plain", "version is required");
                    return true;
                }
                Publish(form["version"], form["date"]);
                StandInHost.Reply(context, 200, "text/plain", "published");
                return true;
            }
            if (method != "GET" || parts.Length != 2) return false;
            string answer;
            lock (gate)
            {
                answer = parts[1] == "version.txt" ? version : parts[1] == "versionDate.txt" ? date : null;
            }
            if (answer == null)
                StandInHost.Reply(context, 404, "text/plain", "not found");
            else
                StandInHost.Reply(context, 200, "text/plain", answer);
            return true;
        }
    }
}

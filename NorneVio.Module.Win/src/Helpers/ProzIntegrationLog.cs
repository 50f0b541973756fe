/*
 * Records ProZ.com integration events (logins of a Plus subscriber and the like) as one line each
 * in proz_integration.log beside the program's other log (evvavo.log): local time, event name,
 * user name and user id, separated by tabs. Callers run it on background tasks, so writes are
 * serialized, and a log that can't be written is skipped without disturbing the caller.
 */
using System;
using System.IO;

namespace NorneVio.Module.Win.Helpers
{
    public static class ProzIntegrationLog
    {
        public const string FileName = "proz_integration.log";

        private static readonly object fileLock = new object();

        public static string LogFilePath
        {
            get { return Path.Combine(HelpersWin.GetAppPath(), FileName); }
        }

        public static void LogEvent(string eventName, string userFullName, Guid userId)
        {
            string line = string.Join("\t",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                eventName ?? string.Empty,
                (userFullName ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '),
                userId.ToString());
            try
            {
                lock (fileLock)
                {
                    File.AppendAllText(LogFilePath, line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

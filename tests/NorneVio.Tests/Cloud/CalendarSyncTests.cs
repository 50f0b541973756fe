/*
 * Saving a scheduler event in its detail view (SchedulerDetailViewController) syncs it to the
 * user's online calendar (HelpersCalendar.CheckCalendar): the first save inserts the event and keeps
 * the calendar's id on it, the next one updates that entry. Google Calendar goes through the Google
 * APIs client with the sign-in it keeps in %AppData%\EvvaVo; the Outlook calendar through Graph with
 * the Microsoft token of the OneDrive connect. Without a calendar setting nothing is sent.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Cloud
{
    /// <summary>
    /// Drives a headless application through saving a new MyEvent and checks the calendar entries
    /// that the CloudService instance has received for it. SaveNewEvent fills in the event, commits
    /// it, and hands back its detail window, so a test can change the same object and commit again
    /// to reach the update. Each entry is found by the id the save stored in the event's GoogleId,
    /// which also holds the Outlook entry id. UseCalendar writes static SessionParametersUser
    /// settings that outlast a test, so every test switches them off again in finally. The Google
    /// test first writes a token file into a configuration folder of its own, and the Outlook tests
    /// connect OneDrive before saving.
    /// </summary>
    public class CalendarSyncTests
    {
        /// <summary>The Google sign-in the program keeps (FileDataStore of the Google APIs client, user "user").</summary>
        private static string GoogleSignIn
        {
            // Computed on every read rather than stored, so it points into the folder that
            // XDG_CONFIG_HOME names at that moment; the Google test reads it only after switching
            // that variable.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvvaVo", "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user"); }
        }

        /// <summary>
        /// Opens a detail view of a new MyEvent, sets a 90-minute slot (9:00 to 10:30) and commits
        /// once, which is the insert; the window comes back through the out parameter because a
        /// second commit in its object space is how the tests reach the update.
        /// </summary>
        private static MyEvent SaveNewEvent(HeadlessApp app, out Window detail)
        {
            detail = app.ShowDetail(typeof(MyEvent));
            var ev = (MyEvent)detail.View.CurrentObject;
            ev.Subject = "Delivery: Acme manual";
            ev.Description = "DE>EN, 12 pages";
            ev.StartOn = new DateTime(2026, 3, 2, 9, 0, 0);
            ev.EndOn = new DateTime(2026, 3, 2, 10, 30, 0);
            detail.View.ObjectSpace.CommitChanges();
            return ev;
        }

        /// <summary>
        /// UseGoogleCalendar is always cleared and the on/off switch goes to
        /// UseGoogleCalendarInvoice; type picks Google or Outlook, and every test's finally block
        /// calls this with false.
        /// </summary>
        private static void UseCalendar(CalendarType type, bool on)
        {
            SessionParametersUser.CalendarType = type;
            SessionParametersUser.UseGoogleCalendar = false;
            SessionParametersUser.UseGoogleCalendarInvoice = on;
        }

        /// <summary>
        /// Reads the entry's dateTime as text and converts it to UTC, so it can be compared with
        /// the event's own time run through ToUniversalTime.
        /// </summary>
        private static DateTime Utc(JToken dateTime)
        {
            return DateTime.Parse((string)dateTime).ToUniversalTime();
        }

        [Fact]
        public void SavingAnEventSyncsItToTheGoogleCalendar()
        {
            CloudService cloud = CloudDrives.Service;
            // The sign-in goes to a folder of this test's own (Mono reads %AppData% from XDG_CONFIG_HOME): the
            // ~/.config/EvvaVo of the machine is shared with every other test run, whose own stand-in knows other tokens.
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string privateConfig = Path.Combine(Path.GetTempPath(), "nornevio-config-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", privateConfig);
            Directory.CreateDirectory(Path.GetDirectoryName(GoogleSignIn));
            // A TokenResponse in the Google client's JSON form, holding tokens the service itself
            // issued, so the program's Google client finds a sign-in without a browser step; an
            // expires_in of 3599 seconds from now keeps the access token valid for the run.
            File.WriteAllText(GoogleSignIn, new JObject { { "access_token", cloud.IssueAccessToken(CloudService.Google) }, { "token_type", "Bearer" }, { "expires_in", 3599 },
                { "refresh_token", cloud.IssueRefreshToken(CloudService.Google) }, { "Issued", DateTime.Now }, { "IssuedUtc", DateTime.UtcNow } }.ToString());
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    UseCalendar(CalendarType.Google, true);
                    MyEvent ev = SaveNewEvent(app, out Window detail);

                    // Single fails both when no entry carries the id (nothing sent, or no id kept
                    // on the event) and when two entries do.
                    JObject entry = cloud.GoogleEvents.Single(x => (string)x["id"] == ev.GoogleId);
                    Assert.Equal("Delivery: Acme manual", (string)entry["summary"]);
                    Assert.Equal("DE>EN, 12 pages", (string)entry["description"]);
                    Assert.Equal(ev.StartOn.ToUniversalTime(), Utc(entry["start"]["dateTime"]));
                    Assert.Equal(ev.EndOn.ToUniversalTime(), Utc(entry["end"]["dateTime"]));

                    // Changing the same object and committing the same object space again is the
                    // update path; EndOn moves one day later, to 10:30 the next day.
                    ev.Subject = "Delivery moved";
                    ev.EndOn = ev.EndOn.AddDays(1);
                    detail.View.ObjectSpace.CommitChanges();

                    // There is still exactly one entry under the same id, so the second save
                    // changed the entry rather than adding one.
                    entry = cloud.GoogleEvents.Single(x => (string)x["id"] == ev.GoogleId);
                    Assert.Equal("Delivery moved", (string)entry["summary"]);
                    Assert.Equal(ev.EndOn.ToUniversalTime(), Utc(entry["end"]["dateTime"]));
                    // A fresh object space reads the event back from the database, showing the
                    // calendar id was persisted and not only set in memory.
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(MyEvent)))
                        Assert.Equal(ev.GoogleId, os.GetObjectByKey<MyEvent>(ev.Oid).GoogleId);
                }
            }
            finally
            {
                UseCalendar(CalendarType.Google, false);
                // If the variable was unset before, configHome is null and SetEnvironmentVariable
                // removes it again.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                Directory.Delete(privateConfig, true);
            }
        }

        [Fact]
        public void SavingAnEventSyncsItToTheOutlookCalendar()
        {
            CloudService cloud = CloudDrives.Service;
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    // Outlook goes through the Microsoft token of the OneDrive connect, so the
                    // drive is connected before the calendar is switched on.
                    CloudDrives.Connect(app, "SettingsOneDriveConnectAction");
                    UseCalendar(CalendarType.Outlook, true);
                    MyEvent ev = SaveNewEvent(app, out Window detail);

                    // The Outlook entry id is kept in the same GoogleId field the Google calendar
                    // uses.
                    JObject entry = cloud.OutlookEvents.Single(x => (string)x["id"] == ev.GoogleId);
                    Assert.Equal("Delivery: Acme manual", (string)entry["subject"]);
                    Assert.Equal("DE>EN, 12 pages", (string)entry["body"]["content"]);
                    Assert.Equal(ev.StartOn.ToUniversalTime(), Utc(entry["start"]["dateTime"]));
                    Assert.Equal("Etc/GMT", (string)entry["start"]["timeZone"]);

                    ev.Subject = "Delivery moved";
                    detail.View.ObjectSpace.CommitChanges();

                    Assert.Equal("Delivery moved", (string)cloud.OutlookEvents.Single(x => (string)x["id"] == ev.GoogleId)["subject"]);
                }
            }
            finally
            {
                UseCalendar(CalendarType.Google, false);
            }
        }

        [Fact]
        public void WithoutACalendarSettingNothingIsSent()
        {
            CloudService cloud = CloudDrives.Service;
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    // The OneDrive connect is made here too, so the missing calendar setting, not
                    // a missing token, is what keeps the entry from being sent.
                    CloudDrives.Connect(app, "SettingsOneDriveConnectAction");
                    UseCalendar(CalendarType.Outlook, false);
                    // The list is shared with the other tests, so the check compares counts rather
                    // than expecting it to be empty.
                    int before = cloud.OutlookEvents.Count;

                    MyEvent ev = SaveNewEvent(app, out Window detail);

                    Assert.Null(ev.GoogleId);
                    Assert.Equal(before, cloud.OutlookEvents.Count);
                }
            }
            finally
            {
                UseCalendar(CalendarType.Google, false);
            }
        }
    }
}

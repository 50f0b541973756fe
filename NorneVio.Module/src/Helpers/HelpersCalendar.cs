/*
 * Keeps scheduling records (MyEvent) in step with either a Google calendar or a Microsoft Graph
 * (Outlook) calendar, and deletes entries from it. CheckCalendar and DeleteCalendarEntry pick the
 * provider from SessionParametersUser.CalendarType. CheckCalendar also first checks a setting
 * chosen by document type. The Outlook path reads a stored access token, refreshing it through the
 * OAuth refresh-token grant once its saved due time has passed, and sends raw HttpClient requests
 * to Graph's me/events endpoints. The Google path builds a CalendarService through the
 * installed-app authorization broker, with tokens kept in a file store. Both paths keep the remote
 * event id in sched.GoogleId: an empty value means insert, otherwise update. Most failures are
 * swallowed, so callers get no error signal.
 */
using NorneVio.Module.BusinessObjects.Other;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.Helpers
{
    public static class HelpersCalendar
    {
        /// <summary>
        /// Resolved once when the type is first used, falling back to the Graph v1.0 base. The
        /// trailing slash lets "me/events" be appended directly.
        /// </summary>
        private static readonly string GraphUrl = Helpers.ServiceAddress("MicrosoftGraphUrl", "https://graph.microsoft.com/v1.0/");
        /// <summary>
        /// Exchanges the stored refresh token for a new access token and blocks until the answer
        /// arrives. It returns an empty string when no refresh token is stored, the status is not a
        /// success, or the returned access token is blank. On success it persists the new access
        /// token, the rotated refresh token and a due time, so later GetOutlooktoken calls reuse
        /// the token without a network round trip.
        /// </summary>
        private static string RefreshOutlookToken()
        {
            var refreshtoken = AppSetting.GetStringValue("OnedriveRefreshToken", "");
            if (refreshtoken.IsNullOrWhiteSpace()) return string.Empty;
            var clientid = "YOUR_OUTLOOK_CLIENT_ID";
            var scope = "offline_access user.read Calendars.ReadWrite Files.Read.All";
            var clientsecret = "YOUR_OUTLOOK_CLIENT_SECRET";
            var redirecturi = "https://calendar-sync.example/CloudDrive/EndConnect";
            var tokenendpoint = Helpers.ServiceAddress("MicrosoftTokenUrl", "https://login.microsoftonline.com/common/oauth2/v2.0/token");
            using (var httpclient = new HttpClient { DefaultRequestHeaders = { Accept = { new MediaTypeWithQualityHeaderValue("application/json") } } })
            {
            // Form fields of the refresh_token grant, sent URL-encoded as the token endpoint
            // expects.
            var formcontent = new List<KeyValuePair<string, string>>
                {
                        {new KeyValuePair<string, string>("client_id",clientid)},
                            {new KeyValuePair<string, string>("scope",scope)},
                            {new KeyValuePair<string, string>("refresh_token",refreshtoken)},
                            {new KeyValuePair<string, string>("redirect_uri",redirecturi)},
                            {new KeyValuePair<string, string>("grant_type","refresh_token")},
                            {new KeyValuePair<string, string>("client_secret",clientsecret)}
                };
            var postData = new FormUrlEncodedContent(formcontent);
            // .Result makes this method synchronous. GetOutlooktoken, and through it the async
            // callers, wait here for the token response.
            using (var response = httpclient.PostAsync(tokenendpoint, postData).Result)
            {
            if (response.IsSuccessStatusCode)
            {
                // Newtonsoft turns numeric fields such as the expiry into strings, so the whole
                // reply fits a string dictionary.
                var resultobj = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content.ReadAsStringAsync().Result);
                // The indexer throws if either key is missing from a success response, and that
                // exception propagates to the caller.
                var accesstoken = resultobj["access_token"];
                var refreshtokenresult = resultobj["refresh_token"];
                if (!accesstoken.IsNullOrWhiteSpace())
                {
                    AppSetting.SaveStringValue("OnedriveAccessToken", accesstoken);
                    AppSetting.SaveStringValue("OnedriveRefreshToken", refreshtokenresult);
                    // The due time is set to now plus 59 minutes; a token saved at 10:00 is reused
                    // until 10:59, and the first call after that refreshes it.
                    AppSetting.SaveDateValue("OnedriveAccessTokenDue", DateTime.Now.AddMinutes(59));
                    return accesstoken;
                }
            }
            }
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns an empty string when no access token was ever stored, even if a refresh token
        /// exists, so a connection has to be set up before syncing does anything. A token still
        /// before its due time is returned as is; an expired one is replaced by
        /// RefreshOutlookToken.
        /// </summary>
        public static string GetOutlooktoken()
        {
            var tempaccesstoken = AppSetting.GetStringValue("OnedriveAccessToken", "");
            if (tempaccesstoken.IsNullOrWhiteSpace()) return string.Empty;
            var duetime = AppSetting.GetDateValue("OnedriveAccessTokenDue");
            if (duetime < DateTime.Now)
            {
                return RefreshOutlookToken();
            }
            else
            {
                return tempaccesstoken;
            }
        }
        /// <summary>
        /// Returns the raw body of GET me/events whatever the status code, so an error reply comes
        /// back as JSON text. Null means an exception was thrown during the request.
        /// </summary>
        public static async Task<string> OutlookGetHttpContentWithToken(string token)
        {
            var calendarEndpoint = $"{GraphUrl}me/events";
            using (var httpClient = new HttpClient())
            {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, calendarEndpoint);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var response = await httpClient.SendAsync(request);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return null;
            }
            }
        }
        /// <summary>
        /// Creates an event by POSTing the given JSON and returns the raw response body, or null on
        /// an exception. The status code is not checked, so an error reply is returned like a
        /// success.
        /// </summary>
        public static async Task<string> OutlookPostHttpContentWithToken(string token, string content)
        {
            var calendarEndpoint = $"{GraphUrl}me/events";
            using (var httpClient = new HttpClient())
            {
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, calendarEndpoint);
                // Asks Graph to express the times in the reply in Etc/GMT, matching the UTC times
                // the callers send.
                request.Headers.Add("outlook.timezone", "Etc/GMT");
                request.Content = new StringContent(content, Encoding.UTF8, "application/json");
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var response = await httpClient.SendAsync(request);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return null;
            }
            }
        }
        /// <summary>
        /// Sends the JSON as a PATCH to me/events/{id}, so only the properties present in the body
        /// are changed. It returns the raw body, or null on an exception.
        /// </summary>
        public static async Task<string> OutlookPatchHttpContentWithToken(string token, string content, string id)
        {
            var calendarEndpoint = $"{GraphUrl}me/events/{id}";
            using (var httpClient = new HttpClient())
            {
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), calendarEndpoint);
                request.Headers.Add("outlook.timezone", "Etc/GMT");
                request.Content = new StringContent(content, Encoding.UTF8, "application/json");
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var response = await httpClient.SendAsync(request);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return null;
            }
            }
        }
        /// <summary>
        /// Fetches one event and deserializes it. Newtonsoft ignores unknown fields, so an error
        /// reply yields an object whose id is null rather than a null result. Null is returned only
        /// when something throws.
        /// </summary>
        public static async Task<OutlookCalendarEvent> OutlookGetEvent(string token, string id)
        {
            var calendarEndpoint = $"{GraphUrl}me/events/{id}";
            using (var httpClient = new HttpClient())
            {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, calendarEndpoint);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var response = await httpClient.SendAsync(request);
                var responseString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<OutlookCalendarEvent>(responseString);
            }
            catch (Exception)
            {
                return null;
            }
            }
        }
        /// <summary>
        /// Creates the Outlook event when sched has no stored id, otherwise patches the existing
        /// one. It does nothing when no usable token is available. The created event's id is saved
        /// back into sched.GoogleId, the same field the Google path uses.
        /// </summary>
        public static async Task CheckOutlookCalendar(MyEvent sched, int docType)
        {
            var tempaccesstoken = GetOutlooktoken();
            if (tempaccesstoken.IsNullOrWhiteSpace()) return;


            var jsonserializersettings = new JsonSerializerSettings();
            // Dropping nulls keeps read-only fields such as id, changeKey and webLink out of the
            // request body.
            jsonserializersettings.NullValueHandling = NullValueHandling.Ignore;
            if (sched.GoogleId.IsNullOrWhiteSpace())
            {
                //insert
                var newevent = new OutlookCalendarEvent();
                newevent.subject = sched.Subject;
                newevent.body = new OutlookCalendarEventBody
                {
                    content = sched.Description,
                    contentType = "Text"
                };

                // The local time is converted to UTC and written in round-trip form, paired with
                // the Etc/GMT zone. At UTC+2, a 09:00 start is sent as 07:00:00.0000000Z.
                newevent.start = new OutlookCalendarEventDate { dateTime = sched.StartOn.ToUniversalTime().ToString("O"), timeZone = "Etc/GMT" };
                newevent.end = new OutlookCalendarEventDate { dateTime = sched.EndOn.ToUniversalTime().ToString("O"), timeZone = "Etc/GMT" };
                // Value types are not null, so reminderMinutesBeforeStart and isReminderOn (false)
                // are always serialized. The DefaultValue attribute has no effect under these
                // settings.
                newevent.reminderMinutesBeforeStart = -1;
                try
                {
                    // If the POST threw, it returns null. Deserializing null then throws and lands
                    // in the empty catch, so nothing is saved.
                    var addevent = JsonConvert.DeserializeObject<OutlookCalendarEvent>(await OutlookPostHttpContentWithToken(tempaccesstoken, JsonConvert.SerializeObject(newevent, jsonserializersettings)));
                    sched.GoogleId = addevent.id;
                    // Persisting the id makes the next call for this record take the update
                    // branch.
                    sched.Save();
                }
                catch (Exception)
                {
                    //ignored
                }
            }
            else
            {
                //update
                try
                {
                    // This builds only the fields to change. Because only nulls are dropped,
                    // isReminderOn false and reminderMinutesBeforeStart 0 are also sent in the
                    // patch.
                    var updateevent = new OutlookCalendarEvent();
                    updateevent.subject = sched.Subject;
                    updateevent.body = new OutlookCalendarEventBody
                    {
                        content = sched.Description,
                        contentType = "Text"
                    };
                    updateevent.start = new OutlookCalendarEventDate { dateTime = sched.StartOn.ToUniversalTime().ToString("O"), timeZone = "Etc/GMT" };
                    updateevent.end = new OutlookCalendarEventDate { dateTime = sched.EndOn.ToUniversalTime().ToString("O"), timeZone = "Etc/GMT" };
                    try
                    {
                        // The reply to the patch is discarded; a failed update leaves sched
                        // unchanged.
                        await OutlookPatchHttpContentWithToken(tempaccesstoken, JsonConvert.SerializeObject(updateevent, jsonserializersettings), sched.GoogleId);
                    }
                    catch (Exception)
                    {
                        //ignored
                    }
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }
        /// <summary>
        /// Deletes the event with the given Graph id. It returns without doing anything when there
        /// is no token, and it reads and drops the response whatever its status.
        /// </summary>
        public static async Task DeleteOutlookCalendar(string id)
        {
            var tempaccesstoken = GetOutlooktoken();
            if (tempaccesstoken.IsNullOrWhiteSpace()) return;
            var calendarEndpoint = $"{GraphUrl}me/events/{id}";
            using (var httpClient = new HttpClient())
            {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Delete, calendarEndpoint);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tempaccesstoken);
                var response = await httpClient.SendAsync(request);
                await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                //ignored
            }
            }
        }
        /// <summary>
        /// Builds a Calendar API client for the account stored under the key "user". Tokens are
        /// cached in a FileDataStore folder under the roaming ApplicationData path, so the browser
        /// consent runs only when no valid cached token exists. When reauthorize is true, consent
        /// is requested again before the client is built.
        /// </summary>
        private static async Task<CalendarService> GetGoogleCalendarService(bool reauthorize = false)
        {
            string[] Scopes = { CalendarService.Scope.Calendar };
            var secrets = new ClientSecrets()
            {
                ClientId = "YOUR_GOOGLE_CLIENT_ID",
                ClientSecret = "YOUR_GOOGLE_CLIENT_SECRET"
            };
            string ApplicationName = "EvvaVo for Windows";
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            appPath = Path.Combine(appPath, "EvvaVo");
            var credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                secrets,
                Scopes,
                "user",
                CancellationToken.None,
                new FileDataStore(appPath, true),
                null);

            if (reauthorize)
            {
                await GoogleWebAuthorizationBroker.ReauthorizeAsync(credential, CancellationToken.None);
            }
            // If building the client throws, the exception is reported and one retry is made with
            // reauthorize set. The retry cannot recurse again, so a second failure returns null.
            try
            {
                return new CalendarService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ApplicationName,
                });
            }
            catch (Exception e)
            {
                e.ProcessException(null);

                if (!reauthorize)
                {
                    return await GetGoogleCalendarService(true);
                }
            }

            return null;
        }
        /// <summary>
        /// Repeats the document-type check: docType 1 uses UseGoogleCalendar, 2 uses
        /// UseGoogleCalendarInvoice, and any other value leaves usecalendar false and returns. The
        /// record's StartOn and EndOn are sent unchanged, unlike the Outlook path, which converts
        /// them to UTC.
        /// </summary>
        public static async Task CheckGoogleCalendar(MyEvent sched, int docType)
        {
            var usecalendar = false;
            switch (docType)
            {
                case 1:
                    {
                        usecalendar = SessionParametersUser.UseGoogleCalendar;
                        break;
                    }
                case 2:
                    {
                        usecalendar = SessionParametersUser.UseGoogleCalendarInvoice;
                        break;
                    }
            }
            if (!usecalendar) return;
            CalendarService service = null;
            try
            {
                // Authorization failures are reported and end the sync silently.
                service = await GetGoogleCalendarService();
            }
            catch (Exception e)
            {
                e.ProcessException(null);
                return;
            }

            if (service == null) return;
            if (sched.GoogleId.IsNullOrWhiteSpace())
            {
                //insert
                var newevent = new Event()
                {
                    Summary = sched.Subject,
                    Start = new EventDateTime() { DateTime = sched.StartOn },
                    End = new EventDateTime() { DateTime = sched.EndOn },
                    Description = sched.Description,
                };
                // "primary" is the main calendar of the authorized account.
                var requestnewevent = service.Events.Insert(newevent, "primary");
                try
                {
                    // Execute runs synchronously, so this method blocks its thread during the
                    // insert despite being async.
                    var result = requestnewevent.Execute();
                    sched.GoogleId = result.Id;
                    sched.Save();
                }
                catch (Exception)
                {
                    //ignored
                }
            }
            else
            {
                //update
                try
                {
                    // Reads the current event first, so the patch sends the full event with only
                    // these fields overwritten.
                    var myevent = service.Events.Get("primary", sched.GoogleId).Execute();
                    myevent.Summary = sched.Subject;
                    myevent.Start = new EventDateTime() { DateTime = sched.StartOn };
                    myevent.End = new EventDateTime() { DateTime = sched.EndOn };
                    myevent.Description = sched.Description;
                    // Sets the event back to confirmed, so an event whose status was cancelled is
                    // shown again after the update.
                    myevent.Status = "confirmed";
                    //patch
                    var request = service.Events.Patch(myevent, "primary", myevent.Id);
                    request.Execute();
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }
        /// <summary>
        /// Deletes the event from the primary calendar without checking the use-calendar settings.
        /// Authorization and API errors are ignored.
        /// </summary>
        public static async Task DeleteGoogleCalendar(string id)
        {
            CalendarService service = null;
            try
            {
                service = await GetGoogleCalendarService();
            }
            catch (Exception)
            {
                //ignored
                return;
            }
            if (service != null)
            {
                try
                {
                    var request = service.Events.Delete("primary", id);
                    request.Execute();
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }
        /// <summary>
        /// Synchronous entry point for syncing one record; docType defaults to 1, the setting for
        /// ordinary calendar use. Calendar types other than Google and Outlook do nothing.
        /// </summary>
        public static void CheckCalendar(MyEvent sched, int docType = 1)
        {
            var usecalendar = false;
            switch (docType)
            {
                case 1:
                    {
                        usecalendar = SessionParametersUser.UseGoogleCalendar;
                        break;
                    }
                case 2:
                    {
                        usecalendar = SessionParametersUser.UseGoogleCalendarInvoice;
                        break;
                    }
            }
            if(!usecalendar) return;
            // StartNew runs the async method on the thread pool, and Unwrap turns the returned
            // Task<Task> into the inner task. GetResult then blocks until the sync finishes and
            // rethrows any exception it did not catch. The awaits inside therefore resume on pool
            // threads and not on the caller's context.
            var myTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            switch (SessionParametersUser.CalendarType)
            {
                case CalendarType.Google:
                    {
                        myTaskFactory.StartNew(() => CheckGoogleCalendar(sched, docType)).Unwrap().GetAwaiter().GetResult();
                        break;
                    }
                case CalendarType.Outlook:
                    {
                        myTaskFactory.StartNew(() => CheckOutlookCalendar(sched, docType)).Unwrap().GetAwaiter().GetResult();
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends the delete to the provider chosen by CalendarType; the id is the value previously
        /// stored in GoogleId.
        /// </summary>
        public static void DeleteCalendarEntry(string id)
        {
            switch (SessionParametersUser.CalendarType)
            {
                case CalendarType.Google:
                    {
                        DeleteGoogleCalendar(id);
                        break;
                    }
                case CalendarType.Outlook:
                    {
                        DeleteOutlookCalendar(id);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// The lowercase property names match Graph's camelCase JSON, so Newtonsoft maps them without
    /// attributes in both directions.
    /// </summary>
    public class OutlookCalendarEvent
    {
        public OutlookCalendarEventBody body { get; set; }
        public string[] categories { get; set; }
        public string changeKey { get; set; }
        public OutlookCalendarEventDate end { get; set; }
        public string iCalUId { get; set; }
        public string id { get; set; }
        public OutlookCalendarEventDate start { get; set; }
        public string subject { get; set; }
        public string webLink { get; set; }
        public bool isReminderOn { get; set; }
        [DefaultValue(-1)]
        public int reminderMinutesBeforeStart { get; set; }
    }

    /// <summary>
    /// dateTime holds the time text and timeZone names the zone it is read in; this code always
    /// uses Etc/GMT.
    /// </summary>
    public class OutlookCalendarEventDate
    {
        public string dateTime { get; set; }
        public string timeZone { get; set; }
    }

    /// <summary>
    /// contentType tells Graph how to read content; this code always sends "Text".
    /// </summary>
    public class OutlookCalendarEventBody
    {
        public string content { get; set; }
        public string contentType { get; set; }
    }
}

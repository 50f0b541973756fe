/*
 * Connects the application to a project server over its REST API and a client library, with every
 * call blocking until it completes. GetToken picks credentials, requests a bearer token and caches
 * it with an expiry in SessionParametersUser, and every other server call goes through it first.
 * CreateProjectFromUI chains the other helpers: a parameters popup, a file selector, zipping,
 * project creation, then the zip upload to the id the server returned. ImportAnalysis fetches
 * per-language analysis reports through an authenticated client and turns their word counts into
 * rows of a review form. Results travel as KeyValuePair pairs of success flag and either the value
 * or an error message.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Interfaces;
using DevExpress.ExpressApp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sdl.Community.GroupShareKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NorneVio.Module.Helpers.Trados
{

    /// <summary>
    /// Holds no state of its own; the token and its expiry live in SessionParametersUser and are
    /// shared by every call in the session.
    /// </summary>
    public static class HelpersGroupShare
    {
        /// <summary>
        /// Returns (true, token) or (false, message). A cached token is reused until its expiry,
        /// and only a successful request replaces the cache.
        /// </summary>
        public static KeyValuePair<bool, string> GetToken()
        {
            // Only the token and its expiry are checked here, so a cached token is reused even if
            // the user or configured credentials change before it expires.
            if (SessionParametersUser.GroupShareTokenDue > DateTime.Now)
            {
                return new KeyValuePair<bool, string>(true, SessionParametersUser.GroupShareToken);
            }
            
            //get config
            TaskFactory myTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            var user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            string login = SessionParametersUser.GroupShareUser;
            string password = SessionParametersUser.GroupSharePassword;
            string server = SessionParametersUser.GroupShareServer;
            // A signed-in user without an administrative role always uses their own login, even an
            // empty one. An administrator uses their own only if it is filled in. For example, an
            // administrator with a blank login falls back to the session's configured user, while
            // a non-administrator with a blank login fails the check below. The server always
            // comes from the session.
            if (user != null && (!user.Roles.Any(x => x.IsAdministrative) || (!Helpers.IsNullOrWhiteSpace(user.GroupShareLogin)))){
                login = user.GroupShareLogin;
                password = user.GroupSharePassword;
            }
            
            // A missing server, login or password is reported as a message, and no request is
            // sent.
            if (Helpers.IsNullOrWhiteSpace(login) || Helpers.IsNullOrWhiteSpace(password) || Helpers.IsNullOrWhiteSpace(server))
            {
                return new KeyValuePair<bool, string>(false, "Please check GroupShare configuration. Server name, user name or password are not specified.");
            }

            //prepare token request
            string resultToken = myTaskFactory.StartNew(() => GroupShareClient.GetRequestToken(login, password, new Uri(server), GroupShareClient.AllScopes)).Unwrap().GetAwaiter().GetResult();
            // The token request above runs through the same thread-pool pattern explained in
            // ImportAnalysis. Any exception it throws is not caught here, so the cache is left
            // unchanged.
            SessionParametersUser.GroupShareToken = resultToken;
            // The expiry is counted from local time at the moment the token is stored, eleven
            // hours ahead.
            SessionParametersUser.GroupShareTokenDue = DateTime.Now.AddHours(11);
            return new KeyValuePair<bool, string>(true, resultToken);
        }



        /// <summary>
        /// Returns (true, GroupShareClient) or (false, message string). Callers must cast Value
        /// according to Key, as ImportAnalysis does.
        /// </summary>
        public static KeyValuePair<bool, object> GetGroupShareClient()
        {
            //get config
            TaskFactory myTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            var user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            string login = SessionParametersUser.GroupShareUser;
            string password = SessionParametersUser.GroupSharePassword;
            string server = SessionParametersUser.GroupShareServer;
            // Repeats the credential choice from GetToken, so the client authenticates with the
            // same login and password that rule selects.
            if (user != null && (!user.Roles.Any(x => x.IsAdministrative) || (!Helpers.IsNullOrWhiteSpace(user.GroupShareLogin))))
            {
                login = user.GroupShareLogin;
                password = user.GroupSharePassword;
            }

            //get token
            var tokenResponse = GetToken();
            // Any failure from GetToken, including missing configuration, is passed on with its
            // message unchanged.
            if (!tokenResponse.Key)
            {
                return new KeyValuePair<bool, object>(false, tokenResponse.Value);
            }

            //prepare token request
            GroupShareClient client = myTaskFactory.StartNew(() => GroupShareClient.AuthenticateClient(tokenResponse.Value, login, password, new Uri(server), GroupShareClient.AllScopes)).Unwrap().GetAwaiter().GetResult();
            return new KeyValuePair<bool, object>(true, client);
        }

        /// <summary>
        /// Used as the prefix for every REST URL, each of which appends a path starting with "/".
        /// </summary>
        public static string GetBaseApiUri()
        {
            string server = SessionParametersUser.GroupShareServer;
            if (server.EndsWith("/"))
            {
                server = Helpers.Truncate(server, server.Length - 1);
            }
            return server;
        }


        /// <summary>
        /// Posts a new server user and returns (true, body string) on success. On failure it
        /// returns the server's message, the exception message, or an empty message when the body
        /// has neither form.
        /// </summary>
        public static KeyValuePair<bool, string> CreateUser(NPTradosUser user)
        {
            //prepare
            using (var client = new System.Net.Http.HttpClient())
            {

            var tokenResponse = GetToken();
            if (!tokenResponse.Key)
            {
                return new KeyValuePair<bool, string>(false, tokenResponse.Value);
            }
            // The token is attached as a Bearer header to this client only. The client is created
            // per call and not shared.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenResponse.Value);
            string url = GetBaseApiUri() + "/api/management/v2/users";
            var method = new HttpMethod("POST");

            var jsonContent = new JObject();
            jsonContent.Add("UniqueId", user.UserId);
            jsonContent.Add("Name", user.Name);
            jsonContent.Add("Password", user.Password);
            jsonContent.Add("DisplayName", user.DisplayName);
            jsonContent.Add("Description", user.Description);
            jsonContent.Add("EmailAddress", user.EmailAddress);
            // user.Organization must be set, because its OrgId is read here and again for every
            // role.
            jsonContent.Add("OrganizationId", user.Organization.OrgId);
            jsonContent.Add("PhoneNumber", user.PhoneNumber);
            jsonContent.Add("UserType", "SDLUser");

            // Each role entry repeats the organization and user ids, one per item in user.Roles;
            // an empty Roles collection sends an empty array.
            var rolesArray = new JArray();
            foreach (var role in user.Roles)
            {
                var itemRole = new JObject();
                itemRole.Add("OrganizationId", user.Organization.OrgId);
                itemRole.Add("RoleId", role.RoleId);
                itemRole.Add("UserId", user.UserId);
                rolesArray.Add(itemRole);
            }
            jsonContent.Add("Roles", rolesArray);

            using (var request = new HttpRequestMessage(method, url) { Content = new StringContent(jsonContent.ToString(), Encoding.UTF8, "application/json") })

            try
            {
                // .Result blocks the calling thread until the response arrives. A transport
                // failure surfaces as an AggregateException, whose message reaches the catch
                // below.
                using (var jsonResponse = client.SendAsync(request).Result)
                if (jsonResponse.StatusCode == HttpStatusCode.OK || jsonResponse.StatusCode == HttpStatusCode.Created)
                {
                    //read response
                    var response = JsonConvert.DeserializeObject(jsonResponse.Content.ReadAsStringAsync().Result);
                    // A 200 or 201 counts as success only when the body deserializes to a bare
                    // JSON string. Any other body falls through to the final (false, "") return.
                    if (response is string)
                    {
                        return new KeyValuePair<bool, string>(true, (string)response);
                    }
                }
                else
                {
                    // Error bodies are accepted in two shapes, a bare JSON string or an object
                    // with a Message property. A body that is not JSON throws and is reported
                    // through the catch.
                    var response = JsonConvert.DeserializeObject(jsonResponse.Content.ReadAsStringAsync().Result);
                    if (response is string)
                    {
                        return new KeyValuePair<bool, string>(false, (string)response);
                    }
                    else if (response is JObject)
                    {
                        JObject error = (JObject)response;
                        if (error["Message"] != null)
                        {
                            return new KeyValuePair<bool, string>(false, error["Message"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, string>(false, ex.Message);
            }
            // Reached when the status was a success but the body was not a string, or when an
            // error body had no usable message.
            return new KeyValuePair<bool, string>(false, string.Empty);
            }
        }


        //create request and return its Id
        public static KeyValuePair<bool, string> CreateProject(string projectName, string desc, DateTime? deadline, string orgId, string notes, string templateId)
        {
            //prepare
            using (var client = new System.Net.Http.HttpClient())
            {

            // Creates a project and returns (true, body string) on success. CreateProjectFromUI
            // passes that string on as the project id for the upload. Failures are reported in the
            // same three ways as in CreateUser.
            var tokenResponse = GetToken();
            if (!tokenResponse.Key)
            {
                return new KeyValuePair<bool, string>(false, tokenResponse.Value);
            }
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenResponse.Value);
            string url = GetBaseApiUri() + "/api/projectserver/v2/projects";
            var method = new HttpMethod("POST");

            var jsonContent = new JObject();
            jsonContent.Add("Name", projectName);
            jsonContent.Add("OrganizationId", orgId);
            // The server's Description field is filled from the notes argument.
            jsonContent.Add("Description", notes);
            jsonContent.Add("ProjectTemplateId", templateId);
            if (deadline.HasValue)
            {
                // The deadline is converted from local time to UTC and written with milliseconds
                // and a literal Z suffix. Without a deadline the DueDate property is left out of
                // the JSON entirely.
                jsonContent.Add("DueDate", deadline.Value.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"));
            }
            using (var request = new HttpRequestMessage(method, url) { Content = new StringContent(jsonContent.ToString(), Encoding.UTF8, "application/json") })

            try
            {
                using (var jsonResponse = client.SendAsync(request).Result)
                // Response handling is the same as in CreateUser: only a string body on 200 or 201
                // is returned as success.
                if (jsonResponse.StatusCode == HttpStatusCode.OK || jsonResponse.StatusCode == HttpStatusCode.Created)
                {
                    //read response
                    var response = JsonConvert.DeserializeObject(jsonResponse.Content.ReadAsStringAsync().Result);
                    if (response is string)
                    {
                        return new KeyValuePair<bool, string>(true, (string)response);
                    }
                }
                else
                {
                    var response = JsonConvert.DeserializeObject(jsonResponse.Content.ReadAsStringAsync().Result);
                    if (response is string)
                    {
                        return new KeyValuePair<bool, string>(false, (string)response);
                    }
                    else if (response is JObject)
                    {
                        JObject error = (JObject)response;
                        if (error["Message"] != null)
                        {
                            return new KeyValuePair<bool, string>(false, error["Message"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, string>(false, ex.Message);
            }
            return new KeyValuePair<bool, string>(false, string.Empty);
            }
        }



        /// <summary>
        /// Returns the deserialized project, or null for every failure: no token, a status other
        /// than 200 or 201, an exception, or a body that deserializes to null. Callers cannot tell
        /// these cases apart.
        /// </summary>
        public static NPTradosProject GetProject(string projectId)
        {
            using (var client = new System.Net.Http.HttpClient())
            {

            var tokenResponse = GetToken();
            if (!tokenResponse.Key)
            {
                return null;
            }
            // projectId is appended to the URL without escaping, so it must already be URL-safe.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenResponse.Value);

            string url = GetBaseApiUri() + "/api/projectserver/v2/projects/" + projectId;


            try
            {
                using (var response = client.GetAsync(url).Result)
                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                {
                    // The JSON is mapped straight onto NPTradosProject, so only properties whose
                    // names match the server fields are filled.
                    var res = JsonConvert.DeserializeObject<NPTradosProject>(response.Content.ReadAsStringAsync().Result);
                    if(res != null)
                    {
                        return res;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
            }
        }

        /// <summary>
        /// Sends the archive as one multipart form part named "file" with the file name files.zip.
        /// Returns (true, "") on success and (false, message) otherwise.
        /// </summary>
        public static KeyValuePair<bool, string> CreateProjectUploadFiles(string projectId, byte[] zipFile)
        {
            //prepare
            using (var client = new System.Net.Http.HttpClient())
            {

            var tokenResponse = GetToken();
            if (!tokenResponse.Key)
            {
                return new KeyValuePair<bool, string>(false, tokenResponse.Value);
            }
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenResponse.Value);

            string url = GetBaseApiUri() + "/api/projectserver/v2/projects/" + projectId + "/files/upload";
            var method = new HttpMethod("POST");

            var byteContent = new ByteArrayContent(zipFile);
            // The zip content type is set on the part itself; the multipart wrapper supplies its
            // own boundary header.
            byteContent.Headers.Add("Content-Type", "application/zip");
            var multipartContent = new MultipartFormDataContent
            {
                { byteContent, "file", "files.zip" }
            };
            using (var request = new HttpRequestMessage(method, url) { Content = multipartContent })


            try
            {
                using (var response = client.SendAsync(request).Result)
                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                {
                    // No response body is read on success, so nothing from the upload result is
                    // returned.
                    return new KeyValuePair<bool, string>(true, string.Empty);
                }
                else
                {
                    // Only an error body that is a bare JSON string yields a message. Other shapes
                    // end in (false, "").
                    var rsp = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                    if (rsp is string)
                    {
                        return new KeyValuePair<bool, string>(false, (string)rsp);
                    }
                }
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, string>(false, ex.Message);
            }
            return new KeyValuePair<bool, string>(false, string.Empty);
            }
        }

        /// <summary>
        /// nextAction runs only when both the project creation and the upload succeed, and it
        /// receives the new project id. Every other outcome ends with a message, or silently when
        /// the popup is closed without a template or organization.
        /// </summary>
        public static void CreateProjectFromUI(XafApplication Application, object sourceObject, string number, string desc, string notes, DateTime? term, Action<string> nextAction)
        {
            var objectSpace = Application.CreateObjectSpace(typeof(NPGroupShareProjectCreateParameters));

            var vmPar = objectSpace.CreateObject<NPGroupShareProjectCreateParameters>();
            // The number only pre-fills the name; whatever the user leaves in the form is what
            // gets sent.
            vmPar.ProjectName = number;

            DetailView viewPar = Application.CreateDetailView(objectSpace, vmPar, true);
            // The delegate runs when the user accepts the parameters popup.
            Application.ShowViewStrategy.ShowViewInPopupWindow(viewPar, () =>
            {
                var vmParView = (NPGroupShareProjectCreateParameters)viewPar.CurrentObject;
                var template = vmParView.Template;
                var organization = vmParView.Organization;

                // Without both a template and an organization the dialog simply closes, and no
                // message is shown.
                if (template == null || organization == null)
                {
                    return;
                }

                // The second delegate handles cancellation of the file selector and does nothing.
                HelpersFileSender.PrepareAndShowFileSelector(Application, sourceObject, null, null, files =>
                {
                    var filesArrs = HelpersFileSender.GetFilesAsByteArrays(Application, files);
                    // The archive is built before the project exists, so a failure while reading
                    // files stops the process before anything is created on the server.
                    var zip = HelpersFileSender.GetFilesAsZipFile(filesArrs);

                    // The server expects the organization's and template's ids, taken from the
                    // selected objects, not the objects themselves.
                    var result = CreateProject(vmParView.ProjectName, desc, term, organization.OrgId, notes, template.TemplateId);

                    if (result.Key == true)
                    {
                        // The string returned by CreateProject is used as the project id in the
                        // upload URL.
                        var uploadResult = CreateProjectUploadFiles(result.Value, zip);
                        if (uploadResult.Key == false)
                        {
                            // The project stays on the server, but nextAction is not called, so
                            // the caller's follow-up step does not run.
                            Helpers.ShowMessage(Application, "Project was created, but there were errors during files uploading:" + Environment.NewLine + Environment.NewLine + uploadResult.Value, InformationType.Warning);
                            return;
                        }
                        else
                        {
                            // Only translation projects get the longer message, which describes
                            // the steps that follow on the server.
                            if (sourceObject is TranslationProject)
                            {
                                Helpers.ShowMessage(Application, "A new project has been successfully created! Please wait while GroupShare will prepare analysis reports, then use Manage phases function to select vendors, and then use Sync function to create jobs and assignments in EvvaVo.", InformationType.Success);
                            }
                            else
                            {
                                Helpers.ShowMessage(Application, "A new project has been successfully created!", InformationType.Success);
                            }
                            nextAction(result.Value);
                        }
                    }
                    else
                    {
                        Helpers.ShowMessage(Application, "There were errors during project creation:" + Environment.NewLine + Environment.NewLine + result.Value, InformationType.Error);
                    }
                },
                () =>
                {
                    return;
                });
            });
        }

        /// <summary>
        /// Loads every analysis report for the project and language and shows them as rows in a
        /// popup. okAction runs when that popup closes. When the client fails, the reports cannot
        /// be fetched or the list is empty, no popup opens and okAction never runs.
        /// </summary>
        public static void ImportAnalysis(XafApplication Application, object sourceObject, string projectId, string languageCode, string sourceIso, Action okAction)
        {
            //get client
            var responseClient = GetGroupShareClient();
            if (!responseClient.Key)
            {
                // Value holds the error string in this case, so ToString returns the message.
                Helpers.ShowMessage(Application, responseClient.Value.ToString(), InformationType.Error);
                return;
            }
            GroupShareClient client = (GroupShareClient)responseClient.Value;

            //try to get reports
            TaskFactory myTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

            IReadOnlyList<Sdl.Community.GroupShareKit.Models.Response.AnalysisReports> resultReport = null;
            try
            {
                // StartNew on the default scheduler runs the library's async call on a thread-pool
                // thread, and Unwrap exposes its inner task. Blocking on it with GetResult
                // therefore does not wait on a continuation queued to the calling UI context, and
                // the original exception is rethrown instead of an AggregateException.
                resultReport = myTaskFactory.StartNew(() => client.Project.GetAnalysisReports(projectId, languageCode)).Unwrap().GetAwaiter().GetResult();
            }
            catch
            {
                // After this message resultReport stays null, so the check below shows nothing
                // further.
                Helpers.ShowMessage(Application, "An error during getting analysis report. Please confirm that this project exists on server.", InformationType.Info);
            }
            // An empty list shows no message and no popup.
            if (resultReport != null && resultReport.Count > 0)
            {
                var objectSpace = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));

                var analysisResults = objectSpace.CreateObject<NPImportAnalysisResults>();

                // For a job the fuzzy scheme is detected through the job's session. For a project
                // its own scheme is used. Any other source leaves the scheme empty.
                FuzzyTypeKit fuzzyKit = null;
                if (sourceObject is TranslationJob)
                {
                    var jobNow = (TranslationJob)sourceObject;
                    fuzzyKit = Helpers.DetectDefaultFuzzyKit(sourceObject, jobNow.Session);
                }
                else if (sourceObject is TranslationProject)
                {
                    fuzzyKit = ((TranslationProject)sourceObject).FuzzyScheme;
                }
                analysisResults.FuzzyScheme = fuzzyKit;

                DetailView analysisView = Application.CreateDetailView(objectSpace, analysisResults);
                // The source object is kept on the view's Tag, so it travels with the popup.
                analysisView.Tag = sourceObject;

                //process reports
                foreach (var reportAnalyse in resultReport)
                {
                    // Only the batch total of each report is read, which gives one set of counts
                    // per target language.
                    var rAnalyse = reportAnalyse.Report.Task.BatchTotal.Analyse;

                    // The source language is the same for every report, while the target comes
                    // from each report's language code. The two objects are shared by all rows of
                    // one report.
                    TradosPluginLanguageDomain sourceLang = new TradosPluginLanguageDomain() { Iso = sourceIso };
                    TradosPluginLanguageDomain targetLang = new TradosPluginLanguageDomain() { Iso = reportAnalyse.LanguageCode };

                    // Categories are skipped when their word count is the string "0". IDs run from
                    // one across all reports, because Count + 1 is read before each Add. For
                    // example, three rows for the first language take IDs 1 to 3, and the next
                    // language starts at 4.
                    if (rAnalyse.Exact != null && rAnalyse.Exact.Words != "0")
                    {
                        analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            FuzzyTypeSource = "perfect",
                            Words = Convert.ToDecimal(rAnalyse.Exact.Words),
                            Characters = Convert.ToDecimal(rAnalyse.Exact.Chars),
                            ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                            TradosSourceLanguage = sourceLang,
                            TradosTargetLanguage = targetLang
                        });
                    }

                    // In-context exact matches are also filed as "perfect", so one report can
                    // produce two perfect rows.
                    if (rAnalyse.InContextExact != null && rAnalyse.InContextExact.Words != "0")
                    {
                        analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            FuzzyTypeSource = "perfect",
                            Words = Convert.ToDecimal(rAnalyse.InContextExact.Words),
                            Characters = Convert.ToDecimal(rAnalyse.InContextExact.Chars),
                            ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                            TradosSourceLanguage = sourceLang,
                            TradosTargetLanguage = targetLang
                        });
                    }

                    // Repetitions within files and across files both become "repeated" rows and
                    // are not merged.
                    if (rAnalyse.Repeated != null && rAnalyse.Repeated.Words != "0")
                    {
                        analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            FuzzyTypeSource = "repeated",
                            Words = Convert.ToDecimal(rAnalyse.Repeated.Words),
                            Characters = Convert.ToDecimal(rAnalyse.Repeated.Chars),
                            ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                            TradosSourceLanguage = sourceLang,
                            TradosTargetLanguage = targetLang
                        });
                    }

                    if (rAnalyse.CrossFileRepeated != null && rAnalyse.CrossFileRepeated.Words != "0")
                    {
                        analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            FuzzyTypeSource = "repeated",
                            Words = Convert.ToDecimal(rAnalyse.CrossFileRepeated.Words),
                            Characters = Convert.ToDecimal(rAnalyse.CrossFileRepeated.Chars),
                            ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                            TradosSourceLanguage = sourceLang,
                            TradosTargetLanguage = targetLang
                        });
                    }

                    // Each fuzzy band becomes its own row with its minimum and maximum match
                    // values. For example, a band from 85 to 94 with 120 words gives FuzzyMin 85,
                    // FuzzyMax 94 and Words 120.
                    foreach (var fuzzyBand in rAnalyse.Fuzzy)
                    {
                        if (fuzzyBand.Words != "0")
                        {
                            analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                            {
                                FuzzyTypeSource = "fuzzy",
                                Words = Convert.ToDecimal(fuzzyBand.Words),
                                Characters = Convert.ToDecimal(fuzzyBand.Chars),
                                FuzzyMin = Convert.ToInt32(fuzzyBand.MinimumMatchValue),
                                FuzzyMax = Convert.ToInt32(fuzzyBand.MaximumMatchValue),
                                ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                                TradosSourceLanguage = sourceLang,
                                TradosTargetLanguage = targetLang
                            });
                        }
                    }

                    // New words are added last, after the fuzzy bands, which fixes the ID order
                    // within each language.
                    if (rAnalyse.New != null && rAnalyse.New.Words != "0")
                    {
                        analysisResults.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            FuzzyTypeSource = "new",
                            Words = Convert.ToDecimal(rAnalyse.New.Words),
                            Characters = Convert.ToDecimal(rAnalyse.New.Chars),
                            ID = analysisResults.NPImportAnalysisResultsRowCollection.Count + 1,
                            TradosSourceLanguage = sourceLang,
                            TradosTargetLanguage = targetLang
                        });
                    }
                }

                // Closed fires however the popup is dismissed, so okAction runs on both accept and
                // cancel.
                analysisView.Closed += (s, e) =>
                {
                    okAction();
                };
                Application.ShowViewStrategy.ShowViewInPopupWindow(analysisView);
            }
        }
    }
}

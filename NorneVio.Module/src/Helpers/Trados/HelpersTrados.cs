/*
 * Connects to the desktop translation tool's plugin over a local named pipe and turns its JSON
 * replies into the module's non-persistent objects. GetPluginConnector opens the channel and
 * probes it, and every other helper starts from it and stops quietly when it returns null.
 * CreateProjectFromUI prefills a creation form with memories and termbases matched to the chosen
 * languages. When that form is confirmed, it sends the project to the plugin, stores the returned
 * project path on the job or project, and may hand the path to GetAnalysis. GetAnalysis feeds
 * PrepareAnalysisImport, which turns each language pair's counts into rate rows. GetProjectFiles
 * pairs the plugin's file list with staff assignments, and GetStudioProjectTargetLanguages reads
 * target codes straight from a project file.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Web;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Data;
using System.ServiceModel;
using System.IO;
using System.IO.Compression;
using NorneVio.Module.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using System.Xml;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;

namespace NorneVio.Module.Helpers.Trados
{
    public class HelpersTrados
    {
        /// <summary>
        /// Returns a WCF proxy to the plugin, or null after showing a "plugin not found" message
        /// when any step fails, including the probe call. Callers must test for null before using
        /// the result.
        /// </summary>
        public static ITradosCommunicator GetPluginConnector(XafApplication application)
        {
            ChannelFactory<ITradosCommunicator> factory = null;
            try
            {
                string remoteAddress = @"localhost";
                // Only web sessions look up the client's address, so the pipe opens on the browser
                // user's machine. Desktop sessions always use localhost.
                if(application is WebApplication)
                {
                    var context = System.Web.HttpContext.Current;
                    string ipAddress = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                    if (!String.IsNullOrEmpty(ipAddress))
                    {
                        string[] addresses = ipAddress.Split(',');
                        if (addresses.Length != 0)
                        {
                            remoteAddress = addresses[0];
                        }
                    }
                    else
                        remoteAddress = context.Request.ServerVariables["REMOTE_ADDR"];
                }
                // Very short values fall back to localhost; for example, the IPv6 loopback "::1"
                // has length 3.
                if (remoteAddress.Length < 5)
                    remoteAddress = "localhost";
                // The pipe runs without transport security. All three size limits are raised to
                // Int32.MaxValue so large JSON replies, such as project lists or analyses, are not
                // rejected by the default quotas.
                var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = Int32.MaxValue, MaxBufferPoolSize = Int32.MaxValue, MaxBufferSize = Int32.MaxValue };
                var remoteAddr = new EndpointAddress("net.pipe://"+ remoteAddress + "/TradosPlugin/TradosPlugin");

                factory = new ChannelFactory<ITradosCommunicator>(binding, remoteAddr);
                var client = factory.CreateChannel();
                ((IContextChannel)client).Closed += (s, e) => factory.Abort();
                ((IContextChannel)client).OperationTimeout = new TimeSpan(0, 5, 0);
                // This round trip makes a missing or unreachable plugin fail here, inside the try,
                // instead of on a caller's first real request.
                client.CheckService();
                return client;
            }
            catch
            {
                if (factory != null) factory.Abort();
                Helpers.ShowMessage(application, string.Empty, InformationType.Error, "Messages\\Trados", "PluginNotFound", true);
                return null;
            }
        }

        public static void CloseConnector(ITradosCommunicator client)
        {
            var channel = client as IClientChannel;
            if (channel == null) return;
            try
            {
                if (channel.State == CommunicationState.Faulted) channel.Abort();
                else channel.Close();
            }
            catch
            {
                channel.Abort();
            }
        }

        public static List<NPTradosStudioProject> GetAllProjects(XafApplication application, IObjectSpace os)
        {
            var client = GetPluginConnector(application);
            if (client == null) return null;
            // The plugin returns the whole project list as one JSON string.
            var allProjects = client.GetProjects();
            CloseConnector(client);
            if (!allProjects.IsNullOrWhiteSpace())
            {
                try
                {
                    // Any parse failure is swallowed by the empty catch, so callers get null for a
                    // bad reply just as for an empty one.
                    var resultValue = JsonConvert.DeserializeObject<List<NPTradosStudioProject>>(allProjects);
                    int i = 1;
                    // Numbers the projects 1..n in reply order and gives each one the caller's
                    // object space.
                    foreach (var v in resultValue)
                    {
                        v.ID = i;
                        i += 1;
                        v.objectSpace = os;
                    }
                    return resultValue;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one popup of import rows from the plugin's analysis JSON, with one block of rows
        /// per language pair. The source object travels on the view's Tag and the fuzzy scheme on
        /// the result object. A null or blank string returns without opening anything.
        /// </summary>
        public static void PrepareAnalysisImport(XafApplication Application, string analysisString, object sourceObject, FuzzyTypeKit fuzzyScheme)
        {
            if (analysisString.IsNullOrWhiteSpace()) return;
            var resultValue = JsonConvert.DeserializeObject<List<TradosAnalysis>>(analysisString);
            var os = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
            var resValue = os.CreateObject<NPImportAnalysisResults>();
            resValue.FuzzyScheme = fuzzyScheme;

            var dv = Application.CreateDetailView(os, resValue);
            dv.Tag = sourceObject;
            // Row IDs run on across all language pairs. For example, a first pair with two fuzzy
            // bands takes IDs 1–6: in-context, perfect, repeated, new, fuzzy, fuzzy. The next pair
            // then starts at 7.
            int i = 1;
            foreach (var v in resultValue)
            {
                resValue.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                {
                    Characters = v.ContextChars,
                    Words = v.ContextWords,
                    FuzzyMax = 100,
                    FuzzyMin = 100,
                    FuzzyTypeSource = "inContextExact",
                    ID = i,
                    TradosSourceLanguage = v.SourceLanguage,
                    TradosTargetLanguage = v.TargetLanguage
                });
                i += 1;
                resValue.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                {
                    Characters = v.ExactChars,
                    Words = v.ExactWords,
                    FuzzyMax = 100,
                    FuzzyMin = 100,
                    FuzzyTypeSource = "perfect",
                    ID = i,
                    TradosSourceLanguage = v.SourceLanguage,
                    TradosTargetLanguage = v.TargetLanguage
                });
                i += 1;
                // Repetition rows leave FuzzyMax and FuzzyMin at their defaults, unlike the fixed
                // 100/100 and 0/0 bands around them.
                resValue.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                {
                    Characters = v.RepetitionsChars,
                    Words = v.RepetitionsWords,
                    FuzzyTypeSource = "repeated",
                    ID = i,
                    TradosSourceLanguage = v.SourceLanguage,
                    TradosTargetLanguage = v.TargetLanguage
                });
                i += 1;
                resValue.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                {
                    Characters = v.NewChars,
                    Words = v.NewWords,
                    FuzzyMax = 0,
                    FuzzyMin = 0,
                    FuzzyTypeSource = "new",
                    ID = i,
                    TradosSourceLanguage = v.SourceLanguage,
                    TradosTargetLanguage = v.TargetLanguage
                });
                i += 1;
                // Fuzzy bands are optional per pair. Each band becomes its own row carrying its
                // Min–Max range.
                if (v.Fuzzies != null && v.Fuzzies.Any())
                {
                    foreach (var f in v.Fuzzies)
                    {
                        resValue.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow()
                        {
                            Characters = f.Chars,
                            Words = f.Words,
                            FuzzyMax = f.Max,
                            FuzzyMin = f.Min,
                            FuzzyTypeSource = "fuzzy",
                            ID = i,
                            TradosSourceLanguage = v.SourceLanguage,
                            TradosTargetLanguage = v.TargetLanguage
                        });
                        i += 1;
                    }
                }
            }
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv);
        }

        /// <summary>
        /// Prefills a non-persistent creation form in its own object space and shows it as a popup.
        /// All plugin work happens only in the popup's confirm callback. Languages are reloaded
        /// into the new space with GetObject so the form does not hold objects from the caller's
        /// space.
        /// </summary>
        public static void CreateProjectFromUI(XafApplication Application, object sourceObject, IObjectSpace sourceObjectSpace, string projectName, string desc, DateTime? term, string folder, Language source, List<Language> target, Customer customer, FuzzyTypeKit fuzzyScheme)
        {
            var os = Application.CreateObjectSpace(typeof(NPTradosProjectCreate));
            var project = os.CreateObject<NPTradosProjectCreate>();
            project.Name = projectName;
            project.Description = desc;
            project.Term = term;
            project.Folder = folder;
            project.FolderRecursive = true;
            if (source != null)
                project.LanguageSource = os.GetObject(source);
            if (target != null)
                foreach (var lang in target)
                {
                    var findLang = os.GetObject(lang);
                    if (findLang != null)
                    {
                        project.TargetLanguages.Add(findLang);
                    }
                }

            if (customer != null)
            {
                // The short customer name is used when present; otherwise the full name is used.
                project.Customer = customer.NameShort.IsNullOrWhiteSpace() ? customer.Name : customer.NameShort;
            }

            var sourceId = source == null ? Guid.Empty : source.Id;
            // Offers every memory for this tool whose pair has a full source and target. The
            // pair's source must equal the chosen source language, and its target must be one of
            // the chosen targets. Form IDs run 1, 2, 3… in the order the memories are added.
            foreach (var resource in os.GetObjects<TranslationMemory>().Where(x => x.CatTool == CATTool.Trados && x.LanguagePair != null && x.LanguagePair.LanguageSource != null && x.LanguagePair.LanguageTarget != null && x.LanguagePair.LanguageSource.Id == sourceId).ToList())
            {
                if (target != null && target.Any(x => x.Id == resource.LanguagePair.LanguageTarget.Id))
                    project.TranslationMemories.Add(new NPTradosProjectCreateTM() { TranslationMemory = os.GetObject(resource), ID = project.TranslationMemories.Count + 1 });
            }

            // A termbase is offered if any of its languages matches any chosen target. The
            // Distinct below keeps a termbase that covers two targets from being listed twice.
            var allTermbaseL = os.GetObjects<TranslationTermbaseLanguage>().Where(x => x.Termbase != null && x.Termbase.CatTool == CATTool.Trados && x.Language != null).ToList();
            var termbases = new List<TranslationTermbase>();
            if (target != null)
                foreach (var language in target)
                {
                    var taken = allTermbaseL.Where(x => x.Language.Id == language.Id).Select(x => x.Termbase).Distinct().ToList();
                    termbases.AddRange(taken);
                }

            foreach (var termbase in termbases.Distinct())
            {
                project.Termbases.Add(termbase);
            }


            var dv = Application.CreateDetailView(os, project);

            // The callback runs when the form is confirmed and reads the values the user may have
            // edited, not the prefilled ones.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                var client = GetPluginConnector(Application);
                if (client == null) return;
                if (Application is DevExpress.ExpressApp.Win.WinApplication)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm("Loading...", "Creating a project");
                }
                try
                {
                    // Memories go to the plugin as a JSON array of {FilePath, ReadOnly, Penalty}
                    // objects.
                    JArray tmL = new JArray();
                    foreach (var tm in project.TranslationMemories)
                    {
                        JObject l = new JObject();
                        l.Add("FilePath", tm.TranslationMemory.FilePath);
                        l.Add("ReadOnly", tm.ReadOnly);
                        l.Add("Penalty", tm.Penalty);
                        tmL.Add(l);
                    }

                    // The list is flat, alternating a termbase language index with its ISO code,
                    // for example [idxA, en, idxB, de]. It is later joined with commas. Only the
                    // first occurrence of an index is kept.
                    List<string> langs = new List<string>();
                    foreach (var tb in project.Termbases)
                    {
                        foreach (var tbl in tb.TranslationTermbaseLanguageCollection.Where(x => x.Language != null))
                        {
                            if (langs.FirstOrDefault(x => x == tbl.LanguageIndex) == null)
                            {
                                langs.Add(tbl.LanguageIndex);
                                langs.Add(tbl.Language.Iso2);
                            }
                        }
                    }

                    var targetLangs = new List<string>();
                    foreach (var l in project.TargetLanguages)
                    {
                        // TargetLanguages is not typed as Language here, so entries of other types
                        // are skipped.
                        if (l is Language)
                        {
                            // Underscores become hyphens, for example "en_US" → "en-US".
                            targetLangs.Add(((Language)l).Iso2.Replace('_', '-'));
                        }
                    }

                    // The plugin replies with a pair: Key reports success, and Value holds either
                    // the error text or the created project's file path.
                    var resultCommand = client.CreateProject(project.Name, project.Description, project.LanguageSource.Iso2, targetLangs.ToArray(),
                        project.Term, project.Folder, project.FolderRecursive,
                         tmL.ToString(),
                        string.Join(",", project.Termbases.Select(x => x.FilePath).ToArray()), string.Join(",", langs.ToArray()), project.ProjectTemplate);

                    if (!resultCommand.Key)
                    {
                        string generalError = CaptionHelper.GetLocalizedText(@"Messages\Trados", "ErrorDuringProjectCreation");
                        Helpers.ShowMessage(Application, generalError + Environment.NewLine + resultCommand.Value, InformationType.Error, null, null, true);
                        // This return happens inside the try, so the finally block still closes
                        // the wait form.
                        return;
                    }

                    var createdProjectFilePath = resultCommand.Value;
                    // The path is saved through the caller's object space, not the popup's, so the
                    // commit persists the caller's object.
                    if (!project.OnlyAnalyze && sourceObject is TranslationJob)
                    {
                        var job = (TranslationJob)sourceObject;
                        job.LinkedCatTool = CATTool.Trados;
                        job.LinkedCatToolFilePath = resultCommand.Value;
                        sourceObjectSpace.CommitChanges();
                    }
                    else if (!project.OnlyAnalyze && sourceObject is TranslationProject)
                    {
                        ((TranslationProject)sourceObject).TradosProjectFilePath = resultCommand.Value;
                        sourceObjectSpace.CommitChanges();
                    }

                    // In analyze-only mode the analysis is imported first, and then the plugin
                    // deletes the project it just created.
                    if (project.OnlyAnalyze)
                    {
                        GetAnalysis(Application, sourceObject, createdProjectFilePath, fuzzyScheme);
                        client.DeleteProject(createdProjectFilePath);
                    }
                    else
                    {
                        // Closes the wait form before asking whether to import the analysis.
                        // Errors from closing are ignored, and the finally block repeats the close
                        // for every exit path.
                        if (Application is DevExpress.ExpressApp.Win.WinApplication)
                        {
                            try
                            {
                                DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                            }
                            catch { }
                        }
                        string baseMessage = CaptionHelper.GetLocalizedText(@"Messages\Trados", "ProjectCreatedConirmation");
                        Helpers.ShowDialogQuestion(Application, baseMessage, () =>
                        {
                            GetAnalysis(Application, sourceObject, createdProjectFilePath, fuzzyScheme);
                        }, null);

                    }
                }
                catch (Exception e)
                {
                    // Any failure inside the callback reaches the user as a UserFriendlyException
                    // that wraps the original exception.
                    throw new UserFriendlyException(e);
                }
                finally
                {
                    CloseConnector(client);
                    if (Application is DevExpress.ExpressApp.Win.WinApplication)
                    {
                        try
                        {
                            DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                        }
                        catch { }
                    }
                }

            });
        }

        /// <summary>
        /// Opens its own plugin connection. A failed plugin call and an empty reply both end in the
        /// same "analysis import problem" message; otherwise the rows popup is shown.
        /// </summary>
        public static void GetAnalysis(XafApplication Application, object sourceObject, string projectPath, FuzzyTypeKit fuzzyScheme)
        {
            var client = GetPluginConnector(Application);
            if (client == null) return;
            string result = string.Empty;
            try
            {
                result = client.GetAnalysis(projectPath);
            }
            catch
            {

            }
            finally
            {
                CloseConnector(client);
            }
            if (result.IsNullOrWhiteSpace())
            {
                Helpers.ShowMessage(Application, string.Empty, InformationType.Error, "Messages\\Trados", "AnalysisImportProblem", true);
                return;
            }
            PrepareAnalysisImport(Application, result, sourceObject, fuzzyScheme);
        }

        /// <summary>
        /// Returns null when the plugin is unreachable, the project has no stored project path, or
        /// the reply is empty or not valid JSON. Otherwise each file gets a sequential Id, language
        /// entities (created if missing) and, when a match is found, an assignment with its
        /// contractor.
        /// </summary>
        public static List<NPTradosStudioCreatePackageItem> GetProjectFiles(XafApplication application, IObjectSpace os, TranslationProject project)
        {
            var client = GetPluginConnector(application);
            if (client == null)
                return null;
            if (project == null || project.TradosProjectFilePath.IsNullOrWhiteSpace())
            {
                CloseConnector(client);
                return null;
            }
            var projectFiles = client.GetProjectFiles(project.TradosProjectFilePath);
            CloseConnector(client);
            if (projectFiles.IsNullOrWhiteSpace()) return null;
            List<NPTradosStudioCreatePackageItem> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<List<NPTradosStudioCreatePackageItem>>(projectFiles);
            }
            catch { return null; }
            int index = 1;
            foreach (var file in result)
            {
                file.Id = index;
                file.TranslationProject = project;
                file.SourceLanguageEntity = Helpers.CreateLanguageByIsoIfNotExist(os, String.Empty, file.SourceLanguage);
                file.TargetLanguageEntity = Helpers.CreateLanguageByIsoIfNotExist(os, String.Empty, file.TargetLanguage);
                // Assignments are matched by reference equality between their job's language
                // combination and this resolved pair.
                var languagePair = Helpers.CreateLanguagePairIfNotExist(os, file.SourceLanguageEntity, file.TargetLanguageEntity);

                // Every file is set to Translation, so the translation work type of the project's
                // user is the one used.
                file.Task = TradosTaskType.Translation;
                var assignments = project.TranslationAssignmentCollection.Where(
                    x => x.TranslationJob != null && x.TranslationJob.LanguageCombination == languagePair
                    ).ToList();
                if (assignments.Any())
                {
                    WorkingType wt = null;
                    if (project.User != null)
                    {
                        if (file.Task == TradosTaskType.Translation)
                        {
                            wt = project.User.SDLGroupShareWorkTypeTranslation;
                        }
                        else if (file.Task == TradosTaskType.Proofreading)
                        {
                            wt = project.User.SDLGroupShareWorkTypeReview;
                        }
                    }
                    // Without a project user or a configured work type, the file keeps no
                    // assignment.
                    if (wt != null)
                    {
                        // An assignment whose stored file ids include this file's id wins.
                        // Otherwise the first matching assignment with a detail of the chosen work
                        // type is used.
                        var packageAssign = assignments.FirstOrDefault(x => x.TradosFileIds != null && x.TradosFileIds.Contains(file.FileId.ToString()));
                        if (packageAssign == null)
                        {
                            foreach (var asgn in assignments)
                            {
                                var assignmentDetail = asgn.TranslationAssignmentDetailCollection.FirstOrDefault(x => x.WorkingType == wt);
                                if (assignmentDetail != null)
                                {
                                    packageAssign = asgn;
                                    break;
                                }
                            }
                        }
                        if (packageAssign != null)
                        {
                            file.TranslationAssignment = packageAssign;
                            file.Contractor = packageAssign.Contractor;
                        }
                    }
                }
                index += 1;
            }

            return result;
        }

        /// <summary>
        /// Reads target language codes straight from a project XML file, in document order. A
        /// missing file gives an empty list.
        /// </summary>
        public static List<string> GetStudioProjectTargetLanguages(string projectPath)
        {
            var result = new List<string>();

            if (!File.Exists(projectPath)) return result;
            var doc = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities that the file
            // references.
            doc.XmlResolver = null;
            doc.Load(projectPath);
            var nodes = doc.SelectNodes("/Project/LanguageDirections/LanguageDirection");
            if (nodes == null) return result;
            foreach (XmlNode node in nodes)
            {
                // The null-conditional covers nodes without an attribute collection. Directions
                // lacking TargetLanguageCode are skipped.
                var targetLangAttr = node.Attributes?["TargetLanguageCode"];
                if (targetLangAttr != null)
                {
                    result.Add(targetLangAttr.Value);
                }
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return result;
        }

    }
}

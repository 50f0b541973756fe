/*
 * GroupShare jobs of a translation project (TradosProjectController's "GroupShare" menu) and of a job
 * that makes a server project, run from the detail views against the GroupShare stand-in: create a
 * server project from the files in the folder, link, import the analysis, sync jobs and assignments,
 * change phases and assignees of the files (NPTradosProjectAssign*), set the status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Trados
{
    /// <summary>
    /// Checks the project-level GroupShare menu, plus the job "create" item, against the server
    /// object from TradosTestData. MakeProject commits a TranslationProject with a customer, a name
    /// and an English source, and lets each test add a folder, a job or a GroupShareId before the
    /// commit. ShowProject opens it in a new object space. Create tests go through
    /// AcceptCreateParameters, which answers both popups of the create flow, and then find the new
    /// server project by its unique name. Server changes that can lag behind the app are polled
    /// with WaitFor.
    /// </summary>
    public class GroupShareProjectTests
    {
        /// <summary>
        /// The change also receives the object space, so that a test can create related objects
        /// such as a job in the same commit.
        /// </summary>
        private static Guid MakeProject(HeadlessApp app, Action<IObjectSpace, TranslationProject> change = null)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
            {
                TranslationProject project = os.CreateObject<TranslationProject>();
                project.Customer = os.CreateObject<Customer>();
                project.Customer.Name = "Acme";
                project.ProjectName = "Manual";
                project.SourceLanguage = TradosTestData.Language(os, "English", "en-US");
                change?.Invoke(os, project);
                os.CommitChanges();
                return project.Id;
            }
        }

        private static Window ShowProject(HeadlessApp app, Guid id)
        {
            return app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(id));
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Checks up to 100 times, 50 ms apart (about five seconds). The final Assert checks
            // once more, so a late true still passes and a timeout fails.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>Fills the parameters popup (the server's template and organization), then picks every file in the file selector (as one ZIP file when asked).</summary>
        private static void AcceptCreateParameters(HeadlessApp app, string name, bool asZip = false)
        {
            // The first popup holds the create parameters; accepting it opens the file selector.
            var parameters = (NPGroupShareProjectCreateParameters)app.Popup.View.CurrentObject;
            parameters.ProjectName = name;
            // The template is matched by the Id of the server's first template within the list the
            // popup loaded.
            parameters.Template = parameters.TemplateList.Single(x => x.TemplateId == TradosTestData.Server.Templates[0].Id);
            parameters.Organization = parameters.OrganizationList.First(x => x.Name == "Root Organization");
            app.Accept();
            ListPropertyEditor files = TradosTestData.Nested(app.Popup.View, "Files");
            // Every file listed in the selector's nested Files list is selected.
            app.Select(files.Frame, files.ListView.CollectionSource.List.Cast<object>().ToArray());
            ((NPMailSenderFileSelection)app.Popup.View.CurrentObject).ExternalAsZipFile = asZip;
            app.Accept();
        }

        private static string Folder(params string[] namesAndTexts)
        {
            string folder = Path.Combine(Path.GetTempPath(), "nornevio-trados-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Walks name/text pairs; i + 1 must be in range, so a trailing name without a text is
            // skipped. Folder("a.txt", "x") writes one file, a.txt.
            for (int i = 0; i + 1 < namesAndTexts.Length; i += 2)
                File.WriteAllText(Path.Combine(folder, namesAndTexts[i]), namesAndTexts[i + 1]);
            return folder;
        }

        [Fact]
        public void CreateMakesAServerProjectWithTheProjectsFilesAndLinksIt()
        {
            TradosTestData.Run(app =>
            {
                string name = "Manual " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The folder holds a single file, intro.txt, so every server file should carry
                // that name.
                Guid id = MakeProject(app, (os, x) => x.Folder = Folder("intro.txt", "Welcome to the manual.\nRead it."));

                app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "new");
                AcceptCreateParameters(app, name);

                GroupShareService.GsProject created = TradosTestData.Server.Projects.Single(x => x.Name == name);
                // One source file in en-US plus one translatable file for each of de-DE and fr-FR.
                Assert.Equal(new[] { "Source:en-US", "Translatable:de-DE", "Translatable:fr-FR" }, created.Files.Select(x => x.FileRole + ":" + x.LanguageCode));
                Assert.All(created.Files, x => Assert.Equal("intro.txt", x.FileName));
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                    Assert.Equal(created.ProjectId, os.GetObjectByKey<TranslationProject>(id).GroupShareId);
            });
        }

        [Fact]
        public void CreateWithTheZipOptionStillSendsThePickedFiles()
        {
            TradosTestData.Run(app =>
            {
                string name = "Zipped " + Guid.NewGuid().ToString("N").Substring(0, 6);
                Guid id = MakeProject(app, (os, x) => x.Folder = Folder("intro.txt", "Welcome to the manual."));

                app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "new");
                // Even with the ZIP option on, the server should receive intro.txt itself, not an
                // archive name.
                AcceptCreateParameters(app, name, true);

                GroupShareService.GsProject created = TradosTestData.Server.Projects.Single(x => x.Name == name);
                Assert.NotEmpty(created.Files);
                Assert.All(created.Files, x => Assert.Equal("intro.txt", x.FileName));
            });
        }

        [Fact]
        public void JobCreateMakesAServerProjectWithTheJobsFilesAndLinksIt()
        {
            TradosTestData.Run(app =>
            {
                string name = "Leaflet " + Guid.NewGuid().ToString("N").Substring(0, 6);
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = TradosTestData.Job(os, "Acme", TradosTestData.Language(os, "English", "en-US"), TradosTestData.Language(os, "German", "de-DE"));
                    job.Folder = Folder("leaflet.txt", "Keep dry.");
                    os.CommitChanges();
                    id = job.Id;
                }

                app.Execute(app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id)), "IntegrationTradosAction", "create");
                AcceptCreateParameters(app, name);

                GroupShareService.GsProject created = TradosTestData.Server.Projects.Single(x => x.Name == name);
                // Three files: the source plus one translatable file for each of the two targets,
                // as in the project test above.
                Assert.Equal(3, created.Files.Count);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = os.GetObjectByKey<TranslationJob>(id);
                    Assert.Equal(CATTool.GroupShare, job.LinkedCatTool);
                    Assert.Equal(created.ProjectId, job.LinkedCatToolProjectId);
                }
                Assert.Equal("A new project has been successfully created!", app.Messages.Last());
            });
        }

        [Fact]
        public void LinkStoresTheServerProjectOnTheProjectAndItsJobs()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the button.");
                // A job attached to the project lets the test check that linking reaches the
                // project's jobs too.
                Guid id = MakeProject(app, (os, x) => TradosTestData.Job(os, "Acme", x.SourceLanguage, TradosTestData.Language(os, "German", "de-DE")).TranslationProjectBig = x);

                Window popup = app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "link");
                TradosTestData.Pick<NPTradosProject>((ListView)popup.View, x => x.ProjectId == manual.ProjectId);
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    TranslationProject project = os.GetObjectByKey<TranslationProject>(id);
                    Assert.Equal(manual.ProjectId, project.GroupShareId);
                    // The project's single job receives the same server project id.
                    Assert.Equal(manual.ProjectId, project.TranslationJobCollection.Single().LinkedCatToolProjectId);
                }
            });
        }

        [Fact]
        public void ImportAnalysisShowsTheServerCountsOfEveryTargetLanguage()
        {
            TradosTestData.Run(app =>
            {
                // "Open the lid." has 3 words and appears twice, so each target language has 3 new
                // and 3 repeated words.
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Open the lid.", "Open the lid.");
                Guid id = MakeProject(app, (os, x) => x.GroupShareId = manual.ProjectId);

                Window popup = app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "import");

                var results = Assert.IsType<NPImportAnalysisResults>(popup.View.CurrentObject);
                Assert.Equal(new[] { "de-DE repeated:3", "de-DE new:3", "fr-FR repeated:3", "fr-FR new:3" },
                    results.NPImportAnalysisResultsRowCollection.Select(x => x.TradosTargetLanguage.Iso + " " + x.FuzzyTypeSource + ":" + x.Words));
                // Cancelling must close the analysis popup without recording any exception.
                app.Cancel();
                Assert.Empty(app.Exceptions);
            });
        }

        [Fact]
        public void SyncMakesAJobPerTargetLanguageAndAssignmentsForTheTranslators()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Close the lid.", "Turn it on.");
                GroupShareService.GsUser anna = TradosTestData.Server.AddUser("anna" + Guid.NewGuid().ToString("N").Substring(0, 6), "pw", "Anna Weber", "anna@example.com");
                GroupShareService.GsFile german = manual.Files.Single(x => x.LanguageCode == "de-DE");
                // Assignees are keyed by phase number, so Anna is the German file's assignee in
                // phase 2.
                german.Phase = 2;
                german.Assignees[2] = new List<string> { anna.UniqueId };
                Guid id = MakeProject(app, (os, x) => x.GroupShareId = manual.ProjectId);

                app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "sync");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    TranslationProject project = os.GetObjectByKey<TranslationProject>(id);
                    // Sync makes one job per server target language, stored as lowercase Iso2
                    // codes with an underscore.
                    Assert.Equal(new[] { "de_de", "fr_fr" }, project.TranslationJobCollection.Select(x => x.LanguageCombination.LanguageTarget.Iso2).OrderBy(x => x));
                    // Each job totals 6: "Close the lid." is 3 words and "Turn it on." is 3.
                    Assert.All(project.TranslationJobCollection, x => Assert.Equal(6m, x.TranslationJobDetailCollection.Sum(d => d.Quantity)));
                    TranslationAssignment assignment = project.TranslationJobCollection.Single(x => x.LanguageCombination.LanguageTarget.Iso2 == "de_de").TranslationAssignmentCollection.Single();
                    Assert.Equal("Anna Weber", assignment.Contractor.Name);
                    // The assignment's contractor carries Anna's name and server id, so the sync
                    // links or makes a contractor for the server assignee.
                    Assert.Equal(anna.UniqueId, assignment.Contractor.GroupShareId);
                }
                Assert.StartsWith("Successfully created jobs: 2.", app.Messages.Last());

                // A second sync finds jobs for both languages and creates nothing.
                app.Execute(ShowProject(app, id), "ProjectGroupShareAction", "sync");
                Assert.Equal("There was nothing to sync. All jobs from this GroupShare project already exist in EvvaVo.", app.Messages.Last());
            });
        }

        [Fact]
        public void SetStatusChangesTheLinkedServerProject()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the button.");
                Guid id = MakeProject(app, (os, x) => x.GroupShareId = manual.ProjectId);

                Window detail = ShowProject(app, id);
                app.Execute(detail, "ProjectGroupShareAction", "status_complete");
                Assert.Equal("Completed", manual.Status);
                // The "status_progress" item sets the server status to "Started".
                app.Execute(detail, "ProjectGroupShareAction", "status_progress");
                Assert.Equal("Started", manual.Status);
            });
        }

        [Fact]
        public void ChangePhaseAssignsTheChosenVendorsAndMovesTheirFiles()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the button.");
                GroupShareService.GsUser anna = TradosTestData.Server.AddUser("anna" + Guid.NewGuid().ToString("N").Substring(0, 6), "pw", "Anna Weber", "anna@example.com");
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Language german = TradosTestData.Language(os, "German", "de-de");
                    TranslationJob job = TradosTestData.Job(os, "Acme", TradosTestData.Language(os, "English", "en-us"), german);
                    job.LinkedCatTool = CATTool.GroupShare;
                    job.LinkedCatToolProjectId = manual.ProjectId;
                    Contractor contractor = os.CreateObject<Contractor>();
                    contractor.Name = "Anna Weber";
                    contractor.GroupShareId = anna.UniqueId;
                    contractor.GroupShareUserName = anna.Name;
                    // The contractor's language is the job's language pair, so the contractor
                    // selector lists exactly this one contractor, as Single expects.
                    ContractorLanguage language = os.CreateObject<ContractorLanguage>();
                    language.Contractor = contractor;
                    language.Language = job.LanguageCombination;
                    os.CommitChanges();
                    jobId = job.Id;
                }

                Window popup = app.Execute(app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId)), "IntegrationTradosAction", "assign");
                var assign = (NPTradosProjectAssign)popup.View.CurrentObject;
                // Picking the phase named "Translation" should move the chosen file to phase 2.
                assign.Phase = assign.Phases.Single(x => x.Name == "Translation");
                ListPropertyEditor files = TradosTestData.Nested(popup.View, "Files");
                // Only the German file is picked, so the French file must stay where it is.
                TradosTestData.Pick<NPTradosProjectAssignFile>(files.ListView, x => x.Language == "de-DE");
                Window contractors = app.Execute(files.Frame, "NPTradosProjectAssignFileSelectContractorsAction");
                app.Select(contractors, ((ListView)contractors.View).CollectionSource.List.Cast<Contractor>().Single());
                // The first Accept closes the contractor popup and the second applies the assign
                // dialog.
                app.Accept();
                app.Accept();

                GroupShareService.GsFile file = manual.Files.Single(x => x.LanguageCode == "de-DE");
                // Polled instead of read once, giving the phase and the assignees up to about five
                // seconds to appear on the server file.
                WaitFor(() => file.Phase == 2 && file.Assignees.ContainsKey(2));
                Assert.Equal(new[] { anna.UniqueId }, file.Assignees[2]);
                // The French file, which was not picked, stays in phase 1.
                Assert.Equal(1, manual.Files.Single(x => x.LanguageCode == "fr-FR").Phase);
                Assert.Equal("Your changes has been successfully applied!", app.Messages.Last());
            });
        }
    }
}

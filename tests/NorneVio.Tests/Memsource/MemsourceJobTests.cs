/*
 * Memsource jobs of a translation job (MemsourceJobController on the job's detail view, the calls
 * its Create item makes, and the status sync of TranslationJobController): link to a job of the
 * linked project and unlink; create a job from a file for a vendor, notify the vendor and analyse
 * it, then import the analysis into the job; follow the job's progress, and change the job's status
 * and the Memsource job's with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Controllers.Memsource;
using NorneVio.Module.Helpers.Memsource;
using Xunit;

namespace NorneVio.Tests.Memsource
{
    /// <summary>
    /// Exercises the service's job features through a MemsourceTestApp, checking the results both
    /// on the translation job's fields and on the records that app.Service holds, found by uid.
    /// Each test opens an object space and calls LinkedJob to make a service project plus a
    /// translation job linked to it. Most tests then create service jobs from the fixed text with
    /// CreateJob. They drive MemsourceJobController, TranslationJobController or HelpersMemsource
    /// calls against those jobs. Actions are run with MemsourceTestApp.Run, naming the item where
    /// the action has several, and app.Accept confirms the popup that opens, with a chosen object
    /// when one is given.
    /// </summary>
    public class MemsourceJobTests
    {
        // Four segments, one of them a repetition: 11 words, 2 of them repeated.
        private const string Text = "Hello world. This is a test.\nHello world.\nNew line here.";

        /// <summary>A Memsource project (en > de, fr) and a translation job of a project linked with it.</summary>
        private static TranslationJob LinkedJob(MemsourceTestApp app, IObjectSpace os, out MemsourceProject project)
        {
            // The project has two target languages, de and fr. Its purchase order, PO-77, is what
            // linking copies into the job's PONumber.
            project = HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost
            {
                name = "Manual " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "de", "fr" }, purchaseOrder = "PO-77"
            });
            // The translation project carries only the service project's uid. The link popup lists
            // that project's jobs, as its Tag shows.
            var translationProject = os.CreateObject<TranslationProject>();
            translationProject.MemsourceId = project.uid;
            var job = os.CreateObject<TranslationJob>();
            job.TranslationProjectBig = translationProject;
            os.CommitChanges();
            return job;
        }

        /// <summary>
        /// Returns object because HelpersMemsource.CreateJob answers with a list of uid and
        /// language pairs when it succeeds, and with one error pair when refused. Each caller casts
        /// to the shape it expects. The languages are one text, "de; fr" giving one job per
        /// language.
        /// </summary>
        private static object CreateJob(MemsourceTestApp app, IObjectSpace os, string projectUid, string languages, Contractor vendor)
        {
            return HelpersMemsource.CreateJob(app, os, projectUid, new MemsourceJobCreate
            {
                Deadline = new DateTime(2030, 5, 1, 9, 30, 0), TargetLanguageEditable = languages, Contractor = vendor,
                FileName = "manual.txt", FileContents = Encoding.UTF8.GetBytes(Text)
            });
        }

        [Fact]
        public void LinkTakesTheJobAndItsProjectsOrderAndUnlinkDropsIt()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                MemsourceProject project;
                TranslationJob job = LinkedJob(app, os, out project);
                // One job, for de only and without a vendor, so the popup has exactly one job for
                // Single to pick.
                CreateJob(app, os, project.uid, "de", null);
                var controller = app.Show(new MemsourceJobController(), app.CreateDetailView(os, job));

                MemsourceTestApp.Run(controller, "JobLinkWithMemsourceAction", "Link");
                Assert.Equal(project.uid, app.Popup.Tag);
                MemsourceJob listed = app.Popup.ObjectSpace.GetObjects<MemsourceJob>().Single();
                app.Accept(listed);

                Assert.Equal(CATTool.Memsource, job.LinkedCatTool);
                Assert.Equal(listed.uid, job.LinkedCatToolProjectId);
                Assert.Equal("PO-77", job.PONumber);
                // PODate comes from the service project's dateCreated, not from the time of
                // linking.
                Assert.Equal((DateTime)app.Service.FindProject(project.uid)["dateCreated"], job.PODate);

                MemsourceTestApp.Run(controller, "JobLinkWithMemsourceAction", "UnlinkMemsource");
                Assert.Null(job.LinkedCatTool);
                // Unlinking leaves the id as empty text, not null, while the tool goes back to
                // null.
                Assert.Equal("", job.LinkedCatToolProjectId);
            }
        }

        [Fact]
        public void CreatedJobGoesToItsVendorAndItsAnalysisIsImported()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                MemsourceProject project;
                TranslationJob job = LinkedJob(app, os, out project);
                // The vendor is tied to this linguist only by MemsourceId, which holds the service
                // user's id. The created job's single provider must be that user.
                JObject linguist = app.Service.AddUser("li" + app.Mark, "pw-li", "LINGUIST", "Lena", "Ivanova", "lena@vendor.example");
                var vendor = os.CreateObject<Contractor>();
                vendor.MemsourceId = (string)linguist["id"];

                // The jobs come back in the order the languages were given, each pair keyed by the
                // new job's uid, so created[0] is the de job.
                var created = (List<KeyValuePair<string, string>>)CreateJob(app, os, project.uid, "de; fr", vendor);
                Assert.Equal(new[] { "de", "fr" }, created.Select(x => x.Value));
                JObject serviceJob = app.Service.FindJob(created[0].Key);
                Assert.Equal("manual.txt", (string)serviceJob["filename"]);
                // Eleven words are the count over all four segments, the repeated one included.
                Assert.Equal(11, (int)serviceJob["wordsCount"]);
                Assert.Equal(linguist["id"], serviceJob["providers"].Single()["id"]);

                // The job is linked to the de job by setting its fields directly, not through the
                // link action.
                job.LinkedCatTool = CATTool.Memsource;
                job.LinkedCatToolProjectId = created[0].Key;
                // The first mail template the service holds. Notifying with it must mark the job
                // EMAILED and send a mail for that job uid to the linguist's address.
                string template = (string)app.Service.MailTemplates[0]["id"];
                Assert.True(HelpersMemsource.NotifyVendor(app, os, job.LinkedCatToolProjectId, template));
                Assert.Equal("EMAILED", (string)serviceJob["status"]);
                Assert.Contains(app.Service.SentMails, m => (string)m["to"] == "lena@vendor.example" && (string)m["jobUid"] == created[0].Key);
                // The import below reads the project's analyses, so an analysis of the de job is
                // made first.
                Assert.True(HelpersMemsource.CreateJobAnalysis(app, os, new[] { job.LinkedCatToolProjectId }));

                // Import analysis: the language parts of the project's analyses, then the rows of the chosen part.
                var controller = app.Show(new MemsourceJobController(), app.CreateDetailView(os, job));
                MemsourceTestApp.Run(controller, "JobLinkWithMemsourceAction", "DownloadAnalysis");
                // Only the de job was analysed, so there is a single language part, covering all
                // 11 words.
                MemsourceAnalysisLanguagePart part = app.Popup.ObjectSpace.GetObjects<MemsourceAnalysisLanguagePart>().Single();
                Assert.Equal(job.LinkedCatToolProjectId, part.jobs.Single().uid);
                Assert.Equal(11, part.totalVolume);
                // Accepting the part opens a second popup whose rows split the words by match
                // type. Repeated 2 plus new 9 make the 11, and fuzzy, 100% and perfect add
                // nothing.
                app.Accept(part);

                var rows = ((NPImportAnalysisResults)app.Popup.CurrentObject).NPImportAnalysisResultsRowCollection;
                Assert.Equal(2m, rows.Single(x => x.FuzzyTypeSource == "repeated").Words);
                Assert.Equal(9m, rows.Single(x => x.FuzzyTypeSource == "new").Words);
                Assert.Equal(0m, rows.Where(x => x.FuzzyTypeSource == "fuzzy" || x.FuzzyTypeSource == "100%" || x.FuzzyTypeSource == "perfect").Sum(x => x.Words));
                Assert.All(rows, x => Assert.Equal("de", x.TradosTargetLanguage.Iso));
            }
        }

        [Fact]
        public void AJobShowsTheMemsourceProgressAndFinishingItCompletesTheMemsourceJob()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                MemsourceProject project;
                TranslationJob job = LinkedJob(app, os, out project);
                // One de job with no vendor. The job is set to Processing before the commit, so
                // its progress is taken from the service.
                var created = (List<KeyValuePair<string, string>>)CreateJob(app, os, project.uid, "de", null);
                job.LinkedCatTool = CATTool.Memsource;
                job.LinkedCatToolProjectId = created[0].Key;
                job.Status = ProjectStatus.Processing;
                os.CommitChanges();
                // While it is processed the job shows the Memsource job's progress: 6 of 11 words confirmed.
                app.Service.ConfirmSegments(created[0].Key, 2);
                // 6 × 100 / 11 is about 54.5, which the job shows as 55.
                Assert.Equal(55, job.Progress);

                // The status change is an action of the list view, so the job is made the list's
                // current object for the action to apply to.
                ListView list = app.CreateListView(os, typeof(TranslationJob), true);
                var controller = app.Show(new TranslationJobController(), list);
                list.CurrentObject = job;
                // Choosing Finished asks for confirmation in a popup. Accepting it delivers the
                // service job and finishes the translation job.
                MemsourceTestApp.Run(controller, "JobChangeStatus", "Finished");
                app.Accept();

                Assert.Equal("DELIVERED", (string)app.Service.FindJob(job.LinkedCatToolProjectId)["status"]);
                Assert.Equal(ProjectStatus.Finished, job.Status);
            }
        }

        /// <summary>
        /// Two refusals. The first asks for a language outside the project's de and fr, with a
        /// three-byte file, so only the language is wrong. The second uses de with an empty file,
        /// so only the file is wrong.
        /// </summary>
        [Theory]
        [InlineData("it", 3, "Target language it is not a target language of the project.")]
        [InlineData("de", 0, "No file to create the job from.")]
        public void ARefusedJobGivesTheServicesReason(string languages, int fileLength, string reason)
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                MemsourceProject project;
                LinkedJob(app, os, out project);
                var job = new MemsourceJobCreate { Deadline = DateTime.Today, TargetLanguageEditable = languages, FileName = "a.txt", FileContents = new byte[fileLength] };

                // A refusal comes back as a value, a single pair keyed "error" holding the
                // service's reason, not as an exception.
                var result = (KeyValuePair<string, string>)HelpersMemsource.CreateJob(app, os, project.uid, job);

                Assert.Equal(new KeyValuePair<string, string>("error", reason), result);
                // The service holds no job of this project afterwards, so a refused request
                // creates nothing.
                Assert.DoesNotContain(app.Service.Jobs, j => (string)j["project"]["uid"] == project.uid);
            }
        }
    }
}

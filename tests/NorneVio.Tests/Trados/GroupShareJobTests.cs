/*
 * GroupShare jobs of a translation job (TradosJobController's "SDL Trados" menu), run from the job's
 * detail view against the GroupShare stand-in: link to a server project, create a server project from
 * the job's files, import the server's analysis, change the phase of its files, set the status.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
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
    /// Checks the job-level GroupShare menu against the server object from TradosTestData. Each
    /// test commits a TranslationJob with MakeJob, optionally linked to a server project before the
    /// commit, and opens it with ShowJob. It then runs one item of IntegrationTradosAction and
    /// checks the server project's state, the job read back in a new object space, or the last
    /// message.
    /// </summary>
    public class GroupShareJobTests
    {
        /// <summary>
        /// The optional change runs before CommitChanges, so a pre-set link is saved in the same
        /// commit as the job.
        /// </summary>
        private static Guid MakeJob(HeadlessApp app, Action<TranslationJob> change = null)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                TranslationJob job = TradosTestData.Job(os, "Acme", TradosTestData.Language(os, "English", "en_us"), TradosTestData.Language(os, "German", "de_de"));
                change?.Invoke(job);
                os.CommitChanges();
                return job.Id;
            }
        }

        private static Window ShowJob(HeadlessApp app, Guid id)
        {
            // Each detail view gets its own object space, apart from the one that created the job.
            return app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id));
        }

        [Fact]
        public void LinkStoresTheChosenServerProjectOnTheJob()
        {
            TradosTestData.Run(app =>
            {
                // A server project built from a single text, enough to link to or change status
                // on.
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the button.");
                Guid id = MakeJob(app);

                Window popup = app.Execute(ShowJob(app, id), "IntegrationTradosAction", "link");
                TradosTestData.Pick<NPTradosProject>((ListView)popup.View, x => x.ProjectId == manual.ProjectId);
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = os.GetObjectByKey<TranslationJob>(id);
                    // Linking also marks the job's CAT tool as GroupShare, not only the project
                    // id.
                    Assert.Equal(CATTool.GroupShare, job.LinkedCatTool);
                    Assert.Equal(manual.ProjectId, job.LinkedCatToolProjectId);
                }
            });
        }

        [Fact]
        public void SetStatusChangesTheLinkedServerProject()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the button.");
                Guid id = MakeJob(app, x => { x.LinkedCatTool = CATTool.GroupShare; x.LinkedCatToolProjectId = manual.ProjectId; });

                Window detail = ShowJob(app, id);
                app.Execute(detail, "IntegrationTradosAction", "status_complete");
                // The status is read from the server's project object right after the action.
                Assert.Equal("Completed", manual.Status);
                app.Execute(detail, "IntegrationTradosAction", "status_archived");
                Assert.Equal("Archived", manual.Status);
                Assert.Equal("Status has been successfully set", app.Messages.Last());
            });
        }

        [Fact]
        public void ImportAnalysisShowsTheServerCountsOfTheJobsTargetLanguage()
        {
            TradosTestData.Run(app =>
            {
                // Word counts: "Press the red button now." has 5 words and "Wait." has 1, so new
                // is 5 + 1 = 6, and the third text repeats the first, giving repeated 5.
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Press the red button now.", "Wait.", "Press the red button now.");
                Guid id = MakeJob(app, x => { x.LinkedCatTool = CATTool.GroupShare; x.LinkedCatToolProjectId = manual.ProjectId; });

                Window popup = app.Execute(ShowJob(app, id), "IntegrationTradosAction", "import");

                var results = Assert.IsType<NPImportAnalysisResults>(popup.View.CurrentObject);
                Assert.Equal(new[] { "repeated:5", "new:6" }, results.NPImportAnalysisResultsRowCollection.Select(x => x.FuzzyTypeSource + ":" + x.Words));
                // Every row is labeled with the job's target language in de-DE form, though the
                // job's language was stored as de_de.
                Assert.All(results.NPImportAnalysisResultsRowCollection, x => Assert.Equal("de-DE", x.TradosTargetLanguage.Iso));
            });
        }

        [Fact]
        public void ImportAnalysisOfAJobWhoseLanguagePairHasNoTargetIsReported()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsProject manual = TradosTestData.Project("Manual", "Wait.");
                // Clearing the target of the language pair makes the import stop before it asks
                // the server for anything.
                Guid id = MakeJob(app, x => { x.LinkedCatTool = CATTool.GroupShare; x.LinkedCatToolProjectId = manual.ProjectId; x.LanguageCombination.LanguageTarget = null; });

                app.Execute(ShowJob(app, id), "IntegrationTradosAction", "import");

                Assert.Equal("Can't start importing analysis, because language combination is not selected.", app.Messages.Last());
            });
        }

        [Fact]
        public void JobNotLinkedWithGroupShareIsReportedAndNothingIsAsked()
        {
            TradosTestData.Run(app =>
            {
                // The token count taken first shows whether the action requested anything from the
                // server.
                int tokens = TradosTestData.Server.Tokens.Count;
                Guid id = MakeJob(app);

                app.Execute(ShowJob(app, id), "IntegrationTradosAction", "status_complete");

                Assert.Equal("This job is not linked with GroupShare project", app.Messages.Last());
                // An unchanged count means that the unlinked job was refused before any server
                // request.
                Assert.Equal(tokens, TradosTestData.Server.Tokens.Count);
            });
        }
    }
}

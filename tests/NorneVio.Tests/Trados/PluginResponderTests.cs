/*
 * The Trados Studio plugin's calls into the program (TradosPluginResponder, hosted by
 * TradosPluginResponderController over a WCF named pipe while the main window is open): a job, a quote
 * and an invoice made from a Studio project, the lists the plugin offers, a job linked to a project.
 * Mono's WCF can't carry the named-pipe binding (its channel factory makes no duplex-session channel and
 * its listener throws NotImplementedException on a connection), so the tests make the plugin's calls on
 * the responder the controller hosts, with the descriptions the plugin stand-in (stubs/TradosStudioPlugin)
 * sends, in the program's running application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Win.Helpers;
using NorneVio.Tests.Harness;
using TradosStudioPlugin;
using Xunit;

namespace NorneVio.Tests.Trados
{
    public class PluginResponderTests
    {
        /// <summary>A Studio project the plugin made from a folder with one file of the lines given (en-US to de-DE).</summary>
        internal static string StudioProject(StudioPlugin plugin, string name, params string[] lines)
        {
            // A new GUID in "N" form (32 hex digits, no dashes) on each call gives every project
            // its own source folder, so projects with the same name never share a file.
            string folder = Path.Combine(Path.GetTempPath(), "nornevio-studio-src-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "brochure.txt"), lines);
            // The target list holds only de-DE, which is why the target language and analysis rows
            // checked later are German.
            KeyValuePair<bool, string> created = plugin.CreateProject(name, "Spring brochure", "en-US", new[] { "de-DE" }, new DateTime(2026, 3, 20), folder, true, "[]", "", "", null);
            // If creation fails, the plugin's Value is shown as the assertion message; on success
            // the same Value is returned, and the tests compare it with the path a job or quote
            // keeps.
            Assert.True(created.Key, created.Value);
            return created.Value;
        }

        internal static StudioPlugin Plugin()
        {
            // Each plugin gets a fresh temporary folder, so the projects list it keeps starts
            // empty in each test.
            return new StudioPlugin(Path.Combine(Path.GetTempPath(), "nornevio-studio-" + Guid.NewGuid().ToString("N")));
        }

        private static TradosPluginResponder Responder(HeadlessApp app)
        {
            // The responder is built directly on the test's application instead of through the
            // controller's pipe host, so the tests can call it in process.
            return new TradosPluginResponder { Application = app };
        }

        private static void MakeCustomer(HeadlessApp app, string name)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
            {
                os.CreateObject<Customer>().Name = name;
                // The customer is committed so it is in the database when the responder looks up
                // the customer name passed in the job description.
                os.CommitChanges();
            }
        }

        [Fact]
        public void CreateJobShowsANewJobOfTheProjectWithItsAnalysis()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                MakeCustomer(app, "Acme");
                StudioPlugin plugin = Plugin();
                // The lines have 3, 2 and 3 words. The first "Spring is here." and "Buy now." are
                // new (3 + 2 = 5), and the repeated line counts as repeated (3), which the
                // analysis assertion below checks.
                string project = StudioProject(plugin, "Brochure", "Spring is here.", "Buy now.", "Spring is here.");

                // CreateJob returns only a flag, so the test reads the job from the window the
                // responder opened.
                KeyValuePair<bool, string> result = Responder(app).CreateJob(plugin.JobDescription(project, "Acme", "From Studio"));

                Assert.True(result.Key);
                // Single fails if no job is shown, or more than one.
                TranslationJob job = app.ShowViewStrategy.Windows.Select(x => x.View?.CurrentObject).OfType<TranslationJob>().Single();
                Assert.Equal("Acme", job.Customer.Name);
                Assert.Equal("Brochure", job.ProjectName);
                Assert.Equal(CATTool.Trados, job.LinkedCatTool);
                Assert.Equal(project, job.LinkedCatToolFilePath);
                // The Iso2 value is lower-cased and its dashes become underscores, so "de-DE",
                // "DE-DE" and "de_DE" all match.
                Assert.Equal("de_de", job.LanguageCombination.LanguageTarget.Iso2.ToLower().Replace('-', '_'));
                var analysis = app.ShowViewStrategy.Windows.Select(x => x.View?.CurrentObject).OfType<NPImportAnalysisResults>().Single();
                // The rows are compared in order, with word counts cast to int, so the
                // inContextExact and perfect rows must be present with zero words alongside the
                // repeated and new rows.
                Assert.Equal(new[] { "inContextExact:0", "perfect:0", "repeated:3", "new:5" }, analysis.NPImportAnalysisResultsRowCollection.Select(x => x.FuzzyTypeSource + ":" + (int)x.Words));
            }
        }

        [Fact]
        public void CreateQuoteShowsANewQuoteOfTheProject()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                MakeCustomer(app, "Acme");
                StudioPlugin plugin = Plugin();
                string project = StudioProject(plugin, "Leaflet", "Keep dry.");

                // This is the same description call as for a job, but with null in place of the
                // "From Studio" argument, and it must still give a quote.
                KeyValuePair<bool, string> result = Responder(app).CreateQuote(plugin.JobDescription(project, "Acme", null));

                Assert.True(result.Key);
                Quote quote = app.ShowViewStrategy.Windows.Select(x => x.View?.CurrentObject).OfType<Quote>().Single();
                Assert.Equal("Acme", quote.Customer.Name);
                Assert.Equal("Leaflet", quote.JobTitle);
                Assert.Equal(project, quote.TradosProjectFilePath);
                // Input that is not JSON gives a false Key instead of an exception.
                Assert.False(Responder(app).CreateQuote("not json").Key);
            }
        }

        [Fact]
        public void CreateInvoiceTakesTheJobsLinkedToTheProject()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid linked;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // Job makes a new Customer on each call, so the two jobs here belong to two
                    // separate customers both named Acme; only this first job is linked to the
                    // Studio project "studio-1".
                    TranslationJob job = TradosTestData.Job(os, "Acme", TradosTestData.Language(os, "English", "en-US"), TradosTestData.Language(os, "German", "de-DE"));
                    job.LinkedCatTool = CATTool.Trados;
                    job.LinkedCatToolProjectId = "studio-1";
                    // A second job with the same languages is left unlinked, so the invoice check
                    // shows that only the linked job is taken.
                    TradosTestData.Job(os, "Acme", job.LanguageCombination.LanguageSource, job.LanguageCombination.LanguageTarget);
                    os.CommitChanges();
                    linked = job.Id;
                }
                TradosPluginResponder responder = Responder(app);

                // A project id that no job is linked to returns this message as the Value.
                Assert.Equal("Can't create an invoice over selected project because no translation job exists for the selected project. Please create a job first.", responder.CreateInvoice("studio-2").Value);
                Assert.True(responder.CreateInvoice("studio-1").Key);
                Invoice invoice = app.ShowViewStrategy.Windows.Select(x => x.View?.CurrentObject).OfType<Invoice>().Single();
                // Distinct collapses several detail rows that belong to one job, so the check
                // holds for any number of rows, as long as every row points at the linked job.
                Assert.Equal(new[] { linked }, invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).Distinct());
            }
        }

        [Fact]
        public void ListsAndLinkGiveThePluginTheProgramsRecords()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                MakeCustomer(app, "Acme");
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // The helper makes this job's customer as "Beta Ltd", so the program then
                    // holds two customers in all, Acme and Beta Ltd.
                    TranslationJob job = TradosTestData.Job(os, "Beta Ltd", TradosTestData.Language(os, "English", "en-US"), TradosTestData.Language(os, "German", "de-DE"));
                    job.ProjectName = "Catalogue";
                    os.CommitChanges();
                    jobId = job.Id;
                }
                TradosPluginResponder responder = Responder(app);

                // The customers arrive as a JSON array and are sorted before the comparison, so
                // the order the responder lists them in does not matter.
                Assert.Equal(new[] { "Acme", "Beta Ltd" }, JArray.Parse(responder.GetCustomers()).Select(x => (string)x["Name"]).OrderBy(x => x));
                // GetJobs(1) must list exactly the one job, with its Id under "EvvavoJobId" and
                // its project name under "Name"; GetJobs(2) must list none.
                JToken listed = JArray.Parse(responder.GetJobs(1)).Single();
                Assert.Equal(jobId, (Guid)listed["EvvavoJobId"]);
                Assert.Equal("Catalogue", (string)listed["Name"]);
                Assert.Empty(JArray.Parse(responder.GetJobs(2)));
                Assert.NotEmpty(JArray.Parse(responder.GetCurrencies()));

                // JobExists becomes true only after the link, so it depends on the linked project
                // id and not merely on a job existing.
                Assert.False(responder.JobExists("studio-7"));
                Assert.True(responder.LinkProjectWithJob(jobId, "studio-7", "/projects/Catalogue/Catalogue.sdlproj"));
                Assert.True(responder.JobExists("studio-7"));
                // A job id that does not exist makes the link return false instead of throwing.
                Assert.False(responder.LinkProjectWithJob(Guid.NewGuid(), "studio-8", "x"));
                // A fresh object space reads the job as stored, which shows the link was committed
                // and also set the linked CAT tool to Trados.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = os.GetObjectByKey<TranslationJob>(jobId);
                    Assert.Equal(CATTool.Trados, job.LinkedCatTool);
                    Assert.Equal("/projects/Catalogue/Catalogue.sdlproj", job.LinkedCatToolFilePath);
                }
            }
        }
    }
}

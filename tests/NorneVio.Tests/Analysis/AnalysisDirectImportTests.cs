/*
 * The import action's direct items (ImportCatToolsControllerWin): "Trados direct" lists the projects
 * of Trados Studio's projects.xml (NPImportAnalysisTradosDirectController), reads the chosen project's
 * .sdlproj for its language directions and analysis reports, and imports the chosen direction's report;
 * "MemoQ direct" lists the projects of memoQ's local project registry (NPImportAnalysisMemoQDirectController,
 * ProjectRegistry.dat in the MemoQ folder of the user's application data) and imports the chosen
 * project's weighted counts. The Studio folder is the tests' Data/TradosStudio; the registry is copied
 * into a folder the test makes and gives as the application data folder (XDG_CONFIG_HOME under Mono).
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using Xunit;
using static NorneVio.Tests.Analysis.AnalysisOffice;

namespace NorneVio.Tests.Analysis
{
    /// <summary>
    /// Each fact builds its own test application and object space and disposes them when it ends.
    /// Two facts point the Trados import at a Studio folder, and one points the memoQ import at a
    /// registry copied into a temporary application-data folder.
    /// </summary>
    public class AnalysisDirectImportTests
    {
        /// <summary>
        /// The three answers are registered before Import runs the action. The first picks the
        /// Brochure project row, the second picks the en-US =&gt; de-DE direction, and the third
        /// accepts the last window as it stands.
        /// </summary>
        [Fact]
        public void TradosStudioProjectsReportOfTheChosenDirectionBecomesTheJobsWeightedLine()
        {
            // Studio writes its paths with backslashes; Mono follows them under MONO_IOMAP=all, as run.sh runs it.
            Assert.True(Type.GetType("Mono.Runtime") == null || Environment.GetEnvironmentVariable("MONO_IOMAP") == "all", "Run under MONO_IOMAP=all (run.sh sets it).");
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                string projectsFile = AnalysisTestApp.Data("TradosStudio/projects.xml");
                // The Trados direct list reads the projects.xml named by this setting. The final
                // assertion checks that importing leaves the setting pointing at the same file.
                AppSetting.SaveStringValue("TradosProjectsFileLocation", projectsFile);
                TranslationJob job = office.Job();
                ImportCatToolsController controller = app.ShowDocument(os, job);

                // These arrays are filled inside the answer callbacks, so the test can assert on
                // what the dialogs showed after the import has finished.
                string[] projects = null, directions = null;
                app.Answer(window =>
                {
                    ListView list = AnalysisTestApp.Nested(window.View, "NPImportAnalysisTradosDirectRowCollection").ListView;
                    var rows = list.CollectionSource.List.Cast<NPImportAnalysisTradosDirectRow>().ToList();
                    // Number, customer and listed path are joined with '|', so an empty customer
                    // shows as two bars in a row, as with SamplePhotoPrinter below.
                    projects = rows.Select(x => x.Number + "|" + x.Customer + "|" + x.Path).ToArray();
                    list.CurrentObject = rows.Single(x => x.Number == "Brochure");
                    AnalysisTestApp.Accept(window);
                });
                app.Answer(window =>
                {
                    var list = (ListView)window.View;
                    var languages = list.CollectionSource.List.Cast<NPImportAnalysisLanguageSelector>().ToList();
                    directions = languages.Select(x => x.Language).ToArray();
                    AnalysisTestApp.Accept(window, languages.Single(x => x.Language == "en-US => de-DE"));
                });
                // The third window is accepted without changes.
                app.Answer(window => AnalysisTestApp.Accept(window));
                app.Import(controller, "trados");

                // The paths are expected exactly as projects.xml lists them: relative to the
                // Studio folder and written with backslashes. The order is that of the listed
                // rows.
                Assert.Equal(new[] { @"SamplePhotoPrinter||Samples\SamplePhotoPrinter\SamplePhotoPrinter.sdlproj", @"Brochure|Acme GmbH|Brochure\Brochure.sdlproj" }, projects);
                // Both directions come from the .sdlproj file, so each one is listed even if its
                // report is never read.
                Assert.Equal(new[] { "en-US => de-DE", "en-US => fr-FR" }, directions);
                // 500 new + 70 (50-74%) + 50 x 80% + 40 x 80% + 30 x 50% + (15 cross-file + 45) repeated x 30%; 100% and context matches count 0.
                Assert.Equal(new[] { Line(null, 675m, 0.10m) }, Lines(job));
                // Importing does not rewrite the location of the Studio projects file.
                Assert.Equal(projectsFile, AppSetting.GetStringValue("TradosProjectsFileLocation"));
            }
        }

        [Fact]
        public void TradosStudioReportThatCannotBeReadIsReportedAndTheOtherDirectionStillImports()
        {
            // Type.GetType("Mono.Runtime") only finds a type under Mono, so this check passes at
            // once on other runtimes.
            Assert.True(Type.GetType("Mono.Runtime") == null || Environment.GetEnvironmentVariable("MONO_IOMAP") == "all", "Run under MONO_IOMAP=all (run.sh sets it).");
            // The Studio folder as the tests have it, but the fr-FR analysis report has been moved away.
            string studio = Path.Combine(Path.GetTempPath(), "nornevio-studio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(studio, "Brochure", "Reports"));
            foreach (string name in new[] { "projects.xml", "Brochure/Brochure.sdlproj", "Brochure/Reports/Analyze Files en-US_de-DE.xml" })
                File.Copy(AnalysisTestApp.Data("TradosStudio/" + name), Path.Combine(studio, name));
            try
            {
                using (var app = new AnalysisTestApp())
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var office = new AnalysisOffice(os);
                    AppSetting.SaveStringValue("TradosProjectsFileLocation", Path.Combine(studio, "projects.xml"));
                    TranslationJob job = office.Job();
                    ImportCatToolsController controller = app.ShowDocument(os, job);

                    string[] directions = null;
                    app.Answer(window =>
                    {
                        ListView list = AnalysisTestApp.Nested(window.View, "NPImportAnalysisTradosDirectRowCollection").ListView;
                        // The Brochure row is chosen as in the first fact, but from the temporary
                        // copy of projects.xml.
                        list.CurrentObject = list.CollectionSource.List.Cast<NPImportAnalysisTradosDirectRow>().Single(x => x.Number == "Brochure");
                        AnalysisTestApp.Accept(window);
                    });
                    app.Answer(window =>
                    {
                        var languages = ((ListView)window.View).CollectionSource.List.Cast<NPImportAnalysisLanguageSelector>().ToList();
                        directions = languages.Select(x => x.Language).ToArray();
                        AnalysisTestApp.Accept(window, languages.Single(x => x.Language == "en-US => de-DE"));
                    });
                    app.Answer(window => AnalysisTestApp.Accept(window));
                    app.Import(controller, "trados");

                    // The fr-FR direction is still offered even though its report is missing,
                    // because the directions are read from the .sdlproj file.
                    Assert.Equal(new[] { "en-US => de-DE", "en-US => fr-FR" }, directions);
                    // The failure is reported by the name of the missing report file, not thrown.
                    Assert.Contains(app.Messages, x => x.Contains("Analyze Files en-US_fr-FR.xml"));
                    // The de-DE import gives the same 675 words at 0.10 as the first fact, so the
                    // unreadable fr-FR report does not affect the direction that was chosen.
                    Assert.Equal(new[] { Line(null, 675m, 0.10m) }, Lines(job));
                }
            }
            finally
            {
                // This runs even when an assertion fails, so the temporary Studio folder is always
                // removed.
                Directory.Delete(studio, true);
            }
        }

        [Fact]
        public void MemoQRegistryProjectsWeightedWordsBecomeTheAssignmentsLine()
        {
            string appData = Path.Combine(Path.GetTempPath(), "nornevio-appdata-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(appData, "MemoQ"));
            File.Copy(AnalysisTestApp.Data("MemoQ/ProjectRegistry.dat"), Path.Combine(appData, "MemoQ", "ProjectRegistry.dat"));
            // XDG_CONFIG_HOME is process-wide, so the old value is kept here and restored in
            // finally. Otherwise later tests would go on reading the deleted temporary folder.
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                using (var app = new AnalysisTestApp())
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var office = new AnalysisOffice(os);
                    office.Settings.ImportType = true;
                    os.CommitChanges();
                    TranslationAssignment assignment = office.Assignment();
                    ImportCatToolsController controller = app.ShowDocument(os, assignment);

                    NPImportAnalysisMemoQDirectRow brochure = null;
                    string[] projects = null;
                    app.Answer(window =>
                    {
                        ListView list = AnalysisTestApp.Nested(window.View, "NPImportAnalysisMemoQDirectRowCollection").ListView;
                        var rows = list.CollectionSource.List.Cast<NPImportAnalysisMemoQDirectRow>().ToList();
                        // Languages are shown as memoQ stores them in the registry, as
                        // three-letter codes such as eng>ger, not as culture names.
                        projects = rows.Select(x => x.Number + "|" + x.Customer + "|" + x.SourceLanguage + ">" + x.TargetLanguage).ToArray();
                        list.CurrentObject = brochure = rows.Single(x => x.Number == "Brochure 2024");
                        AnalysisTestApp.Accept(window);
                    });
                    app.Answer(window =>
                    {
                        // The results of a direct memoQ import come without settings: the user picks them.
                        var results = (NPImportAnalysisResults)window.View.CurrentObject;
                        // GetObject brings the settings into the results window's own object
                        // space; an XAF object from another object space cannot be assigned to a
                        // property there.
                        results.AnalysisImportSettings = window.View.ObjectSpace.GetObject(office.Settings);
                        AnalysisTestApp.Accept(window);
                    });
                    app.Import(controller, "memoq");

                    // The expected order is that of the projects in the registry, with Manual 2023
                    // ahead of Brochure 2024.
                    Assert.Equal(new[] { "Manual 2023|Nordic Tools AB|eng>swe", "Brochure 2024|Acme GmbH|eng>ger" }, projects);
                    // The deadline is compared in UTC, so the assertion does not depend on the
                    // time zone of the machine running the test.
                    Assert.Equal(new DateTime(2024, 3, 20, 17, 0, 0, DateTimeKind.Utc), brochure.Deadline.ToUniversalTime());
                    // The character count is read for the chosen Brochure 2024 row, next to its
                    // deadline.
                    Assert.Equal(4874m, brochure.Characters);
                    // 812.4 weighted words, rounded, as new words at the contractor's price.
                    Assert.Equal(new[] { Line("No match", 812m, 0.06m) }, Lines(assignment));
                }
            }
            finally
            {
                // This restores the variable even if it was unset before: setting it to null
                // removes it again.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
                Directory.Delete(appData, true);
            }
        }
    }
}

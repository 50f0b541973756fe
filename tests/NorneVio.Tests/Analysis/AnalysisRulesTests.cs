/*
 * The rules the analysis imports rest on: the category names the parsers write find the scheme's
 * fuzzy types (HelpersAnalysis.DetectFuzzyType); the results popup refuses an import it cannot
 * write (ImportCatToolsResultsController); a memoQ file whose only language follows a row without a
 * language imports that language; a file the chosen tool cannot read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using NorneVio.Module.Helpers.Analysis;
using Xunit;

namespace NorneVio.Tests.Analysis
{
    /// <summary>
    /// Each test builds its own data. The fuzzy-type cases use a scheme made in a bare UnitOfWork,
    /// and the popup and file cases use a full AnalysisTestApp with AnalysisOffice's documents.
    /// </summary>
    public class AnalysisRulesTests
    {
        /// <summary>The bands of the Default scheme of the program's first-run data (Helpers.CreateUserBaseData).</summary>
        private static FuzzyTypeKit DefaultScheme(UnitOfWork uow)
        {
            var kit = new FuzzyTypeKit(uow) { Name = "Default" };
            // Each tuple is (name, match type, band min, band max). No match is 0-0 and every
            // non-fuzzy kind is 100-100. The Fuzzy band named "100%" sits beside Exact Match, yet
            // the "100%" category below must find Exact Match.
            var bands = new[]
            {
                Tuple.Create("No match", FuzzyTypeMatch.New, 0, 0), Tuple.Create("50% - 74%", FuzzyTypeMatch.Fuzzy, 50, 74),
                Tuple.Create("75% - 84%", FuzzyTypeMatch.Fuzzy, 75, 84), Tuple.Create("85% - 94%", FuzzyTypeMatch.Fuzzy, 85, 94),
                Tuple.Create("95% - 99%", FuzzyTypeMatch.Fuzzy, 95, 99), Tuple.Create("100%", FuzzyTypeMatch.Fuzzy, 100, 100),
                Tuple.Create("Cross-file repetitions", FuzzyTypeMatch.CrossRepetitions, 100, 100), Tuple.Create("Repetitions", FuzzyTypeMatch.Repetitions, 100, 100),
                Tuple.Create("Context Match", FuzzyTypeMatch.InContext, 100, 100), Tuple.Create("Perfect Match", FuzzyTypeMatch.Perfect, 100, 100),
                Tuple.Create("Exact Match", FuzzyTypeMatch.Exact, 100, 100)
            };
            // SortOrder follows the list, so No match gets 1 and Exact Match gets 11.
            int sort = 1;
            foreach (var band in bands)
            {
                var type = new FuzzyType(uow) { Name = band.Item1, MatchType = band.Item2, FuzzyBandMin = band.Item3, FuzzyBandMax = band.Item4, SortOrder = sort++ };
                // Every kit detail gets Factor 100, because these tests only check which type is
                // found, not its weight.
                kit.FuzzyTypeKitDetailCollection.Add(new FuzzyTypeKitDetail(uow) { FuzzyType = type, Factor = 100 });
            }
            return kit;
        }

        /// <summary>
        /// The columns are category, band min, band max and the expected type name; null means no
        /// type is found. For example, fuzzy 80-89 spans 75-84 and 85-94, and its upper limit 89
        /// lies in 85-94.
        /// </summary>
        [Theory]
        // The shared names (memoQ, Deja Vu, GroupShare, Memsource, the Trados plugin, memoQ direct)
        [InlineData("new", 0, 0, "No match")]
        [InlineData("repeated", 0, 0, "Repetitions")]
        [InlineData("perfect", 100, 100, "Perfect Match")]
        [InlineData("100%", 100, 100, "Exact Match")]
        [InlineData("fuzzy", 85, 94, "85% - 94%")]
        // Trados Studio reports: their element names; internal fuzzy bands fall back to the fuzzy bands
        [InlineData("inContextExact", 0, 0, "Context Match")]
        [InlineData("crossFileRepeated", 0, 0, "Cross-file repetitions")]
        [InlineData("exact", 0, 0, "Exact Match")]
        [InlineData("newBaseline", 0, 0, "No match")]
        [InlineData("internalFuzzy", 75, 84, "75% - 84%")]
        // GroupShare projects (TradosProjectController)
        [InlineData("crossfile", 0, 0, "Cross-file repetitions")]
        [InlineData("context", 0, 0, "Context Match")]
        // Lionbridge Translation Workspace: the band is in the name
        [InlineData("Fuzzy85-94", 0, 0, "85% - 94%")]
        // A band across two of the scheme's goes to the one holding its upper limit; none given, none found
        [InlineData("fuzzy", 80, 89, "85% - 94%")]
        [InlineData("fuzzy", 0, 0, null)]
        [InlineData("locked", 0, 0, null)]
        public void CategoryNamesOfTheParsersFindTheSchemesFuzzyTypes(string category, int min, int max, string expected)
        {
            // The UnitOfWork is never committed, so the kit exists only for DetectFuzzyType to
            // read.
            using (UnitOfWork uow = new UnitOfWork())
            {
                FuzzyType found = HelpersAnalysis.DetectFuzzyType(category, min, max, DefaultScheme(uow));

                // The null-conditional lets a missing type compare equal to a null expectation.
                Assert.Equal(expected, found?.Name);
            }
        }

        /// <summary>
        /// The gap names the precondition each case breaks, and the group and message locate the
        /// localized text the popup must show.
        /// </summary>
        [Theory]
        [InlineData("quote without language pairs", @"Messages\General", "AnalysisImportSettingsLanguagePairNotSelected")]
        [InlineData("no import settings", @"Messages\General", "AnalysisImportSettingsNotSelected")]
        [InlineData("conversion without a unit", @"Captions\cat", "Import_CAT_cant_proceed_select_lines_unit")]
        public void ResultsThatCannotBeWrittenKeepThePopupOpenWithTheReason(string gap, string group, string message)
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                // Only the conversion case turns conversion on, and AnalysisOffice sets no
                // ConvertTargetUnit, so that case has no unit to convert to.
                office.Settings.ConvertToAnotherUnit = gap == "conversion without a unit";
                os.CommitChanges();
                // A quote and a job are made in every case so both collections can be checked
                // empty. The quote is shown only in its own case, where no row is given a pair.
                Quote quote = office.Quote();
                TranslationJob job = office.Job();
                ImportCatToolsController controller = app.ShowDocument(os, gap == "quote without language pairs" ? (object)quote : job);

                app.Import(controller, "analysis", CATTool.DejaVu, AnalysisTestApp.Data("dejavu_analysis.csv"));
                // The results window is kept before OK so the assertion below can prove it is
                // still the newest window, not closed.
                Window results = app.Popup;
                if (gap == "no import settings")
                    ((NPImportAnalysisResults)results.View.CurrentObject).AnalysisImportSettings = null;
                app.Accept();

                // Exactly one message may appear, and it must be the reason for this case.
                Assert.Equal(new[] { CaptionHelper.GetLocalizedText(group, message) }, app.Messages);
                Assert.Same(results, app.Popup);
                Assert.Empty(quote.QuoteItemCollection);
                Assert.Empty(job.TranslationJobDetailCollection);
            }
        }

        [Fact]
        public void MemoQFileWhoseOnlyLanguageFollowsARowWithoutOneImportsThatLanguage()
        {
            string[] lines = File.ReadAllLines(AnalysisTestApp.Data("memoq_statistics.csv"));
            // A unique name keeps this temporary file apart from any other run's file.
            string file = Path.Combine(Path.GetTempPath(), "nornevio-memoq-" + Guid.NewGuid().ToString("N") + ".csv");
            // The heading rows, the row without a language (the total), then de-DE
            File.WriteAllLines(file, new[] { lines[0], lines[1], lines[3], lines[2] });
            // The finally block deletes the file even when an assertion fails.
            try
            {
                using (var app = new AnalysisTestApp())
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var office = new AnalysisOffice(os);
                    ImportCatToolsController controller = app.ShowDocument(os, office.Job());

                    // No language selector is answered here, and the newest popup is already the
                    // results.
                    app.Import(controller, "analysis", CATTool.MemoQ, file);

                    var rows = ((NPImportAnalysisResults)app.Popup.View.CurrentObject).NPImportAnalysisResultsRowCollection;
                    // These are the de-DE figures in the category order the other memoQ test
                    // shows: perfect first and new last.
                    Assert.Equal(new[] { 150m, 40m, 25m, 35m, 45m, 55m, 650m }, rows.Select(x => x.Words));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Each case gives a tool the other tool's file. Both cases set warned, so both expect the
        /// unsupported-file message.
        /// </summary>
        [Theory]
        [InlineData(CATTool.DejaVu, "lionbridge_tws.xml", true)]
        [InlineData(CATTool.LionbridgeTWS, "dejavu_analysis.csv", true)]
        public void AFileTheToolCannotReadOpensNoResults(CATTool tool, string name, bool warned)
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                ImportCatToolsController controller = app.ShowDocument(os, office.Job());

                app.Import(controller, "analysis", tool, AnalysisTestApp.Data(name));

                // Every open window is searched, not just the newest, so a results popup anywhere
                // fails the test.
                Assert.Empty(app.ShowViewStrategy.Windows.Select(x => x.View.CurrentObject).OfType<NPImportAnalysisResults>());
                // A false warned would expect no messages at all.
                Assert.Equal(warned ? new[] { CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile") } : new string[0], app.Messages);
            }
        }
    }
}

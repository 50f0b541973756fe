/*
 * Analysis files imported into a job, an assignment or a quote through the import action of the
 * document's detail view (ImportCatToolsController): the file dialog with the CAT tool, the language
 * selector of files holding several languages, the results popup (ImportCatToolsResultsController:
 * fuzzy bands matched to the scheme's fuzzy types) and its OK, which writes the document's task lines
 * with their prices. One test per format: memoQ CSV, Trados Studio report, Trados Studio package,
 * Deja Vu CSV and Lionbridge Translation Workspace report; and, in the program's own modal windows, a language
 * pair made with New in the rows' pair window, listed there at once.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using NorneVio.Module.Controllers.NonPersistent.CATImport;
using Xunit;
using static NorneVio.Tests.Analysis.AnalysisOffice;

namespace NorneVio.Tests.Analysis
{
    public class AnalysisFileImportTests
    {
        private static List<NPImportAnalysisResultsRow> Rows(AnalysisTestApp app)
        {
            return ((NPImportAnalysisResults)app.Popup.View.CurrentObject).NPImportAnalysisResultsRowCollection.ToList();
        }

        [Fact]
        public void MemoQStatisticsOfTheChosenLanguageBecomeTheJobsLinesPerBand()
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                office.Settings.ImportType = true;
                TranslationJob job = office.Job();
                ImportCatToolsController controller = app.ShowDocument(os, job);

                app.Import(controller, "analysis", CATTool.MemoQ, AnalysisTestApp.Data("memoq_statistics.csv"));
                // The row without a language (the file's total) is not offered, and keeps the rows' places.
                var languages = ((ListView)app.Popup.View).CollectionSource.List.Cast<NPImportAnalysisLanguageSelector>().ToList();
                Assert.Equal(new[] { "de-DE", "fr-FR" }, languages.Select(x => x.Language));
                app.Accept(languages[1]);

                Assert.Equal(new[] { "perfect:82", "repeated:18", "fuzzy95-99:10", "fuzzy85-94:20", "fuzzy75-84:30", "fuzzy50-74:40", "new:300" },
                    Rows(app).Select(x => x.FuzzyTypeSource + (x.FuzzyMax > 0 ? x.FuzzyMin + "-" + x.FuzzyMax : "") + ":" + x.Words));
                app.Accept();

                Assert.Equal(new[]
                {
                    Line("No match", 300, 0.10m), Line("50% - 74%", 40, 0.10m), Line("75% - 84%", 30, 0.08m), Line("85% - 94%", 20, 0.08m),
                    Line("95% - 99%", 10, 0.05m), Line("Repetitions", 18, 0.03m), Line("Perfect Match", 82, 0m)
                }, Lines(job));
                Assert.All(job.TranslationJobDetailCollection, x => Assert.Same(office.Words, x.Unit));
                Assert.Equal(39.04m, job.Amount);
            }
        }
    
        [Fact]
        public void TradosStudioReportBecomesTheAssignmentsLinesPerBandAtTheContractorsPrices()
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                office.Settings.ImportType = true;
                TranslationAssignment assignment = office.Assignment();
                ImportCatToolsController controller = app.ShowDocument(os, assignment);

                app.Import(controller, "analysis", CATTool.Trados, AnalysisTestApp.Data(@"TradosStudio/Brochure/Reports/Analyze Files en-US_de-DE.xml"));
                // Locked segments, the total and the empty categories give no rows.
                Assert.Equal(new[] { "inContextExact", "exact", "crossFileRepeated", "repeated", "new", "fuzzy", "fuzzy", "fuzzy", "fuzzy" },
                    Rows(app).Select(x => x.FuzzyTypeSource));
                app.Accept();

                Assert.Equal(new[]
                {
                    Line("No match", 500, 0.06m), Line("50% - 74%", 70, 0.06m), Line("75% - 84%", 50, 0.048m), Line("85% - 94%", 40, 0.048m),
                    Line("95% - 99%", 30, 0.03m), Line("Cross-file repetitions", 15, 0.018m), Line("Repetitions", 45, 0.018m),
                    Line("Context Match", 60, 0m), Line("Exact Match", 140, 0m)
                }, Lines(assignment));
            }
        }

        [Fact]
        public void TradosPackageReportOfTheChosenTargetLanguageBecomesTheQuotesWeightedLine()
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                LanguageCombination enFr = office.Pair("en_us", "fr_fr");
                Quote quote = office.Quote();
                ImportCatToolsController controller = app.ShowDocument(os, quote);

                app.Import(controller, "analysis", CATTool.Trados, AnalysisTestApp.Data("trados_package.sdlppx"));
                var languages = ((ListView)app.Popup.View).CollectionSource.List.Cast<NPImportAnalysisLanguageSelector>().ToList();
                Assert.Equal(new[] { "de-DE", "fr-FR" }, languages.Select(x => x.Language));
                app.Accept(languages[1]);

                // A quote is priced per language pair: each row gets one through the rows' language action.
                GiveRowsThePair(app, app.Popup, enFr);
                app.Accept();

                // 300 new + 25 (50-74%) + 15 x 80% + 10 x 80% + 5 x 50% + 25 repeated x 30%; 100% and context matches count 0.
                QuoteItem item = quote.QuoteItemCollection.Single();
                Assert.Equal(355m, item.Quantity);
                Assert.Same(enFr, item.Language);
                Assert.Same(office.Words, item.Unit);
                Assert.Same(office.Translation, item.WorkType);
                Assert.Equal(0.10m, item.Price);
                Assert.Equal(35.50m, quote.Amount);
            }
        }

        [Fact]
        public void APairMadeWithNewInTheRowsPairWindowIsListedThereAtOnceAndGivenToTheQuote()
        {
            using (var db = new NorneVio.Tests.Harness.LocalDatabase())
            using (NorneVio.Tests.Harness.HeadlessApp app = db.Start())
            {
                // The Windows program's windows: each popup a modal form over the one it was opened from, answered while shown.
                app.ShowViewStrategy = new DevExpress.ExpressApp.Win.MdiShowViewStrategy(app);
                Window quote = app.ShowDetail(typeof(Quote));
                int before = -1, listed = -1;
                Answer(app, file =>
                {
                    var obj = (NPImportCATAnalysisFile)file.View.CurrentObject;
                    obj.CATTool = CATTool.MemoQ;
                    obj.File.FileName = "memoq_statistics.csv";
                    obj.File.Content = System.IO.File.ReadAllBytes(AnalysisTestApp.Data("memoq_statistics.csv"));
                    app.Accept(file);
                });
                Answer(app, languages => app.Accept(languages));
                Answer(app, results =>
                {
                    ListPropertyEditor rows = AnalysisTestApp.Nested(results.View, "NPImportAnalysisResultsRowCollection");
                    app.Select(rows.Frame, rows.ListView.CollectionSource.List.Cast<object>().ToArray());
                    app.Execute(rows.Frame, "NPImportAnalysisResultsRowSelectLanguage");
                    app.Accept(results);
                    // Rows left without a pair keep the window open: the user cancels it.
                    if (app.Popup == results) app.Cancel();
                });
                Answer(app, pairs =>
                {
                    var grid = (DevExpress.ExpressApp.Win.Editors.GridListEditor)((ListView)pairs.View).Editor;
                    before = grid.GridView.RowCount;
                    app.Execute(pairs, "New");
                    listed = grid.GridView.RowCount;
                    pairs.View.CurrentObject = ((ListView)pairs.View).CollectionSource.List.Cast<LanguageCombination>().FirstOrDefault(x => x.Name == "Arabic => Afrikaans");
                    app.Accept(pairs);
                });
                Answer(app, detail =>
                {
                    var pair = (LanguageCombination)detail.View.CurrentObject;
                    pair.LanguageSource = detail.View.ObjectSpace.GetObjects<Language>().Single(x => x.Name == "Arabic");
                    pair.LanguageTarget = detail.View.ObjectSpace.GetObjects<Language>().Single(x => x.Name == "Afrikaans");
                    app.Accept(detail);
                });
                app.Execute(quote, "ImportFromCatToolAction", "analysis");

                Assert.Equal(before + 1, listed);
                Assert.Equal("Arabic => Afrikaans", ((Quote)quote.View.CurrentObject).QuoteItemCollection.Single().Language?.Name);
            }
        }

        /// <summary>The next modal form shown gets the answer with its window, while it is shown.</summary>
        private static void Answer(NorneVio.Tests.Harness.HeadlessApp app, System.Action<Window> answer)
        {
            app.Dialogs.AnswerForm(form => answer(app.ShowViewStrategy.Windows.Single(x => x.Form == form)));
        }

        /// <summary>Gives every row of the results the language pair, as the user does with the rows' "Select language pair" action.</summary>
        private static void GiveRowsThePair(AnalysisTestApp app, Window results, LanguageCombination pair)
        {
            ListPropertyEditor rows = AnalysisTestApp.Nested(results.View, "NPImportAnalysisResultsRowCollection");
            var action = (PopupWindowShowAction)rows.Frame.GetController<NPImportAnalysisResultsRowController>().Actions
                .Single(x => x.Id == "NPImportAnalysisResultsRowSelectLanguage");
            foreach (object row in rows.ListView.CollectionSource.List.Cast<object>().ToList())
            {
                rows.ListView.CurrentObject = row;
                app.Answer(window => AnalysisTestApp.Accept(window, window.View.ObjectSpace.GetObject(pair)));
                action.DoExecute();
            }
        }

        [Fact]
        public void DejaVuAnalysisBecomesOneWeightedLineOfTheJob()
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                TranslationJob job = office.Job();
                ImportCatToolsController controller = app.ShowDocument(os, job);

                app.Import(controller, "analysis", CATTool.DejaVu, AnalysisTestApp.Data("dejavu_analysis.csv"));
                Assert.Equal(new[] { "repeated:36", "perfect:24", "perfect:110", "fuzzy95-99:28", "fuzzy85-94:33", "fuzzy75-84:41", "fuzzy50-74:58", "new:470" },
                    Rows(app).Select(x => x.FuzzyTypeSource + (x.FuzzyMax > 0 ? x.FuzzyMin + "-" + x.FuzzyMax : "") + ":" + x.Words));
                app.Accept();

                // 470 + 58 + 41 x 80% + 33 x 80% + 28 x 50% + 36 x 30%; guaranteed and exact matches count 0.
                Assert.Equal(new[] { Line(null, 612.0m, 0.10m) }, Lines(job));
            }
        }

        [Fact]
        public void LionbridgeReportConvertedToLinesBecomesTheAssignmentsLine()
        {
            using (var app = new AnalysisTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var office = new AnalysisOffice(os);
                Unit lines = os.CreateObject<Unit>();
                lines.Name = "Standard lines";
                ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
                price.Contractor = office.Contractor;
                price.DateActive = new System.DateTime(2020, 1, 1);
                price.WorkType = office.Translation;
                price.Unit = lines;
                price.Currency = office.Usd;
                price.RateValue = 0.90m;
                office.Settings.ConvertToAnotherUnit = true;
                office.Settings.ConvertBaseUnit = UnitTypeForConversion.Characters;
                office.Settings.ConvertDividend = 60;
                office.Settings.ConvertTargetUnit = lines;
                os.CommitChanges();
                TranslationAssignment assignment = office.Assignment();
                ImportCatToolsController controller = app.ShowDocument(os, assignment);

                app.Import(controller, "analysis", CATTool.LionbridgeTWS, AnalysisTestApp.Data("lionbridge_tws.xml"));
                // The categories are named by the report; the fuzzy bands by their range.
                Assert.Equal(new[]
                {
                    "ContextMatch:40>Context Match", "Repetitions:60>Repetitions", "Exact:150>Exact Match", "Fuzzy95-99:20>95% - 99%",
                    "Fuzzy85-94:30>85% - 94%", "Fuzzy75-84:45>75% - 84%", "Fuzzy50-74:65>50% - 74%", "NoMatch:390>No match"
                }, Rows(app).Select(x => x.FuzzyTypeSource + ":" + x.Words + ">" + x.FuzzyType?.Name));
                app.Accept();

                // Weighted characters (2340 + 390 + 270 x 80% + 180 x 80% + 120 x 50% + 360 x 30%) / 60 characters a line.
                Assert.Equal(new[] { Line(null, 54.3m, 0.90m) }, Lines(assignment));
                Assert.Same(lines, assignment.TranslationAssignmentDetailCollection.Single().Unit);
            }
        }
    }
}

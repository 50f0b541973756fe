/*
 * Imports the analysis result shown in a detail view and, when its dialog is accepted, writes
 * billable lines to the object held in the view's Tag. On activation each row gets a language pair
 * and a fuzzy type. Language pairs are created if needed and committed in a separate object space.
 * Fuzzy types are detected from the row's source label, its range and the result's scheme.
 * Accepting checks the settings and language pairs, cancels the dialog on any gap, and then calls
 * ApplyResults. ApplyResults picks one of three modes (unit conversion, one line per row, or one
 * weighted total) and sends each quantity to FillJob, FillAss or FillQuote, which copy the
 * referenced objects into the target's session.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers
{
    public class ImportCatToolsResultsController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private List<FuzzyType> ListFuzzyTypes { get; set; }
        public ImportCatToolsResultsController()
        {
            InitializeComponent();
            // Limits activation to detail views of NPImportAnalysisResults, so View.CurrentObject
            // is expected to be of that type, though each method still checks it with as.
            TargetObjectType = typeof(NPImportAnalysisResults);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ListFuzzyTypes = ObjectSpace.GetObjects<FuzzyType>().ToList();
            // Runs before the accept handler is attached, so rows already carry language pairs and
            // fuzzy types when the user sees them and when Accepting validates them.
            ProcessAnalysisData();
            DialogController dc = Frame.GetController<DialogController>();
            // Without a dialog controller no handler is attached and ApplyResults is never
            // reached.
            if (dc != null)
                dc.Accepting += Controller_Accepting;
        }

        /// <summary>
        /// Validates the result before anything is deleted or written; setting e.Cancel keeps the
        /// dialog open so the user can correct the settings.
        /// </summary>
        private void Controller_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            NPImportAnalysisResults aResult = View.CurrentObject as NPImportAnalysisResults;
            // An empty result is rejected without any message.
            if (aResult == null || aResult.NPImportAnalysisResultsRowCollection.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            if (aResult.AnalysisImportSettings == null)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\General", "AnalysisImportSettingsNotSelected"));
                e.Cancel = true;
                return;
            }

            AnalysisImportSettings importSetting = aResult.AnalysisImportSettings;

            // Conversion needs a target unit for the new lines and a positive divisor, because
            // ApplyResults divides the weighted volume by ConvertDividend.
            if (importSetting.ConvertToAnotherUnit)
            {
                if (importSetting.ConvertTargetUnit == null)
                {
                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Captions\cat", "Import_CAT_cant_proceed_select_lines_unit"));
                    e.Cancel = true;
                    return;
                }
                if (importSetting.ConvertDividend <= 0)
                {
                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Captions\cat", "Import_CAT_cant_proceed_select_lines_chars"));
                    e.Cancel = true;
                    return;
                }
            }

            Quote quote = null;
            TranslationProject prj = null;

            // View.Tag carries the object the lines are written to; only the quote and the project
            // are kept, because only they require every row to have a language pair.
            if (View.Tag is TranslationJob)
            {
                TranslationJob job = (TranslationJob)View.Tag;
            }
            else if (View.Tag is TranslationAssignment)
            {
                TranslationAssignment ass = (TranslationAssignment)View.Tag;
            }
            else if (View.Tag is Quote)
            {
                quote = (Quote)View.Tag;
            }
            else if (View.Tag is TranslationProject)
            {
                prj = (TranslationProject)View.Tag;
            }


            // Quotes and projects are split by language pair, so a single row without one blocks
            // the whole import, while jobs and assignments accept such rows.
            if (quote != null || prj != null)
            {
                foreach (NPImportAnalysisResultsRow item in aResult.NPImportAnalysisResultsRowCollection)
                {
                    if (item.LanguagePair == null)
                    {
                        Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\General", "AnalysisImportSettingsLanguagePairNotSelected"), InformationType.Warning);
                        e.Cancel = true;
                        return;
                    }
                }
            }

            ApplyResults();

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
                dc.Accepting -= Controller_Accepting;
            base.OnDeactivated();
        }

        private void ProcessAnalysisData()
        {

            SetLanguagePairs();

            NPImportAnalysisResults aResult = View.CurrentObject as NPImportAnalysisResults;

            if (aResult == null)
                return;

            foreach (NPImportAnalysisResultsRow row in aResult.NPImportAnalysisResultsRowCollection)
            {
                // Detection runs again on every activation and replaces the earlier type; rows
                // left with a null type are excluded from the conversion and weighting steps in
                // ApplyResults.
                row.FuzzyType = HelpersAnalysis.DetectFuzzyType(row.FuzzyTypeSource, row.FuzzyMin, row.FuzzyMax, aResult.FuzzyScheme);
            }
        }

        private void SetLanguagePairs()
        {
            NPImportAnalysisResults aResult = View.CurrentObject as NPImportAnalysisResults;

            if (aResult == null || aResult.NPImportAnalysisResultsRowCollection.Count == 0)
                return;

            // A separate object space lets new Language and LanguageCombination records be
            // committed at once, independently of the dialog's own object space.
            using (IObjectSpace localObjectSpace = Application.CreateObjectSpace(typeof(Language)))
            {
                foreach (NPImportAnalysisResultsRow row in aResult.NPImportAnalysisResultsRowCollection)
                {
                    // A row lacking either language keeps its current LanguagePair, which may be
                    // null and then fails the quote and project check in Accepting.
                    if (row.TradosSourceLanguage != null && row.TradosTargetLanguage != null)
                    {
                        Language src = Helpers.Helpers.CreateLanguageByIsoIfNotExist(localObjectSpace, row.TradosSourceLanguage.LanguageName, row.TradosSourceLanguage.Iso);
                        Language trg = Helpers.Helpers.CreateLanguageByIsoIfNotExist(localObjectSpace, row.TradosTargetLanguage.LanguageName, row.TradosTargetLanguage.Iso);
                        LanguageCombination langPair = Helpers.Helpers.CreateLanguagePairIfNotExist(localObjectSpace, src, trg);
                        row.LanguagePair = langPair;
                    }
                }
                // Commits only when a language or pair was actually created.
                if (localObjectSpace.IsModified)
                    localObjectSpace.CommitChanges();
            }
        }
        private void ApplyResults()
        {
            NPImportAnalysisResults aResult = View.CurrentObject as NPImportAnalysisResults;

            if (aResult == null || aResult.NPImportAnalysisResultsRowCollection.Count == 0)
                return;

            AnalysisImportSettings importSetting = aResult.AnalysisImportSettings;

            TranslationJob job = null;
            TranslationAssignment ass = null;
            TranslationProject prj = null;
            Quote quote = null;

            // Existing detail lines of a job, assignment or quote are deleted first, so an import
            // replaces them; a project's jobs keep their lines and new ones are appended.
            if (View.Tag is TranslationJob)
            {
                job = (TranslationJob)View.Tag;
                job.Session.Delete(job.TranslationJobDetailCollection);
            }
            else if (View.Tag is TranslationAssignment)
            {
                ass = (TranslationAssignment)View.Tag;
                ass.Session.Delete(ass.TranslationAssignmentDetailCollection);
            }
            else if (View.Tag is Quote)
            {
                quote = (Quote)View.Tag;
                quote.Session.Delete(quote.QuoteItemCollection);
            }
            else if (View.Tag is TranslationProject)
            {
                prj = (TranslationProject)View.Tag;
            }

            // ImportType true means one line per row with its fuzzy type; quotes never take that
            // path, and conversion, when on, is checked before it.
            bool batchApply = importSetting.ImportType;
            if (quote != null)
                batchApply = false;

            if (importSetting.ConvertToAnotherUnit)
            {
                // The discount kit falls back to the first User's default set. A job's customer,
                // or for an assignment the customer of its job, overrides it, so quotes and
                // projects always use the user's set.
                FuzzyTypeKit defaultFTK = ObjectSpace.GetObjects<User>().FirstOrDefault()?.DefaultFuzzyTypeSet;

                if (job != null && job.Customer != null && job.Customer.DefaultFuzzyTypeSet != null)
                    defaultFTK = job.Customer.DefaultFuzzyTypeSet;
                else if (ass != null && ass.TranslationJob != null && ass.TranslationJob.Customer != null && ass.TranslationJob.Customer.DefaultFuzzyTypeSet != null)
                    defaultFTK = ass.TranslationJob.Customer.DefaultFuzzyTypeSet;

                // Rows without a fuzzy type are skipped here and keep their previous Lines value,
                // which still counts in the sums below.
                foreach (NPImportAnalysisResultsRow rawData in aResult.NPImportAnalysisResultsRowCollection.Where(x => x.FuzzyType != null))
                {
                    decimal dividedWords = 0;
                    decimal dividedChars = 0;

                    if (defaultFTK != null)
                    {
                        FuzzyTypeKitDetail ftkd = defaultFTK.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.Id == rawData.FuzzyType.Id);

                        if (ftkd != null)
                        {
                            // Factor is a percentage: 1000 words with a factor of 30 weigh 300
                            // words, and with 100 they stay at 1000. A category missing from the
                            // kit counts in full.
                            dividedWords += (rawData.Words * ftkd.Factor) / 100;
                            dividedChars += (rawData.Characters * ftkd.Factor) / 100;
                        }
                        else
                        {
                            dividedWords += rawData.Words;
                            dividedChars += rawData.Characters;
                        }
                    }
                    else
                    {
                        dividedWords = rawData.Words;
                        dividedChars = rawData.Characters;
                    }

                    // Example with Characters as base: 3000 weighted characters and a
                    // ConvertDividend of 50 give 60 lines. Any base other than characters or words
                    // divides the sum of both.
                    if (importSetting.ConvertBaseUnit == UnitTypeForConversion.Characters)
                    {
                        rawData.Lines = dividedChars / importSetting.ConvertDividend;
                    }
                    else if (importSetting.ConvertBaseUnit == UnitTypeForConversion.Words)
                    {
                        rawData.Lines = dividedWords / importSetting.ConvertDividend;
                    }
                    else
                    {
                        rawData.Lines = (dividedWords + dividedChars) / importSetting.ConvertDividend;
                    }
                }

                // For a job or assignment all rows collapse into one line with the total in the
                // target unit and no fuzzy type.
                decimal quantity = aResult.NPImportAnalysisResultsRowCollection.Sum(x => x.Lines);

                if (job != null)
                    FillJob(job, aResult, quantity, importSetting.ConvertTargetUnit);
                else if (ass != null)
                    FillAss(ass, aResult, quantity, importSetting.ConvertTargetUnit);
                else if (quote != null)
                {
                    // Quotes get one line per language pair; Accepting has already ensured that no
                    // row lacks a pair.
                    // Grouped by the pair's Id: pairs given to a few rows at a time come from
                    // different object spaces, so the same pair may be several objects.
                    foreach (var item in aResult.NPImportAnalysisResultsRowCollection.GroupBy(x => x.LanguagePair?.Id))
                    {
                        FillQuote(quote, aResult, item.Sum(x => x.Lines), importSetting.ConvertTargetUnit, item.First().LanguagePair);
                    }
                }
                else if (prj != null)
                {
                    // Each language group goes to the project's first job with the same pair; a
                    // group with no matching job produces no line and no message.
                    foreach (var group in aResult.NPImportAnalysisResultsRowCollection.Where(x => x.LanguagePair != null).GroupBy(x => x.LanguagePair.Id))
                    {
                        TranslationJob jb = prj.TranslationJobCollection.Where(x => x.LanguageCombination != null).FirstOrDefault(x => x.LanguageCombination.Id == group.Key);

                        if (jb != null)
                        {
                            FillJob(jb, aResult, group.Sum(x => x.Lines), importSetting.ConvertTargetUnit);
                        }
                    }
                }
            }
            else if (batchApply)
            {
                // Rows are written in fuzzy-type SortOrder, with untyped rows counted as 0, so the
                // lines' Sort numbers follow the category order.
                foreach (NPImportAnalysisResultsRow analysisResult in aResult.NPImportAnalysisResultsRowCollection.OrderBy(x => x.FuzzyType?.SortOrder ?? 0))
                {
                    // Rows with less than one unit of the chosen measure produce no line.
                    if (importSetting.UnitType == UnitType.Words && analysisResult.Words < 1)
                        continue;
                    if (importSetting.UnitType == UnitType.Characters && analysisResult.Characters < 1)
                        continue;

                    // Volumes stay raw here, without kit factors; each line keeps its fuzzy type
                    // instead.
                    decimal volume = importSetting.UnitType == UnitType.Words ? analysisResult.Words : analysisResult.Characters;

                    // For TranslationJob
                    if (job != null)
                    {
                        FillJob(job, aResult, volume, importSetting.DefaultUnit, analysisResult.FuzzyType);
                    }
                    // For TranslationAssignment
                    else if (ass != null)
                    {
                        FillAss(ass, aResult, volume, importSetting.DefaultUnit, analysisResult.FuzzyType);
                    }
                    else if (prj != null && analysisResult.LanguagePair != null)
                    {
                        // A row whose pair matches no project job is skipped.
                        TranslationJob jb = prj.TranslationJobCollection.Where(x => x.LanguageCombination != null).FirstOrDefault(x => x.LanguageCombination.Id == analysisResult.LanguagePair.Id);

                        if (jb != null)
                        {
                            FillJob(jb, aResult, volume, importSetting.DefaultUnit, analysisResult.FuzzyType);
                        }
                    }

                }
            }
            else
            {
                // Same kit selection as in the conversion branch.
                FuzzyTypeKit defaultFTK = ObjectSpace.GetObjects<User>().FirstOrDefault()?.DefaultFuzzyTypeSet;

                if (job != null && job.Customer != null && job.Customer.DefaultFuzzyTypeSet != null)
                    defaultFTK = job.Customer.DefaultFuzzyTypeSet;
                else if (ass != null && ass.TranslationJob != null && ass.TranslationJob.Customer != null && ass.TranslationJob.Customer.DefaultFuzzyTypeSet != null)
                    defaultFTK = ass.TranslationJob.Customer.DefaultFuzzyTypeSet;

                // Without a kit, WordsAverage is not touched here, so the sums below use whatever
                // values the rows already hold.
                if (defaultFTK != null)
                {
                    foreach (NPImportAnalysisResultsRow rawData in aResult.NPImportAnalysisResultsRowCollection.Where(x => x.FuzzyType != null))
                    {
                        // WordsAverage receives the weighted volume in whichever unit UnitType
                        // selects, words or characters.
                        decimal volume = importSetting.UnitType == UnitType.Words ? rawData.Words : rawData.Characters;

                        FuzzyTypeKitDetail ftkd = defaultFTK.FuzzyTypeKitDetailCollection
                            .FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.Id == rawData.FuzzyType.Id);
                        if (ftkd != null)
                        {
                            // The weighted value is added, not assigned, so it builds on what the
                            // row already holds.
                            rawData.WordsAverage += (volume * ftkd.Factor) / 100;
                        }
                        else
                        {
                            rawData.WordsAverage += volume;
                        }
                    }
                }

                // For TranslationJob
                if (job != null)
                {
                    // A single line carries the weighted total of all rows, in the default unit
                    // and without a fuzzy type.
                    FillJob(job, aResult, aResult.NPImportAnalysisResultsRowCollection.Sum(x => x.WordsAverage), importSetting.DefaultUnit);
                }
                // For TranslationAssignment
                else if (ass != null)
                {
                    FillAss(ass, aResult, aResult.NPImportAnalysisResultsRowCollection.Sum(x => x.WordsAverage), importSetting.DefaultUnit);
                }
                else if (quote != null)
                {
                    foreach (var item in aResult.NPImportAnalysisResultsRowCollection.GroupBy(x => x.LanguagePair?.Id))
                    {
                        FillQuote(quote, aResult, item.Sum(x => x.WordsAverage), importSetting.DefaultUnit, item.First().LanguagePair);
                    }
                }
                else if (prj != null)
                {
                    foreach (var group in aResult.NPImportAnalysisResultsRowCollection.Where(x => x.LanguagePair != null).GroupBy(x => x.LanguagePair.Id))
                    {
                        TranslationJob jb = prj.TranslationJobCollection.Where(x => x.LanguageCombination != null).FirstOrDefault(x => x.LanguageCombination.Id == group.Key);

                        if (jb != null)
                            FillJob(jb, aResult, group.Sum(x => x.WordsAverage), importSetting.DefaultUnit);
                    }
                }

            }
        }

        /// <summary>
        /// Builds one job detail line. The work type, unit and fuzzy type come from other object
        /// spaces, so each is fetched by Id into the job's session before it is assigned, because
        /// XPO requires linked objects to share a session.
        /// </summary>
        private void FillJob(TranslationJob Job, NPImportAnalysisResults entity, decimal quantity, Unit unit, FuzzyType fuzzyType = null)
        {
            AnalysisImportSettings importSetting = entity.AnalysisImportSettings;

            TranslationJobDetail item = new TranslationJobDetail(Job.Session);

            item.Id = Guid.NewGuid();
            item.TranslationProject = Job;

            if (importSetting.WorkType != null)
                item.WorkingType = Job.Session.GetObjectByKey<WorkingType>(importSetting.WorkType.Id);

            if (unit != null)
                item.Unit = Job.Session.GetObjectByKey<Unit>(unit.Id);

            if (fuzzyType != null)
            {
                item.FuzzyType = Job.Session.GetObjectByKey<FuzzyType>(fuzzyType.Id);
            }

            item.Quantity = quantity;

            Job.TranslationJobDetailCollection.Add(item);
            // Set after Add, so Sort equals the new collection count, which places the line at the
            // end.
            item.Sort = Job.TranslationJobDetailCollection.Count;
            // Called last, once work type, unit, fuzzy type and quantity are set.
            item.DetectRate();
        }

        /// <summary>
        /// Quote line builder, like FillJob but taking the language pair instead of a fuzzy type
        /// and setting Order instead of Sort.
        /// </summary>
        private void FillQuote(Quote Quote, NPImportAnalysisResults entity, decimal quantity, Unit unit, LanguageCombination languagePair)
        {
            AnalysisImportSettings importSetting = entity.AnalysisImportSettings;

            QuoteItem item = new QuoteItem(Quote.Session);

            item.Id = Guid.NewGuid();
            item.Quote = Quote;

            if (importSetting.WorkType != null)
                item.WorkType = Quote.Session.GetObjectByKey<WorkingType>(importSetting.WorkType.Id);
            if (unit != null)
                item.Unit = Quote.Session.GetObjectByKey<Unit>(unit.Id);
            if (languagePair != null)
                item.Language = Quote.Session.GetObjectByKey<LanguageCombination>(languagePair.Id);

            item.Quantity = quantity;
            Quote.QuoteItemCollection.Add(item);

            item.Order = Quote.QuoteItemCollection.Count;
            item.DetectRate();
        }

        /// <summary>
        /// Assignment counterpart of FillJob; it ends with GetPrice rather than DetectRate.
        /// </summary>
        private void FillAss(TranslationAssignment Assignment, NPImportAnalysisResults entity, decimal quantity, Unit unit, FuzzyType fuzzyType = null)
        {
            AnalysisImportSettings importSetting = entity.AnalysisImportSettings;

            TranslationAssignmentDetail item = new TranslationAssignmentDetail(Assignment.Session);

            item.Id = Guid.NewGuid();
            item.TranslationAssignment = Assignment;

            if (importSetting.WorkType != null)
                item.WorkingType = Assignment.Session.GetObjectByKey<WorkingType>(importSetting.WorkType.Id);

            if (unit != null)
                item.Unit = Assignment.Session.GetObjectByKey<Unit>(unit.Id);

            if (fuzzyType != null)
                item.FuzzyType = Assignment.Session.GetObjectByKey<FuzzyType>(fuzzyType.Id);

            item.Quantity = quantity;
            Assignment.TranslationAssignmentDetailCollection.Add(item);

            item.Sort = Assignment.TranslationAssignmentDetailCollection.Count;
            item.GetPrice();
        }
        private void FillBatch()
        {
        }

        /// <summary>
        /// Releases the container created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

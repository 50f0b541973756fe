/*
 * A job's tasks and receivables, run as the user runs them: a job made in the test's database, its
 * detail shown in the program's window, the action executed in the nested "Job tasks" list
 * (TranslationJobDetailsController) or "Receivables" list (TranslationJobReceivablesController).
 * The changes stay in the job's object space until the job is saved, as on screen.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Runs the line actions of a job's tasks and receivables against a saved job. MakeJob stores a
    /// job with a translation task and a proofreading task sorted 1 and 2, and Tasks opens its
    /// detail window and returns the frame of a nested list. Each test executes an action in that
    /// frame and checks the on-screen job, whose changes stay unsaved unless the test saves. The
    /// tests cover price lookups, ordering, fuzzy lines, task sets, price changes, tracked time and
    /// receivables, plus adding a task from the keyboard in the task grid.
    /// </summary>
    public class JobTaskTests
    {
        /// <summary>A job of Acme with a translation line (1000 words at 0.1) and a proofreading line (2 at 30), in words.</summary>
        private static Guid MakeJob(HeadlessApp app)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                // First throws if no seeded unit is named Words. Both tasks get that unit, so rate
                // and price lookups match by unit.
                Unit words = os.GetObjects<Unit>().First(x => x.Name == "Words");
                TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"),
                    DocumentsTestData.WorkType(os, "Translation"), 1000, 0.1m, DocumentsTestData.WorkType(os, "Proofreading"), 2, 30);
                // Sorts are numbered 1 and 2 in collection order, and the move and insert tests
                // count on these starting values.
                int sort = 0;
                foreach (TranslationJobDetail task in job.TranslationJobDetailCollection)
                {
                    task.Unit = words;
                    task.Sort = ++sort;
                }
                os.CommitChanges();
                return job.Id;
            }
        }

        /// <summary>The job's detail window and its nested list of the property.</summary>
        private static Frame Tasks(HeadlessApp app, Guid jobId, out TranslationJob job, string property = "TranslationJobDetailCollection")
        {
            // The job is loaded in a fresh object space and shown. The out job is the on-screen
            // object, so a test sees the actions' changes without saving.
            Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
            job = (TranslationJob)detail.View.CurrentObject;
            // The property selects which nested list to return: tasks by default, receivables when
            // asked.
            return ((ListPropertyEditor)((DetailView)detail.View).FindItem(property)).Frame;
        }

        private static TranslationJobDetail Task(TranslationJob job, string workType)
        {
            // Single requires exactly one task of the work type on the job and throws on none or
            // two.
            return job.TranslationJobDetailCollection.Single(x => x.WorkingType.Name == workType);
        }

        /// <summary>
        /// A customer rate for the task's customer, work type, unit and currency replaces the
        /// task's 0.1 rate: 1000 x 0.12 = 120.
        /// </summary>
        [Fact]
        public void RedetectPricesTakesTheCustomersDefaultRateForEveryTask()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(CustomerDefaultRate)))
                {
                    TranslationJob stored = os.GetObjectByKey<TranslationJob>(jobId);
                    CustomerDefaultRate rate = os.CreateObject<CustomerDefaultRate>();
                    rate.Customer = stored.Customer;
                    rate.WorkType = Task(stored, "Translation").WorkingType;
                    rate.Unit = Task(stored, "Translation").Unit;
                    rate.Currency = stored.Currency;
                    // A start date a year back makes the rate already active today.
                    rate.DateActive = DateTime.Today.AddYears(-1);
                    rate.RateValue = 0.12m;
                    os.CommitChanges();
                }

                Frame tasks = Tasks(app, jobId, out TranslationJob job);
                app.Execute(tasks, "TranslationJobRedetectPrices");

                Assert.Equal(0.12m, Task(job, "Translation").Rate);
                Assert.Equal(120m, Task(job, "Translation").Amount);
            }
        }

        /// <summary>
        /// When a task's unit has a base unit, the price set for that unit wins over a unit-less
        /// price for the job's language pair: 30 per page, not 50.
        /// </summary>
        [Fact]
        public void RedetectPricesTakesTheDefaultPriceOfTheTasksUnitWhenTheUnitHasABaseUnit()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(DefaultPrice)))
                {
                    TranslationJob stored = os.GetObjectByKey<TranslationJob>(jobId);
                    // A new, empty language pair is enough for the unit-less price to match the
                    // job by pair.
                    stored.LanguageCombination = os.CreateObject<LanguageCombination>();
                    Unit pages = os.CreateObject<Unit>();
                    pages.Name = "Pages";
                    pages.BaseUnit = os.GetObjects<Unit>().First(x => x.Name == "Words");
                    // Pages are based on words with a factor of 250.
                    pages.AdjustmentFactor = 250;
                    Task(stored, "Translation").Unit = pages;
                    // Priced in pages; and a price without a unit, for the job's language pair.
                    DefaultPrice perPage = os.CreateObject<DefaultPrice>();
                    perPage.WorkType = Task(stored, "Translation").WorkingType;
                    perPage.Unit = pages;
                    perPage.Currency = stored.Currency;
                    perPage.DateActive = DateTime.Today.AddYears(-1);
                    perPage.RateValue = 30;
                    DefaultPrice noUnit = os.CreateObject<DefaultPrice>();
                    noUnit.WorkType = perPage.WorkType;
                    noUnit.LanguageCombination = stored.LanguageCombination;
                    noUnit.Currency = stored.Currency;
                    noUnit.DateActive = perPage.DateActive;
                    noUnit.RateValue = 50;
                    os.CommitChanges();
                }

                Frame tasks = Tasks(app, jobId, out TranslationJob job);
                app.Execute(tasks, "TranslationJobRedetectPrices");

                Assert.Equal(30m, Task(job, "Translation").Rate);
            }
        }

        /// <summary>
        /// With Translation selected at sort 1, moving down swaps it with Proofreading, giving 2
        /// and 1. Moving up, with the same task still current, swaps them back.
        /// </summary>
        [Fact]
        public void MoveDownAndUpSwapTheOrderOfTheCurrentTaskWithItsNeighbour()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Frame tasks = Tasks(app, MakeJob(app), out TranslationJob job);
                app.Select(tasks, Task(job, "Translation"));
                app.Execute(tasks, "TranslationJobDetailMoveDown");
                Assert.Equal(new[] { 2, 1 }, new[] { Task(job, "Translation").Sort, Task(job, "Proofreading").Sort });
                app.Execute(tasks, "TranslationJobDetailMoveUp");
                Assert.Equal(new[] { 1, 2 }, new[] { Task(job, "Translation").Sort, Task(job, "Proofreading").Sort });
            }
        }

        /// <summary>
        /// A fuzzy scheme of two types, factors 100 and 30, set on the job yields one added task
        /// per type. The added tasks follow the scheme's order, come after the two existing tasks
        /// and use Words as their unit.
        /// </summary>
        [Fact]
        public void PrefillFuzziesAddsAWordsLinePerFuzzyTypeOfTheJobsScheme()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(FuzzyTypeKit)))
                {
                    FuzzyTypeKit kit = os.CreateObject<FuzzyTypeKit>();
                    kit.Name = "Two bands";
                    int order = 0;
                    foreach (string band in new[] { "New words", "100%" })
                    {
                        FuzzyType type = os.CreateObject<FuzzyType>();
                        type.Name = band;
                        type.SortOrder = ++order;
                        FuzzyTypeKitDetail line = os.CreateObject<FuzzyTypeKitDetail>();
                        line.FuzzyTypeKit = kit;
                        line.FuzzyType = type;
                        // The first band gets factor 100 and the second 30.
                        line.Factor = order == 1 ? 100 : 30;
                    }
                    os.GetObjectByKey<TranslationJob>(jobId).FuzzyScheme = kit;
                    os.CommitChanges();
                }

                Frame tasks = Tasks(app, jobId, out TranslationJob job);
                app.Execute(tasks, "JobDetailsPrefillFuzziesAction");

                var added = job.TranslationJobDetailCollection.Where(x => x.FuzzyType != null).OrderBy(x => x.Sort).ToList();
                Assert.Equal(new[] { "New words", "100%" }, added.Select(x => x.FuzzyType.Name));
                // The added sorts come after the existing 1 and 2 and keep the scheme's order.
                Assert.True(added[0].Sort > 2 && added[1].Sort > added[0].Sort);
                Assert.All(added, x => Assert.Equal("Words", x.Unit.Name));
            }
        }

        /// <summary>
        /// A predefined set of two work types, each with quantity 4, inserts two tasks after the
        /// existing two, sorted 3 and 4.
        /// </summary>
        [Fact]
        public void InsertSetOfTasksAddsALinePerLineOfTheSet()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PredefinedTaskSet)))
                {
                    PredefinedTaskSet set = os.CreateObject<PredefinedTaskSet>();
                    set.Name = "DTP pack";
                    foreach (string type in new[] { "Layout", "Layout check" })
                    {
                        PredefinedTaskSetDetail line = os.CreateObject<PredefinedTaskSetDetail>();
                        line.PredefinedTaskSet = set;
                        line.WorkType = DocumentsTestData.WorkType(os, type);
                        line.Quantity = 4;
                    }
                    os.CommitChanges();
                }

                Frame tasks = Tasks(app, jobId, out TranslationJob job);
                tasks.View.CreateControls();                // the choices are filled when the grid is made, as on screen
                // The choice item is the set's name.
                app.Execute(tasks, "JobDetailInsertSetOfTasks", "DTP pack");

                Assert.Equal(new[] { "Layout", "Layout check", "Proofreading", "Translation" }, job.TranslationJobDetailCollection.Select(x => x.WorkingType.Name).OrderBy(x => x));
                // Quantity 4 tells the inserted tasks apart from the existing ones, which have
                // 1000 and 2.
                Assert.Equal(new[] { 3, 4 }, job.TranslationJobDetailCollection.Where(x => x.Quantity == 4).Select(x => x.Sort).OrderBy(x => x));
                // A price typed on the inserted lines gives their amounts (4 x 25), as on other lines.
                foreach (TranslationJobDetail added in job.TranslationJobDetailCollection.Where(x => x.Quantity == 4)) added.Rate = 25;
                Assert.Equal(new[] { 100m, 100m }, job.TranslationJobDetailCollection.Where(x => x.Quantity == 4).Select(x => x.Amount));
            }
        }

        /// <summary>
        /// Both tasks are selected and the typed 0.2 goes to both, so 1000 x 0.2 + 2 x 0.2 = 200.4.
        /// </summary>
        [Fact]
        public void ChangePriceSetsTheTypedRateOnEverySelectedTask()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Frame tasks = Tasks(app, MakeJob(app), out TranslationJob job);
                app.Select(tasks, Task(job, "Translation"), Task(job, "Proofreading"));
                Window popup = app.Execute(tasks, "JobDetailsChangePriceAction");
                // The dialog opens with 0.1, the translation task's rate, not proofreading's 30.
                Assert.Equal(0.1m, ((DialogDecimal)popup.View.CurrentObject).Value);
                ((DialogDecimal)popup.View.CurrentObject).Value = 0.2m;
                app.Accept();

                Assert.Equal(new[] { 0.2m, 0.2m }, job.TranslationJobDetailCollection.Select(x => x.Rate));
                Assert.Equal(200.4m, job.TranslationJobDetailCollection.Sum(x => x.Amount));
            }
        }

        /// <summary>
        /// 125 minutes of tracked time, stored with the job, become 125 / 60 = 2.0833 hours, kept
        /// as 2.08, on the selected proofreading task. That task's unit turns into a time unit.
        /// </summary>
        [Fact]
        public void ApplyTimeTurnsTheJobsTrackedTimeIntoHoursOnTheCurrentTask()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(MakeJob(app)));
                var job = (TranslationJob)detail.View.CurrentObject;
                job.EditTime = TimeSpan.FromMinutes(125);   // the stopwatch's time, then Save
                app.Execute(detail, "Save");
                Frame tasks = ((ListPropertyEditor)((DetailView)detail.View).FindItem("TranslationJobDetailCollection")).Frame;
                app.Select(tasks, Task(job, "Proofreading"));
                app.Execute(tasks, "JobDetailsApplyTimeAction");

                Assert.Equal(2.08m, Task(job, "Proofreading").Quantity);
                // The unit counts as hours if it is flagged as time or its name contains "hour".
                Assert.True(Task(job, "Proofreading").Unit.IsTime || Task(job, "Proofreading").Unit.Name.ToLower().Contains("hour"));
            }
        }

        /// <summary>
        /// A second translation task of 500 at 0.1, so 50, is stored first. Filling receivables
        /// merges the two translation tasks into one line of 1500 for 150 at rate 0.1, while
        /// proofreading stays at 2 for 60.
        /// </summary>
        [Fact]
        public void FillReceivablesMergesTheTasksIntoALinePerWorkTypeAndUnit()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob stored = os.GetObjectByKey<TranslationJob>(jobId);
                    TranslationJobDetail translation = Task(stored, "Translation");
                    TranslationJobDetail more = os.CreateObject<TranslationJobDetail>();
                    more.TranslationProject = stored;
                    more.WorkingType = translation.WorkingType;
                    more.Unit = translation.Unit;
                    more.Quantity = 500;
                    more.Rate = 0.1m;
                    more.Amount = 50;
                    os.CommitChanges();
                }

                // The receivables list is requested by its property name.
                Frame receivables = Tasks(app, jobId, out TranslationJob job, "TranslationJobReceivableCollection");
                app.Execute(receivables, "TranslationJobReceivableFillTableAction");

                var lines = job.TranslationJobReceivableCollection.OrderBy(x => x.Sort).ToList();
                // Quantities and amounts are formatted with up to two decimals, so trailing zeros
                // do not matter. Translation gives 1000 + 500 = 1500 and 100 + 50 = 150;
                // proofreading gives 2 x 30 = 60, and ordering by Sort puts translation first.
                Assert.Equal(new[] { "Translation 1500 150", "Proofreading 2 60" }, lines.Select(x => x.WorkType.Name + " " + x.Quantity.ToString("0.##") + " " + x.Amount.ToString("0.##")));
                Assert.Equal(0.1m, lines[0].Rate);
            }
        }

        /// <summary>Keyboard entry in the grid (DetailViewAllGridsController): Shift+Enter in the filled last cell of the last row adds a task.</summary>
        [Fact]
        public void ShiftEnterInTheLastCellOfTheLastTaskAddsATask()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                // Both the detail view and the nested list need controls before the grid exists.
                detail.View.CreateControls();
                var tasks = (ListPropertyEditor)((DetailView)detail.View).FindItem("TranslationJobDetailCollection");
                tasks.ListView.CreateControls();
                // The task list's editor control must hold exactly one row grid, or Single fails.
                var grid = ((DevExpress.XtraGrid.GridControl)tasks.ListView.Editor.Control).Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                IntPtr handle = grid.Handle;               // cells are edited in a grid that is on screen

                // The last visible column in display order holds the last cell of a row as the
                // user sees it.
                var last = grid.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Where(x => x.Visible).OrderBy(x => x.DisplayIndex).Last();
                grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[last.Index];
                // BeginEdit(true) opens the cell's editor with its content selected.
                grid.BeginEdit(true);
                // The typed text leaves the last cell filled. OnKeyDown is protected on Control,
                // so it is called by reflection with Shift+Enter.
                grid.EditingControl.Text = "last";
                // the key as the grid gets it from the keyboard
                typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter | System.Windows.Forms.Keys.Shift) });

                // The job had two tasks before the key and has three after it, so one task was
                // added.
                Assert.Equal(3, ((TranslationJob)detail.View.CurrentObject).TranslationJobDetailCollection.Count);
            }
        }
    }
}

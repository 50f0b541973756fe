/*
 * The Windows side of the documents as the user meets it: the count and totals of the selected
 * rows under a list, the delivery-date buttons (mark Sent, delivery = deadline or now) and preset
 * deadlines of a job, the stopwatch of a job's work time, renumbering invoices after a number-format
 * change, saving a document with its ledger postings and the linked open windows
 * (EntityBaseController), and the quick filters on the grids (the invoices' rebuilt once per refresh).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.XtraEditors.Controls;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;
using View = DevExpress.ExpressApp.View;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Each test opens its own LocalDatabase and HeadlessApp, so no stored rows or open windows
    /// carry over between tests. Windows stay hidden, and message texts collect in app.Messages,
    /// which several tests read in place of a message box.
    /// </summary>
    public class WinDocumentsTests
    {
        /// <summary>A window template that is a form, as the program's windows have (set before the view, as XAF does).</summary>
        private sealed class FormTemplate : Form, IWindowTemplate
        {
            /// <summary>
            /// ShowInTaskbar false keeps the never-shown form out of the taskbar once its handle is
            /// created.
            /// </summary>
            public FormTemplate() { ShowInTaskbar = false; }
            public bool IsSizeable { get; set; }
            /// <summary>
            /// With no action containers the template places no actions; the tests run actions
            /// through the harness by id instead.
            /// </summary>
            public IActionContainer DefaultContainer { get { return null; } }
            public ICollection<IActionContainer> GetContainers() { return new List<IActionContainer>(); }
            /// <summary>
            /// SetView, SetCaption and SetStatus do nothing, because the tests read only the form's
            /// own child controls.
            /// </summary>
            public void SetView(View view) { }
            public void SetCaption(string caption) { }
            public void SetStatus(ICollection<string> statusMessages) { }
        }

        /// <summary>The list of T in a window whose form is there before the view, with these rows selected; the form's summary label text.</summary>
        private static string SelectionSummary<T>(HeadlessApp app, params Guid[] ids)
        {
            // The window starts with no template; the form is attached next, so code reacting to
            // the view already finds Frame.Template to be a Form.
            Window window = app.CreateWindow(TemplateContext.View, null, false);
            var form = new FormTemplate();
            // Reading Handle creates the form's native window, so controls added to it and work
            // posted to it have a window to run on, although the form is never shown.
            IntPtr handle = form.Handle;
            window.SetTemplate(form);
            // The list view gets this same object space, so the objects loaded below are the
            // list's own instances and the selection matches grid rows.
            IObjectSpace os = app.CreateObjectSpace(typeof(T));
            window.SetView(app.CreateListView(os, typeof(T), true));
            // Select makes the first object current. Because more than one object is passed, it
            // builds the grid and selects the further rows, so the label covers all of them.
            app.Select(window, ids.Select(x => (object)os.GetObjectByKey<T>(x)).ToArray());
            // The label is found by its Name among the form's direct children. Its whole text is
            // returned, and the callers search it for the count in brackets and the total.
            return form.Controls["summaryLabel"].Text;
        }

        [Fact]
        public void SelectedInvoicesShowTheirCountAndTotals()
        {
            // The database is a fresh temp folder with its own settings file. Start sets up,
            // starts and logs on, throwing if the logon fails. The using blocks dispose the app
            // first, then the database.
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The ids are collected while the object space is open and used after it is
                // disposed, to reload the rows into the list.
                var ids = new List<Guid>();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    Currency eur = os.GetObjects<Currency>().First(x => x.Name == "EUR");
                    // Three invoices are made but only the first two are selected, so the 40 must
                    // stay out of the total: 100 + 250 = 350.
                    foreach (decimal amount in new[] { 100m, 250m, 40m })
                    {
                        Invoice invoice = os.CreateObject<Invoice>();
                        invoice.Customer = acme;
                        invoice.Currency = eur;
                        // One line of quantity 1 at the given price makes each invoice's total
                        // equal to that amount.
                        InvoiceDetail line = os.CreateObject<InvoiceDetail>();
                        line.Invoice = invoice;
                        line.Quantity = 1;
                        line.Price = amount;
                        // Changes are committed on each loop pass, so every invoice is saved
                        // before its Id is recorded.
                        os.CommitChanges();
                        ids.Add(invoice.Id);
                    }
                }

                string summary = SelectionSummary<Invoice>(app, ids[0], ids[1]);

                Assert.Contains("(2)", summary);
                // The expected total is formatted with N2 under the thread's current culture, so
                // the test does not fix a decimal or group separator. The currency name follows
                // after one space.
                Assert.Contains((350m).ToString("N2") + " EUR", summary);
            }
        }

        [Fact]
        public void SelectedExpensesShowTheirCountAndTotals()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                var ids = new List<Guid>();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Expense)))
                {
                    Currency eur = os.GetObjects<Currency>().First(x => x.Name == "EUR");
                    // Selecting the first two expenses gives 12 + 30 = 42; the 7 is left
                    // unselected.
                    foreach (decimal amount in new[] { 12m, 30m, 7m })
                    {
                        Expense expense = os.CreateObject<Expense>();
                        expense.Currency = eur;
                        expense.Amount = amount;
                        os.CommitChanges();
                        ids.Add(expense.Id);
                    }
                }

                string summary = SelectionSummary<Expense>(app, ids[0], ids[1]);

                Assert.Contains("(2)", summary);
                Assert.Contains((42m).ToString("N2") + " EUR", summary);
            }
        }

        [Fact]
        public void SelectedJobsAndPaymentsShowTheirCountAndTotals()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                var jobs = new List<Guid>();
                var payments = new List<Guid>();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    Currency eur = os.GetObjects<Currency>().First(x => x.Name == "EUR");
                    foreach (decimal amount in new[] { 100m, 250m, 40m })
                    {
                        // The asserted totals assume that a job's total equals the amount passed
                        // here, as the 350 checked below requires.
                        TranslationJob job = DocumentsTestData.Job(os, acme, translation, amount, 1);
                        job.Currency = eur;
                        Payment payment = os.CreateObject<Payment>();
                        payment.Customer = acme;
                        payment.Currency = eur;
                        payment.Amount = amount;
                        os.CommitChanges();
                        jobs.Add(job.Id);
                        payments.Add(payment.Id);
                    }
                }

                string jobSummary = SelectionSummary<TranslationJob>(app, jobs[0], jobs[1]);
                // The payments are taken from the second and third rows, not the first, so their
                // total is 250 + 40 = 290 while the jobs' is 100 + 250 = 350. Summing the wrong
                // rows would give a different number.
                string paymentSummary = SelectionSummary<Payment>(app, payments[1], payments[2]);

                Assert.Contains("(2)", jobSummary);
                Assert.Contains((350m).ToString("N2") + " EUR", jobSummary);
                Assert.Contains("(2)", paymentSummary);
                Assert.Contains((290m).ToString("N2") + " EUR", paymentSummary);
            }
        }

        /// <summary>
        /// Saves one job in Processing status whose Term is the day after its Date at 18:00, and
        /// returns its key. The delivery, preset-deadline, stopwatch and folder tests rely on these
        /// values.
        /// </summary>
        private static Guid Job(HeadlessApp app)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                job.Date = new DateTime(2026, 5, 10);
                job.Term = new DateTime(2026, 5, 11, 18, 0, 0);
                job.Status = ProjectStatus.Processing;
                os.CommitChanges();
                return job.Id;
            }
        }

        /// <summary>
        /// Returns the Windows Forms control of the editor for a property. Controls are made
        /// lazily, so when the editor has none yet, the whole view's controls are created. A wrong
        /// T, or an item that is not a property editor, fails with InvalidCastException.
        /// </summary>
        private static T Control<T>(Window detail, string property) where T : class
        {
            var editor = (PropertyEditor)((DetailView)detail.View).FindItem(property);
            if (editor.Control == null)
                ((DetailView)detail.View).CreateControls();
            return (T)editor.Control;
        }

        [Fact]
        public void DeliveryButtonsMarkTheJobSentWithDeliveryAtTheDeadlineOrNow()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = Job(app);

                // ShowDetail loads the object into a fresh object space of its own. The assertions
                // therefore read the window's copy through CurrentObject, not the instance fetched
                // here.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id));
                var job = (TranslationJob)detail.View.CurrentObject;
                var delivery = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "DeliveryDate");
                // The buttons are told apart by their predefined kind: Delete sets delivery to the
                // deadline, and Close sets it to the current time.
                var buttons = delivery.Properties.Buttons.Cast<EditorButton>().ToList();

                // After the Delete-kind button the job is Sent, and its DeliveryDate equals Term,
                // the next-day 18:00 value set by Job.
                delivery.PerformClick(buttons.Single(x => x.Kind == ButtonPredefines.Delete));
                Assert.Equal(ProjectStatus.Sent, job.Status);
                Assert.Equal(job.Term, job.DeliveryDate);

                // The time is taken before the click, so InRange holds the new delivery time
                // between the moments just before and just after the click.
                DateTime before = DateTime.Now;
                delivery.PerformClick(buttons.Single(x => x.Kind == ButtonPredefines.Close));
                Assert.InRange(job.DeliveryDate.Value, before, DateTime.Now);
            }
        }

        [Fact]
        public void PresetDeadlineIsTheJobsDateAtThePresetTimePlusItsDays()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = Job(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(UserCustomDeadline)))
                {
                    UserCustomDeadline preset = os.CreateObject<UserCustomDeadline>();
                    // Only the time of day counts. The expected deadline is 17:30 on the job's
                    // Date, moved forward by DaysAdded, here two days.
                    preset.TimeValue = new DateTime(2000, 1, 1, 17, 30, 0);
                    preset.DaysAdded = 2;
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id));
                // This call is made only to create the view's controls, which builds the editor
                // and its context menu.
                Control<Control>(detail, "Term");
                var editor = ((DetailView)detail.View).FindItem("Term");
                // The preset menu sits in a private field of the editor's base class, so it is
                // read by reflection. The test takes the first menu item to be the preset saved
                // above.
                var menu = (ContextMenu)editor.GetType().BaseType.GetField("contextMenuTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                menu.MenuItems[0].PerformClick();

                // The result is Date plus 2 days at the preset's 17:30, not at the job's 18:00
                // deadline time.
                Assert.Equal(new DateTime(2026, 5, 12, 17, 30, 0), ((TranslationJob)detail.View.CurrentObject).Term);
            }
        }

        [Fact]
        public void StopwatchAddsTheTimedSecondsToTheJobsWorkTime()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = Job(app);

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id));
                var time = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "EditTime");
                // Reading Handle gives the editor a native window, as a shown control has, before
                // the stopwatch starts.
                IntPtr handle = time.Handle;
                var buttons = time.Properties.Buttons.Cast<EditorButton>().ToList();
                // The start and stop buttons are picked by their tooltip text; Single fails if
                // either text is missing or repeated.
                EditorButton start = buttons.Single(x => x.ToolTip == "Start timer");
                EditorButton stop = buttons.Single(x => x.ToolTip == "Stop timer");

                time.PerformClick(start);
                DateTime end = DateTime.Now.AddSeconds(2.6);
                // DoEvents pumps messages, so Windows Forms timers on this thread can tick during
                // the wait. The 20 ms sleep keeps the loop from spinning. About 2.6 seconds pass
                // between the two clicks.
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                time.PerformClick(stop);

                TimeSpan worked = ((TranslationJob)detail.View.CurrentObject).EditTime;
                // After about 2.6 seconds, a count truncated to whole seconds gives 2 and a
                // rounded one gives 3. Both fall inside the range, as does a small overshoot of
                // the wait.
                Assert.InRange(worked, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(3));
                // Stopping must enable Start again for the next timing.
                Assert.True(start.Enabled);
            }
        }

        [Fact]
        public void AStopwatchNeverStartedStaysStoppedWhenTheComputerWakes()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = Job(app);

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(id));
                // Reading Handle gives the editor its native window, as in the stopwatch test.
                IntPtr handle = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "EditTime").Handle;
                var editor = ((DetailView)detail.View).FindItem("EditTime");
                // The handler for the system's power-mode event is private, so it is called by
                // reflection with a null sender. It is called first with Suspend and then with
                // Resume, as sleeping and waking the computer would raise it.
                MethodInfo power = editor.GetType().GetMethod("SystemEvents_PowerModeChanged", BindingFlags.NonPublic | BindingFlags.Instance);
                power.Invoke(editor, new object[] { null, new Microsoft.Win32.PowerModeChangedEventArgs(Microsoft.Win32.PowerModes.Suspend) });
                power.Invoke(editor, new object[] { null, new Microsoft.Win32.PowerModeChangedEventArgs(Microsoft.Win32.PowerModes.Resume) });
                // For 1.6 seconds, messages are pumped, giving time for a stopwatch started by the
                // Resume to count at least one second. EditTime must still be zero afterwards.
                DateTime end = DateTime.Now.AddSeconds(1.6);
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                Assert.Equal(TimeSpan.Zero, ((TranslationJob)detail.View.CurrentObject).EditTime);
            }
        }

        [Fact]
        public void ApplyingANewInvoiceNumberFormatRenumbersTheInvoices()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    for (int i = 0; i < 2; i++)
                    {
                        Invoice invoice = os.CreateObject<Invoice>();
                        invoice.Customer = acme;
                        os.CommitChanges();
                    }
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(User)).GetObjects<User>().First());
                var user = (User)detail.View.CurrentObject;
                // The format is a composite one: with d3 padding to three digits, DocNum 7 becomes
                // "INV-007". The assertion below builds the same string from each invoice's
                // DocNum.
                user.InvoiceNumberFormat = "INV-{0:d3}";
                // The user is saved first, so the stored user holds the new format before the
                // apply button uses it.
                app.Execute(detail, "Save");
                var format = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "InvoiceNumberFormat");
                // The Glyph-kind button of the format editor applies the format to the invoices
                // already saved.
                format.PerformClick(format.Properties.Buttons.Cast<EditorButton>().Single(x => x.Kind == ButtonPredefines.Glyph));

                // The success text arrives through ShowMessage, which the harness records in
                // app.Messages instead of showing it.
                Assert.Contains("Changes has been successfully applied.", app.Messages);
                // Every saved invoice is checked, and each must carry the number built from its
                // own DocNum.
                Assert.All(app.CreateObjectSpace(typeof(Invoice)).GetObjects<Invoice>(), x => Assert.Equal("INV-" + x.DocNum.ToString("d3"), x.Number));
            }
        }

        [Fact]
        public void ApplyingANumberFormatWhileTheDatabaseIsLockedSaysWhyNothingWasSaved()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Invoice invoice = os.CreateObject<Invoice>();
                    invoice.Customer = DocumentsTestData.Customer(os, "Acme");
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(User)).GetObjects<User>().First());
                ((User)detail.View.CurrentObject).InvoiceNumberFormat = "INV-{0:d3}";
                app.Execute(detail, "Save");
                var format = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "InvoiceNumberFormat");
                // Another program (a second copy, a backup) holds the database's write lock while the user applies.
                using (var other = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + db.File))
                {
                    // This is a second connection to the same database file. Its Serializable
                    // transaction stays open while the apply button is clicked.
                    other.Open();
                    // Ending the using block disposes the uncommitted transaction, which ADO.NET
                    // rolls back. The lock is therefore gone before the assertions reload the
                    // invoices.
                    using (other.BeginTransaction(System.Data.IsolationLevel.Serializable))
                        format.PerformClick(format.Properties.Buttons.Cast<EditorButton>().Single(x => x.Kind == ButtonPredefines.Glyph));
                }

                // Three checks follow: no success message, some message mentioning the lock, and
                // no invoice carrying the new-style number.
                Assert.DoesNotContain("Changes has been successfully applied.", app.Messages);
                Assert.Contains(app.Messages, x => x.Contains("locked"));
                Assert.All(app.CreateObjectSpace(typeof(Invoice)).GetObjects<Invoice>(), x => Assert.NotEqual("INV-" + x.DocNum.ToString("d3"), x.Number));
            }
        }

        [Fact]
        public void SavingAnAssignmentPostsItAndSavesItsJobsOpenWindow()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid assignmentId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                    assignment.TranslationJob = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                    Contractor jana = os.CreateObject<Contractor>();
                    jana.Name = "Jana";
                    assignment.Contractor = jana;
                    assignment.Currency = os.GetObjects<Currency>().First(x => x.Name == "EUR");
                    TranslationAssignmentDetail row = os.CreateObject<TranslationAssignmentDetail>();
                    row.TranslationAssignment = assignment;
                    row.Quantity = 100;
                    row.Rate = 0.5m;
                    os.CommitChanges();
                    assignmentId = assignment.Id;
                }
                // This object space is not disposed, so stored stays readable while both windows
                // are open.
                TranslationAssignment stored = app.CreateObjectSpace(typeof(TranslationAssignment)).GetObjectByKey<TranslationAssignment>(assignmentId);

                // The job's window has its own object space, where "Rush" stays an unsaved change
                // until the assignment window saves.
                Window jobWindow = app.ShowDetail(stored.TranslationJob);
                ((TranslationJob)jobWindow.View.CurrentObject).Notes = "Rush";
                Window detail = app.ShowDetail(stored);
                ((TranslationAssignment)detail.View.CurrentObject).Notes = "Checked";
                // Only the assignment window's Save runs, yet the job window's change is expected
                // to be committed with it.
                app.Execute(detail, "Save");

                // IsModified false shows the job window's change was saved there. Reading through
                // a new object space shows it reached the database.
                Assert.False(jobWindow.View.ObjectSpace.IsModified);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    TranslationAssignment saved = os.GetObjectByKey<TranslationAssignment>(assignmentId);
                    Assert.Equal("Rush", saved.TranslationJob.Notes);
                }
            }
        }

        /// <summary>A new invoice to "Acme" of 2 x 60, filled further by <paramref name="fill"/>, saved from its window under invoice-based accounting.</summary>
        private static void SaveInvoiceOfTwoLinesOf60UnderInvoiceBasedAccounting(HeadlessApp app, Action<Invoice, IObjectSpace> fill)
        {
            // ShowDetail with a Type creates a new Invoice in the window's own object space, so
            // the customer, tax and line are all made in that same space.
            Window detail = app.ShowDetail(typeof(Invoice));
            var invoice = (Invoice)detail.View.CurrentObject;
            invoice.Customer = DocumentsTestData.Customer(detail.View.ObjectSpace, "Acme");
            // fill runs after the customer is set and before the single line of 2 × 60, 120 net,
            // is added.
            fill(invoice, detail.View.ObjectSpace);
            InvoiceDetail line = detail.View.ObjectSpace.CreateObject<InvoiceDetail>();
            line.Invoice = invoice;
            line.Quantity = 2;
            line.Price = 60;
            // The accounting method is a static session setting. It is switched only around Save
            // and set back to JobBased in finally, even when Save throws, so later tests run under
            // job-based accounting.
            SessionParametersUser.EarningAccountingMethod = EarningAccountingMethod.InvoiceBased;
            try
            {
                app.Execute(detail, "Save");
            }
            finally
            {
                SessionParametersUser.EarningAccountingMethod = EarningAccountingMethod.JobBased;
            }
        }

        [Fact]
        public void SavingAnInvoicePostsItsLedgerTransactions()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Invoice-based accounting: the invoice, not a job, charges the customer its amount.
                SaveInvoiceOfTwoLinesOf60UnderInvoiceBasedAccounting(app, (invoice, os) => { });

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Invoice saved = os.GetObjects<Invoice>().Single();
                    // Math.Abs makes the check hold whichever sign the postings carry; the sum
                    // must be 2 × 60 = 120.
                    Assert.Equal(120m, Math.Abs(saved.RegMutualExchangeCollection.Sum(x => x.Amount)));
                }
            }
        }

        [Fact]
        public void SavingATaxedInvoiceBooksItsNetAmountAsEarning()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                SaveInvoiceOfTwoLinesOf60UnderInvoiceBasedAccounting(app, (invoice, os) =>
                {
                    invoice.Currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    Tax vat = os.CreateObject<Tax>();
                    vat.Name = "VAT";
                    // A rate of 20 gives 120 × 20 / 100 = 24 of tax, so the gross AmountBase
                    // asserted below is 144.
                    vat.Rate = 20;
                    invoice.Tax1 = vat;
                });

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Invoice saved = os.GetObjects<Invoice>().Single();
                    Assert.Equal(144m, saved.AmountBase);
                    // The earning is the net 120 in the base currency too; the tax is not income.
                    Assert.Equal(120m, saved.RegEarningCollection.Single().AmountBase);
                }
            }
        }

        [Fact]
        public void SavingAnInvoiceRefreshesTheOpenWindowOfItsJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    jobId = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"), DocumentsTestData.WorkType(os, "Translation"), 1000, 0.1m).Id;
                    os.CommitChanges();
                }
                Window jobWindow = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));

                // ListWith gives a list window holding the job. "simple" names a choice item of
                // the invoice action, matched by id, caption or data. Execute returns the newest
                // window, which is the new invoice's.
                Window invoice = app.Execute(DocumentsTestData.ListWith<TranslationJob>(app, jobId), "JobCreateInvoiceAction", "simple");
                app.Execute(invoice, "Save");

                // The job window was opened before the invoice was made, and the test never
                // reloads it. Invoiced here therefore means saving the invoice refreshed that
                // window's object.
                Assert.Equal(JobStatusPayment.Invoiced, ((TranslationJob)jobWindow.View.CurrentObject).StatusPayment);
            }
        }

        [Fact]
        public void NumberFormatTestShowsAnExampleAndKeepsTheTestedFormat()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(User)).GetObjects<User>().First());
                var format = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "JobNumberFormat");
                // The Ellipsis-kind button opens the tester as a popup, and app.Popup returns the
                // newest window.
                format.PerformClick(format.Properties.Buttons.Cast<EditorButton>().Single(x => x.Kind == ButtonPredefines.Ellipsis));

                var tester = (NorneVio.Module.BusinessObjects.NonPersistent.NPNumberFormatTester)app.Popup.View.CurrentObject;
                tester.FormatString = "J-{0:d5}";
                // d5 pads to five digits, so any number below 10000 begins with 0; 42 gives
                // "J-00042", hence the check for "J-0".
                tester.GetResultString();
                Assert.StartsWith("J-0", tester.ResultString);
                // Accepting the popup must copy the tested format into the user's JobNumberFormat.
                app.Accept();

                Assert.Equal("J-{0:d5}", ((User)detail.View.CurrentObject).JobNumberFormat);
            }
        }

        [Fact]
        public void ContractorLookupOfAnAssignmentShowsTheContractorsDefaultRates()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid assignmentId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    Contractor jana = os.CreateObject<Contractor>();
                    jana.Name = "Jana";
                    jana.MinCharge = 25;
                    foreach (var rate in new[] { Tuple.Create("Translation", 0.08m), Tuple.Create("Proofreading", 0.03m) })
                    {
                        ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
                        price.Contractor = jana;
                        price.WorkType = DocumentsTestData.WorkType(os, rate.Item1);
                        price.RateValue = rate.Item2;
                    }
                    TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                    assignment.TranslationJob = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                    assignment.Contractor = jana;
                    os.CommitChanges();
                    assignmentId = assignment.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationAssignment)).GetObjectByKey<TranslationAssignment>(assignmentId));
                var lookup = Control<DevExpress.XtraEditors.BaseEdit>(detail, "Contractor");

                // The SuperTip item texts are joined by newlines. The expected pieces include the
                // tooltip's bold red markup and each rate as decimal's ToString writes it under
                // the current culture.
                string tip = string.Join("\n", lookup.SuperTip.Items.OfType<DevExpress.Utils.ToolTipItem>().Select(x => x.Text));
                Assert.Contains("Translation - <b><color=red>" + 0.08m, tip);
                Assert.Contains("Proofreading - <b><color=red>" + 0.03m, tip);
                // The minimum charge of 25 must appear in "n2" form, with two decimals and the
                // culture's separator.
                Assert.Contains((25m).ToString("n2"), tip);
            }
        }

        [Fact]
        public void CustomerLookupOfAJobShowsTheCustomersDefaultRatesAndRounding()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    // A Round of 3 is expected back in the tip as "Default rounding (decimals):
                    // 3".
                    acme.Round = 3;
                    foreach (var rate in new[] { Tuple.Create("Translation", 0.12m), Tuple.Create("Proofreading", 0.05m) })
                    {
                        CustomerDefaultRate price = os.CreateObject<CustomerDefaultRate>();
                        price.Customer = acme;
                        price.WorkType = DocumentsTestData.WorkType(os, rate.Item1);
                        price.RateValue = rate.Item2;
                    }
                    TranslationJob job = DocumentsTestData.Job(os, acme);
                    os.CommitChanges();
                    jobId = job.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                var lookup = Control<DevExpress.XtraEditors.BaseEdit>(detail, "Customer");

                string tip = string.Join("\n", lookup.SuperTip.Items.OfType<DevExpress.Utils.ToolTipItem>().Select(x => x.Text));
                // These defaults set no language, fuzzy or work field, so the bracketed "all"
                // placeholders are expected between the work type and the rate.
                Assert.Contains("Translation - [all languages] - [all fuzzies] - [all work fields] - <b><color=red>" + 0.12m, tip);
                Assert.Contains("Proofreading - [all languages] - [all fuzzies] - [all work fields] - <b><color=red>" + 0.05m, tip);
                Assert.Contains("Default rounding (decimals): 3", tip);
            }
        }

        [Theory]
        [InlineData(typeof(TranslationAssignment), "AssignmentQuickFilterAction")]
        [InlineData(typeof(Invoice), "InvoiceQuickFilterAction")]
        [InlineData(typeof(TranslationJob), "JobQuickFilterAction")]
        [InlineData(typeof(TranslationProject), "TranslationProjectQuickFilterAction")]
        public void QuickFilterByMonthFiltersTheGrid(Type type, string actionId)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(type))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    // One record is dated this month and two are dated a month ago, so filtering
                    // on last month must leave exactly two.
                    foreach (int months in new[] { 0, -1, -1 })
                    {
                        object record = os.CreateObject(type);
                        // The null-conditional skips types that have no Customer property. Date
                        // has no such guard, so every tested type must have a Date.
                        type.GetProperty("Customer")?.SetValue(record, acme);
                        type.GetProperty("Date").SetValue(record, DateTime.Today.AddMonths(months));
                    }
                    os.CommitChanges();
                }

                Window list = app.ShowList(type);
                ((ListView)list.View).CreateControls();
                // This is the first day of the previous month. Execute passes it to a parametrized
                // action, or, for a single-choice action, picks the item whose Data equals it.
                DateTime month = new DateTime(DateTime.Today.AddMonths(-1).Year, DateTime.Today.AddMonths(-1).Month, 1);
                app.Execute(list, actionId, month);

                var grid = (DevExpress.XtraGrid.GridControl)((ListView)list.View).Editor.Control;
                // The grid's filter string is parsed back into criteria and tested against every
                // object in the list's space. The filter itself, not only the shown rows, must
                // select two records.
                string filter = ((DevExpress.XtraGrid.Views.Grid.GridView)grid.FocusedView).ActiveFilterString;
                var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(filter);
                Assert.Equal(2, list.View.ObjectSpace.GetObjects(type).Cast<object>().Count(x => list.View.ObjectSpace.IsObjectFitForCriteria(x, criteria)));
                // The visible rows of the DataGridView inside the grid control must also number
                // two.
                Assert.Equal(2, grid.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Count(x => x.Visible));
            }
        }

        [Fact]
        public void RefreshingTheInvoiceListRebuildsItsQuickFilterOnce()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Two invoices of 100 and 50 are saved. Each quick-filter item caption is expected
                // to show their total of 150.
                DocumentsTestData.Invoices(app, 100m, 50m);
                Window list = app.ShowList<Invoice>();
                // Refreshing the object space makes the list rebuild its quick filter. A count of
                // 2 afterwards means the items were replaced rather than added to.
                list.View.ObjectSpace.Refresh();

                var items = ((DevExpress.ExpressApp.Actions.SingleChoiceAction)app.Action(list, "InvoiceQuickFilterAction")).Items;
                Assert.Equal(2, items.Count);
                Assert.All(items, x => Assert.Contains((150m).ToString("n2"), x.Caption));
            }
        }

        [Fact]
        public void CancellingTheFolderDialogLeavesTheJobFolderNotFixed()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Job saves a new job and returns its key, which is loaded straight into the
                // detail window.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(Job(app)));
                var folder = Control<DevExpress.XtraEditors.ButtonEdit>(detail, "Folder");

                // ModalDialogs answers a folder dialog with Cancel when AnswerFile has queued no
                // path, so no folder is chosen.
                folder.PerformClick(folder.Properties.Buttons[0]); // the folder dialog is cancelled
                // When no folder is chosen, FolderFixed must keep its false value.
                Assert.False(((TranslationJob)detail.View.CurrentObject).FolderFixed);
            }
        }
    }
}

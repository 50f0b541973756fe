/*
 * Jobs (TranslationJobController and the controllers of a job's nested lists), run as the user runs
 * them: records made in the test's database, the job list or detail shown in the program's window,
 * the action executed on the selection.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    public class JobTests
    {
        [Fact]
        public void ChangeStatusSetsTheStatusOfEverySelectedJob()
        {
            // Each test builds its own database and headless application, and the nested usings
            // dispose the application before the database. Records made through one object space
            // are read back through a fresh one, so every assertion checks what was actually
            // committed and not what a view still holds in memory.
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The helper returns the ids of three saved jobs. Only the first two are selected
                // below, so the third one shows whether the action touches anything beyond the
                // selection.
                Guid[] ids = DocumentsTestData.Jobs(app, 3);

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids[0], ids[1]);
                // "OnHold" is the id of the action item that gets executed. The assertions read
                // the status values back from a new object space.
                app.Execute(list, "JobChangeStatus", "OnHold");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Assert.Equal(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(ids[0]).Status);
                    Assert.Equal(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(ids[1]).Status);
                    // The third job was never selected, so its status must not have moved to
                    // OnHold.
                    Assert.NotEqual(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(ids[2]).Status);
                }
            }
        }

        [Fact]
        public void ASaveAfterAPlainSaveStillRaisesTheJobToTheMinimumCharge()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The id is taken after the commit so the detail view below can load the same
                // record through a different object space.
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    // With a minimum charge of 50 on the customer, the minimum rule only matters
                    // once the job's own amount drops below 50.
                    acme.MinCharge = 50;
                    // The job has a quantity of 1000 at a price of 0.1, which gives 100. That is
                    // above the minimum, so nothing is raised when the job is created.
                    TranslationJob job = DocumentsTestData.Job(os, acme, DocumentsTestData.WorkType(os, "Translation"), 1000, 0.1m);
                    os.CommitChanges();
                    jobId = job.Id;
                }

                // The detail view gets its object from a new object space. Edits made here
                // therefore belong to the view's own space and not to the one that created the
                // job.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                var shown = (TranslationJob)detail.View.CurrentObject;
                shown.ProjectName = "Manual";
                // This first save only changes the project name. The test then checks that the
                // minimum-charge step still runs on the save that follows it.
                app.Execute(detail, "Save");
                // The new quantity of 200 at 0.1 gives 20, which is below the customer's minimum
                // of 50. After the next save the stored amount is expected to be raised to 50.
                shown.TranslationJobDetailCollection.Single().Quantity = 200;
                // Two Yes answers are queued before the save, so any prompts that save raises are
                // answered Yes without a window waiting for input.
                app.Answer(System.Windows.Forms.DialogResult.Yes, System.Windows.Forms.DialogResult.Yes);
                app.Execute(detail, "Save");

                // The amount is read from a new object space, so it shows the committed value of
                // 50 and not just the edited object in the view.
                Assert.Equal(50m, app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId).Amount);
            }
        }

        [Fact]
        public void CreateInvoiceFromSelectedJobsOpensAnInvoiceWithALinePerJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid first, second;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    // Both jobs belong to the same customer, which is the case where creating an
                    // invoice is allowed. A quantity of 1000 at 0.1 and one of 500 at 0.1 give the
                    // jobs different amounts.
                    first = DocumentsTestData.Job(os, acme, translation, 1000, 0.1m).Id;
                    second = DocumentsTestData.Job(os, acme, translation, 500, 0.1m).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, first, second);
                // "simple" is the item id of the create-invoice action. The window the action
                // returns holds the new invoice.
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");

                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                Assert.Equal("Acme", invoice.Customer.Name);
                // Both sides are sorted because the invoice lines are not expected in any fixed
                // order. Only the set of linked job ids is compared: one line per selected job.
                Assert.Equal(new[] { first, second }.OrderBy(x => x), invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).OrderBy(x => x));
                Assert.False(invoice.AdvanceInvoice);
            }
        }

        [Fact]
        public void CreateInvoiceRefusesJobsOfTwoCustomers()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid first, second;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // Each job gets its own customer, so the selection mixes two customers.
                    first = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme")).Id;
                    second = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Globex")).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, first, second);
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");

                // Getting the list window itself back means no invoice window was opened. The
                // refusal shows up only as the one recorded message.
                Assert.Same(list, shown);
                Assert.Single(app.Messages);
            }
        }

        [Fact]
        public void CreateAssignmentsMakesOneAssignmentPerWorkTypeOfTheJobsTasks()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    WorkingType proofreading = DocumentsTestData.WorkType(os, "Proofreading");
                    // Besides the main translation line (quantity 1000 at 0.1), the job gets a
                    // proofreading task with the arguments 2 and 30. Those make the two work types
                    // the assignments are grouped by.
                    id = DocumentsTestData.Job(os, acme, translation, 1000, 0.1m, proofreading, 2, 30).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, id);
                app.Execute(list, "JobCreateAssignmentAction", "multiple");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    // All assignments in the database are loaded, so they are narrowed down to the
                    // ones linked to this job. The null check skips assignments that have no job.
                    var assignments = os.GetObjects<TranslationAssignment>().Where(x => x.TranslationJob != null && x.TranslationJob.Id == id).ToList();
                    Assert.Equal(2, assignments.Count);
                    // Two assignments, one per work type, whose detail quantities sorted ascending
                    // are 2 from the proofreading task and 1000 from the translation line.
                    Assert.Equal(new[] { 2m, 1000m }, assignments.SelectMany(x => x.TranslationAssignmentDetailCollection).Select(x => x.Quantity).OrderBy(x => x));
                }
            }
        }

        [Fact]
        public void SaveAndInvoiceSavesTheNewJobAndOpensItsInvoice()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The helper opens a detail view on a new, unsaved job for the named customer.
                Window detail = DocumentsTestData.NewJobOf(app, "Acme");
                var job = (TranslationJob)detail.View.CurrentObject;
                job.ProjectName = "Manual";
                // "invoice_create" is meant to save the job and open an invoice for it. The
                // returned window is the invoice's view.
                Window shown = app.Execute(detail, "JobSaveOptionsAction", "invoice_create");

                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                // The single invoice line links back to the job that was just saved. That means
                // the job had its id and was committed before the invoice was built.
                Assert.Equal(job.Id, invoice.InvoiceDetailCollection.Single().TranslationJob.Id);
                Assert.Equal("Acme", invoice.Customer.Name);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // Reading the project name through a new object space proves that the save
                    // reached the database.
                    Assert.Equal("Manual", os.GetObjectByKey<TranslationJob>(job.Id).ProjectName);
                }
            }
        }

        [Fact]
        public void ChangeDeadlineSetsTheTermOfEverySelectedJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Jobs(app, 3);

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids[0], ids[1]);
                // The action opens a popup with a date parameter object. The test sets its date
                // and then accepts it.
                Window popup = app.Execute(list, "JobChangeDeadlineAction");
                ((DialogDate)popup.View.CurrentObject).Date = new DateTime(2030, 5, 6, 17, 0, 0);
                // Accept with no window argument confirms the popup that is currently open, which
                // applies the date to the selected jobs.
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Assert.Equal(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[0]).Term);
                    Assert.Equal(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[1]).Term);
                    // The third job was not selected, so its term must differ from the date that
                    // was set.
                    Assert.NotEqual(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[2]).Term);
                }
            }
        }

        [Fact]
        public void BatchChangeOverwritesTheTickedFieldsOfEverySelectedJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The callback gets each job and its index, so the PO numbers come out as PO-0,
                // PO-1 and PO-2, and every note is "old".
                Guid[] ids = DocumentsTestData.Jobs(app, 3, (job, i) => { job.PONumber = "PO-" + i; job.Notes = "old"; });

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids[0], ids[1]);
                Window popup = app.Execute(list, "JobBatchChange");
                var parameters = (BatchChangeParameters)popup.View.CurrentObject;
                // Only fields whose Active flag is set are overwritten. Here that is Notes alone,
                // while PO stays unticked.
                parameters.ActiveNotes = true;
                parameters.Notes = "batch note";
                parameters.PO = "PO-77";                     // not ticked: stays as it was
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob[] jobs = ids.Select(x => os.GetObjectByKey<TranslationJob>(x)).ToArray();
                    Assert.Equal(new[] { "batch note", "batch note", "old" }, jobs.Select(x => x.Notes));
                    // All three PO numbers keep their index-based values, including those of the
                    // two selected jobs. This shows that an unticked field is left alone even when
                    // a value was typed into it.
                    Assert.Equal(new[] { "PO-0", "PO-1", "PO-2" }, jobs.Select(x => x.PONumber));
                }
            }
        }

        /// <summary>A month item filters the grid to the jobs dated in that month, a customer item to the customer's jobs.</summary>
        [Fact]
        public void QuickFilterFiltersTheGridByMonthAndByCustomer()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // This is the first day of the current month. The jobs fall on day 2 and day 3 of
                // this month and on day 4 of the previous month.
                DateTime thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    Customer globex = DocumentsTestData.Customer(os, "Globex");
                    DocumentsTestData.Job(os, acme).Date = thisMonth.AddDays(1);
                    DocumentsTestData.Job(os, globex).Date = thisMonth.AddDays(2);
                    DocumentsTestData.Job(os, acme).Date = thisMonth.AddMonths(-1).AddDays(3);
                    os.CommitChanges();
                }

                Window list = app.ShowList<TranslationJob>();
                // The controls are created first so the list editor has a grid control whose
                // filter can be read.
                list.View.CreateControls();
                // The focused view of the list editor's grid control holds the active filter
                // criteria that the quick filter sets.
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)((ListView)list.View).Editor.Control).FocusedView;
                // These are all jobs in the list's object space. The grid's filter is checked
                // against them below instead of against drawn rows.
                var jobs = list.View.ObjectSpace.GetObjects<TranslationJob>().ToList();
                // Each job is tested in memory against the grid's current filter criteria, and the
                // matches come back as sorted "customer day" strings, for example "Acme 2".
                Func<string[]> shown = () => jobs.Where(x => new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(grid.ActiveFilterCriteria).Fit(x))
                    .Select(x => x.Customer.Name + " " + x.Date.Day).OrderBy(x => x).ToArray();

                // Passing the month's first day as the item's data filters the grid to that month.
                // Only the jobs on day 2 and day 3 pass, and the one on day 4 of last month is
                // left out.
                app.Execute(list, "JobQuickFilterAction", thisMonth);
                Assert.Equal(new[] { "Acme 2", "Globex 3" }, shown());
                // The item's data here is a customer object. The grid then shows that customer's
                // two jobs in both months and drops the other customer's job.
                app.Execute(list, "JobQuickFilterAction", jobs.First(x => x.Customer.Name == "Acme").Customer);
                Assert.Equal(new[] { "Acme 2", "Acme 4" }, shown());
            }
        }

        /// <summary>A value picked in the Customer header's menu filters the rows at once, also after Filters > Clear current filter.</summary>
        [Fact]
        public void HeaderValueFiltersTheRowsAfterClearCurrentFilter()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // One customer gets two jobs and the other gets one, so the value that is
                    // picked later leaves exactly one visible row.
                    Customer alder = DocumentsTestData.Customer(os, "Alder Press");
                    DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Birch Media"));
                    DocumentsTestData.Job(os, alder);
                    DocumentsTestData.Job(os, alder);
                    os.CommitChanges();
                }

                Window list = app.ShowList<TranslationJob>();
                list.View.CreateControls();
                // Clearing the current filter first reproduces the state in which the header's
                // value menu still has to filter the rows.
                app.Execute(list, "ManageFiltersAction", "clear");

                // Here the list editor's control hosts a WinForms DataGridView, and its Customer
                // column is located by its header text.
                var grid = ((System.Windows.Forms.Control)((ListView)list.View).Editor.Control).Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                int customer = grid.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Single(x => x.HeaderText == "Customer").Index;
                // The protected header-click handler is called through reflection with row index
                // -1, which is the header, and the right mouse button. This stands in for the user
                // opening the header's menu.
                typeof(System.Windows.Forms.DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] {
                    new System.Windows.Forms.DataGridViewCellMouseEventArgs(customer, -1, 0, 0, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, 0, 0, 0)) });
                // The header's value menu: the newest of the tool strips Mono's ToolStripManager keeps.
                var strips = (System.Collections.Generic.List<WeakReference>)typeof(System.Windows.Forms.ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                // The last live context menu strip in that list is the menu the header click just
                // built.
                var menu = strips.Select(x => x.Target).OfType<System.Windows.Forms.ContextMenuStrip>().Last();
                // Clicking the value item should filter the grid at once, with no further apply
                // step.
                menu.Items.Cast<System.Windows.Forms.ToolStripItem>().Single(x => x.Text == "Birch Media").PerformClick();

                // Only rows that are still visible count, so the result is the single job of the
                // customer that was picked.
                Assert.Equal(new[] { "Birch Media" }, grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Where(x => x.Visible).Select(x => ((TranslationJob)x.DataBoundItem).Customer.Name));
            }
        }

        [Fact]
        public void SaveAsTemplateKeepsTheJobAsANamedTemplateThatQuickCreationClones()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = DocumentsTestData.NewJobOf(app, "Acme");
                var job = (TranslationJob)detail.View.CurrentObject;
                job.Instructions = "Use the glossary";
                // The popup handler is registered before the action runs. When the action asks for
                // a template name, the callback fills it in and accepts that popup.
                app.AnswerPopup(w => { ((DialogOneString)w.View.CurrentObject).StringValue = "Acme standard"; app.Accept(w); });
                // "template" saves the job and keeps it as a template under the name typed into
                // the popup.
                app.Execute(detail, "JobSaveOptionsAction", "template");

                Guid templateId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(JobTemplate)))
                {
                    // Exactly one template exists, and it points at the job that was just saved.
                    JobTemplate template = os.GetObjects<JobTemplate>().Single();
                    Assert.Equal("Acme standard", template.Name);
                    Assert.Equal(job.Id, template.Job.Id);
                    templateId = template.Id;
                }
                // "refresh" rebuilds the quick-create items so the new template appears as an
                // item, keyed by its id as a string.
                app.Execute(app.MainWindow, "QuickCreateJobAction", "refresh");
                Window shown = app.Execute(app.MainWindow, "QuickCreateJobAction", templateId.ToString());
                var clone = (TranslationJob)shown.View.CurrentObject;
                // The clone has a new id but carries over the template job's customer and
                // instructions.
                Assert.NotEqual(job.Id, clone.Id);
                Assert.Equal("Acme", clone.Customer.Name);
                Assert.Equal("Use the glossary", clone.Instructions);
            }
        }

        /// <summary>"empty" opens a new job; a customer's item opens a copy of the customer's newest job.</summary>
        [Fact]
        public void QuickCreateOpensAnEmptyJobOrACopyOfTheCustomersLatestJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid customerId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    customerId = acme.Id;
                    TranslationJob old = DocumentsTestData.Job(os, acme);
                    // The two jobs are dated ten days ago and one day ago, so the copy should be
                    // taken from the one marked "latest" by its date.
                    old.Date = DateTime.Today.AddDays(-10);
                    old.Instructions = "old";
                    TranslationJob latest = DocumentsTestData.Job(os, acme);
                    latest.Date = DateTime.Today.AddDays(-1);
                    latest.Instructions = "latest";
                    os.CommitChanges();
                }

                // "empty" opens a job that has no customer set.
                Window empty = app.Execute(app.MainWindow, "QuickCreateJobAction", "empty");
                Assert.Null(((TranslationJob)empty.View.CurrentObject).Customer);
                // The items are refreshed after the jobs were committed so that the customer's
                // item exists, keyed by the customer id as a string.
                app.Execute(app.MainWindow, "QuickCreateJobAction", "refresh");
                Window copy = app.Execute(app.MainWindow, "QuickCreateJobAction", customerId.ToString());
                var job = (TranslationJob)copy.View.CurrentObject;
                // The copy is still a new object, which means opening it did not save it.
                Assert.True(job.Session.IsNewObject(job));
                Assert.Equal("latest", job.Instructions);
                Assert.Equal(customerId, job.Customer.Id);
            }
        }

        /// <summary>The job becomes a line of the invoice picked from the customer's invoices.</summary>
        [Fact]
        public void SaveAndAddToExistingInvoiceAddsTheJobAsALineOfThePickedInvoice()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid invoiceId, jobId, otherId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    // A quantity of 100 at a price of 1 gives this job its own line on the
                    // existing invoice.
                    TranslationJob other = DocumentsTestData.Job(os, acme, translation, 100, 1m);
                    otherId = other.Id;
                    // The job that is added later has a quantity of 1000 at 0.1, and its line
                    // amount is checked as 100.
                    jobId = DocumentsTestData.Job(os, acme, translation, 1000, 0.1m).Id;
                    os.CommitChanges();
                    Invoice invoice = os.CreateObject<Invoice>();
                    // The invoice is first built from the other job and committed, so the picker
                    // offers an invoice that already has one line.
                    invoice.CreateOnBasisOfTranslationProject(new System.Collections.Generic.List<TranslationJob> { other });
                    os.CommitChanges();
                    invoiceId = invoice.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                // "invoice_add" opens a picker over the customer's invoices. The chosen invoice is
                // taken from the picker's own object space before it is selected.
                Window picker = app.Execute(detail, "JobSaveOptionsAction", "invoice_add");
                app.Select(picker, picker.View.ObjectSpace.GetObjectByKey<Invoice>(invoiceId));
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Invoice invoice = os.GetObjectByKey<Invoice>(invoiceId);
                    // Afterwards the invoice links both jobs. The ids are sorted on both sides
                    // because line order is not asserted.
                    Assert.Equal(new[] { jobId, otherId }.OrderBy(x => x), invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).OrderBy(x => x));
                    // The new line's amount is 1000 × 0.1 = 100.
                    Assert.Equal(100m, invoice.InvoiceDetailCollection.Single(x => x.TranslationJob.Id == jobId).Amount);
                }
                // One message is expected after the job is added to the invoice.
                Assert.Single(app.Messages);
            }
        }

        /// <summary>The mail goes to the job's contact with the picked files; a job without a contact gets an error.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WriteMessageToPMComposesAMailWithThePickedJobFiles(bool withContact)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The folder sits inside the test database's folder. It holds two small files that
                // the job's file list should show.
                string folder = System.IO.Path.Combine(db.Folder, "job files");
                System.IO.Directory.CreateDirectory(folder);
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "source.docx"), "s");
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "target.docx"), "t");
                Guid jobId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                    // The job points at that folder, and the file picker lists its contents from
                    // there.
                    job.Folder = folder;
                    if (withContact)
                    {
                        // Only the case with a contact gets an employee with an email address. The
                        // other case leaves the contact null so the error branch runs.
                        job.CustomerContact = os.CreateObject<Employee>();
                        job.CustomerContact.FirstName = "Ann";
                        job.CustomerContact.Email = "ann@acme.test";
                    }
                    os.CommitChanges();
                    jobId = job.Id;
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, jobId);
                // The popup callback finds the Files list item in the dialog's detail view,
                // selects every row of its collection and accepts.
                app.AnswerPopup(w =>
                {
                    Frame files = ((ListPropertyEditor)((DetailView)w.View).FindItem("Files")).Frame;
                    app.Select(files, ((ListView)files.View).CollectionSource.List.Cast<object>().ToArray());
                    app.Accept(w);
                });
                // The returned window is either the composed mail or, when there is no contact,
                // the list itself.
                Window shown = app.Execute(list, "JobWriteMessageToPMAction");

                if (withContact)
                {
                    var mail = Assert.IsType<MailSenderMessage>(shown.View.CurrentObject);
                    Assert.Equal(jobId, mail.Job.Id);
                    // The single recipient is the contact's address, and every picked file in the
                    // folder becomes an external attachment.
                    Assert.Equal("ann@acme.test", mail.MailMessageRecipientCollection.Single().Email);
                    Assert.Equal(new[] { "source.docx", "target.docx" }, mail.MailMessageExternalAttachmentCollection.Select(x => System.IO.Path.GetFileName(x.FilePath)).OrderBy(x => x));
                }
                else
                {
                    // Getting the list window back means no mail was opened. The single message is
                    // the error for the job without a contact.
                    Assert.Same(list, shown);
                    Assert.Single(app.Messages);
                }
            }
        }
    }
}

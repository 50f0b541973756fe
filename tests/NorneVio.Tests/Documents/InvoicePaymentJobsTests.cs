/*
 * Invoicing and payment jobs as the user runs them: an invoice (simple, in advance) from selected
 * jobs, its customer check and per-client numbering, an invoice from the ready-to-invoice list,
 * payment reminders to the customer (drafts), jobs and expenses added to an invoice and its job data
 * reloaded, due amounts fixed, invoices added to a payment and supplier invoices to an outgoing
 * payment, assignments and expenses added to a supplier invoice (and its invoice-type check),
 * expense types moved to a category.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Drives invoicing, payment and expense-type actions the way a user does, through a headless
    /// application over a fresh local database made for each test. A test seeds records in its own
    /// object space and commits them. It then opens a list or detail window and executes an action
    /// by its id, with a choice item where the action offers several. It selects objects in any
    /// popup, accepts it, and rereads the outcome from a new object space, so the assertions see
    /// what was stored rather than what is on screen. Jobs seeds sent jobs worth 100 each, and
    /// Nested finds the editor whose Frame carries a collection's line actions.
    /// </summary>
    public class InvoicePaymentJobsTests
    {
        /// <summary>Jobs of the customers (one task each: 1000 x 0.1 = 100), sent, in one currency.</summary>
        private static Guid[] Jobs(HeadlessApp app, params string[] customers)
        {
            // All jobs are made in one object space and committed one at a time. A repeated
            // customer name is looked up again on the next pass, and the tests that pass a name
            // twice later call Single() on customers, so they need the repeated name to reuse one
            // customer rather than create a second.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                // FirstOrDefault yields null when no currency named EUR exists, which would leave
                // the jobs without a currency. The invoices and payments built later in these
                // tests look up the same currency, so all amounts stay in one currency.
                Currency eur = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                var ids = new Guid[customers.Length];
                for (int i = 0; i < customers.Length; i++)
                {
                    Customer customer = os.GetObjects<Customer>().FirstOrDefault(x => x.Name == customers[i]) ?? DocumentsTestData.Customer(os, customers[i]);
                    // Each job gets one task of 1000 at 0.1, so 100. Two jobs of a customer come
                    // to 200, the figure several tests assert on invoices and ready-to-invoice
                    // rows.
                    TranslationJob job = DocumentsTestData.Job(os, customer, translation, 1000, 0.1m);
                    job.Currency = eur;
                    // Marked sent so the jobs qualify for the ready-to-invoice rows checked below.
                    job.Status = ProjectStatus.Sent;
                    os.CommitChanges();
                    ids[i] = job.Id;
                }
                return ids;
            }
        }

        /// <summary>
        /// Finds the detail view's item by property name and casts it, so a wrong name or a view
        /// that is not a detail view throws at once instead of returning null. Line actions such as
        /// adding jobs, expenses or invoices are executed in the returned editor's Frame, not in
        /// the detail window.
        /// </summary>
        private static ListPropertyEditor Nested(Window detail, string collection)
        {
            return (ListPropertyEditor)((DetailView)detail.View).FindItem(collection);
        }

        /// <summary>
        /// Two sent jobs of one customer, selected together in a list, become one advance invoice
        /// with a line per job. The invoice is checked unsaved, as the current object of the window
        /// the action opened, and its 200 is 2 x 100.
        /// </summary>
        [Fact]
        public void CreateInvoiceFromSelectedJobsHasALinePerJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Both jobs belong to the same customer, which the action requires, as the
                // two-customer test below shows.
                Guid[] ids = Jobs(app, "Acme", "Acme");

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids);
                // The third argument picks the action's choice item; Execute returns the window
                // that ends up shown.
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "advance");
                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                Assert.True(invoice.AdvanceInvoice);
                Assert.Equal("Acme", invoice.Customer.Name);
                // Both id sequences are sorted because only the set of jobs on the lines is
                // checked, not the order of the lines.
                Assert.Equal(ids.OrderBy(x => x), invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).OrderBy(x => x));
                Assert.Equal(200m, invoice.AmountDetails);
            }
        }

        /// <summary>
        /// Three jobs, two of one customer and one of another, are invoiced one at a time.
        /// Numbering counts per customer, so the sorted result has 0001 and 0002 for the first
        /// customer and 0001 for the second, each four digits wide.
        /// </summary>
        [Fact]
        public void PerClientNumberingStartsEachCustomersInvoicesAtOne()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                foreach (Guid id in Jobs(app, "Acme", "Globex", "Acme"))
                {
                    Window shown = app.Execute(DocumentsTestData.ListWith<TranslationJob>(app, id), "JobCreateInvoiceAction", "simple");
                    // Each invoice is saved and its window closed before the next job is invoiced,
                    // so every new number is given with the earlier invoices already stored.
                    app.Execute(shown, "Save");
                    shown.Close();
                }

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    // Name and number are joined into one string and sorted as text, which puts
                    // 0001 before 0002 of the same customer.
                    Assert.Equal(new[] { "Acme 0001", "Acme 0002", "Globex 0001" }, os.GetObjects<Invoice>().Select(x => x.Customer.Name + " " + x.Number).OrderBy(x => x));
                }
            }
        }

        /// <summary>
        /// The job here is made in its detail window, saved, then invoiced. The dashboard must show
        /// one balance row of 100, which counts the job's amount once even though an invoice for it
        /// exists too.
        /// </summary>
        [Fact]
        public void InvoicedJobIsOwedOnceUnderOperationBasedAccounting()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = DocumentsTestData.NewJobOf(app, "Acme");
                var job = (TranslationJob)detail.View.CurrentObject;
                job.Status = ProjectStatus.Sent;
                // The task is made in the detail window's object space so the Save below stores it
                // with the job; XPO does not let objects of different sessions be linked.
                TranslationJobDetail task = detail.View.ObjectSpace.CreateObject<TranslationJobDetail>();
                task.TranslationProject = job;
                task.Quantity = 1000;
                task.Rate = 0.1m;
                // Saving first matters: the invoice action runs from a new list window that reads
                // the job from the database, where an unsaved status and task would not be.
                app.Execute(detail, "Save");
                Window shown = app.Execute(DocumentsTestData.ListWith<TranslationJob>(app, job.Id), "JobCreateInvoiceAction", "simple");
                app.Execute(shown, "Save");

                // The saved job (100) posts its amount, its invoice only what it adds: 100 owed, not 200.
                Window list = app.ShowList<DashboardBalance>();
                list.View.CreateControls();
                // Single also checks that exactly one balance row exists.
                var balance = ((ListView)list.View).CollectionSource.List.Cast<DashboardBalance>().Single();
                Assert.Equal(100m, balance.Amount);
            }
        }

        /// <summary>
        /// Jobs of two different customers cannot share an invoice, so the action shows a message
        /// instead of opening a window.
        /// </summary>
        [Fact]
        public void CreateInvoiceRefusesJobsOfTwoCustomers()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Jobs(app, "Acme", "Globex");

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids);
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");

                // Same means Execute returned the list itself, so no invoice window was opened.
                Assert.Same(list, shown);
                // The expected text is fetched through the localization helper by its key, so the
                // check holds whatever language the captions are in.
                Assert.Contains(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Captions\messages", "CantCreateInvoiceCustomer"), app.Messages);
            }
        }

        /// <summary>
        /// A customer with two sent jobs shows one ready-to-invoice row of 200, and opening that
        /// row gives an invoice that holds both jobs.
        /// </summary>
        [Fact]
        public void ReadyToInvoiceRowOpensAnInvoiceOfTheCustomersSentJobs()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Jobs(app, "Acme", "Acme");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    // The customer's invoicing amount is set to 50, under the 200 of its two jobs.
                    // Single() works because both jobs share the one customer.
                    os.GetObjects<Customer>().Single().InvoicingAmount = 50;
                    os.CommitChanges();
                }

                Window list = app.ShowList<NPReadyToInvoice>();
                NPReadyToInvoice row = ((ListView)list.View).CollectionSource.List.Cast<NPReadyToInvoice>().Single();
                Assert.Equal(200m, row.Amount);
                // Opening the selected row with the list's show-object action yields an invoice
                // rather than a detail of the row itself, as the type check below confirms.
                app.Select(list, row);
                Window shown = app.Execute(list, "ListViewShowObject");

                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                Assert.Equal(ids.OrderBy(x => x), invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).OrderBy(x => x));
            }
        }

        /// <summary>
        /// A job partly on an invoice stays in the ready-to-invoice row once, with only its
        /// uninvoiced part counted.
        /// </summary>
        [Fact]
        public void ReadyToInvoiceRowCountsAPartlyInvoicedSentJobOnce()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Jobs(app, "Acme", "Acme");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Customer acme = os.GetObjects<Customer>().Single();
                    acme.InvoicingAmount = 50;
                    Invoice invoice = os.CreateObject<Invoice>();
                    invoice.Customer = acme;
                    invoice.Currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    InvoiceDetail line = os.CreateObject<InvoiceDetail>();
                    line.Invoice = invoice;
                    line.TranslationJob = os.GetObjectByKey<TranslationJob>(ids[0]);
                    // A factor of 40 on the first job's 100 leaves 60 uninvoiced. With the
                    // untouched second job, the row comes to 60 + 100 = 160.
                    line.PartialFactor = 40;
                    os.CommitChanges();
                    // The status is read right after the commit, so it is set by saving the line,
                    // before any list is opened.
                    Assert.Equal(JobStatusPayment.PartiallyInvoiced, line.TranslationJob.StatusPayment);
                }

                Window list = app.ShowList<NPReadyToInvoice>();
                NPReadyToInvoice row = ((ListView)list.View).CollectionSource.List.Cast<NPReadyToInvoice>().Single();
                Assert.Equal(160m, row.Amount);
                // Both jobs are listed once each, the partly invoiced one included.
                Assert.Equal(ids.OrderBy(x => x), row.Jobs.Select(x => x.Id).OrderBy(x => x));
            }
        }

        /// <summary>
        /// The printed-rows list is rebuilt for each window. A second window opened after another
        /// invoice is stored shows both invoices, and its rows point at objects of its own object
        /// space.
        /// </summary>
        [Fact]
        public void PrintedInvoiceRowsListShowsTheInvoicesOfItsOwnSpaceAsTheyAreNow()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                DocumentsTestData.Invoices(app, 100);
                Window first = app.ShowList<NPInvoicePrintRow>();
                Assert.Equal(100m, ((ListView)first.View).CollectionSource.List.Cast<NPInvoicePrintRow>().Single().Amount);
                // The first window is closed before the second invoice is made, so the second list
                // cannot reuse it.
                first.Close();
                DocumentsTestData.Invoices(app, 250);

                Window second = app.ShowList<NPInvoicePrintRow>();
                var rows = ((ListView)second.View).CollectionSource.List.Cast<NPInvoicePrintRow>().ToList();
                Assert.Equal(new[] { 100m, 250m }, rows.Select(x => x.Amount).OrderBy(x => x));
                // GetObject returns the object itself when it already belongs to that object
                // space, so Same holds only if each row's invoice was loaded in the second
                // window's own space.
                Assert.All(rows, x => Assert.Same(x.Invoice, second.View.ObjectSpace.GetObject(x.Invoice)));
            }
        }

        /// <summary>
        /// Two invoices selected together give two stored draft messages, one per invoice, each to
        /// a single recipient, and both invoices are flagged as reminded.
        /// </summary>
        [Fact]
        public void PaymentRemindersAreADraftPerInvoiceToTheInvoicingContact()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100, 250);

                Window list = DocumentsTestData.ListWith<Invoice>(app, ids);
                Window shown = app.Execute(list, "InvoiceWriteMessageToCustomerAction", "reminders");

                // The action leaves a window on mail messages, yet the messages are read from a
                // new object space, so they are already stored without a Save in the shown window.
                Assert.Equal(typeof(MailSenderMessage), shown.View.ObjectTypeInfo.Type);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(MailSenderMessage)))
                {
                    var messages = os.GetObjects<MailSenderMessage>().ToList();
                    Assert.Equal(2, messages.Count);
                    // Every message has exactly one recipient, the invoicing contact's address set
                    // up by the test data.
                    Assert.All(messages, x => Assert.Equal("ann@acme.example", x.MailMessageRecipientCollection.Single().Email));
                    // Each message carries exactly one invoice and the ids match as sets, so no
                    // invoice got two messages or none.
                    Assert.Equal(ids.OrderBy(x => x), messages.Select(x => x.InvoiceCollection.Single().Id).OrderBy(x => x));
                    Assert.All(ids, x => Assert.True(os.GetObjectByKey<Invoice>(x).PaymentReminderSent));
                }
            }
        }

        /// <summary>
        /// An invoice that already has a generated file still gets its reminder flag.
        /// </summary>
        [Fact]
        public void PaymentRemindersMarkAnInvoiceWhoseFileWasMade()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    // An empty attachment object is enough to give the invoice a file.
                    os.GetObjectByKey<Invoice>(ids[0]).InvoiceFile = os.CreateObject<InternalFileAttachment>();
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<Invoice>(app, ids);
                app.Execute(list, "InvoiceWriteMessageToCustomerAction", "reminders");

                // A new object space reads the flag as stored.
                Assert.True(app.CreateObjectSpace(typeof(Invoice)).GetObjectByKey<Invoice>(ids[0]).PaymentReminderSent);
            }
        }

        /// <summary>
        /// Two jobs and one expense are added through the line actions of the invoice's nested
        /// list, and one job line is reloaded. The invoice then stores three lines totalling 212.
        /// </summary>
        [Fact]
        public void JobsAndExpensesAreAddedToAnInvoice()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] jobs = Jobs(app, "Acme", "Acme");
                Guid invoiceId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Invoice invoice = os.CreateObject<Invoice>();
                    invoice.Customer = os.GetObjects<Customer>().Single();
                    invoice.Currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    // The expense is stored in the invoice's currency without any invoice. It is
                    // the only expense, so Single() in the popup picks it.
                    Expense expense = os.CreateObject<Expense>();
                    expense.Currency = invoice.Currency;
                    expense.Amount = 12;
                    expense.Notes = "Courier";
                    os.CommitChanges();
                    invoiceId = invoice.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Invoice)).GetObjectByKey<Invoice>(invoiceId));
                // Line actions run in the nested list's frame, and the lines they add go into the
                // detail window's unsaved invoice.
                Frame lines = Nested(detail, "InvoiceDetailCollection").Frame;
                Window popup = app.Execute(lines, "InvoiceAddJobAction");
                // Popup objects are taken from the popup's own object space, as a user's selection
                // would be.
                app.Select(popup, jobs.Select(x => popup.View.ObjectSpace.GetObjectByKey<TranslationJob>(x)).ToArray());
                // Accept closes the popup and applies the selection to the invoice on screen.
                app.Accept();
                popup = app.Execute(lines, "InvoiceAddExpenseAction");
                app.Select(popup, popup.View.ObjectSpace.GetObjects<Expense>().Single());
                app.Accept();

                var invoiceOnScreen = (Invoice)detail.View.CurrentObject;
                // First picks whichever job line comes first; any will do since both jobs are 100.
                InvoiceDetail jobLine = invoiceOnScreen.InvoiceDetailCollection.First(x => x.TranslationJob != null);
                // A price of 1 moves the line away from its job's data. After the reload the line
                // is back to 100, which the stored total of 100 + 100 + 12 = 212 shows.
                jobLine.Price = 1;
                // The reload works on the selected line, so the line is selected first.
                app.Select(lines, jobLine);
                app.Execute(lines, "InvoiceReloadJobDataAction");
                app.Execute(detail, "Save");

                Invoice stored = app.CreateObjectSpace(typeof(Invoice)).GetObjectByKey<Invoice>(invoiceId);
                Assert.Equal(3, stored.InvoiceDetailCollection.Count);
                Assert.Equal(212m, stored.AmountDetails);
                // The expense line is the one with no job, and its notes come from the expense.
                Assert.Equal("Courier", stored.InvoiceDetailCollection.Single(x => x.TranslationJob == null).Notes);
            }
        }

        /// <summary>
        /// With no base currency on the user, an added expense line keeps the expense's own 12
        /// instead of a converted amount.
        /// </summary>
        [Fact]
        public void AnExpenseKeepsItsAmountOnAnInvoiceWhenNoBaseCurrencyIsSet()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid invoiceId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    // The database has exactly one user; clearing its currency leaves no base
                    // currency.
                    os.GetObjects<NorneVio.Module.BusinessObjects.User>().Single().Currency = null;
                    Invoice invoice = os.CreateObject<Invoice>();
                    invoice.Customer = DocumentsTestData.Customer(os, "Acme");
                    invoice.Currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    Expense expense = os.CreateObject<Expense>();
                    expense.Currency = invoice.Currency;
                    expense.Amount = 12;
                    os.CommitChanges();
                    invoiceId = invoice.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Invoice)).GetObjectByKey<Invoice>(invoiceId));
                Frame lines = Nested(detail, "InvoiceDetailCollection").Frame;
                Window popup = app.Execute(lines, "InvoiceAddExpenseAction");
                app.Select(popup, popup.View.ObjectSpace.GetObjects<Expense>().Single());
                app.Accept();

                // This is checked on screen before any save: the single line is the expense, still
                // 12.
                Assert.Equal(12m, ((Invoice)detail.View.CurrentObject).InvoiceDetailCollection.Single().Amount);
            }
        }

        /// <summary>
        /// Each invoice is paid 2.50 short. Fixing due amounts raises the payment lines to the full
        /// invoice amounts and books the 5 shortfall as charges on the payment.
        /// </summary>
        [Fact]
        public void FixDueAmountsAddsTheDueToTheFirstPaymentAsCharges()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100, 250);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Payment)))
                {
                    Payment payment = os.CreateObject<Payment>();
                    payment.Customer = os.GetObjects<Customer>().Single();
                    payment.Currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    foreach (Guid id in ids)
                    {
                        PaymentDetail line = os.CreateObject<PaymentDetail>();
                        line.Payment = payment;
                        line.Invoice = os.GetObjectByKey<Invoice>(id);
                        // The lines pay 100 - 2.5 = 97.5 and 250 - 2.5 = 247.5, leaving 2.5 due on
                        // each invoice.
                        line.Amount = line.Invoice.Amount - 2.5m;
                        // Payment and invoices share one currency, so the amount in invoice
                        // currency equals the paid amount.
                        line.AmountInvoiceCurrency = line.Amount;
                    }
                    // 97.5 + 247.5 = 345, so the whole payment is spread over the lines.
                    payment.Amount = 345;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<Invoice>(app, ids);
                app.Execute(list, "InvoiceFixDueAmounts");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Payment)))
                {
                    Payment payment = os.GetObjects<Payment>().Single();
                    // 345 + 5 = 350, the sum of the full invoice amounts. The same 5 shows as
                    // charges, and both invoices end with nothing due.
                    Assert.Equal(350m, payment.Amount);
                    Assert.Equal(5m, payment.Charges);
                    Assert.Equal(new[] { 100m, 250m }, payment.PaymentDetailCollection.Select(x => x.Amount).OrderBy(x => x));
                    Assert.Equal(new[] { 100m, 250m }, payment.PaymentDetailCollection.Select(x => x.AmountInvoiceCurrency).OrderBy(x => x));
                    Assert.All(ids, id => Assert.Equal(0m, os.GetObjectByKey<Invoice>(id).AmountDue));
                }
            }
        }

        /// <summary>
        /// A new payment of 350 picks two invoices with 100 and 250 due through its nested list's
        /// popup. After Save, each stored line carries its invoice's full due.
        /// </summary>
        [Fact]
        public void InvoicesWithDueAreAddedToAPayment()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100, 250);

                // ShowDetail with a type opens a new, unsaved payment in its own object space.
                Window detail = app.ShowDetail(typeof(Payment));
                var payment = (Payment)detail.View.CurrentObject;
                // Customer, currency and amount are set in the window's object space before the
                // add action runs; the 350 equals 100 + 250.
                payment.Customer = detail.View.ObjectSpace.GetObjects<Customer>().Single();
                payment.Currency = detail.View.ObjectSpace.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                payment.Amount = 350;
                Window popup = app.Execute(Nested(detail, "PaymentDetailCollection").Frame, "PaymentAddInvoiceAction");
                app.Select(popup, ids.Select(x => popup.View.ObjectSpace.GetObjectByKey<Invoice>(x)).ToArray());
                app.Accept();
                // Save stores the payment and its added lines together.
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Payment)))
                {
                    Payment stored = os.GetObjects<Payment>().Single();
                    Assert.Equal(ids.OrderBy(x => x), stored.PaymentDetailCollection.Select(x => x.Invoice.Id).OrderBy(x => x));
                    Assert.Equal(new[] { 100m, 250m }, stored.PaymentDetailCollection.Select(x => x.Amount).OrderBy(x => x));
                }
            }
        }

        /// <summary>
        /// The same flow runs on the supplier side: an outgoing payment of 300 takes supplier
        /// invoices of 100 and 200, one line each for its full amount.
        /// </summary>
        [Fact]
        public void SupplierInvoicesWithDueAreAddedToAnOutgoingPayment()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.SupplierInvoices(app, 100, 200);

                Window detail = app.ShowDetail(typeof(PaymentOut));
                var payment = (PaymentOut)detail.View.CurrentObject;
                // Single() requires the seeded supplier invoices to share one contractor.
                payment.Contractor = detail.View.ObjectSpace.GetObjects<Contractor>().Single();
                payment.Currency = detail.View.ObjectSpace.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                payment.Amount = 300;
                Window popup = app.Execute(Nested(detail, "PaymentOutDetailCollection").Frame, "PaymentOutAddInvoiceAction");
                app.Select(popup, ids.Select(x => popup.View.ObjectSpace.GetObjectByKey<InvoiceIn>(x)).ToArray());
                app.Accept();
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(PaymentOut)))
                {
                    PaymentOut stored = os.GetObjects<PaymentOut>().Single();
                    Assert.Equal(ids.OrderBy(x => x), stored.PaymentOutDetailCollection.Select(x => x.Invoice.Id).OrderBy(x => x));
                    Assert.Equal(new[] { 100m, 200m }, stored.PaymentOutDetailCollection.Select(x => x.Amount).OrderBy(x => x));
                }
            }
        }

        /// <summary>
        /// A supplier invoice accepts lines by its type. As external it refuses assignments and
        /// takes expenses; switched to from-contractor, with the contractor picked again, it takes
        /// that contractor's two assignments.
        /// </summary>
        [Fact]
        public void AssignmentsAndExpensesAreAddedToASupplierInvoiceOfTheirType()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid invoiceId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(InvoiceIn)))
                {
                    Contractor jana = DocumentsTestData.Contractor(os, "Jana");
                    Currency eur = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                    // A job with no tasks is enough here, since the assignments carry the amounts.
                    TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                    // Two passes make assignments of 100 and 200 at 0.5, so 50 and 100, plus
                    // expenses of 10 and 20, all in one currency. The expenses are tied to neither
                    // contractor nor job.
                    for (int i = 1; i <= 2; i++)
                    {
                        TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                        assignment.TranslationJob = job;
                        assignment.Contractor = jana;
                        assignment.Currency = eur;
                        TranslationAssignmentDetail row = os.CreateObject<TranslationAssignmentDetail>();
                        row.TranslationAssignment = assignment;
                        row.Quantity = 100 * i;
                        row.Rate = 0.5m;
                        Expense expense = os.CreateObject<Expense>();
                        expense.Currency = eur;
                        expense.Amount = 10 * i;
                        expense.Notes = "Fee " + i;
                    }
                    InvoiceIn invoice = os.CreateObject<InvoiceIn>();
                    invoice.Contractor = jana;
                    invoice.Currency = eur;
                    invoice.Number = "J-1";
                    // External is set before the first add, so the assignment action is refused.
                    invoice.InvoiceType = IncomingInvoiceType.External;
                    os.CommitChanges();
                    invoiceId = invoice.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(InvoiceIn)).GetObjectByKey<InvoiceIn>(invoiceId));
                Frame lines = Nested(detail, "InvoiceInDetailCollection").Frame;
                // An external invoice takes expenses, not assignments.
                var refused = Assert.IsType<UserFriendlyException>(Record.Exception(() => app.Execute(lines, "InvoiceInAddAssignmentAction")));
                // The message names the invoice type that would allow assignments.
                Assert.Contains("From contractor", refused.Message);

                Window popup = app.Execute(lines, "InvoiceInAddExpenseAction");
                // Both stored expenses are selected, and their amounts are checked on screen,
                // unsaved.
                app.Select(popup, popup.View.ObjectSpace.GetObjects<Expense>().ToArray());
                app.Accept();
                var invoiceOnScreen = (InvoiceIn)detail.View.CurrentObject;
                Assert.Equal(new[] { 10m, 20m }, invoiceOnScreen.InvoiceInDetailCollection.Select(x => x.Amount).OrderBy(x => x));

                // Making the invoice External cleared its contractor; the user picks it again.
                invoiceOnScreen.InvoiceType = IncomingInvoiceType.FromContractor;
                invoiceOnScreen.Contractor = detail.View.ObjectSpace.GetObjects<Contractor>().Single();
                popup = app.Execute(lines, "InvoiceInAddAssignmentAction");
                // The popup offers exactly the two assignments made above.
                Assert.Equal(2, ((ListView)popup.View).CollectionSource.List.Count);
                app.Select(popup, ((ListView)popup.View).CollectionSource.List.Cast<object>().ToArray());
                app.Accept();
                app.Execute(detail, "Save");

                InvoiceIn stored = app.CreateObjectSpace(typeof(InvoiceIn)).GetObjectByKey<InvoiceIn>(invoiceId);
                // There are four lines: two expenses and two assignments.
                Assert.Equal(4, stored.InvoiceInDetailCollection.Count);
                // The assignment lines amount to 100 x 0.5 = 50 and 200 x 0.5 = 100.
                Assert.Equal(new[] { 50m, 100m }, stored.InvoiceInDetailCollection.Where(x => x.TranslationAssignment != null).Select(x => x.Amount).OrderBy(x => x));
            }
        }

        /// <summary>
        /// Two of three expense types are selected and moved to a category picked by name. The
        /// third keeps no category, and the manage action opens the category list.
        /// </summary>
        [Fact]
        public void MoveToCategorySetsTheCategoryOfTheSelectedExpenseTypes()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(ExpenseType)))
                {
                    ExpenseCategory office = os.CreateObject<ExpenseCategory>();
                    office.Name = "Office";
                    // Select is lazy, so ToList first creates all three types; only then does the
                    // second Select commit and read each Id. The first commit stores all three,
                    // and the next two have nothing left to store.
                    ids = new[] { "Paper", "Toner", "Rent" }.Select(x =>
                    {
                        ExpenseType type = os.CreateObject<ExpenseType>();
                        type.Name = x;
                        return type;
                    }).ToList().Select(x => { os.CommitChanges(); return x.Id; }).ToArray();
                }

                // Only the first two types are in the list, so only they are moved.
                Window list = DocumentsTestData.ListWith<ExpenseType>(app, ids[0], ids[1]);
                ((ListView)list.View).CreateControls();
                // The choice item is the category's name.
                app.Execute(list, "ExpenseTypeMoveCategoryAction", "Office");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(ExpenseType)))
                {
                    // The third type, which is not in the list, has no category, and the ?. turns
                    // that into null.
                    Assert.Equal(new[] { "Office", "Office", null }, ids.Select(x => os.GetObjectByKey<ExpenseType>(x).Category?.Name));
                }
                // The manage action opens a view on the expense categories themselves.
                Window categories = app.Execute(list, "ExpenseTypeManageCategories");
                Assert.Equal(typeof(ExpenseCategory), categories.View.ObjectTypeInfo.Type);
            }
        }
    }
}

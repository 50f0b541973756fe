/*
 * Adds invoice actions to XAF views of Invoice: printing through a report template chosen per
 * customer or user, settling remaining due amounts as payment charges, opening new payments and
 * credit notes, bulk status changes, PDF generation, composing customer mails, and quick filters
 * by month or top customer. OnActivated subscribes to object-space events depending on the view
 * kind, fills the quick-filter items for list views, and sets the mail action's visibility from
 * UISettings. OnDeactivated removes the object-space handlers. Most actions map each selected row
 * into this view's object space through Helpers.GetSelectedObjectByType, change it there and
 * commit. New payments, credit notes and mails are built in a separate object space and opened in
 * a detail view, so nothing reaches the database until the user saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects;
using DevExpress.XtraSplashScreen;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.NonPersistent;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.Data;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Controllers.Doc
{
    /// <summary>
    /// Applies to every view whose object type is Invoice, set by TargetObjectType in
    /// InitializeComponent. Each action narrows this further through its own view type and
    /// selection rules.
    /// </summary>
    public class InvoiceController : ViewController
    {
        /// <summary>
        /// Owns the action instances created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction FixDueAmountsAction;
        private DevExpress.ExpressApp.Actions.SimpleAction CreatePaymentAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction InvoiceChangeStatusAction;
        private DevExpress.ExpressApp.Actions.SimpleAction InvoiceBatchInvoicingAction;
        public DevExpress.ExpressApp.Actions.SimpleAction InvoiceGeneratePdfsAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction InvoiceWriteMessageToCustomerAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction InvoiceQuickFilterAction;
        private DevExpress.ExpressApp.Actions.SimpleAction InvoiceCreateCreditNoteAction;
        public DevExpress.ExpressApp.Actions.SimpleAction PrintAction;

        /// <summary>
        /// InitializeComponent creates and registers every action, so the fields below are set
        /// before OnActivated or any Execute handler uses them.
        /// </summary>
        public InvoiceController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Only detail views track unsaved edits, and the handler uses them to disable printing
            // and mailing.
            if(View is DetailView)
            {
                ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
            }
            // List views get their quick-filter items here, and FillQuickFilter runs again each
            // time the object space refreshes.
            if (View is DevExpress.ExpressApp.ListView)
            {
                FillQuickFilter();
                ObjectSpace.Refreshing += ObjectSpace_Refreshing;
            }

            // Only the first UISettings object is read. If there is none, the action's
            // "UISettings" key is left as it was.
            UISettings obj = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            if (obj != null)
            {
                if (!obj.MailSender)
                {
                    InvoiceWriteMessageToCustomerAction.Active["UISettings"] = false;
                }
                else
                {
                    InvoiceWriteMessageToCustomerAction.Active["UISettings"] = true;
                }
            }

            // Invoices created with the standard New action are passed to Nc_ObjectCreated for
            // prefilling.
            var nc = Frame.GetController<NewObjectViewController>();
            if (nc != null)
            {
                nc.ObjectCreated += Nc_ObjectCreated;
            }
        }

        /// <summary>
        /// Prefills a new invoice only when it is created in a nested frame whose parent object is
        /// a TranslationJob. That job is passed as a one-element list to
        /// CreateOnBasisOfTranslationProject; in every other case the new invoice stays empty.
        /// </summary>
        private void Nc_ObjectCreated(object sender, ObjectCreatedEventArgs e)
        {
            if (e.CreatedObject is Invoice)
            {
                var frame = Frame as NestedFrame;
                if (frame != null)
                {
                    Invoice i = (Invoice)e.CreatedObject;
                    if (i != null)
                    {
                        if (frame.ViewItem != null)
                        {
                            if (frame.ViewItem.CurrentObject is TranslationJob)
                            {
                                TranslationJob j = (TranslationJob)frame.ViewItem.CurrentObject;
                                List<TranslationJob> jobs = new List<TranslationJob>();
                                jobs.Add(j);
                                i.CreateOnBasisOfTranslationProject(jobs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds two sections of quick-filter items: monthly totals for the last twelve months,
        /// newest first, followed by the fifteen customers with the largest totals, in alphabetical
        /// order.
        /// </summary>
        private void FillQuickFilter()
        {
            InvoiceQuickFilterAction.Items.Clear();
            // Keeps invoices dated after the same moment twelve months ago and groups them by
            // calendar year and month. An invoice dated on the 17th of a month lands in that
            // month's group, and the item built from the group carries the 1st of that month.
            var list = ObjectSpace.GetObjects<Invoice>()
                                    .Select(x => new { Date = x.Date, AmountBase = x.AmountBase })
                                    .Where(x => x.Date > DateTime.Now.AddMonths(-12))
                                    .GroupBy(x => new { Year = x.Date.Year, Month = x.Date.Month }).OrderByDescending(x => x.Key.Year).ThenByDescending(x => x.Key.Month);
            // Item ids are running numbers starting at 1. The kind of item is told apart later by
            // the type of its Data, which is a DateTime for month items.
            int count = 1;
            foreach (var i in list)
            {
                DateTime date = new DateTime(i.Key.Year, i.Key.Month, 1);
                // The caption shows the month, the summed AmountBase formatted with two decimals,
                // and SessionParametersUser.DefaulCurrencyName.
                InvoiceQuickFilterAction.Items.Add(new ChoiceActionItem(count.ToString(), date.ToString("MMM-yyyy") + " - " + i.Sum(x => x.AmountBase).ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, date));
                count++;
            }

            // Customer totals cover all invoices with no date limit. The totals are materialised
            // with ToList, ordered by amount descending, and the first 15 are kept before the loop
            // sorts them by name.
            var list2 = ObjectSpace.GetObjects<Invoice>()
                        .Where(x => x.Customer != null)
                        .Select(x => new { Date = x.Date, CustomerName = x.Customer.Name, Amount = x.AmountBase, CustomerId = x.Customer.Id }).GroupBy(x => new { Customer = x.CustomerName, x.CustomerId }).Select(x => new { Customer = x.Key.Customer, Amount = x.Sum(y => y.Amount), Id = x.Key.CustomerId }).ToList().OrderByDescending(x => x.Amount).Take(15);

            count = 1;
            // The counter restarts at 1, so the first customer item gets the BeginGroup separator
            // that divides it from the month items.
            foreach (var i in list2.OrderBy(x => x.Customer))
            {
                // Data holds the customer Id as a string, which InvoiceQuickFilterAction_Execute
                // turns into a filter criterion.
                ChoiceActionItem item = new ChoiceActionItem(count.ToString(), i.Customer + " - " + i.Amount.ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, i.Id.ToString());
                if (count == 1)
                {
                    item.BeginGroup = true;
                }
                InvoiceQuickFilterAction.Items.Add(item);
                count++;
            }
        }

        private void ObjectSpace_Refreshing(object sender, CancelEventArgs e)
        {
            FillQuickFilter();
        }

        /// <summary>
        /// The "Unsaved" key disables printing and mailing while the detail view has pending edits.
        /// Printing reloads the invoice from storage, and mailing commits before building messages,
        /// so unsaved edits would not be used. This key is independent of the "UISettings" key on
        /// Active.
        /// </summary>
        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            if (ObjectSpace.IsModified)
            {
                PrintAction.Enabled["Unsaved"] = false;
                InvoiceWriteMessageToCustomerAction.Enabled["Unsaved"] = false;
            }
            else
            {
                PrintAction.Enabled["Unsaved"] = true;
                InvoiceWriteMessageToCustomerAction.Enabled["Unsaved"] = true;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        /// <summary>
        /// Uses the same view-type tests as OnActivated, so each object-space handler subscribed
        /// there is removed here.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (View is DetailView)
            {
                ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            }
            if (View is DevExpress.ExpressApp.ListView)
            {
                ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            }
            var nc = Frame.GetController<NewObjectViewController>();
            if (nc != null)
            {
                nc.ObjectCreated -= Nc_ObjectCreated;
            }
            base.OnDeactivated();
        }

        private void PrintAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.CurrentObject == null)
            {
                return;
            }

            // Maps the current object into this object space. The result is null when the current
            // object is not an invoice.
            Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(View.CurrentObject, ObjectSpace);
            if (invoice == null)
            {
                return;
            }

            // Reloading the invoice and its customer makes the template lookup and file name use
            // stored values rather than cached ones.
            invoice.Reload();
            if (invoice.Customer != null)
            {
                invoice.Customer.Reload();
            }

            // The first translation job linked by any detail line is used only for the report file
            // name. It is null when no line has a job.
            TranslationJob job = invoice.InvoiceDetailCollection.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).FirstOrDefault();

            // The template name falls back in order: the customer's DefaultInvoiceTemplate, then
            // SetInvoiceVariant of the first User found, then "Invoice v1". For example, a
            // customer with a blank template and a user variant "B" gives "B".
            string invoiceTemplate = "";
            if (invoice.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(invoice.Customer.DefaultInvoiceTemplate))
            {
                invoiceTemplate = invoice.Customer.DefaultInvoiceTemplate;
            }

            if (Helpers.Helpers.IsNullOrWhiteSpace(invoiceTemplate))
            {
                // A short-lived object space is opened only to read the user setting and is
                // disposed right after.
                using (var os = Application.CreateObjectSpace())
                {
                    var user = os.GetObjects<User>().FirstOrDefault();
                    if (user != null)
                    {
                        invoiceTemplate = user.SetInvoiceVariant;
                    }
                }
            }
            if (Helpers.Helpers.IsNullOrWhiteSpace(invoiceTemplate))
            {
                invoiceTemplate = "Invoice v1";
            }

            // Templates are looked up by DisplayName among ReportDataV2Evvavo objects. If none
            // matches, an error message is shown and no preview opens.
            using (IObjectSpace objectSpace = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2)))
            {
                var reportData = objectSpace.FindObject<NorneVio.Module.BusinessObjects.Other.ReportDataV2Evvavo>(CriteriaOperator.Parse("[DisplayName] = ?", invoiceTemplate));
                if (reportData == null)
                {
                    Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Captions\\messages", "ErrorInvoiceTemplateNotFound");
                    return;
                }
                // Restricts the report data to this one invoice through its Id.
                CriteriaOperator criteria = CriteriaOperator.Parse("Id = ?", invoice.Id);
                var reportContainerHandle =
                    ReportDataProvider.ReportsStorage.GetReportContainerHandle(reportData);
                DevExpress.ExpressApp.ReportsV2.ReportServiceController rsc = Frame.GetController<DevExpress.ExpressApp.ReportsV2.ReportServiceController>();
                // The file name is stored and the preview opened only when a
                // ReportServiceController is present in the frame.
                if (rsc != null)
                {
                    SessionParameters.PrintedInvoiceName = HelpersReports.GetReportFileName(invoice.Customer, invoice.Number, invoice.Date, job);
                    rsc.ShowPreview(reportContainerHandle, criteria);
                }
            }
        }

        private void FixDueAmountsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The cast holds because the action's TypeOfView and TargetViewType limit it to list
            // views.
            DevExpress.ExpressApp.ListView view = (DevExpress.ExpressApp.ListView)View;
            if (view.SelectedObjects.Count < 1)
            {
                return;
            }

            List<Payment> paymentList = new List<Payment>();
            SplashScreenManager.ShowDefaultWaitForm();
            try
            {
            foreach (object item in view.SelectedObjects)
            {
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                if (invoice != null)
                {
                    // Only the first payment detail of each invoice receives the whole due amount,
                    // and it is skipped when the payment's currency differs from the invoice's.
                    if (invoice.PaymentDetailCollection.Any())
                    {
                        PaymentDetail pd = invoice.PaymentDetailCollection.FirstOrDefault();
                        if (pd != null)
                        {
                            if (pd.Payment.Currency == invoice.Currency)
                            {
                                // Adds the remaining due to the detail, the payment total and the
                                // payment's Charges. With a due of 2.50 on a detail of 97.50, the
                                // detail becomes 100.00 and Charges grows by 2.50. In one currency
                                // both amounts of the detail are equal.
                                decimal due = invoice.AmountDue;
                                pd.Amount += due;
                                pd.AmountInvoiceCurrency = pd.Amount;
                                pd.Payment.Amount += due;
                                pd.Payment.Charges += due;
                                paymentList.Add(pd.Payment);
                            }
                        }
                    }
                }
            }

            // Distinct makes DoTransactions run once per payment, even when several selected
            // invoices share one payment.
            foreach (var i in paymentList.Distinct())
            {
                i.DoTransactions();
            }

            // All changed payments and details are saved in a single commit after every invoice
            // has been processed.
            ObjectSpace.CommitChanges();
            }
            finally
            {
                // Any exception raised while closing the wait form is ignored.
                try
                {
                    SplashScreenManager.CloseDefaultWaitForm();
                }
                catch
                {
                }
            }
        }

        private void CreatePaymentAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.SelectedObjects.Count < 1)
            {
                return;
            }

            // Pending edits block payment creation until they are saved, because the payment is
            // built in a separate object space from stored data.
            if (ObjectSpace.IsModified)
            {
                Helpers.Helpers.ShowMessageNotSaved(Application);
                return;
            }

            List<Invoice> invoices = new List<Invoice>();
            foreach (object item in View.SelectedObjects)
            {
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                if (invoice != null)
                {
                    invoices.Add(invoice);
                }
            }

            // All selected invoices must share one customer and one currency. Invoices without a
            // customer count together as a single distinct value.
            if (invoices.Select(x => x.Customer).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, "Captions\\messages", "CantCreatePaymentCustomer");
                return;
            }

            if (invoices.Select(x => x.Currency).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, "Captions\\messages", "CantCreatePaymentCurrency");
                return;
            }

            // The payment lives in its own object space and is opened as a root detail view, so it
            // is saved only if the user saves it there.
            IObjectSpace os = Application.CreateObjectSpace();
            Payment payment = os.CreateObject<Payment>();
            payment.CreateOnBasisOfInvoice(invoices.ToList());
            DetailView dv = Application.CreateDetailView(os, payment, true);
            e.ShowViewParameters.CreatedView = dv;
        }

        private void InvoiceChangeStatusAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            List<KeyValuePair<Guid, InvoiceStatus>> statusList = new List<KeyValuePair<Guid, InvoiceStatus>>();

            foreach (object item in e.SelectedObjects)
            {
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                if (invoice != null)
                {
                    // Each invoice is reloaded before its status is set, so the change starts from
                    // stored data. An item id that matches no case leaves the status as it is.
                    ObjectSpace.ReloadObject(invoice);
                    switch (e.SelectedChoiceActionItem.Id)
                    {
                        case "Created":
                            invoice.Status = InvoiceStatus.Created;
                            break;
                        case "Sent":
                            invoice.Status = InvoiceStatus.Sent;
                            break;
                        case "PartiallyPaid":
                            invoice.Status = InvoiceStatus.PartiallyPaid;
                            break;
                        case "Paid":
                            invoice.Status = InvoiceStatus.Paid;
                            break;
                        case "PartiallyRejected":
                            invoice.Status = InvoiceStatus.PartiallyRejected;
                            break;
                        case "Rejected":
                            invoice.Status = InvoiceStatus.Rejected;
                            break;
                        case "Proforma":
                            invoice.Status = InvoiceStatus.Proforma;
                            break;
                    }
                    // The requested status is recorded per invoice Id so that it can be compared
                    // after saving.
                    statusList.Add(new KeyValuePair<Guid, InvoiceStatus>(invoice.Id, invoice.Status));
                    invoice.DoTransactions();
                }
            }

            // After the commit and refresh, every invoice whose status no longer equals the
            // requested one is reported by number in one message.
            ObjectSpace.CommitChanges();
            View.Refresh();

            List<string> invoicesNotChanged = new List<string>();
            foreach (var item in statusList)
            {
                Invoice i = ObjectSpace.GetObjectByKey<Invoice>(item.Key);
                if (i != null)
                {
                    if (i.Status != item.Value)
                    {
                        invoicesNotChanged.Add(i.Number);
                    }
                }
            }

            if (invoicesNotChanged.Any())
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Invoice", "StatusChangeFail") + System.Environment.NewLine + string.Join(", ", invoicesNotChanged));
            }
        }

        private void InvoiceBatchInvoicingAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Batch invoicing runs in its own object space inside a popup, and the list is
            // reloaded only when the popup is confirmed.
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPBatchInvoicing));
            NPBatchInvoicing bi = os.CreateObject<NPBatchInvoicing>();
            DetailView dv = Application.CreateDetailView(os, bi);
            this.Application.ShowViewStrategy.ShowViewInPopupWindow((DevExpress.ExpressApp.View)dv, () =>
            {
                View.Refresh(true);
            }, null);
        }

        private void InvoiceGeneratePdfsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits are committed first, so the generated reports use the saved invoice
            // data.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            int count = 0;
            foreach (var item in View.SelectedObjects)
            {
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                if (invoice != null)
                {
                    XtraReport report = Helpers.HelpersReports.GenerateInvoice(invoice);

                    // The previously attached file is deleted before the new one is attached, so
                    // each invoice keeps one InvoiceFile.
                    if(invoice.InvoiceFile != null)
                    {
                        ObjectSpace.Delete(invoice.InvoiceFile);
                    }

                    Helpers.HelpersReports.AttachInvoiceFile(ObjectSpace, invoice, report);
                    // Counts processed invoices; the count is formatted into the success message.
                    count++;
                }
            }

            // The success message and final commit only happen when something changed. If the
            // localized text has no valid placeholder, the format error is ignored and the text is
            // shown unformatted.
            if (ObjectSpace.IsModified)
            {
                string i = CaptionHelper.GetLocalizedText("Messages\\Invoice", "PdfSuccess");
                try
                {
                    i = string.Format(i, count);
                }
                catch { }
                ObjectSpace.CommitChanges();
                this.Application.ShowViewStrategy.ShowMessage(i, InformationType.Success, 5000, InformationPosition.Top);
            }
        }

        private void InvoiceWriteMessageToCustomerAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            bool createPdf = false;
            MessageTemplate template = null;
            // "invoices" picks the Invoice message template and generates PDFs. "reminders" picks
            // the Payment template. "other" uses no template and creates no files.
            if (e.SelectedChoiceActionItem.Id == "invoices")
            {
                createPdf = true;
                template = ObjectSpace.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == BusinessObjects.Enums.MessageType.Invoice);
            }
            else if (e.SelectedChoiceActionItem.Id == "reminders")
            {
                template = ObjectSpace.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == BusinessObjects.Enums.MessageType.Payment);
            }

            if (createPdf)
            {
                foreach (var item in View.SelectedObjects)
                {
                    Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                    // A PDF is generated only for invoices whose PDF flag is not set.
                    if (invoice != null && !invoice.PDF)
                    {
                        XtraReport report = Helpers.HelpersReports.GenerateInvoice(invoice);
                        Helpers.HelpersReports.AttachInvoiceFile(ObjectSpace, invoice, report);
                    }
                }
            }

            if (e.SelectedChoiceActionItem.Id == "reminders")
            {
                foreach (var item in View.SelectedObjects)
                {
                    Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                    if (invoice != null)
                    {
                        invoice.PaymentReminderSent = true;
                    }
                }
            }

            // The commit stores the new attachments so they can be loaded into the mail object
            // space below.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            List<MailSenderMessage> mails = new List<MailSenderMessage>();
            // All messages are built in one separate object space. Invoices and attachments are
            // brought into it with GetObject, so nothing here changes this view's object space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(MailSenderMessage));
            foreach (var item in View.SelectedObjects)
            {
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(item, ObjectSpace);
                if (invoice != null)
                {
                    MailSenderMessage m = os.CreateObject<MailSenderMessage>();
                    // Each message defaults to the subject "Invoice " plus the invoice number. A
                    // template with a non-blank Subject replaces it.
                    m.Subject = "Invoice " + invoice.Number;
                    if (template != null && !Helpers.Helpers.IsNullOrWhiteSpace(template.Subject))
                    {
                        m.Subject = template.Subject;
                    }
                    Invoice invoiceOs = os.GetObject<Invoice>(invoice);
                    if (invoiceOs != null)
                    {
                        m.InvoiceCollection.Add(invoiceOs);
                        // The message is linked to a job only when exactly one detail line of the
                        // invoice refers to a translation job.
                        if (invoiceOs.InvoiceDetailCollection.Count(x => x.TranslationJob != null) == 1)
                        {
                            InvoiceDetail d = invoiceOs.InvoiceDetailCollection.FirstOrDefault(x => x.TranslationJob != null);
                            if (d != null)
                            {
                                m.Job = d.TranslationJob;
                            }
                        }
                    }

                    // The invoice's own contact is used when it has an email. Otherwise every
                    // employee of the customer flagged for invoicing and having an email becomes a
                    // recipient.
                    if (invoice.CustomerContact != null && !Helpers.Helpers.IsNullOrWhiteSpace(invoice.CustomerContact.Email))
                    {
                        MailMessageRecipient r = os.CreateObject<MailMessageRecipient>();
                        r.Name = invoice.CustomerContact.FirstName;
                        r.LastName = invoice.CustomerContact.LastName;
                        r.Email = invoice.CustomerContact.Email;
                        r.Title = invoice.CustomerContact.Title;
                        if (!Helpers.Helpers.IsNullOrWhiteSpace(invoice.CustomerContact.EmailAlternative))
                        {
                            r.CC = invoice.CustomerContact.EmailAlternative;
                        }
                        m.MailMessageRecipientCollection.Add(r);
                    }
                    else if (invoice.Customer != null)
                    {
                        foreach (Employee contact in invoice.Customer.EmployeeCollection.Where(x => x.Invoicing && !Helpers.Helpers.IsNullOrWhiteSpace(x.Email)).ToList())
                        {
                            MailMessageRecipient r = os.CreateObject<MailMessageRecipient>();
                            r.Name = contact.FirstName;
                            r.LastName = contact.LastName;
                            r.Email = contact.Email;
                            r.Title = contact.Title;
                            if (!Helpers.Helpers.IsNullOrWhiteSpace(contact.EmailAlternative))
                            {
                                r.CC = contact.EmailAlternative;
                            }
                            m.MailMessageRecipientCollection.Add(r);
                        }
                    }

                    if (template != null)
                    {
                        m.Text = template.Text;
                        m.NotificationRead = template.IncludeReadNotificationRequest;
                    }

                    if (invoice.InvoiceFile != null)
                    {
                        InternalFileAttachment a = os.GetObject<InternalFileAttachment>(invoice.InvoiceFile);
                        if (a != null)
                        {
                            m.InternalFileAttachmentCollection.Add(a);
                        }
                    }

                    m.DoTransactions();
                    mails.Add(m);
                }
            }

            // A single message opens in a modal window unsaved, so the user can edit it. Any other
            // count, including zero, is committed at once and the message list is shown instead.
            if (mails.Count == 1)
            {
                DetailView dv = Application.CreateDetailView(os, mails[0], true);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.CreatedView = dv;
            }
            else
            {
                os.CommitChanges();
                string s = CaptionHelper.GetLocalizedText("Messages\\Invoice", "MessagesCreated");
                s = string.Format(s, mails.Count);
                Helpers.Helpers.ShowMessage(Application, s, InformationType.Success);

                DevExpress.ExpressApp.ListView lv = Application.CreateListView(typeof(MailSenderMessage), true);
                e.ShowViewParameters.CreatedView = lv;
            }
        }

        /// <summary>
        /// A month item filters from the 1st of that month at midnight up to one second before the
        /// next month starts. A customer item filters on Customer.Id.
        /// </summary>
        private void InvoiceQuickFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string filter = string.Empty;
            if (e.SelectedChoiceActionItem.Data is DateTime)
            {
                DateTime date = (DateTime)e.SelectedChoiceActionItem.Data;
                DateTime end = date.AddMonths(1).AddSeconds(-1);
                filter = CriteriaOperator.Parse("[Date]>=? And [Date]<=?", date, end).ToString();
            }
            else if (e.SelectedChoiceActionItem.Data is string)
            {
                string customer = e.SelectedChoiceActionItem.Data.ToString();
                filter = "[Customer.Id] = '" + customer + "'";
            }
            // The criterion text is empty when the chosen item's Data is neither a DateTime nor a
            // string.
            ApplyFilter(filter);
        }

        public virtual void ApplyFilter(string filter)
        {
            // When overridden in a derived class, applies the required filter to the appropriate View Control.
        }

        private void InvoiceCreateCreditNoteAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The current object is mapped into this object space. A null result ends the action
            // without a message.
            Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(View.CurrentObject, ObjectSpace);
            if (invoice == null)
            {
                return;
            }

            // The credit note is built in its own object space. Its invoice is fetched into that
            // space, and the customer is copied from the invoice.
            IObjectSpace os = Application.CreateObjectSpace();
            CreditNote creditNote = os.CreateObject<CreditNote>();
            creditNote.Invoice = os.GetObject<Invoice>(invoice);
            if (creditNote.Invoice != null)
            {
                creditNote.Customer = creditNote.Invoice.Customer;
            }

            DetailView dv = Application.CreateDetailView(os, creditNote, true);
            e.ShowViewParameters.CreatedView = dv;
        }

        /// <summary>
        /// Disposing the container also disposes the actions created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the nine actions and their items and sets their selection rules and view types.
        /// The change-status item Ids must match the switch cases in
        /// InvoiceChangeStatusAction_Execute, and the message item Ids "invoices" and "reminders"
        /// must match the checks in InvoiceWriteMessageToCustomerAction_Execute.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem8 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem9 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem10 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.PrintAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.FixDueAmountsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.CreatePaymentAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.InvoiceChangeStatusAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.InvoiceBatchInvoicingAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.InvoiceGeneratePdfsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.InvoiceWriteMessageToCustomerAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.InvoiceQuickFilterAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.InvoiceCreateCreditNoteAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // PrintAction
            // 
            this.PrintAction.Caption = "Print invoice";
            this.PrintAction.Category = "Reports";
            this.PrintAction.ConfirmationMessage = null;
            this.PrintAction.Id = "InvoicePrintDefault";
            this.PrintAction.ImageName = "other.printauto";
            this.PrintAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.PrintAction.QuickAccess = true;
            this.PrintAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.PrintAction.Shortcut = "";
            this.PrintAction.TargetObjectType = typeof(Invoice);
            this.PrintAction.ToolTip = "Print invoice using automatically detected template";
            this.PrintAction.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.PrintAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.PrintAction_Execute);
            // 
            // FixDueAmountsAction
            // 
            this.FixDueAmountsAction.Caption = "Fix due amounts";
            this.FixDueAmountsAction.Category = "Edit";
            this.FixDueAmountsAction.ConfirmationMessage = "Caution. Due amounts will be added to the corresponding payments of the selected " +
    "invoices as bank charges. Continue?";
            this.FixDueAmountsAction.Id = "InvoiceFixDueAmounts";
            this.FixDueAmountsAction.ImageName = "other.fixdue";
            this.FixDueAmountsAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.FixDueAmountsAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.FixDueAmountsAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.FixDueAmountsAction.ToolTip = "Allows to make selected invoices  as paid by adding due amounts to Charges field" +
    " of the linked payments.";
            this.FixDueAmountsAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.FixDueAmountsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.FixDueAmountsAction_Execute);
            // 
            // CreatePaymentAction
            // 
            this.CreatePaymentAction.Caption = "Create payment";
            this.CreatePaymentAction.Category = "Edit";
            this.CreatePaymentAction.ConfirmationMessage = null;
            this.CreatePaymentAction.Id = "InvoiceCreatePayment";
            this.CreatePaymentAction.ImageName = "doc.doc_payment";
            this.CreatePaymentAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.CreatePaymentAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.CreatePaymentAction.ToolTip = "Create a payment over selected invoices";
            this.CreatePaymentAction.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.CreatePaymentAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CreatePaymentAction_Execute);
            // 
            // InvoiceChangeStatusAction
            // 
            this.InvoiceChangeStatusAction.Caption = "Change status";
            this.InvoiceChangeStatusAction.Category = "Edit";
            this.InvoiceChangeStatusAction.ConfirmationMessage = null;
            this.InvoiceChangeStatusAction.Id = "InvoiceChangeStatusAction";
            this.InvoiceChangeStatusAction.ImageName = "other.Action_Change_State";
            choiceActionItem1.Caption = "Proforma";
            choiceActionItem1.Id = "Proforma";
            choiceActionItem1.ImageName = "status.proforma";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Created";
            choiceActionItem2.Id = "Created";
            choiceActionItem2.ImageName = "status.inwork";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Sent";
            choiceActionItem3.Id = "Sent";
            choiceActionItem3.ImageName = "status.sent";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Partially paid";
            choiceActionItem4.Id = "PartiallyPaid";
            choiceActionItem4.ImageName = "status.paidpart";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "Paid";
            choiceActionItem5.Id = "Paid";
            choiceActionItem5.ImageName = "status.paid";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Partially rejected";
            choiceActionItem6.Id = "PartiallyRejected";
            choiceActionItem6.ImageName = "status.rejectedpart";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Rejected";
            choiceActionItem7.Id = "Rejected";
            choiceActionItem7.ImageName = "status.rejected";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem1);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem2);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem3);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem4);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem5);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem6);
            this.InvoiceChangeStatusAction.Items.Add(choiceActionItem7);
            this.InvoiceChangeStatusAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.InvoiceChangeStatusAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.InvoiceChangeStatusAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.InvoiceChangeStatusAction.ShowItemsOnClick = true;
            this.InvoiceChangeStatusAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.InvoiceChangeStatusAction.ToolTip = "Change status of the selected invoices";
            this.InvoiceChangeStatusAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.InvoiceChangeStatusAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.InvoiceChangeStatusAction_Execute);
            // 
            // InvoiceBatchInvoicingAction
            // 
            this.InvoiceBatchInvoicingAction.Caption = "Batch invoicing";
            this.InvoiceBatchInvoicingAction.Category = "Edit";
            this.InvoiceBatchInvoicingAction.ConfirmationMessage = null;
            this.InvoiceBatchInvoicingAction.Id = "InvoiceBatchInvoicingAction";
            this.InvoiceBatchInvoicingAction.ImageName = "other.batchinvoicing";
            this.InvoiceBatchInvoicingAction.ToolTip = null;
            this.InvoiceBatchInvoicingAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.InvoiceBatchInvoicingAction_Execute);
            // 
            // InvoiceGeneratePdfsAction
            // 
            this.InvoiceGeneratePdfsAction.Caption = "Generate PDFs";
            this.InvoiceGeneratePdfsAction.Category = "Edit";
            this.InvoiceGeneratePdfsAction.ConfirmationMessage = null;
            this.InvoiceGeneratePdfsAction.Id = "InvoiceGeneratePdfsAction";
            this.InvoiceGeneratePdfsAction.ImageName = "other.pdf_create";
            this.InvoiceGeneratePdfsAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.InvoiceGeneratePdfsAction.ToolTip = "Allows to generate PDF files for selected invoices according customer settings, a" +
    "ttach them to invoices (for future use), and optionally export them to a specif" +
    "ied folder.";
            this.InvoiceGeneratePdfsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.InvoiceGeneratePdfsAction_Execute);
            // 
            // InvoiceWriteMessageToCustomerAction
            // 
            this.InvoiceWriteMessageToCustomerAction.Caption = "Message to customer(s)";
            this.InvoiceWriteMessageToCustomerAction.Category = "Edit";
            this.InvoiceWriteMessageToCustomerAction.ConfirmationMessage = null;
            this.InvoiceWriteMessageToCustomerAction.Id = "InvoiceWriteMessageToCustomerAction";
            this.InvoiceWriteMessageToCustomerAction.ImageName = "other.mail";
            choiceActionItem8.Caption = "Invoice(s)";
            choiceActionItem8.Id = "invoices";
            choiceActionItem8.ImageName = "other.pdf_send";
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            choiceActionItem9.Caption = "Payment reminder(s)";
            choiceActionItem9.Id = "reminders";
            choiceActionItem9.ImageName = "other.BO_Notifications";
            choiceActionItem9.Shortcut = null;
            choiceActionItem9.ToolTip = null;
            choiceActionItem10.Caption = "Other";
            choiceActionItem10.Id = "other";
            choiceActionItem10.ImageName = "other.mail";
            choiceActionItem10.Shortcut = null;
            choiceActionItem10.ToolTip = null;
            this.InvoiceWriteMessageToCustomerAction.Items.Add(choiceActionItem8);
            this.InvoiceWriteMessageToCustomerAction.Items.Add(choiceActionItem9);
            this.InvoiceWriteMessageToCustomerAction.Items.Add(choiceActionItem10);
            this.InvoiceWriteMessageToCustomerAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.InvoiceWriteMessageToCustomerAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.InvoiceWriteMessageToCustomerAction.ShowItemsOnClick = true;
            this.InvoiceWriteMessageToCustomerAction.ToolTip = "Send invoices or payments reminders";
            this.InvoiceWriteMessageToCustomerAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.InvoiceWriteMessageToCustomerAction_Execute);
            // 
            // InvoiceQuickFilterAction
            // 
            this.InvoiceQuickFilterAction.Caption = "Quick filter";
            this.InvoiceQuickFilterAction.Category = "Filters";
            this.InvoiceQuickFilterAction.ConfirmationMessage = null;
            this.InvoiceQuickFilterAction.Id = "InvoiceQuickFilterAction";
            this.InvoiceQuickFilterAction.ImageName = "other.filter";
            this.InvoiceQuickFilterAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.InvoiceQuickFilterAction.ShowItemsOnClick = true;
            this.InvoiceQuickFilterAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.InvoiceQuickFilterAction.ToolTip = null;
            this.InvoiceQuickFilterAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.InvoiceQuickFilterAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.InvoiceQuickFilterAction_Execute);
            // 
            // InvoiceCreateCreditNoteAction
            // 
            this.InvoiceCreateCreditNoteAction.Caption = "Create credit note";
            this.InvoiceCreateCreditNoteAction.Category = "Edit";
            this.InvoiceCreateCreditNoteAction.ConfirmationMessage = null;
            this.InvoiceCreateCreditNoteAction.Id = "InvoiceCreateCreditNoteAction";
            this.InvoiceCreateCreditNoteAction.ImageName = "doc.Refund";
            this.InvoiceCreateCreditNoteAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.InvoiceCreateCreditNoteAction.ToolTip = null;
            this.InvoiceCreateCreditNoteAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.InvoiceCreateCreditNoteAction_Execute);
            // 
            // InvoiceController
            // 
            this.Actions.Add(this.PrintAction);
            this.Actions.Add(this.FixDueAmountsAction);
            this.Actions.Add(this.CreatePaymentAction);
            this.Actions.Add(this.InvoiceChangeStatusAction);
            this.Actions.Add(this.InvoiceBatchInvoicingAction);
            this.Actions.Add(this.InvoiceGeneratePdfsAction);
            this.Actions.Add(this.InvoiceWriteMessageToCustomerAction);
            this.Actions.Add(this.InvoiceQuickFilterAction);
            this.Actions.Add(this.InvoiceCreateCreditNoteAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.Invoice);

        }
    }
}

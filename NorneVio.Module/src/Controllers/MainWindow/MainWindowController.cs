/*
 * Runs the main window's toolbar. It builds quick job creation from recent customers and
 * templates, a feedback list of customers and support links, and for users in the Vendor or
 * Customer role it hides actions and remaps view ids. OnActivated fills the choice lists, applies
 * UI and role settings and subscribes to the application's view creation events, and OnDeactivated
 * removes the ViewCreating subscription. The import action pulls invoices through ProzIntegration
 * in two passes over one object space, first reference data and then jobs, invoices and payments,
 * and commits each pass separately. Most other actions create their own object space and show a
 * list, detail or popup view in it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects.Other;
using System;
using System.Linq;
using System.Text;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Controllers.MainWindow
{
    /// <summary>
    /// The constructor sets TargetWindowType to Main, so this controller is active only in the main
    /// window. All its actions and their Execute handlers are wired up in InitializeComponent.
    /// </summary>
    public class MainWindowController : WindowController
    {
        #region Constructor

        /// <summary>
        /// Set once in OnFrameAssigned from the frame's ShowNavigationItemController. The null
        /// check there keeps later frame assignments from fetching it again.
        /// </summary>
        DevExpress.ExpressApp.SystemModule.ShowNavigationItemController navigationController;
        /// <summary>
        /// Container that owns every action created in InitializeComponent. Dispose releases it
        /// together with those actions.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public SimpleAction SettingsAction;
        public SimpleAction MailSenderAction;

        public SimpleAction ImportProzInvoicesAction;

        /// <summary>
        /// Its first three items, refresh, manageTemplates and empty, come from
        /// InitializeComponent. FillGallery keeps them and appends customer and template items
        /// after them, so their position at the start of the list matters.
        /// </summary>
        public SingleChoiceAction QuickCreateJobAction;
        /// <summary>
        /// Filled only by FillFeedbackAction, with one item per customer. Each item's Data holds
        /// the customer's Guid, which QuickLeaveFeedback_Execute requires.
        /// </summary>
        public SingleChoiceAction QuickLeaveFeedback;

        /// <summary>
        /// Its Active "NotConnected" key mirrors SessionParameters.ProzConnected on every
        /// FillFeedbackAction call.
        /// </summary>
        public SimpleAction QuickCreateWiwo;

        /// <summary>
        /// Its items get client scripts in OnActivated, matched by item Id. InitializeComponent
        /// attaches no Execute handler to this action.
        /// </summary>
        public SingleChoiceAction MainWindowSupportAction;

        private SimpleAction MainWindowOpenSchedulerAction;
        private SimpleAction OpenCustomersAction;
        private SimpleAction OpenJobsAction;
        private SimpleAction OpenInvoicesAction;
        private SimpleAction OpenProjectsAction;
        private SimpleAction OpenAssignmentsAction;
        private SimpleAction ManageUIAction;
        private SimpleAction WelcomeScreen;


        public MainWindowController()
        {
            InitializeComponent();
            // Limits activation to the main window, so OnActivated and its event subscriptions run
            // once per main window rather than once per view.
            TargetWindowType = WindowType.Main;
        }

        #endregion

        protected override void OnActivated()
        {
            base.OnActivated();
            // Both choice lists are rebuilt on each activation so they reflect current data.
            // FillFeedbackAction also decides whether QuickCreateWiwo is available.
            FillFeedbackAction();
            FillGallery();

            using (var os = Application.CreateObjectSpace())
            {
                // The first User record found supplies ProgramSettings, which are stored in
                // SessionParameters for later use. When no User exists, the previous value stays.
                var user = os.GetObjects<User>().FirstOrDefault();
                if (user != null)
                    SessionParameters.ProgramSettings = user.ProgramSettings;
                var uisettings = os.GetObjects<UISettings>().FirstOrDefault();
                // The mail sender is hidden only when a UISettings record exists and its
                // MailSender flag is false. With no record it stays visible, which matches the
                // all-true defaults that ManageUIAction_Execute creates.
                if (uisettings != null && !uisettings.MailSender)
                {
                    MailSenderAction.Active["UISettings"] = false;
                }
                else
                {
                    MailSenderAction.Active["UISettings"] = true;
                }
            }
            // Role limits apply only to PermissionPolicyUserEvvavo users who hold exactly one role.
            // A user with Vendor plus any other role keeps the full toolbar.
            if (SecuritySystem.CurrentUser is PermissionPolicyUserEvvavo)
            {
                PermissionPolicyUser user = (PermissionPolicyUser)SecuritySystem.CurrentUser;
                if (user.Roles.Count == 1)
                {
                    var role = user.Roles.First();
                    if (role.Name == "Vendor" || role.Name == "Customer")
                    {
                        // Each action is switched off under the "Security" key. An action shows
                        // only while all its Active keys are true, so this works independently of
                        // the "UISettings" and "NotConnected" keys set elsewhere.
                        SettingsAction.Active["Security"] = false;
                        ImportProzInvoicesAction.Active["Security"] = false;
                        QuickCreateJobAction.Active["Security"] = false;
                        QuickCreateWiwo.Active["Security"] = false;
                        QuickLeaveFeedback.Active["Security"] = false;
                        MailSenderAction.Active["Security"] = false;
                        // The dashboard wizard controller may be absent from this frame, hence the
                        // null check before hiding its create action.
                        var dashboardCreationWizardController = Frame.GetController<DashboardCreationWizardController>();
                        if (dashboardCreationWizardController != null)
                        {
                            dashboardCreationWizardController.CreateDashboardAction.Active["Security"] = false;
                           
                        }
                    }
                    
                }
            }
            // Each known item Id gets a script that opens its page in a new browser window. Items
            // with any other Id get no script.
            foreach (ChoiceActionItem item in MainWindowSupportAction.Items)
            {
                if (item.Id == "help")
                {
                    item.SetClientScript("window.open('https://support.vendor.example/portal/kb','_blank');", true);
                }
                else if (item.Id == "forums")
                {
                    item.SetClientScript("window.open('http://docs.vendor.example/manual','_blank');", true);

                }
                else if (item.Id == "youtube")
                {
                    item.SetClientScript("window.open('https://www.youtube.com/channel/CHANNEL_ID','_blank');", true);
                }
                else if (item.Id == "twitter")
                {
                    item.SetClientScript("window.open('http://www.twitter.com/example_account','_blank');", true);
                }
                else if (item.Id == "facebook")
                {
                    item.SetClientScript("window.open('http://www.facebook.com/example_account','_blank');", true);
                }
            }

            // From here on, every view the application creates passes through the two handlers
            // below, which may swap its view id before the view is built.
            Application.ViewCreating += Application_ViewCreating;
            Application.DetailViewCreating += Application_DetailViewCreating;
        }

        protected override void OnFrameAssigned()
        {
            base.OnFrameAssigned();
            // OnFrameAssigned can run more than once, and the null check fetches the navigation
            // controller only the first time.
            if (navigationController == null)
            {
                navigationController = Frame.GetController<ShowNavigationItemController>();
                using (var os = Application.CreateObjectSpace())
                {
                    var user = os.GetObjects<User>().FirstOrDefault();
                }
            }
        }

        void Application_DetailViewCreating(object sender, DetailViewCreatingEventArgs e)
        {
            // A DashboardItemEvvavo marked IsGroup opens in a separate group detail view. Any other
            // item, or a null object, keeps the default view id.
            if (e.ViewID == "DashboardItemEvvavo_DetailView")
            {
                DashboardItemEvvavo itm = (DashboardItemEvvavo)e.Obj;
                
                if (itm!=null && itm.IsGroup)
                    e.ViewID = "DashboardItemEvvavo_DetailView_Group";
            }
        }


        void Application_ViewCreating(object sender, ViewCreatingEventArgs e)
        {
            // With no logged-on user the cast yields null and views are left unchanged.
            var cs = (ISecurityUserWithRoles)SecuritySystem.CurrentUser;
            if (cs == null)
                return;
            // Users in neither the Vendor nor the Customer role get the normal views, with one
            // optional swap. For them the method returns before any role remapping below.
            if (!cs.IsUserInRole("Vendor") && !cs.IsUserInRole("Customer"))
            {
                if (SessionParametersUser.UseAlternativeAssignmentsView)
                {
                    // Only a root assignment list view is replaced, and only when
                    // SessionParametersUser.UseAlternativeAssignmentsView is set. Nested
                    // assignment lists inside detail views keep their id.
                    if (e.ViewID == "TranslationAssignment_ListView" && e.IsRoot)
                    {
                        e.ViewID = "Contractor_ListView_CategorizedAssignments";
                        // Besides renaming the id, this builds a complete Contractor list view
                        // from the event's object space and hands it back in e.View, so the
                        // application uses it instead of creating an assignment list.
                        ListView lv = Application.CreateListView("Contractor_ListView_CategorizedAssignments", new CollectionSource(e.ObjectSpace, typeof(Contractor)), true);
                        e.View = lv;
                    }
                }
                return;
            }

            // Applies to both Vendor and Customer users: each standard id maps to a _Vendor or
            // _Limited variant, so those layouts must exist in the model under exactly these ids.
            // For example, TranslationAssignment_ListView becomes
            // TranslationAssignment_ListView_Vendor.
            if (e.ViewID == "TranslationAssignment_ListView")
            {
                e.ViewID = "TranslationAssignment_ListView_Vendor";
            }
            else if (e.ViewID == "InvoiceIn_ListView")
            {
                e.ViewID = "InvoiceIn_ListView_Vendor";
            }
            else if (e.ViewID == "InvoiceIn_DetailView")
            {
                e.ViewID = "InvoiceIn_DetailView_Vendor";
            }
            else if (e.ViewID == "InvoiceInDetail_DetailView")
            {
                e.ViewID = "InvoiceInDetail_DetailView_Vendor";
            }
            else if (e.ViewID == "Contractor_DetailView")
            {
                e.ViewID = "Contractor_DetailView_Vendor";
            }
            else if (e.ViewID == "InternalFileAttachment_DetailView")
            {
                e.ViewID = "InternalFileAttachment_DetailView_Limited";
            }

            // Customer users get a second mapping on top of the first. The first block only
            // produces ids that are not tested here, so at most one rename happens per call.
            if (cs.IsUserInRole("Customer"))
            {
                if (e.ViewID == "Customer_DetailView")
                {
                    e.ViewID = "Customer_DetailView_Limited";
                }
                else if (e.ViewID == "Quote_ListView")
                {
                    e.ViewID = "Quote_ListView_Limited";
                }
                else if (e.ViewID == "Quote_DetailView")
                {
                    e.ViewID = "Quote_DetailView_Limited";
                }


                else if (e.ViewID == "TranslationJob_ListView")
                {
                    e.ViewID = "TranslationJob_ListView_Limited";
                }
                else if (e.ViewID.StartsWith("TranslationJob_DetailView"))
                {
                    // Prefix match, so TranslationJob_DetailView and every id that starts with it
                    // collapse to the one limited layout.
                    e.ViewID = "TranslationJob_DetailView_Limited";
                }

                else if (e.ViewID == "TranslationProject_ListView")
                {
                    e.ViewID = "TranslationProject_ListView_Limited";
                }
                else if (e.ViewID == "TranslationProject_DetailView")
                {
                    e.ViewID = "TranslationProject_DetailView_Limited";
                }

                else if (e.ViewID == "Invoice_ListView" || e.ViewID == "Invoice_ListView_NoDetails" || e.ViewID=="Invoice_ListView_Unpaid")
                {
                    // Three invoice list variants, including the unpaid one, all map to the same
                    // limited list.
                    e.ViewID = "Invoice_ListView_Limited";
                }

                else if (e.ViewID == "Payment_ListView")
                {
                    e.ViewID = "Payment_ListView_Limited";
                }
                else if (e.ViewID == "Payment_DetailView")
                {
                    e.ViewID = "Payment_DetailView_Limited";
                }

                else if (e.ViewID == "CreditNote_ListView")
                {
                    e.ViewID = "CreditNote_ListView_Limited";
                }

            }


        }

        public void FillFeedbackAction()
        {
            // Items are cleared first so that repeated calls, such as the one after feedback is
            // found, never duplicate customers.
            QuickLeaveFeedback.Items.Clear();

            // Reset to true before the check so that a call made after connecting re-enables the
            // action. When not connected, the method stops here and the feedback list stays empty.
            QuickCreateWiwo.Active["NotConnected"] = true;
            if (!SessionParameters.ProzConnected)
            {
                QuickCreateWiwo.Active["NotConnected"] = false;
                return;
            }

            using (var os = Application.CreateObjectSpace())
            {
                // Without read permission on Customer the list stays empty and the query below is
                // never run.
                if (SecuritySystem.IsGranted(os, typeof(Customer), SecurityOperations.Read, null, null))
                {
                    // Takes the customers of jobs dated within the last year, once each, and skips
                    // jobs without a customer and customers already flagged BlueBoardFeedbackLeft,
                    // then sorts by name. For example, a customer with jobs 2 and 14 months old
                    // appears once, while one with only a 14-month-old job is left out.
                    var query = os.GetObjects<TranslationJob>().Where(x => x.Date >= DateTime.Now.AddYears(-1))
                        .OrderByDescending(x => x.Date).Select(x => x.Customer).Distinct().Where(x => x != null && !x.BlueBoardFeedbackLeft).OrderBy(x=>x.Name);
                    foreach (var row in query.ToList())
                    {
                        // Id and Data both carry the customer's key, with Data as a Guid that
                        // QuickLeaveFeedback_Execute reads back.
                        var link = new ChoiceActionItem(row.Id.ToString(),row.Name, row.Id);
                        link.ImageName = "other.bb";
                        QuickLeaveFeedback.Items.Add(link);
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            
            // Removes the ViewCreating and DetailViewCreating handlers added in OnActivated, so
            // this controller stops remapping view ids after deactivation.
            Application.ViewCreating -= Application_ViewCreating;
            Application.DetailViewCreating -= Application_DetailViewCreating;
            
            base.OnDeactivated();
        }


        #region Actions

        private void SettingsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Opens the first User record in a detail view on a new object space. Nothing opens
            // when no User exists.
            DevExpress.ExpressApp.IObjectSpace os = Application.CreateObjectSpace();
            User user = os.GetObjects<User>().FirstOrDefault();
            if (user == null) return;
            DevExpress.ExpressApp.View lv = Application.CreateDetailView(os, user);
            e.ShowViewParameters.CreatedView = lv;
        }

        #endregion Actions




        private void MailSenderAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The list is shown from this frame with MailSenderAction as its source, rather than
            // through ShowViewParameters.
            var lv = Application.CreateListView(typeof(MailSenderMessage), true);
            Application.ShowViewStrategy.ShowView(new ShowViewParameters(lv), new ShowViewSource(Frame, MailSenderAction));
        }

      
        private void ImportProzInvoicesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The wait form is a WinForms splash, so it is shown only in a WinApplication. Every
            // exit path below closes it under the same test.
            if (Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm();
            }
            // The returned containers hold each invoice in their Value. A null or empty result
            // ends the import with no message.
            var invoices = ProzIntegration.GetInvoices();
            if (invoices == null || !invoices.Any())
            {
                if (Application is DevExpress.ExpressApp.Win.WinApplication)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                }
                return;
            }

            using (var os = Application.CreateObjectSpace())
            {
                // The next free invoice and job numbers are fetched once and then incremented
                // locally for each imported invoice. Three imported invoices therefore get jobs
                // numbered, say, 57, 58 and 59.
                int invoiceDocNumber = Invoice.GetNewNumber((os as XPObjectSpace).Session, DateTime.Now);
                int jobDocNumber = TranslationJob.GetNewNumber((os as XPObjectSpace).Session);

                // The working type for every imported job line falls back in three steps: a type
                // named exactly Translation, then any name containing Trans, then the first type
                // found. It is null only when no working type exists.
                var workingType = os.GetObjects<WorkingType>().FirstOrDefault(x => x.Name == "Translation");
                if (workingType == null)
                    workingType = os.GetObjects<WorkingType>().FirstOrDefault(x => !String.IsNullOrWhiteSpace(x.Name) && x.Name.Contains("Trans"));
                if (workingType == null)
                    workingType = os.GetObjects<WorkingType>().FirstOrDefault();


                // counterCustomersAdded and countInvoices feed the success message together with
                // countTotalInvoices. That total includes invoices skipped for missing data, so 10
                // received with one lacking a currency reports 9 of 10.
                int counterCustomersAdded = 0;
                int countInvoices = 0;
                int countTotalInvoices = invoices.Count;
                // The country list is fetched once and used to turn client country codes into
                // names in new addresses.
                var countries = ProzIntegration.GetCountries();
                // First pass: creates only missing currencies, customers, units and taxes. Jobs
                // and invoices come in the second pass, after this data is committed.
                foreach (var invoiceContainer in invoices)
                {
                    var invoice = invoiceContainer.Value;
                    // Invoices without a currency or client are skipped here and again, by the
                    // same test, in the second pass, so both passes work on the same set.
                    if (invoice == null || String.IsNullOrWhiteSpace(invoice.currency) || invoice.client == null)
                        continue;
                    // The true argument makes the lookup include objects created earlier in this
                    // uncommitted pass. Two invoices in usd therefore produce one Currency named
                    // USD, not two.
                    var currency = os.GetObjects<Currency>(null, true).FirstOrDefault(x => x.Name == invoice.currency.ToUpper());
                    if (currency == null)
                    {
                        currency = os.CreateObject<Currency>();
                        currency.Id = Guid.NewGuid();
                        currency.Name = invoice.currency.ToUpper();
                        currency.Save();
                    }
                    // Customers match on exact name only. An existing customer is reused as is,
                    // and only a new one receives the client's details below.
                    var customer = os.GetObjects<Customer>(null, true).FirstOrDefault(x => x.Name == invoice.client.name);
                    if (customer == null)
                    {
                        customer = os.CreateObject<Customer>();
                        customer.Id = Guid.NewGuid();
                        customer.Name = invoice.client.name;
                        // A positive blue_board_id triggers one extra ProzIntegration call that
                        // copies the entry's contact uri into WebPortal. Zero or negative ids skip
                        // it.
                        customer.BlueBoardId = invoice.client.blue_board_id;
                        if (invoice.client.blue_board_id > 0)
                        {
                            var bbentry = ProzIntegration.GetBlueBoardEntry(invoice.client.blue_board_id);
                            if (bbentry != null)
                            {
                                customer.WebPortal = bbentry.contact_fields.uri;
                            }
                        }
                        customer.VAT = invoice.client.tax_id;
                        customer.Phone = invoice.client.phone_number;
                        customer.Fax = invoice.client.fax_number;
                        // Non-blank address lines are appended one per line. The postal code,
                        // region and city then form one line joined by spaces, so 1000, North and
                        // Town give 1000 North Town.
                        if (!String.IsNullOrWhiteSpace(invoice.client.address_line1))
                        {
                            customer.Address += invoice.client.address_line1;
                        }
                        if (!String.IsNullOrWhiteSpace(invoice.client.address_line2))
                        {
                            customer.Address += Environment.NewLine + invoice.client.address_line2;
                        }
                        if (!String.IsNullOrWhiteSpace(invoice.client.address_line3))
                        {
                            customer.Address += Environment.NewLine + invoice.client.address_line3;
                        }

                        if (!String.IsNullOrWhiteSpace(invoice.client.city) ||
                            !String.IsNullOrWhiteSpace(invoice.client.region) ||
                            !String.IsNullOrWhiteSpace(invoice.client.postal_code))
                        {
                            customer.Address +=
                                    Environment.NewLine +
                                    invoice.client.postal_code + " " +
                                    invoice.client.region + " " +
                                    invoice.client.city;
                        }

                        // A country code becomes a name only when the fetched country list
                        // contains it. Unknown codes add nothing.
                        if (!String.IsNullOrWhiteSpace(invoice.client.country_code))
                        {
                            var country = countries.FirstOrDefault(x => x.country_code == invoice.client.country_code);
                            if (country != null)
                            {
                                customer.Address +=
                                    Environment.NewLine +
                                    country.country_name;
                            }
                        }

                        // Only newly created customers are counted, so the success message reports
                        // additions, not matches.
                        customer.Save();
                        counterCustomersAdded++;
                    }
                    // A unit and up to three taxes per line item are created the first time their
                    // name is seen. An existing Tax keeps its rate even when the item's percent
                    // differs.
                    foreach (var item in invoice.invoice_items)
                    {
                        // Unit names are normalised with FirstCharToUpper both here and in the
                        // second pass so the two lookups agree. New units start with
                        // AdjustmentFactor 1.
                        var unit = os.GetObjects<Unit>(null, true).FirstOrDefault(x => x.Name == item.unit.FirstCharToUpper());
                        if (unit == null)
                        {
                            unit = os.CreateObject<Unit>();
                            unit.Id = Guid.NewGuid();
                            unit.AdjustmentFactor = 1;
                            unit.Name = item.unit.FirstCharToUpper();
                            unit.Save();
                        }
                        if (!String.IsNullOrWhiteSpace(item.tax_1_name))
                        {
                            var tax = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_1_name);
                            if (tax == null)
                            {
                                tax = os.CreateObject<Tax>();
                                tax.Id = Guid.NewGuid();
                                tax.Name = item.tax_1_name;
                                tax.Rate = item.tax_1_percent;
                                tax.Save();
                            }
                        }
                        if (!String.IsNullOrWhiteSpace(item.tax_2_name))
                        {
                            var tax = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_2_name);
                            if (tax == null)
                            {
                                tax = os.CreateObject<Tax>();
                                tax.Id = Guid.NewGuid();
                                tax.Name = item.tax_2_name;
                                tax.Rate = item.tax_2_percent;
                                tax.Save();
                            }
                        }
                        if (!String.IsNullOrWhiteSpace(item.tax_3_name))
                        {
                            var tax = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_3_name);
                            if (tax == null)
                            {
                                tax = os.CreateObject<Tax>();
                                tax.Id = Guid.NewGuid();
                                tax.Name = item.tax_3_name;
                                tax.Rate = item.tax_3_percent;
                                tax.Save();
                            }
                        }
                    }

                }
                // Because the reference data is committed on its own, a failure here shows the
                // error and returns before any job, invoice or payment exists.
                try
                {
                    os.CommitChanges();
                }
                catch
                {
                    if (Application is DevExpress.ExpressApp.Win.WinApplication)
                    {
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                    }
                    Helpers.Helpers.ShowMessage
                        (Application, null, InformationType.Error,
                        "Proz", "error_during_import");
                    return;
                }
                // Second pass: for each valid invoice it builds one TranslationJob with a line per
                // item, one Invoice tied to that job, and a Payment for any part already paid.
                int paymentDocNumber = 0;
                foreach (var invoiceContainer in invoices)
                {
                    var invoice = invoiceContainer.Value;
                    if (invoice == null || String.IsNullOrWhiteSpace(invoice.currency) || invoice.client == null)
                        continue;
                    TranslationJob job = os.CreateObject<TranslationJob>();
                    job.Id = Guid.NewGuid();
                    // The job takes the next value of the local job counter, which then moves on
                    // for the next invoice.
                    job.DocNum = jobDocNumber;
                    job.UpdateNumber();
                    jobDocNumber++;
                    // The job's date and term both take the invoice date.
                    job.Date = invoice.invoice_date;
                    job.Term = job.Date;
                    // Currency and customer are looked up again by name in this object space. The
                    // first pass created any that were missing.
                    job.Currency = os.GetObjects<Currency>(null, true).FirstOrDefault(x => x.Name == invoice.currency.ToUpper());
                    job.Customer = os.GetObjects<Customer>(null, true).FirstOrDefault(x => x.Name == invoice.client.name);
                    foreach (var item in invoice.invoice_items)
                    {
                        TranslationJobDetail jobDetail = os.CreateObject<TranslationJobDetail>();
                        jobDetail.Id = Guid.NewGuid();
                        jobDetail.TranslationProject = job;
                        jobDetail.WorkingType = workingType;
                        // Each item becomes a job line with the chosen working type, the unit from
                        // the first pass, and the item's volume and rate.
                        jobDetail.Unit = os.GetObjects<Unit>(null, true).FirstOrDefault(x => x.Name == item.unit.FirstCharToUpper());
                        jobDetail.Quantity = item.volume;
                        jobDetail.Rate = item.rate;
                        // Adjustments apply only when amount, quantity and rate are all non-zero,
                        // which also keeps the divisions below from dividing by zero.
                        if (item.adjustment_amount != 0 && jobDetail.Quantity != 0 && jobDetail.Rate != 0)
                        {
                            // A type containing pct is a percentage. A pct discount of 15 becomes
                            // DiscountMarkup -15, and any other pct type of 15 becomes +15.
                            if (!String.IsNullOrWhiteSpace(item.adjustment_type) && item.adjustment_type.Contains("pct"))
                            {
                                if (item.adjustment_type.Contains("discount"))
                                {
                                    jobDetail.DiscountMarkup =  -1 * item.adjustment_amount;
                                }
                                else
                                {
                                    jobDetail.DiscountMarkup = item.adjustment_amount;
                                }
                            }
                            else
                            {
                                // Otherwise the adjustment is a fixed sum. It is turned into a
                                // per-unit rate q and that rate's percent change from Rate.
                                if (item.adjustment_type != null && item.adjustment_type.Contains("discount"))
                                {
                                    // With Amount 10 for 100 units at rate 0.10 and a fixed
                                    // discount of 2, q = (10 - 2) / 100 = 0.08 and DiscountMarkup
                                    // = 0.08 / 0.10 * 100 - 100 = -20.
                                    var q = (jobDetail.Amount - item.adjustment_amount) / jobDetail.Quantity;
                                    jobDetail.DiscountMarkup = (q / jobDetail.Rate) * 100 - 100;
                                    jobDetail.RateWithDiscountMarkup = q;
                                }
                                else
                                {
                                    // A fixed surcharge of 2 on the same line gives q = 0.12 and
                                    // DiscountMarkup +20.
                                    var q = (jobDetail.Amount + item.adjustment_amount) / jobDetail.Quantity;
                                    jobDetail.DiscountMarkup = (q / jobDetail.Rate) * 100 - 100;
                                    jobDetail.RateWithDiscountMarkup = q;
                                }
                            }
                        }
                        job.TranslationJobDetailCollection.Add(jobDetail);

                    }
                    // Totals and the weighted quantity are recalculated after all lines are added
                    // and before the job is saved.
                    job.CalculateAmount();
                    job.CalculateWeightQuantity();
                    job.Save();

                    // The invoice starts with the next value of the local invoice counter.
                    Invoice dbInvoice = os.CreateObject<Invoice>();
                    dbInvoice.Id = Guid.NewGuid();
                    // Date, currency and customer come first: setting them renumbers the invoice
                    // and the customer's terms replace Term, so number and due date are set after.
                    dbInvoice.Date = invoice.invoice_date;
                    dbInvoice.Currency = job.Currency;
                    dbInvoice.Customer = job.Customer;
                    dbInvoice.Term = invoice.due_date;
                    dbInvoice.DocNum = invoiceDocNumber;
                    // A purely numeric marketplace invoice number replaces DocNum: 1042 gives
                    // DocNum 1042, while INV-7 keeps the local number. Number always keeps the
                    // original text, and the local counter advances either way.
                    int n;
                    if (Int32.TryParse(invoice.invoice_number, out n))
                    {
                        dbInvoice.DocNum = n;
                        dbInvoice.UpdateNumber();
                    }
                    dbInvoice.Number = invoice.invoice_number;
                    invoiceDocNumber++;
                    // Notes and fine print are joined with a blank line, then cut to 4000
                    // characters once they reach that length. The item description below gets the
                    // same limit.
                    dbInvoice.Notes = invoice.invoice_notes;
                    if (!String.IsNullOrWhiteSpace(invoice.fine_print))
                    {
                        dbInvoice.Notes += Environment.NewLine + Environment.NewLine + invoice.fine_print;
                    }
                    if (dbInvoice.Notes != null && dbInvoice.Notes.Length >= 4000)
                        dbInvoice.Notes = dbInvoice.Notes.Substring(0, 4000);

                    Tax tax1 = null;
                    Tax tax2 = null;
                    Tax tax3 = null;
                    decimal disc = 0;

                    // Only the first item becomes an InvoiceDetail. It points at the whole job,
                    // and its tax names choose the invoice's Tax1 to Tax3. An invoice with no
                    // items gets no detail.
                    if (invoice.invoice_items.Count > 0)
                    {
                        var item = invoice.invoice_items[0];
                        InvoiceDetail detail = os.CreateObject<InvoiceDetail>();
                        detail.Id = Guid.NewGuid();
                        detail.Invoice = dbInvoice;
                        detail.TranslationJob = job;
                        detail.Description = item.description;
                        if (detail.Description != null && detail.Description.Length >= 4000)
                            detail.Description = detail.Description.Substring(0, 4000);
                        if (tax1 == null && !String.IsNullOrWhiteSpace(item.tax_1_name))
                            tax1 = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_1_name);
                        if (tax2 == null && !String.IsNullOrWhiteSpace(item.tax_2_name))
                            tax2 = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_2_name);
                        if (tax3 == null && !String.IsNullOrWhiteSpace(item.tax_3_name))
                            tax3 = os.GetObjects<Tax>(null, true).FirstOrDefault(x => x.Name == item.tax_3_name);
                        dbInvoice.InvoiceDetailCollection.Add(detail);
                    }
                    // AmountDetails is the sum of the detail amounts, which here means at most the
                    // single detail linked to the job.
                    dbInvoice.AmountDetails = dbInvoice.InvoiceDetailCollection.Sum(x => x.Amount);
                    dbInvoice.DiscountFixed = disc;
                    // Tax slots are set only when a tax was found, so items without tax names
                    // leave the invoice's tax fields as they were.
                    if (tax1 != null)
                        dbInvoice.Tax1 = tax1;
                    if (tax2 != null)
                        dbInvoice.Tax2 = tax2;
                    if (tax3 != null)
                        dbInvoice.Tax3 = tax3;
                    countInvoices++;

                    // The paid part is the total minus the balance due. A total of 500 with 200
                    // due gives a payment of 300, while an unpaid invoice with 500 due gives 0 and
                    // no payment.
                    var f = invoice.total_amount - invoice.balance_due;
                    if (f > 0)
                    {
                        // The payment is dated on the invoice's due date and allocated in full to
                        // this invoice through one PaymentDetail.
                        Payment payment = os.CreateObject<Payment>();
                        payment.Id = Guid.NewGuid();
                        payment.Date = dbInvoice.Term;
                        if (paymentDocNumber == 0)
                        {
                            paymentDocNumber = payment.DocNum;
                        }
                        else
                        {
                            paymentDocNumber++;
                            payment.DocNum = paymentDocNumber;
                        }
                        payment.Customer = dbInvoice.Customer;
                        payment.Currency = dbInvoice.Currency;
                        payment.DetectCurrencyRate();
                        payment.Amount = f;

                        PaymentDetail pmd = os.CreateObject<PaymentDetail>();
                        pmd.Id = Guid.NewGuid();
                        pmd.Payment = payment;
                        pmd.Invoice = dbInvoice;
                        pmd.Amount = f;
                        // The payment and the invoice share a currency, so the detail uses rate 1
                        // and the same amount in invoice currency.
                        pmd.CurrencyRate = 1;
                        pmd.AmountInvoiceCurrency = f;
                        payment.PaymentDetailCollection.Add(pmd);

                    }


                }
                // This commit saves the jobs, invoices and payments. Their transactions are then
                // run and committed again. An exception anywhere in this block reports the same
                // error as the first pass, and the first-pass reference data stays saved.
                try
                {
                    ((XPObjectSpace)os).CommitChanges();

                    // GetObjects without criteria returns every TranslationJob, not just the
                    // imported ones. Each job gets flagUpdateTransactions set before
                    // DoTransactions runs.
                    var jobs = ((XPObjectSpace)os).GetObjects<TranslationJob>().ToArray();
                    foreach (var j in jobs)
                    {
                        j.flagUpdateTransactions = true;
                        j.DoTransactions();
                    }

                    // Invoices and payments follow the same pattern, in the order jobs, then
                    // invoices, then payments.
                    var invoices1 = ((XPObjectSpace)os).GetObjects<Invoice>().ToArray();
                    foreach (var invoice in invoices1)
                    {
                        invoice.DoTransactions();
                    }

                    var pays = ((XPObjectSpace)os).GetObjects<Payment>().ToArray();
                    foreach (var payment in pays)
                    {
                        payment.DoTransactions();
                    }

                    ((XPObjectSpace)os).CommitChanges();

                    // The localized success text is a format string that receives customers added,
                    // invoices created and invoices received, in that order.
                    string s = CaptionHelper.GetLocalizedText("Proz", "proz_import_successfull");
                    Helpers.Helpers.ShowMessage(Application, string.Format(s, counterCustomersAdded, countInvoices, countTotalInvoices), InformationType.Success);

                }
                catch (Exception)
                {
                    if (Application is DevExpress.ExpressApp.Win.WinApplication)
                    {
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                    }
                    Helpers.Helpers.ShowMessage
                        (Application, null, InformationType.Error,
                        "Proz", "error_during_import");
                    return;
                }
            }
            // Closes the wait form after a successful import. The error paths above close it
            // themselves before returning.
            if (Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
            }

        }





        private void QuickCreateJobAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // refresh only rebuilds the customer and template items and opens nothing.
            if (e.SelectedChoiceActionItem.Id == "refresh")
            {
                FillGallery();
                return;
            }

            Guid templateGuid;
            // manageTemplates opens the JobTemplate list in its own object space.
            if (e.SelectedChoiceActionItem.Id == "manageTemplates")
            {
                var os1 = Application.CreateObjectSpace(typeof(JobTemplate));
                var lv = Application.CreateListView(os1, typeof(JobTemplate), true);
                e.ShowViewParameters.CreatedView = lv;
            }

            else if (e.SelectedChoiceActionItem.Data is string && ((string)e.SelectedChoiceActionItem.Data) == "template")
            {
                // Template items carry the string template as Data and the template's Guid as Id.
                // This branch must come before the Guid branch below, which would otherwise treat
                // the template key as a customer key.
                if (Guid.TryParse(e.SelectedChoiceActionItem.Id, out templateGuid))
                {
                    using (var os = Application.CreateObjectSpace())
                    {
                        JobTemplate template = os.GetObjectByKey<JobTemplate>(templateGuid);

                        // A missing template, or one without a source job, opens nothing.
                        if (template == null || template.Job == null)
                        {
                            return;
                        }
                        MyCloner myCloner = new MyCloner();
                        // The clone lives in a second object space that stays open because the
                        // detail view shown afterwards works on it. The first object space only
                        // reads the template.
                        XPObjectSpace os1 = (XPObjectSpace)Application.CreateObjectSpace();
                        TranslationJob job = (TranslationJob)os1.GetObject(template.Job);
                        IXPSimpleObject cln = myCloner.DefaultCloneTo(job, typeof(TranslationJob));
                        if (cln != null)
                        {
                            TranslationJob newJob = (TranslationJob)cln;
                            newJob.Id = Guid.NewGuid();
                            // The copy gets a fresh Id and a new number from GetNewNumber, based
                            // on its customer and Id, so it does not reuse the source job's
                            // number.
                            newJob.DocNum = TranslationJob.GetNewNumber(os1.Session, newJob.Customer, newJob.Id);
                            var end = SessionParametersUser.ProductivityDayEnd;
                            var t = DateTime.Now;
                            // The term becomes today at the ProductivityDayEnd hour and minute,
                            // with seconds at zero. A day end of 18:30 gives today at 18:30:00.
                            newJob.Term = new DateTime(t.Year, t.Month, t.Day, end.Hour, end.Minute, 0);
                            DevExpress.ExpressApp.View lv = Application.CreateDetailView(os1, newJob);
                            e.ShowViewParameters.CreatedView = lv;
                        }
                    }
                }
            }

            else if (Guid.TryParse(e.SelectedChoiceActionItem.Id, out templateGuid))
            {

                // Any other item whose Id parses as a Guid is a customer item from FillGallery.
                // That customer's most recent job by Date is cloned the same way as a template,
                // and a customer with no jobs opens nothing.
                using (var os = Application.CreateObjectSpace())
                {
                    var customer = os.GetObjectByKey<Customer>(templateGuid);
                    if (customer == null) return;

                    var previousJob = os.GetObjects<TranslationJob>().Where(x => x.Customer == customer).OrderByDescending(x => x.Date).FirstOrDefault();
                    if (previousJob == null) return;

                    MyCloner myCloner = new MyCloner();
                    XPObjectSpace os1 = (XPObjectSpace)Application.CreateObjectSpace();
                    TranslationJob job = (TranslationJob)os1.GetObject(previousJob);
                    IXPSimpleObject cln = myCloner.DefaultCloneTo(job, typeof(TranslationJob));
                    if (cln != null)
                    {
                        TranslationJob newJob = (TranslationJob)cln;
                        newJob.Id = Guid.NewGuid();
                        newJob.DocNum = TranslationJob.GetNewNumber(os1.Session, newJob.Customer, newJob.Id);
                        var end = SessionParametersUser.ProductivityDayEnd;
                        var t = DateTime.Now;
                        newJob.Term = new DateTime(t.Year, t.Month, t.Day, end.Hour, end.Minute, 0);
                        DevExpress.ExpressApp.View lv = Application.CreateDetailView(os1, newJob);
                        e.ShowViewParameters.CreatedView = lv;
                    }
                    
                }
            }
            else
            {
                // Everything else, including the empty item, opens a new blank job in a fresh
                // object space.
                var os = Application.CreateObjectSpace();
                TranslationJob job = os.CreateObject<TranslationJob>();
                DevExpress.ExpressApp.View lv = Application.CreateDetailView(os, job);
                e.ShowViewParameters.CreatedView = lv;
            }
        }

        public void FillGallery()
        {
            // Removes items from the end until only the three designer items remain, so refresh,
            // manageTemplates and empty survive every rebuild.
            while (QuickCreateJobAction.Items.Count > 3)
                QuickCreateJobAction.Items.RemoveAt(QuickCreateJobAction.Items.Count - 1);
            using (var os = Application.CreateObjectSpace())
            {
                // Customers are taken from jobs newest first, once each, excluding those flagged
                // HideFromQuickJobCreation. The first 15 found are then sorted by name, so the
                // menu lists recent customers alphabetically.
                foreach (var row in os.GetObjects<TranslationJob>().Where(x => x.Customer != null && !x.Customer.HideFromQuickJobCreation).OrderByDescending(x => x.Date).Select(x => x.Customer).Distinct().Take(15).OrderBy(x=>x.Name).ToList())
                {
                    // Id carries the customer key that QuickCreateJobAction_Execute parses, and
                    // Data holds the customer object itself.
                    var link = new ChoiceActionItem(row.Id.ToString(), row.Name, row);
                    link.ImageName = "spr.cat_customer";
                    QuickCreateJobAction.Items.Add(link);
                }

                // Templates without a job are left out, and the rest follow by their job's date,
                // newest first. Only the first template starts a new group in the menu.
                var templates = os.GetObjects<JobTemplate>().Where(x => x.Job != null).OrderByDescending(x => x.Job.Date).ToList();
                bool firstTemplate = true;
                foreach (var t in templates)
                {
                    var link = new ChoiceActionItem(t.Id.ToString(), t.Name, "template");
                    link.BeginGroup = firstTemplate;
                    link.ImageName = "other.template";
                    QuickCreateJobAction.Items.Add(link);
                    firstTemplate = false;
                }
            }
        }

        private void QuickLeaveFeedback_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Without a marketplace connection the user sees an error and nothing else happens.
            if (!SessionParameters.ProzConnected)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Captions\messages", "not_connected_with_proz"), InformationType.Error);
                return;
            }

            var os = Application.CreateObjectSpace();
            {
                // Data must be the customer Guid set by FillFeedbackAction. Anything else is
                // ignored.
                var g = e.SelectedChoiceActionItem.Data;
                if (!(g is Guid))
                    return;
                var customer = os.GetObjectByKey<Customer>(g);
                if (customer == null) return;
                // A customer not yet linked, with BlueBoardId below 1, gets an info message and a
                // search popup. Accepting the popup stores the selected entry's id on the customer
                // and commits the outer object space.
                if (customer.BlueBoardId < 1)
                {
                    Helpers.Helpers.ShowMessage(Application, null, InformationType.Info, "Captions/bb", "needLink");
                    var os1 = Application.CreateObjectSpace(typeof(NPBlueBoardSearch));
                    {
                        var obj = os1.CreateObject<NPBlueBoardSearch>();
                        var view = Application.CreateDetailView(os1, obj);
                        Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
                        {
                            var cell = view.FindItem("BlueBoardSummaryCollection");
                            if (cell == null)
                                return;
                            if (cell is ListPropertyEditor)
                            {
                                var pr = (BlueBoardSummary)((ListPropertyEditor)cell).ListView.CurrentObject;
                                if (pr == null)
                                    return;
                                customer.BlueBoardId = pr.id;
                                os.CommitChanges();
                            }
                        });
                    }
                }
                
                // A customer that is still unlinked at this point ends the method.
                if (customer.BlueBoardId<1)
                    return;

                // In the WinForms application the splash covers the two remote calls below.
                if (Application is DevExpress.ExpressApp.Win.WinApplication)
                {
                    ((DevExpress.ExpressApp.Win.WinApplication)Application).SplashScreen.SetDisplayText(CaptionHelper.GetLocalizedText("Captions/bb", "checkingExistingFeedback"));
                    ((DevExpress.ExpressApp.Win.WinApplication)Application).SplashScreen.Start();
                }
                var fullDetails = ProzIntegration.GetBlueBoardDataFull(customer.BlueBoardId);
                var myId = ProzIntegration.GetUserProzId();
                if (fullDetails !=null && fullDetails.data!=null && !String.IsNullOrWhiteSpace(myId))
                {
                    // Existing feedback is recognised by an entry whose user uuid equals this
                    // account's id. The customer is then flagged and saved, and the feedback list
                    // is rebuilt so the customer drops out of it.
                    if (fullDetails.data.entries.Where(x => x.user != null).FirstOrDefault(x => x.user.uuid == myId) != null)
                    {
                        customer.BlueBoardFeedbackLeft = true;
                        os.CommitChanges();
                        Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Captions/bb", "feedbackExists");
                        FillFeedbackAction();
                    }
                }


                if (Application is DevExpress.ExpressApp.Win.WinApplication)
                {
                    ((DevExpress.ExpressApp.Win.WinApplication)Application).SplashScreen.Stop();
                }

                // A customer flagged here or earlier gets no new feedback form.
                if (customer.BlueBoardFeedbackLeft)
                    return;

                // A new BlueBoardEntry for the customer opens in a popup. Accepting it marks the
                // customer as having left feedback and commits.
                var os2 = Application.CreateObjectSpace(typeof(BlueBoardEntry));
                {
                    var bb= os2.CreateObject<BlueBoardEntry>();
                    bb.Customer = os2.GetObject(customer);
                    var bbView = Application.CreateDetailView(os2, bb);
                    Application.ShowViewStrategy.ShowViewInPopupWindow(bbView, () =>
                    {
                        customer.BlueBoardFeedbackLeft = true;
                        os.CommitChanges();
                    });
                }
            }
        }

        private void QuickCreateWiwo_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Opens a new WIWOEntry in a popup.
            using (var os = Application.CreateObjectSpace(typeof(WIWOEntry)))
            {
                var obj = os.CreateObject<WIWOEntry>();
                var view = Application.CreateDetailView(os, obj);
                Application.ShowViewStrategy.ShowViewInPopupWindow(view);
            }
        }

        private void MainWindowOpenSchedulerAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Shows the MyEvent list, on a new object space, as the scheduler.
            var os = Application.CreateObjectSpace();
            var lv = Application.CreateListView(os, typeof(MyEvent), true);
            e.ShowViewParameters.CreatedView = lv;
        }

        private void OpenCustomersAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // This handler and the next four each show a root list view of one type through
            // ShowViewParameters.
            var os = Application.CreateListView(typeof(Customer), true);
            e.ShowViewParameters.CreatedView = os;
        }

        private void OpenJobsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateListView(typeof(TranslationJob), true);
            e.ShowViewParameters.CreatedView = os;
        }

        private void OpenInvoicesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateListView(typeof(Invoice), true);
            e.ShowViewParameters.CreatedView = os;
        }

        private void OpenProjectsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateListView(typeof(TranslationProject), true);
            e.ShowViewParameters.CreatedView = os;
        }

        private void OpenAssignmentsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateListView(typeof(TranslationAssignment), true);
            e.ShowViewParameters.CreatedView = os;
        }

        private void ManageUIAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Edits the first UISettings record. If none exists, one is created with every section
            // flag true and committed before the popup, so the editor always starts from a saved
            // record.
            var os = Application.CreateObjectSpace(typeof(UISettings));
            var entry = os.GetObjects<UISettings>().FirstOrDefault();
            if (entry == null)
            {
                entry = os.CreateObject<UISettings>();
                entry.TranslationProjects =
                    entry.TranslationAssignments =
                        entry.ReceivablesPayables =
                            entry.Quotes =
                                entry.Notifications =
                                    entry.Favorites =
                                        entry.DashboardManager =
                                            entry.DashboardTranslator =
                                                entry.CustomFilters =
                                                    entry.MailSender =
                                                        entry.SecuritySystem =
                                                            entry.Checklists =
                                                                entry.PredefinedSetOfTasks =
                                                                    entry.TranslationJobsClientRef =
                                                                        entry.TranslationJobsLanguagePair =
                                                                            entry.TranslationJobFuzzyScheme =
                                                                                true;
                os.CommitChanges();
            }
            var view = Application.CreateDetailView(os, entry, isRoot:true);
            // On accept, the web client first closes the current main view. The settings are then
            // applied and the user is advised to restart.
            Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
            {
                if (SessionParameters.Web)
                {
                    if (Application.MainWindow.View!=null)
                        Application.MainWindow.View.Close();
                }
                Helpers.HelpersUISettings.ApplySettings(Application, entry);
                Helpers.Helpers.ShowMessage(Application, "Changes have been successfully applied. It is recommended to restart the application to reflect all changes.",DevExpress.ExpressApp.InformationType.Warning);
            });
        }

        private void WelcomeScreen_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateObjectSpace(typeof(NPSimpleMessage));
            var entry = os.CreateObject<NPSimpleMessage>();

            // Opens the named first-launch layout instead of the default NPSimpleMessage view,
            // with a new unsaved message as its object.
            var lv = Application.CreateDetailView(os, "NPSimpleMessage_DetailView_FirstLaunch", true);
            lv.CurrentObject = entry;
            Application.ShowViewStrategy.ShowViewInPopupWindow(lv);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the actions it owns.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindowController));
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem8 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.SettingsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.MailSenderAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.ImportProzInvoicesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.QuickCreateJobAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.QuickLeaveFeedback = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.QuickCreateWiwo = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.MainWindowSupportAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.MainWindowOpenSchedulerAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenCustomersAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenJobsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenInvoicesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenProjectsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenAssignmentsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.ManageUIAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.WelcomeScreen = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // SettingsAction
            // 
            this.SettingsAction.Caption = "Settings...";
            this.SettingsAction.Category = "Tools";
            this.SettingsAction.ConfirmationMessage = null;
            this.SettingsAction.Id = "SettingsAction";
            this.SettingsAction.QuickAccess = true;
            this.SettingsAction.ToolTip = null;
            this.SettingsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.SettingsAction_Execute);
            // 
            // MailSenderAction
            // 
            this.MailSenderAction.Caption = "Mail sender";
            this.MailSenderAction.Category = "Options";
            this.MailSenderAction.ConfirmationMessage = null;
            this.MailSenderAction.Id = "MailSenderAction";
            this.MailSenderAction.ImageName = "other.mail";
            this.MailSenderAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.MailSenderAction.ToolTip = null;
            this.MailSenderAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.MailSenderAction_Execute);
            // 
            // ImportProzInvoicesAction
            // 
            this.ImportProzInvoicesAction.Caption = "Import invoicing data from ProZ.com";
            this.ImportProzInvoicesAction.Category = "Options";
            this.ImportProzInvoicesAction.ConfirmationMessage = "You\'re going to import data from your ProZ.com account. When click \'Yes\', EvvaVo w" +
    "ill read clients and invoices from your account and import them without addition" +
    "al confirmations. Continue?";
            this.ImportProzInvoicesAction.Id = "ImportProzInvoices";
            this.ImportProzInvoicesAction.ImageName = "other.importproz";
            this.ImportProzInvoicesAction.ToolTip = null;
            this.ImportProzInvoicesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ImportProzInvoicesAction_Execute);
            // 
            // QuickCreateJobAction
            // 
            this.QuickCreateJobAction.Caption = "Quick job creation";
            this.QuickCreateJobAction.Category = "ObjectsCreation";
            this.QuickCreateJobAction.ConfirmationMessage = null;
            this.QuickCreateJobAction.Id = "QuickCreateJobAction";
            this.QuickCreateJobAction.ImageName = "Actions_AddCircled";
            choiceActionItem1.Caption = "Refresh list of customers/templates";
            choiceActionItem1.Id = "refresh";
            choiceActionItem1.ImageName = "refresh";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Manage job templates";
            choiceActionItem2.Id = "manageTemplates";
            choiceActionItem2.ImageName = "other.template";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.BeginGroup = true;
            choiceActionItem3.Caption = "Empty job";
            choiceActionItem3.Id = "empty";
            choiceActionItem3.ImageName = "Actions_AddCircled";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            this.QuickCreateJobAction.Items.Add(choiceActionItem1);
            this.QuickCreateJobAction.Items.Add(choiceActionItem2);
            this.QuickCreateJobAction.Items.Add(choiceActionItem3);
            this.QuickCreateJobAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.QuickCreateJobAction.ShowItemsOnClick = true;
            this.QuickCreateJobAction.ToolTip = "Allows to quickly create a new empty job or clone latest job for your main custom" +
    "ers";
            this.QuickCreateJobAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.QuickCreateJobAction_Execute);
            // 
            // QuickLeaveFeedback
            // 
            this.QuickLeaveFeedback.Caption = "Leave feedback on BB";
            this.QuickLeaveFeedback.Category = "Notifications";
            this.QuickLeaveFeedback.ConfirmationMessage = null;
            this.QuickLeaveFeedback.Id = "QuickLeaveFeedback";
            this.QuickLeaveFeedback.ImageName = "other.bb";
            this.QuickLeaveFeedback.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.QuickLeaveFeedback.ShowItemsOnClick = true;
            this.QuickLeaveFeedback.ToolTip = resources.GetString("QuickLeaveFeedback.ToolTip");
            this.QuickLeaveFeedback.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.QuickLeaveFeedback_Execute);
            // 
            // QuickCreateWiwo
            // 
            this.QuickCreateWiwo.Caption = "Write WIWO";
            this.QuickCreateWiwo.Category = "Notifications";
            this.QuickCreateWiwo.ConfirmationMessage = null;
            this.QuickCreateWiwo.Id = "QuickCreateWiwo";
            this.QuickCreateWiwo.ImageName = "other.wiwo";
            this.QuickCreateWiwo.Shortcut = "CtrlShiftW";
            this.QuickCreateWiwo.ToolTip = null;
            this.QuickCreateWiwo.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.QuickCreateWiwo_Execute);
            // 
            // MainWindowSupportAction
            // 
            this.MainWindowSupportAction.Caption = "Support";
            this.MainWindowSupportAction.Category = "About";
            this.MainWindowSupportAction.ConfirmationMessage = null;
            this.MainWindowSupportAction.Id = "MainWindowSupportAction";
            this.MainWindowSupportAction.ImageName = "social.help";
            choiceActionItem4.Caption = "Documentation";
            choiceActionItem4.Id = "help";
            choiceActionItem4.ImageName = "social.help";
            choiceActionItem4.Shortcut = "F1";
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "YouTube";
            choiceActionItem5.Id = "youtube";
            choiceActionItem5.ImageName = "social.youtube";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Forums";
            choiceActionItem6.Id = "forums";
            choiceActionItem6.ImageName = "social.forum";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Twitter";
            choiceActionItem7.Id = "twitter";
            choiceActionItem7.ImageName = "social.twitter";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            choiceActionItem8.Caption = "Facebook";
            choiceActionItem8.Data = "";
            choiceActionItem8.Id = "facebook";
            choiceActionItem8.ImageName = "social.facebook";
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            this.MainWindowSupportAction.Items.Add(choiceActionItem4);
            this.MainWindowSupportAction.Items.Add(choiceActionItem5);
            this.MainWindowSupportAction.Items.Add(choiceActionItem6);
            this.MainWindowSupportAction.Items.Add(choiceActionItem7);
            this.MainWindowSupportAction.Items.Add(choiceActionItem8);
            this.MainWindowSupportAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.MainWindowSupportAction.ToolTip = null;
            // 
            // MainWindowOpenSchedulerAction
            // 
            this.MainWindowOpenSchedulerAction.Caption = "Scheduler";
            this.MainWindowOpenSchedulerAction.Category = "Tools";
            this.MainWindowOpenSchedulerAction.ConfirmationMessage = null;
            this.MainWindowOpenSchedulerAction.Id = "MainWindowOpenSchedulerAction";
            this.MainWindowOpenSchedulerAction.ImageName = "other.calendar";
            this.MainWindowOpenSchedulerAction.QuickAccess = true;
            this.MainWindowOpenSchedulerAction.ToolTip = "Open built-in scheduler";
            this.MainWindowOpenSchedulerAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.MainWindowOpenSchedulerAction_Execute);
            // 
            // OpenCustomersAction
            // 
            this.OpenCustomersAction.Caption = "Customers";
            this.OpenCustomersAction.Category = "Menu";
            this.OpenCustomersAction.ConfirmationMessage = null;
            this.OpenCustomersAction.Id = "OpenCustomersAction";
            this.OpenCustomersAction.ImageName = "BO_Customer";
            this.OpenCustomersAction.QuickAccess = true;
            this.OpenCustomersAction.ToolTip = null;
            this.OpenCustomersAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenCustomersAction_Execute);
            // 
            // OpenJobsAction
            // 
            this.OpenJobsAction.Caption = "Translation jobs";
            this.OpenJobsAction.Category = "Menu";
            this.OpenJobsAction.ConfirmationMessage = null;
            this.OpenJobsAction.Id = "OpenJobsAction";
            this.OpenJobsAction.ImageName = "doc.job";
            this.OpenJobsAction.QuickAccess = true;
            this.OpenJobsAction.ToolTip = null;
            this.OpenJobsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenJobsAction_Execute);
            // 
            // OpenInvoicesAction
            // 
            this.OpenInvoicesAction.Caption = "Invoices";
            this.OpenInvoicesAction.Category = "Menu";
            this.OpenInvoicesAction.ConfirmationMessage = null;
            this.OpenInvoicesAction.Id = "OpenInvoicesAction";
            this.OpenInvoicesAction.ImageName = "doc.BO_Invoice";
            this.OpenInvoicesAction.QuickAccess = true;
            this.OpenInvoicesAction.ToolTip = null;
            this.OpenInvoicesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenInvoicesAction_Execute);
            // 
            // OpenProjectsAction
            // 
            this.OpenProjectsAction.Caption = "Translation projects";
            this.OpenProjectsAction.Category = "Menu";
            this.OpenProjectsAction.ConfirmationMessage = null;
            this.OpenProjectsAction.Id = "OpenProjectsAction";
            this.OpenProjectsAction.ImageName = "doc.project";
            this.OpenProjectsAction.QuickAccess = true;
            this.OpenProjectsAction.ToolTip = null;
            this.OpenProjectsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenProjectsAction_Execute);
            // 
            // OpenAssignmentsAction
            // 
            this.OpenAssignmentsAction.Caption = "Translation assignments";
            this.OpenAssignmentsAction.Category = "Menu";
            this.OpenAssignmentsAction.ConfirmationMessage = null;
            this.OpenAssignmentsAction.Id = "OpenAssignmentsAction";
            this.OpenAssignmentsAction.ImageName = "doc.assignment";
            this.OpenAssignmentsAction.QuickAccess = true;
            this.OpenAssignmentsAction.ToolTip = null;
            this.OpenAssignmentsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenAssignmentsAction_Execute);
            // 
            // ManageUIAction
            // 
            this.ManageUIAction.Caption = "Manage UI settings";
            this.ManageUIAction.Category = "Options";
            this.ManageUIAction.ConfirmationMessage = null;
            this.ManageUIAction.Id = "ManageUIAction";
            this.ManageUIAction.ImageName = "other.ui";
            this.ManageUIAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.ManageUIAction.ToolTip = null;
            this.ManageUIAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageUIAction_Execute);
            // 
            // WelcomeScreen
            // 
            this.WelcomeScreen.Caption = "Welcome Screen";
            this.WelcomeScreen.Category = "Tools";
            this.WelcomeScreen.ConfirmationMessage = null;
            this.WelcomeScreen.Id = "WelcomeScreen";
            this.WelcomeScreen.ImageName = "other.hello";
            this.WelcomeScreen.ToolTip = null;
            this.WelcomeScreen.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.WelcomeScreen_Execute);
            // 
            // MainWindowController
            // 
            this.Actions.Add(this.SettingsAction);
            this.Actions.Add(this.MailSenderAction);
            this.Actions.Add(this.ImportProzInvoicesAction);
            this.Actions.Add(this.QuickCreateJobAction);
            this.Actions.Add(this.QuickLeaveFeedback);
            this.Actions.Add(this.QuickCreateWiwo);
            this.Actions.Add(this.MainWindowSupportAction);
            this.Actions.Add(this.MainWindowOpenSchedulerAction);
            this.Actions.Add(this.OpenCustomersAction);
            this.Actions.Add(this.OpenJobsAction);
            this.Actions.Add(this.OpenInvoicesAction);
            this.Actions.Add(this.OpenProjectsAction);
            this.Actions.Add(this.OpenAssignmentsAction);
            this.Actions.Add(this.ManageUIAction);
            this.Actions.Add(this.WelcomeScreen);

        }

        #endregion
    }
}

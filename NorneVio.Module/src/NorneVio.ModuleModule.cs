/*
 * Configures an XAF application module: the constructor registers filter enums and a custom
 * criteria operator, GetModuleUpdaters supplies a database updater plus predefined reports, and
 * Setup sets process-wide options and hooks application events. Logon state lives on each
 * PermissionPolicyUserEvvavo record: LoggingOn rejects a user still flagged as logged in with
 * recent activity, LoggedOn sets the flag, ViewShown refreshes the activity time and LoggingOff
 * clears the flag. Report previews get an accent parameter, an export folder and a per-customer
 * thread culture, and the culture is restored after printing through the shared oldReportCulture
 * field. CustomizeTypesInfo reads CustomField rows through its own XPO session to add dynamic
 * members and to drop columns marked for deletion.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Web.Editors.ASPx;
using DevExpress.ExpressApp.Web.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Data;
using System.Threading;
using System.Globalization;
using DevExpress.ExpressApp.Win;
using NorneVio.Module.Helpers;
using NorneVio.Module.Other.Operators;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using System.Net;
using System.Net.Http;
using NorneVio.Module.Other;

namespace NorneVio.Module
{
    public sealed class NorneVioModule : ModuleBase
    {
        /// <summary>
        /// Runs once when the module is created, so every registration below is in place before any
        /// view parses criteria or builds filters.
        /// </summary>
        public NorneVioModule()
        {
            // Fills AdditionalExportedTypes and RequiredModuleTypes before the registrations that
            // follow.
            InitializeComponent();

        	// New BaseObject instances get their Oid right after construction instead of when they
        	// are first saved.
        	DevExpress.Persistent.BaseImpl.BaseObject.OidInitializationMode = OidInitializationMode.AfterConstruction;

            // Makes the criteria function defined by CurrentUserVendorOrClientIdOperator available
            // to criteria parsing and evaluation for the rest of the process.
            CurrentUserVendorOrClientIdOperator.Register();

            // Each call lets criteria strings and filter editors refer to the enum's values under
            // the given display name.
            DevExpress.Data.Filtering.EnumProcessingHelper.RegisterEnum(typeof(NorneVio.Module.BusinessObjects.Enums.ProjectStatus), "Project status");
            DevExpress.Data.Filtering.EnumProcessingHelper.RegisterEnum(typeof(NorneVio.Module.BusinessObjects.Enums.JobStatusPayment), "Job payment status");
            DevExpress.Data.Filtering.EnumProcessingHelper.RegisterEnum(typeof(NorneVio.Module.BusinessObjects.Enums.ProjectAssignmentStatus), "Assignment work status");
            DevExpress.Data.Filtering.EnumProcessingHelper.RegisterEnum(typeof(NorneVio.Module.BusinessObjects.Enums.ProjectAssignmentStatusPayment), "Assignment payment status");
        }

        #region Db updater
        /// <summary>
        /// XAF runs the returned updaters during a database update. The first handles this module's
        /// own schema and data, and the second creates or refreshes a stored report record for each
        /// report class registered below.
        /// </summary>
        public override IEnumerable<DevExpress.ExpressApp.Updating.ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            ModuleUpdater updater = new DatabaseUpdate.Updater(objectSpace, versionFromDB);

            PredefinedReportsUpdater predefinedReportsUpdater = new PredefinedReportsUpdater(Application, objectSpace, versionFromDB);

            // The final true marks the report as inplace, so it is offered for objects of the
            // given data type. Calls without a type, such as the CV layouts and Transactions, have
            // no data type at all.
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Quotation>("Quote", typeof(BusinessObjects.Doc.Quote), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v1>("Invoice v1", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v2>("Invoice v2", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v3>("Invoice v3", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v4>("Invoice v4", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v5>("Invoice v5", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v6>("Invoice v6", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v7>("Invoice v7", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Invoice_v8>("Invoice v8", typeof(BusinessObjects.Doc.Invoice), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.OrderConfirmation>("Order confirmation", typeof(BusinessObjects.Doc.TranslationJob), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV1_0>("CV1");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV1_1>("CV1 (left column)");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV1_2>("CV1 (right column)");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV2>("CV2");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV3>("CV3");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV4_0>("CV4");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV4_1>("CV4 (left column)");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CV.CV4_2>("CV4 (right column)");
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.PurchaseOrder>("Purchase order", typeof(BusinessObjects.Doc.TranslationAssignment), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.CreditNote>("Credit note", typeof(BusinessObjects.Doc.CreditNote), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.ContractorsJobs>("Contractors - List of jobs with ratings", typeof(BusinessObjects.Doc.TranslationAssignment));
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.CustomersContacts>("Customers - Contacts list", typeof(BusinessObjects.Spr.Customer));
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.JobsByCustomers>("Customers - List of jobs", typeof(BusinessObjects.Spr.Customer));
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.UnpaidInvoices>("Invoices - Unpaid invoices", typeof(BusinessObjects.Doc.Invoice));
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.TaxReport>("Invoices - Tax report", typeof(BusinessObjects.Doc.Invoice));

            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.ProjectOverviewReport>("Project overview", typeof(BusinessObjects.Doc.TranslationProject), true);
            predefinedReportsUpdater.AddPredefinedReport<NorneVio.Module.Reports.Custom_reports.Transactions>("Transactions");

            // Read in Application_SetupComplete. The report records are only re-categorized when
            // this method has set the flag earlier in the same run.
            needUpdateReports = true;
            return new ModuleUpdater[] {
                updater,
                predefinedReportsUpdater
            };
        }

        #endregion

        #region Setup and events

        /// <summary>
        /// Set in GetModuleUpdaters and read once in Application_SetupComplete.
        /// </summary>
        private bool needUpdateReports;

        /// <summary>
        /// Everything set here is process-wide (XPO defaults, report designer settings, TLS, report
        /// storage), so it applies to every session in the process, not just to this application
        /// object.
        /// </summary>
        public override void Setup(XafApplication application)
        {
            base.Setup(application);

            // Keeps the application in the static SessionParameters.app so code without a module
            // reference can reach it.
            SessionParameters.app = this.Application;

            // With this off, changing a non-persistent property does not mark the owning object as
            // modified, so it does not trigger a save.
            XpoDefault.IsObjectModifiedOnNonPersistentPropertyChange = false;

            // Static switch that stops XAF from generating actions out of business-object methods,
            // for every view.
            ObjectMethodActionsViewController.Enabled = false;

            application.SetupComplete += Application_SetupComplete;
            application.LoggedOn += Application_LoggedOn;
            application.LoggedOff += Application_LoggedOff;
            application.LoggingOff += Application_LoggingOff;
            application.LoggingOn += Application_LoggingOn;
            application.ViewShown += Application_ViewShown;
            application.CreateCustomLogonWindowControllers += Application_CreateCustomLogonWindowControllers;

            // Guid values use XPO's legacy PostgreSQL mapping. Changing it changes how Guid
            // columns are read and written.
            DevExpress.Xpo.DB.PostgreSqlConnectionProvider.GlobalUseLegacyGuidSupport = true;

            // Replaces, rather than adds to, the protocol set for ServicePointManager-based HTTP
            // connections in this process, leaving only TLS 1.1 and 1.2.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Report designer sessions use the bindings data-binding mode, are not prompted to
            // convert bindings to expressions, and load layouts without restriction.
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.DataBindingMode = DataBindingMode.Bindings;
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.ConvertBindingsToExpressions = PromptBoolean.False;
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.ReportLoadingRestrictionLevel = RestrictionLevel.Unrestricted;

            // XPO keeps track of which properties changed on each object instead of treating the
            // whole object as changed.
            XpoDefault.TrackPropertiesModifications = true;

            // All report layouts are loaded and saved through MyReportsStorage from here on.
            ReportDataProvider.ReportsStorage = new MyReportsStorage();

            // Puts the application into a named ValueManager slot that other code can read back by
            // the same name.
            DevExpress.Persistent.Base.ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication").Value = application;
        }

        /// <summary>
        /// Handles only standard user-name logons; any other parameter type leaves the name empty,
        /// and the check is skipped. Example: last activity at 10:45 with IsLoggedIn still true and
        /// a logon at 11:10 gives 25 minutes, so the logon is rejected. The same logon at 11:20
        /// gives 35 minutes, so it proceeds, and LoggedOn later sets the flag again.
        /// </summary>
        private void Application_LoggingOn(object sender, LogonEventArgs e)
        {
            string curUserName = string.Empty;
            if (e.LogonParameters is AuthenticationStandardLogonParameters)
            {
                curUserName = ((AuthenticationStandardLogonParameters)e.LogonParameters).UserName;
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(curUserName))
            {
                // A separate updating object space reads the user record without depending on a
                // logged-on security context and is disposed at the end of the block.
                using (var os = this.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
                {
                    // Loads the user objects and filters them in memory. If several share the
                    // name, the first is used; if none match, the result is null and nothing
                    // happens.
                    PermissionPolicyUserEvvavo curUser = os.GetObjects<PermissionPolicyUserEvvavo>().FirstOrDefault(x => x.UserName == curUserName);
                    if (curUser != null && curUser.IsLoggedIn)
                    {
                        // The 30-minute window relies on Application_ViewShown refreshing
                        // LastActivityTime. A session that stops without LoggingOff stays blocked
                        // only until this window passes.
                        if (curUser.LastActivityTime > DateTime.Now.AddMinutes(-30))
                        {
                            throw new AuthenticationException(curUserName, CaptionHelper.GetLocalizedText(
                            "Messages\\General", "UserAlreadyLoggedOn"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every shown view writes the current time to the user's LastActivityTime and commits at
        /// once. That timestamp is what Application_LoggingOn compares against its 30-minute
        /// window.
        /// </summary>
        void Application_ViewShown(object sender, ViewShownEventArgs e)
        {
            var curUserName = SecuritySystem.CurrentUserName;
            if (!Helpers.Helpers.IsNullOrWhiteSpace(curUserName))
            {
                using (var os = this.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
                {
                    PermissionPolicyUserEvvavo curUser = os.GetObjects<PermissionPolicyUserEvvavo>().FirstOrDefault(x => x.UserName == curUserName);
                    if (curUser != null)
                    {
                        curUser.LastActivityTime = DateTime.Now;
                        os.CommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Clears IsLoggedIn so the next logon for that name passes the check in
        /// Application_LoggingOn at once. Like the other handlers, it needs standard logon
        /// parameters to find the user.
        /// </summary>
        private void Application_LoggingOff(object sender, LoggingOffEventArgs e)
        {
            string curUserName = string.Empty;
            if (e.LogonParameters is AuthenticationStandardLogonParameters)
            {
                curUserName = ((AuthenticationStandardLogonParameters)e.LogonParameters).UserName;
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(curUserName))
            {
                using (var os = this.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
                {
                    PermissionPolicyUserEvvavo curUser = os.GetObjects<PermissionPolicyUserEvvavo>().FirstOrDefault(x => x.UserName == curUserName);
                    if (curUser != null)
                    {
                        curUser.IsLoggedIn = false;
                        os.CommitChanges();
                    }
                }
            }
        }

        private void Application_LoggedOff(object sender, EventArgs e)
        {
            //Clear GS token.
            SessionParametersUser.GroupShareToken = string.Empty;
            // DateTime.MinValue together with the empty token is the reset state left for the next
            // logon in this process.
            SessionParametersUser.GroupShareTokenDue = DateTime.MinValue;
        }

        /// <summary>
        /// Adds ManageUsersOnLogonController to the controllers of the logon window, which XAF
        /// creates before any user is known.
        /// </summary>
        void Application_CreateCustomLogonWindowControllers(object sender, CreateCustomLogonWindowControllersEventArgs e)
        {
            XafApplication app = (XafApplication)sender;
            e.Controllers.Add(app.CreateController<Controllers.Security.ManageUsersOnLogonController>());
        }

        /// <summary>
        /// Runs after a successful logon: it hooks the notification filter, brings the saved
        /// model's UIVersion up to date and then sets IsLoggedIn on the user record.
        /// </summary>
        private void Application_LoggedOn(object sender, LogonEventArgs e)
        {
            //Notifications providers setup.
            this.Application.Modules.FindModule<DevExpress.ExpressApp.Notifications.NotificationsModule>().DefaultNotificationsProvider.CustomizeNotificationCollectionCriteria += NotificationsProvider_CustomizeNotificationCollectionCriteria;

            // UIVersion comes from the application model. Example: UIVersion 3050 with
            // DatabaseVersion 3070 is below 3064, so the columns are forced visible and UIVersion
            // becomes 3064, not 3070. UIVersion 3065 with the same database changes nothing, and
            // UIVersion 0 takes the else branch.
            int modelUIVersion = int.Parse(this.Application.Model.GetValue<int>("UIVersion").ToString());
            if (modelUIVersion > 0 && modelUIVersion < SessionParameters.DatabaseVersion)
            {
                if (modelUIVersion < 3064)
                {
                    // Forces the StatusPayment column visible in each of the five TranslationJob
                    // list views, looked up by view id. The trailing 1 is passed through as given.
                    HelpersApplicationModel.ListViewForceColumnVisible(this.Application, nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob) + "_ListView", nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob.StatusPayment), 1);
                    HelpersApplicationModel.ListViewForceColumnVisible(this.Application, nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob) + "_ListView_Banded", nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob.StatusPayment), 1);
                    HelpersApplicationModel.ListViewForceColumnVisible(this.Application, nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob) + "_ListView_Dashboard", nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob.StatusPayment), 1);
                    HelpersApplicationModel.ListViewForceColumnVisible(this.Application, nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob) + "_ListView_Limited", nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob.StatusPayment), 1);
                    HelpersApplicationModel.ListViewForceColumnVisible(this.Application, nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob) + "_ListView_WithDetails", nameof(NorneVio.Module.BusinessObjects.Doc.TranslationJob.StatusPayment), 1);
                    // Recording 3064 and saving the model keeps this step from running again at
                    // the next logon.
                    Application.Model.SetValue<int>("UIVersion", 3064);
                    Application.SaveModelChanges();
                }
            }
            else if (modelUIVersion == 0)
            {
                // A model with no UIVersion is stamped with the current database version, so none
                // of the upgrade steps above ever run for it.
                Application.Model.SetValue<int>("UIVersion", SessionParameters.DatabaseVersion);
                Application.SaveModelChanges();
            }

            string curUserName = string.Empty;
            if (e.LogonParameters is AuthenticationStandardLogonParameters)
            {
                curUserName = ((AuthenticationStandardLogonParameters)e.LogonParameters).UserName;
            }

            // Pairs with Application_LoggingOff, which clears the flag, and Application_LoggingOn,
            // which reads it.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(curUserName))
            {
                using (var os = this.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
                {
                    PermissionPolicyUserEvvavo curUser = os.GetObjects<PermissionPolicyUserEvvavo>().FirstOrDefault(x => x.UserName == curUserName);
                    if (curUser != null)
                    {
                        curUser.IsLoggedIn = true;
                        os.CommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Limits the MyNotification collection to notifications with no user and those whose User
        /// is the current user. Other notification types keep their criteria.
        /// </summary>
        private void NotificationsProvider_CustomizeNotificationCollectionCriteria(object sender, DevExpress.Persistent.Base.General.CustomizeCollectionCriteriaEventArgs e)
        {
            if (e.Type == typeof(NorneVio.Module.BusinessObjects.Other.MyNotification))
            {
                e.Criteria = CriteriaOperator.Parse("User is null || User.Oid == CurrentUserId()");
            }
        }

        /// <summary>
        /// Runs once after setup. It hooks report previews, seeds base data when no User record
        /// exists, removes notifications without an alarm time and, when flagged, re-categorizes
        /// predefined reports. All changes share one object space.
        /// </summary>
        private void Application_SetupComplete(object sender, EventArgs e)
        {
            ReportsDataSourceHelper helper = ReportsModuleV2.FindReportsModule(this.Application.Modules).ReportsDataSourceHelper;
            helper.BeforeShowPreview += ReportsDataSourceHelper_BeforeShowPreview;

            using (var os = Application.CreateObjectSpace())
            {
                //Creating base data if missing.
                if (os.GetObjects<BusinessObjects.User>().FirstOrDefault() == null)
                {
                    // The User record is created before the base data, and both are saved by the
                    // commits at the end of this method.
                    Helpers.Helpers.CreateUser(os);
                    Helpers.Helpers.CreateUserBaseData(os);

                    BusinessObjects.User user = os.GetObjects<BusinessObjects.User>().FirstOrDefault();
                }

                // Loads every notification without AlarmTime into memory and marks them for
                // deletion. The deletion is saved by the commit below.
                var notifications = os.GetObjects<BusinessObjects.Other.MyNotification>().Where(x => !x.AlarmTime.HasValue).ToList();
                if (notifications.Any())
                {
                    os.Delete(notifications);
                }

                //Need update predefined report definitions.
                if (needUpdateReports)
                {
                    // The true argument includes objects already changed in this object space but
                    // not committed. IsPredefined is then filtered in memory.
                    var predefined = os.GetObjects<BusinessObjects.Other.ReportDataV2Evvavo>((CriteriaOperator)null, true).Where(x => x.IsPredefined).ToList();
                    // This commit saves the seeding, the deletions and the categories together.
                    // The later commit then has nothing left to save when this branch ran.
                    DetermineReportCategories(predefined);
                    os.CommitChanges();
                }

                os.CommitChanges();
            }
        }

        /// <summary>
        /// Maps each report's PredefinedReportType to a ReportType category. Example: Invoice_v5
        /// becomes InvoiceTemplate and OrderConfirmation becomes TranslationJob. A type that
        /// matches no branch, such as Transactions, keeps its current Category. Adding a report
        /// class to GetModuleUpdaters needs a matching branch here if it should be categorized.
        /// </summary>
        void DetermineReportCategories(List<BusinessObjects.Other.ReportDataV2Evvavo> reports)
        {
            foreach (BusinessObjects.Other.ReportDataV2Evvavo report in reports)
            {
                if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v1) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v2) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v3) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v4) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v5) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v6) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v7) ||
                    report.PredefinedReportType == typeof(NorneVio.Module.Reports.Invoice_v8))
                {
                    report.Category = ReportType.InvoiceTemplate;
                }
                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.CreditNote))
                {
                    report.Category = ReportType.CreditNoteTemplate;
                }
                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.PurchaseOrder))
                {
                    report.Category = ReportType.PurchaseOrderTemplate;
                }
                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.Quotation))
                {
                    report.Category = ReportType.QuoteTemplate;
                }
                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.OrderConfirmation))
                {
                    report.Category = ReportType.TranslationJob;
                }

                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.ContractorsJobs) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.CustomersContacts) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.JobsByCustomers) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.TaxReport) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.UnpaidInvoices) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.Custom_reports.ProjectOverviewReport))
                {
                    report.Category = ReportType.CustomReport;
                }

                else if (report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV1_0) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV1_1) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV1_2) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV2) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV3) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV4_0) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV4_1) ||
                         report.PredefinedReportType == typeof(NorneVio.Module.Reports.CV.CV4_2))
                {
                    report.Category = ReportType.CV;
                }
            }
        }

        /// <summary>
        /// Called before every preview. It arranges the culture switch, fits the document to one
        /// page width, and applies the accent color, the one-shot display name and the export
        /// folder.
        /// </summary>
        void ReportsDataSourceHelper_BeforeShowPreview(object sender, BeforeShowPreviewEventArgs e)
        {
            ReportSetupLocale(e.Report);

            // Scales the printed document so its content fits a single page width.
            e.Report.PrintingSystem.Document.AutoFitToPagesWidth = 1;

            // The object space is disposed in finally even if reading fails. When no User record
            // exists, the defaults "red" and an empty folder stay.
            IObjectSpace os = Application.CreateObjectSpace();
            string accent = "red";
            string exportDir = string.Empty;
            try
            {
                BusinessObjects.User user = os.GetObjects<BusinessObjects.User>().FirstOrDefault();

                if (user != null)
                {
                    // The accent is lowercased, so "Blue" reaches the report as "blue".
                    accent = user.SetInvoiceAccent.ToLower();
                    exportDir = user.InvoiceSaveDir;
                }
            }
            finally
            {
                os.Dispose();
            }

            XtraReport report = e.Report;

            if (report != null)
            {
                // Only reports that define an "accent" parameter receive the value, and the rest
                // are left unchanged.
                DevExpress.XtraReports.Parameters.Parameter paramAccent = report.Parameters["accent"];
                if (paramAccent != null)
                    paramAccent.Value = accent;
            }

            // PrintedInvoiceName is used once as the report's DisplayName, which names exported
            // files, and then cleared so the next preview does not reuse it.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(SessionParameters.PrintedInvoiceName))
            {
                report.DisplayName = SessionParameters.PrintedInvoiceName;
                SessionParameters.PrintedInvoiceName = string.Empty;
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(exportDir))
            {
                // Sets the folder that preview export dialogs open in by default.
                report.ExportOptions.PrintPreview.DefaultDirectory = exportDir;
            }
        }

        /// <summary>
        /// A single field for the whole module, holding the culture saved by the most recent
        /// ReportSetupLocale call until Report_AfterPrint restores and clears it.
        /// </summary>
        private CultureInfo oldReportCulture;

        /// <summary>
        /// Saves the thread culture before any data row is read, then waits for the first row to
        /// choose the report's culture.
        /// </summary>
        private void ReportSetupLocale(XtraReport report)
        {
            oldReportCulture = Thread.CurrentThread.CurrentCulture;
            report.DataSourceRowChanged += Report_DataSourceRowChanged;
        }

        private void Report_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            XtraReport report = (XtraReport)sender;
            // Unsubscribing at once means only the first data row decides the culture for the
            // whole report.
            report.DataSourceRowChanged -= Report_DataSourceRowChanged;

            // Each branch takes the row's customer and, when DefaultLanguage is filled, makes it
            // the thread culture. For example, "de-DE" gives German date and number formatting. An
            // unknown culture name throws CultureNotFoundException. Rows of other types, or
            // customers without a language, keep the current culture.
            object report_currentRow = report.GetCurrentRow();

            if (report_currentRow is BusinessObjects.Doc.Invoice)
            {
                BusinessObjects.Doc.Invoice currentRow_inv = (BusinessObjects.Doc.Invoice)report_currentRow;
                if (currentRow_inv.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_inv.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_inv.Customer.DefaultLanguage);
                }
            }
            else if (report_currentRow is BusinessObjects.Doc.TranslationJob)
            {
                BusinessObjects.Doc.TranslationJob currentRow_oc = (BusinessObjects.Doc.TranslationJob)report_currentRow;
                if (currentRow_oc.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_oc.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_oc.Customer.DefaultLanguage);
                }
            }
            else if (report_currentRow is BusinessObjects.Doc.CreditNote)
            {
                BusinessObjects.Doc.CreditNote currentRow_cn = (BusinessObjects.Doc.CreditNote)report_currentRow;
                if (currentRow_cn.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_cn.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_cn.Customer.DefaultLanguage);
                }
            }
            else if (report_currentRow is BusinessObjects.Doc.TranslationProject)
            {
                BusinessObjects.Doc.TranslationProject currentRow_tp = (BusinessObjects.Doc.TranslationProject)report_currentRow;
                if (currentRow_tp.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_tp.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_tp.Customer.DefaultLanguage);
                }
            }
            else if (report_currentRow is BusinessObjects.Doc.Quote)
            {
                BusinessObjects.Doc.Quote currentRow_q = (BusinessObjects.Doc.Quote)report_currentRow;
                if (currentRow_q.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_q.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_q.Customer.DefaultLanguage);
                }
            }
            else if (report_currentRow is BusinessObjects.Doc.Payment)
            {
                BusinessObjects.Doc.Payment currentRow_p = (BusinessObjects.Doc.Payment)report_currentRow;
                if (currentRow_p.Customer != null && !Helpers.Helpers.IsNullOrWhiteSpace(currentRow_p.Customer.DefaultLanguage))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentRow_p.Customer.DefaultLanguage);
                }
            }

            // AfterPrint is hooked whether or not the culture changed, so the restore step runs in
            // either case.
            report.AfterPrint += Report_AfterPrint;
        }

        private void Report_AfterPrint(object sender, EventArgs e)
        {
            // The null check restores the saved culture only once. Later AfterPrint calls on the
            // same report find null and do nothing.
            if (oldReportCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = oldReportCulture;
                oldReportCulture = null;
            }
        }

		/// <summary>
		/// Adds members for user-defined custom fields. It opens its own data layer, from the
		/// application's connection or from a connection string, without creating schema. It loads
		/// all CustomField rows, creates members for the active ones and drops the database columns
		/// of those marked for deletion. Any exception ends the method quietly, keeping the members
		/// created so far.
		/// </summary>
		public override void CustomizeTypesInfo(ITypesInfo typesInfo)
        {
			base.CustomizeTypesInfo(typesInfo);
			DevExpress.ExpressApp.Xpo.CalculatedPersistentAliasHelper.CustomizeTypesInfo(typesInfo);
            //Getting missing/update custom fields.
            try
            {
                IDataLayer dataLayer = null;

                if (Application.Connection == null)
                {
                    // On the web the configured "ConnectionString" entry is used, and the
                    // application's string stays if reading it fails. On the desktop, a string
                    // without an XpoProvider prefix gains one for PostgreSQL network mode.
                    // Example: "Server=db;Database=x" becomes
                    // "XpoProvider=Postgres;Server=db;Database=x".
                    string cs = Application.ConnectionString;
                    if (SessionParameters.Web)
                    {
                        try
                        {
                            cs = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
                        }
                        catch { }
                    }
                    else if (cs == null || !cs.StartsWith("XpoProvider"))
                    {
                        if (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql)
                        {
                            cs = "XpoProvider=Postgres;" + cs;
                        }
                    }

                    // AutoCreateOption.None means this data layer never creates or alters tables
                    // itself.
                    dataLayer = XpoDefault.GetDataLayer(cs, DevExpress.Xpo.DB.AutoCreateOption.None);

                }
                else
                {
                    dataLayer = XpoDefault.GetDataLayer(Application.Connection, DevExpress.Xpo.DB.AutoCreateOption.None);
                }

                if (dataLayer == null)
                {
                    return;
                }

                var session = new DevExpress.Xpo.Session(dataLayer);

                List<BusinessObjects.Other.CustomField> customFields = session.Query<BusinessObjects.Other.CustomField>().ToList();

                // The full list is kept in SessionParameters.CustomFields, including fields marked
                // for deletion.
                SessionParameters.CustomFields = customFields;

                if (customFields.Any())
                {
                    foreach (BusinessObjects.Other.CustomField customField in customFields)
                    {
                        if (!customField.RequireDelete)
                        {
                            // An EntityType that maps to no type is skipped, and no member is
                            // created for it.
                            Type entType = HelpersCustomFields.GetCustomFieldType(customField.EntityType);
                            if (entType == null) continue; //Custom fields are missing, that's fine.

                            createMember(typesInfo, entType, customField);

                            // A field that needs updating forces a database update on this start,
                            // so the normal update creates or changes its column.
                            if (customField.RequireUpdate)
                            {
                                Application.DatabaseUpdateMode = DatabaseUpdateMode.UpdateDatabaseAlways;
                                SessionParameters.DatabaseUpdateRequired = true;
                            }
                        }
                    }

                    // The second pass handles fields marked RequireDelete. Any such field marks
                    // the database as needing an update, even when its column is skipped or the
                    // drop fails.
                    foreach (BusinessObjects.Other.CustomField customField in customFields.Where(x => x.RequireDelete).ToList())
                    {
                        SessionParameters.DatabaseUpdateRequired = true;
                        string tableName = HelpersCustomFields.GetCustomFieldTableName(customField.EntityType);
                        // Names that are not letters, digits and underscores are skipped, and
                        // their column stays. Example: "Note_1" passes while "Note 1" is skipped.
                        if (!IsSafeSqlIdentifier(tableName) || !IsSafeSqlIdentifier(customField.Name))
                        {
                            continue;
                        }
                        // PostgreSQL gets quoted identifiers, which keep the name's exact case,
                        // while other engines get bare names. A failed drop is ignored, and the
                        // CustomField record is not removed here.
                        if (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql)
                        {
                            try
                            {
                                string sql = "ALTER TABLE \"" + tableName + "\" DROP COLUMN \"" + customField.Name + "\"";
                                session.ExecuteNonQuery(sql);
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else
                        {
                            try
                            {
                              string sql = "ALTER TABLE " + tableName + " DROP COLUMN " + customField.Name;
                               session.ExecuteNonQuery(sql);
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                }

                // Closes the session only after both passes finish normally.
                session.Dispose();
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Returns true only for a non-empty name made of letters, digits and underscores.
        /// char.IsLetterOrDigit also accepts non-ASCII letters, so "Größe" passes too.
        /// </summary>
        private static bool IsSafeSqlIdentifier(string name)
        {
            return !string.IsNullOrEmpty(name) && name.All(ch => char.IsLetterOrDigit(ch) || ch == '_');
        }
        #endregion

        #region ApplicationModel

        /// <summary>
        /// Adds the properties declared in the ModelExtenders interfaces to list view, application,
        /// options and appearance rule nodes of the application model.
        /// </summary>
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelListView, ModelExtenders.IModelExtenderListState>();
            extenders.Add<IModelApplication, ModelExtenders.IModelExtenderApplication>();
            extenders.Add<IModelOptions, ModelExtenders.IModelHighlightOptions>();
            extenders.Add<DevExpress.ExpressApp.ConditionalAppearance.IModelAppearanceRule, ModelExtenders.IModelExtenderAppearanceRule>();
        }

        #endregion

        #region Upgrades

        /// <summary>
        /// Offers the file-type upgrade popup at startup only when the first User record's
        /// DatabaseVersionRequiredUpdate is from 1 to 3030 and the current user is in neither the
        /// Vendor nor the Customer role. Example: 3029 shows it, while 0 or 3031 do not.
        /// </summary>
        public override IList<PopupWindowShowAction> GetStartupActions()
        {
            var ret = base.GetStartupActions();

            var securityUser = (ISecurityUserWithRoles)SecuritySystem.CurrentUser;
            BusinessObjects.User appSettings;
            // The object space is disposed right after the read, and only a scalar property of the
            // detached record is used afterwards.
            using (IObjectSpace appSettingsOs = Application.CreateObjectSpace(typeof(BusinessObjects.User)))
            {
                appSettings = appSettingsOs.GetObjects<BusinessObjects.User>().FirstOrDefault();
            }



            if (appSettings != null && appSettings.DatabaseVersionRequiredUpdate > 0 && appSettings.DatabaseVersionRequiredUpdate <= 3030 && securityUser != null && !(securityUser.IsUserInRole("Vendor") || securityUser.IsUserInRole("Customer")))
            {
                //Upgrade to version 3030:
                var action = new PopupWindowShowAction();

                action.CustomizePopupWindowParams += Action_CustomizePopupWindowParams;
                action.Execute += Action_Execute;

                ret.Add(action);
            }
            return ret;
        }

        /// <summary>
        /// Moves every attachment whose FileType matches a type chosen in the popup to the matching
        /// predefined type, then deletes the chosen types. Finally it raises
        /// DatabaseVersionRequiredUpdate by one, so 3030 becomes 3031 and the popup stops
        /// appearing, while 3029 becomes 3030 and it shows once more.
        /// </summary>
        private void Action_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            BusinessObjects.NonPersistent.Update.NPUpdate3030 mapping = (BusinessObjects.NonPersistent.Update.NPUpdate3030)e.PopupWindowViewCurrentObject;
            IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.User));
            BusinessObjects.User currentUser = os.GetObjects<BusinessObjects.User>().FirstOrDefault();

            // ToList takes a snapshot of the list before FileType values are reassigned in the
            // loop.
            foreach (BusinessObjects.Other.InternalFileAttachment file in os.GetObjects<BusinessObjects.Other.InternalFileAttachment>().Where(x => x.FileType != null).ToList())
            {
                // The checks are separate ifs, so each later check compares against the FileType
                // that an earlier check may already have replaced.
                if (mapping.CV != null && file.FileType.Id == mapping.CV.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeCV(os);
                }
                if (mapping.Glossary != null && file.FileType.Id == mapping.Glossary.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeGlossary(os);
                }
                if (mapping.Invoice != null && file.FileType.Id == mapping.Invoice.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeInvoice(os);
                }
                if (mapping.ReferenceFile != null && file.FileType.Id == mapping.ReferenceFile.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeReferenceFile(os);
                }
                if (mapping.TranslatableFile != null && file.FileType.Id == mapping.TranslatableFile.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeTranslatableFile(os);
                }
                if (mapping.TranslatedFile != null && file.FileType.Id == mapping.TranslatedFile.Id)
                {
                    file.FileType = PredefinedData.GetFileTypeTranslatedFile(os);
                }
            }

            // The chosen types come from the popup's own object space. GetObject brings each one
            // into this space so the deletion is saved by this commit.
            if (mapping.CV != null) { os.GetObject(mapping.CV).Delete(); }
            if (mapping.Glossary != null) { os.GetObject(mapping.Glossary).Delete(); }
            if (mapping.Invoice != null) { os.GetObject(mapping.Invoice).Delete(); }
            if (mapping.ReferenceFile != null) { os.GetObject(mapping.ReferenceFile).Delete(); }
            if (mapping.TranslatableFile != null) { os.GetObject(mapping.TranslatableFile).Delete(); }
            if (mapping.TranslatedFile != null) { os.GetObject(mapping.TranslatedFile).Delete(); }

            //Mark as upgraded.
            currentUser.DatabaseVersionRequiredUpdate = currentUser.DatabaseVersionRequiredUpdate + 1;
            os.CommitChanges();
            os.Dispose();
        }

        /// <summary>
        /// Builds the popup's detail view on a new NPUpdate3030 object in its own object space,
        /// filled with the file types read through another space. When the version is above 3030,
        /// no view is assigned.
        /// </summary>
        private void Action_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.User));
            if (os.GetObjects<BusinessObjects.User>().FirstOrDefault().DatabaseVersionRequiredUpdate <= 3030)
            {
                IObjectSpace popupOS = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.Update.NPUpdate3030));
                BusinessObjects.NonPersistent.Update.NPUpdate3030 newObj = popupOS.CreateObject<BusinessObjects.NonPersistent.Update.NPUpdate3030>();

                newObj.FileTypes = os.GetObjects<BusinessObjects.Spr.FileType>().ToList();
                e.View = Application.CreateDetailView(popupOS, newObj);
            }
        }
        #endregion

        #region MyFuncs

        /// <summary>
        /// Maps the field's ValueType to a CLR type, with unlisted values falling back to string.
        /// Date becomes nullable DateTime, while decimal, int and bool are not nullable. For
        /// strings, a MaxLength above 0 sets that size, 0 makes the column unlimited, and a
        /// negative value adds no size attribute. Every created member gets the "CustomFieldEditor"
        /// editor alias.
        /// </summary>
        private void createMember(DevExpress.ExpressApp.DC.ITypesInfo typesInfo, Type type, NorneVio.Module.BusinessObjects.Other.CustomField field)
        {
            // Types that the types info does not know are skipped without any member being
            // created.
            DevExpress.ExpressApp.DC.TypeInfo ti = typesInfo.FindTypeInfo(type) as DevExpress.ExpressApp.DC.TypeInfo;
            if (ti == null) { return; }

            Type memberType = typeof(string);
            switch (field.ValueType)
            {
                case NorneVio.Module.BusinessObjects.Enums.ValueType.String:
                    {
                        memberType = typeof(string);
                        break;
                    }
                case NorneVio.Module.BusinessObjects.Enums.ValueType.Date:
                    {
                        memberType = typeof(DateTime?);
                        break;
                    }
                case NorneVio.Module.BusinessObjects.Enums.ValueType.Decimal:
                    {
                        memberType = typeof(decimal);
                        break;
                    }
                case NorneVio.Module.BusinessObjects.Enums.ValueType.Integer:
                    {
                        memberType = typeof(int);
                        break;
                    }
                case NorneVio.Module.BusinessObjects.Enums.ValueType.Bool:
                    {
                        memberType = typeof(bool);
                        break;
                    }
            }

            IMemberInfo member = ti.CreateMember(field.Name, memberType);
            // If no member was created, none of the attributes below are added.
            if (member == null) { return; }

            if (memberType == typeof(string) && field.MaxLength > 0)
            {
                member.AddAttribute(new SizeAttribute(field.MaxLength));
            }
            else if (memberType == typeof(string) && field.MaxLength == 0)
            {
                member.AddAttribute(new SizeAttribute(SizeAttribute.Unlimited));
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(field.Caption))
            {
                member.AddAttribute(new DevExpress.ExpressApp.DC.XafDisplayNameAttribute(field.Caption));
            }

            member.AddAttribute(new DevExpress.Persistent.Base.EditorAliasAttribute("CustomFieldEditor"));
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container disposed in Dispose together with the module.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Registers the exported business classes and the required modules. XAF loads each
        /// required module together with this one.
        /// </summary>
        private void InitializeComponent()
        {
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.ModelDifference));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.ModelDifferenceAspect));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.BaseObject));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.FileData));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.FileAttachmentBase));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.Analysis));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.Event));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.Resource));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Chart.ChartModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.CloneObject.CloneObjectModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Dashboards.DashboardsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Notifications.NotificationsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.PivotGrid.PivotGridModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ReportsV2.ReportsModuleV2));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Scheduler.SchedulerModuleBase));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.ValidationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.AuditTrail.AuditTrailModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase));
        }

        #endregion
    }
}

/*
 * Replaces the standard report preview with a custom preview window and names the printed document
 * after the current record. On activation it hooks the report service's preview event and the
 * printing controller's settings event. When a report with a container handle is previewed, the
 * report gets the caller's parameters, criteria and sorting. It is then named and tagged with
 * record ids according to whether the current object is an invoice, an assignment, a credit note
 * or a quote, and shown in its own window.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Win.Controls;
using DevExpress.Xpo;

namespace NorneVio.Module.Win.Controllers
{ 
    public class PrintController : ViewController
    {

        /// <summary>
        /// Kept so the preview handler can call SetupBeforePrint and so OnDeactivated detaches from
        /// the same instance; it stays null when the frame has no report service controller.
        /// </summary>
        ReportServiceController reportServiceController;
        private IContainer components;
        public PrintController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            reportServiceController = Frame.GetController<ReportServiceController>();
            if (reportServiceController != null)
            {
                reportServiceController.CustomShowPreview += ReportServiceController_CustomShowPreview;
            }

            DevExpress.ExpressApp.Win.SystemModule.PrintingController pc = Frame.GetController<DevExpress.ExpressApp.Win.SystemModule.PrintingController>();
            if (pc != null)
            {
                pc.PrintingSettingsLoaded += Pc_PrintingSettingsLoaded;
            }
        }
        private void Pc_PrintingSettingsLoaded(object sender, DevExpress.ExpressApp.Win.SystemModule.PrintableComponentLinkEventArgs e)
        {
            // A fit-to-width page count of 1 shrinks a printed view so all its columns fit across
            // a single page instead of spilling onto extra pages.
            e.PrintableComponentLink.PrintingSystem.Document.AutoFitToPagesWidth = 1;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
            if (reportServiceController != null)
            {
                reportServiceController.CustomShowPreview -= ReportServiceController_CustomShowPreview;
            }
            DevExpress.ExpressApp.Win.SystemModule.PrintingController pc = Frame.GetController<DevExpress.ExpressApp.Win.SystemModule.PrintingController>();
            if (pc != null)
            {
                pc.PrintingSettingsLoaded -= Pc_PrintingSettingsLoaded;
            }
        }

        void ReportServiceController_CustomShowPreview(object sender, DevExpress.ExpressApp.ReportsV2.CustomShowPreviewEventArgs e)
        {
         
            // Without a container handle the event stays unhandled, so the standard preview runs
            // instead.
            if (e.ReportContainerHandle != null)
            {
                IReportContainer reportContainer = ReportDataProvider.ReportsStorage.GetReportContainerByHandle(e.ReportContainerHandle);
                // The caller's parameters, criteria and sort must be applied before ShowReport, or
                // the preview would render the report without them.
                reportServiceController.SetupBeforePrint(reportContainer.Report, e.ParametersObject, e.Criteria, e.CanApplyCriteria, e.SortProperty, e.CanApplySortProperty);
              
                PrintPreviewForm ppf = new PrintPreviewForm();
                // Making the preview a child of the main window's form opens it as another
                // document inside the application rather than as a separate top-level window.
                ppf.MdiParent = (Form)Application.MainWindow.Template;
                ppf.app = Application;
                ppf.frame = Frame;
                // At most one branch runs; for any other object type the report keeps its own
                // display name and no record ids are passed to the preview form.
                if (View.CurrentObject is Invoice)
                {
                    Invoice invoice = (Invoice)View.CurrentObject;

                    // Takes the translation job of the first invoice line that has one; when no
                    // line links a job this is null and is passed to GetReportFileName as is.
                    var firstJob = invoice.InvoiceDetailCollection.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).FirstOrDefault();
                    reportContainer.Report.DisplayName = HelpersReports.GetReportFileName(invoice.Customer, invoice.Number, invoice.Date, firstJob);
                    ppf.invoiceId = invoice.Id;
                    // Ids are copied only for links that are set, so a missing customer or contact
                    // leaves that field of the form unset.
                    if (invoice.Customer != null)
                        ppf.customerId = invoice.Customer.Id;
                    if (invoice.CustomerContact != null)
                        ppf.customerContactId = invoice.CustomerContact.Id;
                }
                else if (View.CurrentObject is TranslationAssignment)
                {
                    TranslationAssignment assignment = (TranslationAssignment)View.CurrentObject;
                    reportContainer.Report.DisplayName = "PO " + assignment.Number;
                    ppf.assignmentId = assignment.Id;
                    if (assignment.Contractor != null)
                        ppf.contractorId = assignment.Contractor.Id;
                }
                else if (View.CurrentObject is CreditNote)
                {
                    CreditNote creditNote = (CreditNote)View.CurrentObject;
                    reportContainer.Report.DisplayName = string.Format("Credit note {0}", creditNote.DocNum);
                    ppf.creditNoteId = creditNote.Id;
                    if (creditNote.Customer != null)
                        ppf.customerId = creditNote.Customer.Id;
                }
                else if (View.CurrentObject is Quote)
                {
                    Quote quote = (Quote)View.CurrentObject;
                    reportContainer.Report.DisplayName = "Quote " + quote.Number;
                    ppf.quoteId = quote.Id;
                    if (quote.Customer != null)
                        ppf.customerId = quote.Customer.Id;
                    if (quote.CustomerContact != null)
                        ppf.customerContactId = quote.CustomerContact.Id;
                }

                ppf.ShowReport(reportContainer.Report);
                // Marking the event handled stops the standard preview window from opening as
                // well.
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the component container created in InitializeComponent, but only on
            // explicit disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

    }

}

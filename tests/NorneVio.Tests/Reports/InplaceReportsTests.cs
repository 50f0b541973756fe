/*
 * In-place reports: the report list's "Disable selected templates" (InplaceReportsController) takes a
 * predefined template off the invoice list's "Show in Report" menu (HideDisabledReportsController),
 * which offers the module's in-place reports for invoices; running a template from the menu previews
 * it for the selected invoice only.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ReportsV2;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Controllers.Other;
using NorneVio.Module.Controllers.Reports;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class InplaceReportsTests
    {
        [Fact]
        public void DisabledTemplateLeavesTheMenuAndATemplatePreviewsTheSelectedInvoice()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportsTestApp.Vendor(os);
                var eur = ReportsTestApp.Currency(os, "EUR");
                var acme = os.CreateObject<NorneVio.Module.BusinessObjects.Spr.Customer>();
                acme.Name = "Acme Ltd";
                var globex = os.CreateObject<NorneVio.Module.BusinessObjects.Spr.Customer>();
                globex.Name = "Globex";
                Invoice invoice = ReportsTestApp.Invoice(os, acme, eur, null, new DateTime(2024, 3, 1), "Translation", 1, 100);
                // A second invoice for another customer lets the preview check prove that only the
                // selected invoice is printed.
                ReportsTestApp.Invoice(os, globex, eur, null, new DateTime(2024, 3, 2), "Interpreting", 2, 80);
                os.CommitChanges();

                ListView reports = app.CreateListView(os, typeof(ReportDataV2Evvavo), true);
                var inplace = new InplaceReportsController();
                app.Show(reports, inplace);
                reports.CurrentObject = ReportsTestApp.Report(os, "Invoice v2");
                // Marking "Invoice v2" disabled from the report list is the step whose effect the
                // menu assertion checks.
                ReportsTestApp.Run(inplace, "ReportListMarkAsDisabled");

                ListView invoices = app.CreateListView(os, typeof(Invoice), true);
                var menu = new PrintSelectionBaseController();
                app.Show(invoices, menu, new HideDisabledReportsController(), new ReportServiceController());
                // The menu items are read only after the invoice view's controls are created.
                invoices.CreateControls();
                // Seven templates remain in order, v1 and v3 to v8. The disabled v2 is the only
                // one missing.
                Assert.Equal(new[] { "Invoice v1", "Invoice v3", "Invoice v4", "Invoice v5", "Invoice v6", "Invoice v7", "Invoice v8" },
                    menu.ShowInReportAction.Items.Select(x => x.Id));

                string text = null;
                // The handler renders the report and keeps its text at the point where the preview
                // would open. It must be attached before the action runs; if no preview happens,
                // text stays null and the assertions below fail.
                ReportsModuleV2.FindReportsModule(app.Modules).ReportsDataSourceHelper.BeforeShowPreview += (s, e) =>
                {
                    e.Report.CreateDocument();
                    text = e.Report.PrintingSystem.Document.GetText();
                };
                // The in-place report is limited to this selection, so the other customer's
                // invoice must stay out of it.
                invoices.CurrentObject = invoice;
                menu.ShowInReportAction.DoExecute(menu.ShowInReportAction.Items.First(x => x.Id == "Invoice v1"));

                Assert.Contains(invoice.Number, text);
                Assert.Contains("Acme Ltd", text);
                Assert.DoesNotContain("Globex", text);
            }
        }
    }
}

/*
 * Printing a quote: the quote's "Show in Report" menu (PrintSelectionBaseController) offers the
 * predefined "Quote" report, which previews the quote's number, customer and its items with their
 * language pairs.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;

namespace NorneVio.Tests.Reports
{
    /// <summary>
    /// The quote, its item and its language pair are built by hand, so each value the report prints
    /// can be matched against the preview text.
    /// </summary>
    public class QuotePreviewTests
    {
        [Fact]
        public void QuoteReportPreviewsTheQuotesCustomerAndItemsWithTheirLanguagePairs()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // Makes the vendor record that ReportsTestApp.Vendor describes as the company
                // printed on documents; no assertion below checks its text.
                ReportsTestApp.Vendor(os);
                Quote quote = os.CreateObject<Quote>();
                quote.Customer = os.CreateObject<Customer>();
                quote.Customer.Name = "Acme GmbH";
                quote.Currency = ReportsTestApp.Currency(os, "USD");
                quote.Date = new DateTime(2024, 5, 6);
                QuoteItem item = os.CreateObject<QuoteItem>();
                item.Quote = quote;
                item.Description = "Brochure translation";
                item.Language = os.CreateObject<LanguageCombination>();
                item.Language.LanguageSource = os.CreateObject<Language>();
                item.Language.LanguageSource.Name = "Italian";
                item.Language.LanguageTarget = os.CreateObject<Language>();
                item.Language.LanguageTarget.Name = "Albanian";
                // 800 × 0.15 gives the 120.00 that the last assertion looks for.
                item.Quantity = 800;
                item.Price = 0.15m;
                // The report reads its data through ReportDataProvider's object space provider,
                // which ReportsTestApp sets to create object spaces from the application, so the
                // records are committed to the database before printing.
                os.CommitChanges();

                DetailView view = app.CreateDetailView(os, quote, true);
                var menu = new PrintSelectionBaseController();
                // The menu controller and ReportServiceController go into the same frame as the
                // quote's view, so the "Show in Report" action has the quote selected and a
                // controller in the frame to show the report with.
                app.Show(view, menu, new ReportServiceController());
                string text = null;
                // The handler is subscribed before the action runs; if no preview is raised, text
                // stays null and the first assertion fails.
                ReportsModuleV2.FindReportsModule(app.Modules).ReportsDataSourceHelper.BeforeShowPreview += (s, e) =>
                {
                    // Builds the report's pages, so the printing system's document has text for
                    // GetText to return.
                    e.Report.CreateDocument();
                    text = e.Report.PrintingSystem.Document.GetText();
                };
                // Single throws unless exactly one menu item has the id "Quote", so the predefined
                // report must be registered once.
                menu.ShowInReportAction.DoExecute(menu.ShowInReportAction.Items.Single(x => x.Id == "Quote"));

                Assert.Contains("Quote No. " + quote.Number, text);
                Assert.Contains("Acme GmbH", text);
                Assert.Contains("Brochure translation", text);
                // The source language is checked together with its trailing " =>", and the target
                // language on its own.
                Assert.Contains("Italian =>", text);
                Assert.Contains("Albanian", text);
                Assert.Contains("120.00", text);
            }
        }
    }
}

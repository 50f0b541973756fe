/*
 * Predefined order confirmation for a translation job: vendor and customer, the job number and date,
 * the customer's PO, project name, language pair and deadline, one line per printed job row (service,
 * match category, quantity, unit, rate, amount), the total in the job currency and the job notes.
 * Each job starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class OrderConfirmation : XtraReport
    {
        private CollectionDataSource TranslationJob;

        public OrderConfirmation()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            TranslationJob = Source(typeof(BusinessObjects.Doc.TranslationJob));
            float[] widths = { 170F, 120F, 90F, 70F, 90F, 110F };
            string[] formats = { null, null, "{0:n2}", null, "{0:n4}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Text("ORDER CONFIRMATION", 0F, 0F, PageWidth, TitleFont),
                Field("[User.FullName]", 0F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 80F, 300F),
                Field("[Customer.Name]", 350F, 60F, 300F, null, BoldFont),
                Field("[Customer.Address]", 350F, 80F, 300F),
                Field("'Job No. ' + [Number] + ' of ' + FormatString('{0:d}', [Date])", 0F, 120F, 300F, null, BoldFont),
                Field("'Your PO: ' + [PONumber] + ' ' + FormatString('{0:d}', [PODate])", 350F, 120F, 300F),
                Field("'Project: ' + [ProjectName]", 0F, 140F, 300F),
                Field("'Languages: ' + [LanguageCombination.Name]", 350F, 140F, 300F),
                Field("'Deadline: ' + FormatString('{0:g}', [Term])", 0F, 160F, 300F));

            DetailReportBand rows = Section(TranslationJob, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Service", "Match", "Quantity", "Unit", "Rate", "Amount"),
                Fields(0F, widths, formats,
                    "[WorkType.Name]", "[FuzzyType.Name]", "[Quantity]", "[Unit.Name]", "[RateWithDiscountMarkup]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Field("'Total, ' + [Currency.Name]", 350F, 10F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 10F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 45F, PageWidth));

            Finish(this, TranslationJob, "Order confirmation", PerDocument(header, totals, rows));
        }
    }
}

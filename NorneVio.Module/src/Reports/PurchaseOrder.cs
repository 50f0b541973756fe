/*
 * Predefined purchase order for an assignment given to a contractor: the user as buyer, the
 * contractor as supplier, the PO number and date, the job name, language pair and deadline, one line
 * per printed assignment row (service, match category, quantity, unit, rate, amount), the total and
 * the instructions. Each assignment starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class PurchaseOrder : XtraReport
    {
        private CollectionDataSource TranslationAssignment;

        public PurchaseOrder()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            TranslationAssignment = Source(typeof(BusinessObjects.Doc.TranslationAssignment));
            float[] widths = { 170F, 120F, 90F, 70F, 90F, 110F };
            string[] formats = { null, null, "{0:n2}", null, "{0:n4}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Text("PURCHASE ORDER", 0F, 0F, PageWidth, TitleFont),
                Text("Buyer", 0F, 60F, 300F, BoldFont),
                Field("[User.FullName]", 0F, 80F, 300F),
                Field("[User.FullAddress]", 0F, 100F, 300F),
                Text("Supplier", 350F, 60F, 300F, BoldFont),
                Field("[Contractor.FullName]", 350F, 80F, 300F),
                Field("[Contractor.FullAddress]", 350F, 100F, 300F),
                Field("'PO No. ' + [PONumber] + ' of ' + FormatString('{0:d}', [PODate])", 0F, 140F, 300F, null, BoldFont),
                Field("'Job: ' + [JobName]", 0F, 160F, 300F),
                Field("'Languages: ' + [TranslationJob.LanguageCombination.Name]", 350F, 140F, 300F),
                Field("'Deadline: ' + FormatString('{0:g}', [Term])", 350F, 160F, 300F));

            DetailReportBand rows = Section(TranslationAssignment, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Service", "Match", "Quantity", "Unit", "Rate", "Amount"),
                Fields(0F, widths, formats,
                    "[WorkType.Name]", "[FuzzyType.Name]", "[Quantity]", "[Unit.Name]", "[Rate]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Field("'Total, ' + [Currency.Name]", 350F, 10F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 10F, 120F, "{0:n2}", BoldFont),
                Text("Instructions", 0F, 45F, PageWidth, BoldFont),
                Field("[Instructions]", 0F, 65F, PageWidth));

            Finish(this, TranslationAssignment, "Purchase order", PerDocument(header, totals, rows));
        }
    }
}

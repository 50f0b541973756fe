/*
 * Custom report "Invoices - Unpaid invoices": the invoices with an amount still due, grouped by
 * currency and sorted by due date, one line per invoice (number, date, due date, customer, amount,
 * amount due), with the amount due totalled per currency.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class UnpaidInvoices : XtraReport
    {
        private CollectionDataSource Invoices;

        public UnpaidInvoices()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Invoices = Source(typeof(BusinessObjects.Doc.Invoice), "[AmountDue] > 0");
            float[] widths = { 90F, 80F, 80F, 200F, 100F, 100F };
            string[] formats = { null, "{0:d}", "{0:d}", null, "{0:n2}", "{0:n2}" };

            PageHeaderBand pageHeader = Band<PageHeaderBand>(
                Text("Invoices - Unpaid invoices", 0F, 0F, PageWidth, HeadingFont));
            pageHeader.Controls.AddRange(Captions(35F, widths, formats, "Number", "Date", "Due", "Customer", "Amount", "Due amount"));
            pageHeader.HeightF = 60F;

            GroupHeaderBand currency = Band<GroupHeaderBand>(Field("[Currency.Name]", 0F, 10F, PageWidth, null, BoldFont));
            currency.GroupFields.Add(new GroupField("Currency.Name", XRColumnSortOrder.Ascending));

            DetailBand detail = Band<DetailBand>(Fields(0F, widths, formats,
                "[Number]", "[Date]", "[Term]", "[Customer.Name]", "[Amount]", "[AmountDue]"));
            detail.SortFields.Add(new GroupField("Term", XRColumnSortOrder.Ascending));

            GroupFooterBand currencyTotals = Band<GroupFooterBand>(
                Field("'Total due, ' + [Currency.Name]", 0F, 0F, 300F, null, BoldFont),
                Total("[AmountDue]", SummaryRunning.Group, 550F, 0F, 100F));

            Finish(this, Invoices, "Invoices - Unpaid invoices", pageHeader, currency, detail, currencyTotals, PageNumbers());
        }
    }
}

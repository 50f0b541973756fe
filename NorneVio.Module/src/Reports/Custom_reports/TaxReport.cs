/*
 * Custom report "Invoices - Tax report": the invoices dated within the DateStart - DateEnd period,
 * grouped by currency and sorted by date, one line per invoice (number, date, customer, net amount,
 * the two tax amounts, gross amount), with all amounts totalled per currency.
 */
using System;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class TaxReport : XtraReport
    {
        /// <summary>
        /// The invoice criterion and the page header both refer to ?DateStart and ?DateEnd; the two
        /// parameters are added to Parameters just before Finish, and both period bounds are
        /// inclusive.
        /// </summary>
        private CollectionDataSource Invoices;
        private Parameter DateStart;
        private Parameter DateEnd;

        public TaxReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Totals run per currency group, so amounts in different currencies stay apart. Columns
        /// start at 0, 80, 160, 330, 410, 490 and 570, so the four totals at 330 to 570 fall under
        /// Net, Tax 1, Tax 2 and Gross.
        /// </summary>
        private void InitializeComponent()
        {
            DateStart = new Parameter { Name = "DateStart", Description = "From", Type = typeof(DateTime) };
            DateEnd = new Parameter { Name = "DateEnd", Description = "To", Type = typeof(DateTime) };
            Invoices = Source(typeof(BusinessObjects.Doc.Invoice), "[Date] >= ?DateStart And [Date] <= ?DateEnd");
            float[] widths = { 80F, 80F, 170F, 80F, 80F, 80F, 80F };
            string[] formats = { null, "{0:d}", null, "{0:n2}", "{0:n2}", "{0:n2}", "{0:n2}" };

            PageHeaderBand pageHeader = Band<PageHeaderBand>(
                Text("Invoices - Tax report", 0F, 0F, 300F, HeadingFont),
                Field("FormatString('{0:d} - {1:d}', ?DateStart, ?DateEnd)", 350F, 0F, 300F));
            pageHeader.Controls.AddRange(Captions(35F, widths, formats, "Number", "Date", "Customer", "Net", "Tax 1", "Tax 2", "Gross"));
            pageHeader.HeightF = 60F;

            GroupHeaderBand currency = Band<GroupHeaderBand>(Field("[Currency.Name]", 0F, 10F, PageWidth, null, BoldFont));
            currency.GroupFields.Add(new GroupField("Currency.Name", XRColumnSortOrder.Ascending));

            DetailBand detail = Band<DetailBand>(Fields(0F, widths, formats,
                "[Number]", "[Date]", "[Customer.Name]", "[AmountDetails]", "[AmountTax1]", "[AmountTax2]", "[Amount]"));
            detail.SortFields.Add(new GroupField("Date", XRColumnSortOrder.Ascending));

            GroupFooterBand currencyTotals = Band<GroupFooterBand>(
                Field("'Total, ' + [Currency.Name]", 0F, 0F, 330F, null, BoldFont),
                Total("[AmountDetails]", SummaryRunning.Group, 330F, 0F, 80F),
                Total("[AmountTax1]", SummaryRunning.Group, 410F, 0F, 80F),
                Total("[AmountTax2]", SummaryRunning.Group, 490F, 0F, 80F),
                Total("[Amount]", SummaryRunning.Group, 570F, 0F, 80F));

            Parameters.AddRange(new Parameter[] { DateStart, DateEnd });
            Finish(this, Invoices, "Invoices - Tax report", pageHeader, currency, detail, currencyTotals, PageNumbers());
        }
    }
}

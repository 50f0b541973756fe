/*
 * Predefined invoice layout v3, for invoices with taxes per line: each printed row shows its
 * description, net amount, the amounts of both taxes and the gross amount; the invoice totals follow,
 * then the amount already paid and the amount due. Each invoice starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v3 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The five columns, 250 + 4 × 100, sum to 650, which is where the totals end (530 + 120),
        /// and every column but Description uses two decimals. The footer also totals a third tax,
        /// which has no column in the rows.
        /// </summary>
        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 250F, 100F, 100F, 100F, 100F };
            string[] formats = { null, "{0:n2}", "{0:n2}", "{0:n2}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Field("'Invoice ' + [Number]", 0F, 0F, 400F, null, TitleFont),
                Field("FormatString('{0:d}', [Date])", 450F, 10F, 200F, null, BoldFont),
                Text("Seller", 0F, 60F, 300F, BoldFont),
                Field("[User.FullName]", 0F, 80F, 300F),
                Field("[User.FullAddress]", 0F, 100F, 300F),
                Field("'VAT: ' + [User.VAT]", 0F, 120F, 300F),
                Text("Buyer", 350F, 60F, 300F, BoldFont),
                Field("[Customer.Name]", 350F, 80F, 300F),
                Field("[Customer.Address]", 350F, 100F, 300F),
                Field("'VAT: ' + [Customer.VAT]", 350F, 120F, 300F),
                Field("'Due date: ' + FormatString('{0:d}', [Term]) + ', currency: ' + [Currency.Name]", 0F, 150F, PageWidth));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Description", "Net", "Tax 1", "Tax 2", "Gross"),
                Fields(0F, widths, formats,
                    "[Description]", "[Amount]", "[Tax1Amount]", "[Tax2Amount]", "[AmountWithTaxes]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Net total", 350F, 10F, 180F, BoldFont),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[AmountTax1]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Tax2.Name]", 350F, 50F, 180F),
                Field("[AmountTax2]", 530F, 50F, 120F, "{0:n2}"),
                Field("[Tax3.Name]", 350F, 70F, 180F),
                Field("[AmountTax3]", 530F, 70F, 120F, "{0:n2}"),
                Text("Gross total", 350F, 95F, 180F, BoldFont),
                Field("[Amount]", 530F, 95F, 120F, "{0:n2}", BoldFont),
                Text("Paid", 350F, 115F, 180F),
                Field("[AmountPaid]", 530F, 115F, 120F, "{0:n2}"),
                Text("Amount due", 350F, 135F, 180F, BoldFont),
                Field("[AmountDue]", 530F, 135F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 170F, PageWidth));

            Finish(this, Invoice, "Invoice v3", PerDocument(header, totals, rows));
        }
    }
}

/*
 * Predefined invoice layout v5, a compact one: vendor and customer in two lines, one line per printed
 * row with only the description and the amount, the total and amount due, and then the payment
 * methods chosen for the invoice with their details (bank account and the like). Each invoice starts
 * a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v5 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v5()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 500F, 150F };
            string[] formats = { null, "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Field("'Invoice ' + [Number] + ' of ' + FormatString('{0:d}', [Date])", 0F, 0F, PageWidth, null, HeadingFont),
                Field("'From: ' + [User.FullName] + ', ' + [User.FullAddress]", 0F, 35F, PageWidth),
                Field("'To: ' + [Customer.Name] + ', ' + [Customer.Address]", 0F, 55F, PageWidth),
                Field("'Due date: ' + FormatString('{0:d}', [Term])", 0F, 75F, PageWidth));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(10F, widths, formats, "Description", "Amount"),
                Fields(0F, widths, formats, "[Description]", "[Amount]"));

            DetailReportBand paymentMethods = Section(Invoice, "PaymentMethodsList", 1,
                new XRControl[] { Heading("Payment details") },
                new XRControl[] { Field("[Name]", 0F, 0F, 200F, null, BoldFont), Field("[Details]", 200F, 0F, 450F) });

            GroupFooterBand totals = Band<GroupFooterBand>(
                Field("'Total, ' + [Currency.Name]", 350F, 10F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 10F, 120F, "{0:n2}", BoldFont),
                Text("Amount due", 350F, 30F, 180F),
                Field("[AmountDue]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Notes]", 0F, 60F, PageWidth));

            Finish(this, Invoice, "Invoice v5", PerDocument(header, totals, rows, paymentMethods));
        }
    }
}

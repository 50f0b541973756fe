/*
 * Predefined invoice layout v1, the classic one: the vendor (the program's user) and the customer
 * side by side under the title, the invoice number, date and due date, one line per printed row
 * (description, quantity, unit, price, amount), then the subtotal, taxes, discount, charged expenses,
 * total and amount due, and the notes. Each invoice starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v1 : XtraReport
    {
        /// <summary>
        /// Source is called with no filter string, unlike the unpaid invoices report, which passes
        /// "[AmountDue] &gt; 0".
        /// </summary>
        private CollectionDataSource Invoice;

        public Invoice_v1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The column widths sum to 650, where the totals end (530 + 120). Formats line up with
        /// columns by index, so Unit stays unformatted.
        /// </summary>
        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 290F, 80F, 80F, 100F, 100F };
            string[] formats = { null, "{0:n2}", null, "{0:n2}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Text("INVOICE", 0F, 0F, 300F, TitleFont),
                Field("[User.FullName]", 0F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 80F, 300F),
                Field("[User.Email]", 0F, 100F, 300F),
                Field("'VAT: ' + [User.VAT]", 0F, 120F, 300F),
                Text("Bill to:", 350F, 60F, 300F, BoldFont),
                Field("[Customer.Name]", 350F, 80F, 300F),
                Field("[Customer.Address]", 350F, 100F, 300F),
                Field("'VAT: ' + [Customer.VAT]", 350F, 120F, 300F),
                Text("Invoice No.", 0F, 160F, 120F, BoldFont),
                Field("[Number]", 120F, 160F, 180F),
                Text("Date", 350F, 160F, 120F, BoldFont),
                Field("[Date]", 470F, 160F, 180F, "{0:d}"),
                Text("Due date", 350F, 180F, 120F, BoldFont),
                Field("[Term]", 470F, 180F, 180F, "{0:d}"),
                Text("Currency", 0F, 180F, 120F, BoldFont),
                Field("[Currency.Name]", 120F, 180F, 180F));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Description", "Quantity", "Unit", "Price", "Amount"),
                Fields(0F, widths, formats,
                    "[Description]", "[Quantity]", "[Unit.Name]", "[Price]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Subtotal", 350F, 10F, 180F, BoldFont),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[AmountTax1]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Tax2.Name]", 350F, 50F, 180F),
                Field("[AmountTax2]", 530F, 50F, 120F, "{0:n2}"),
                Text("Discount", 350F, 70F, 180F),
                Field("[AmountDiscount]", 530F, 70F, 120F, "{0:n2}"),
                Text("Charged expenses", 350F, 90F, 180F),
                Field("[ChargedExpenses]", 530F, 90F, 120F, "{0:n2}"),
                Text("Total", 350F, 110F, 180F, BoldFont),
                Field("[Amount]", 530F, 110F, 120F, "{0:n2}", BoldFont),
                Text("Amount due", 350F, 130F, 180F, BoldFont),
                Field("[AmountDue]", 530F, 130F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 160F, PageWidth));

            Finish(this, Invoice, "Invoice v1", PerDocument(header, totals, rows));
        }
    }
}

/*
 * Predefined invoice layout v2: the title in a coloured bar at the right, the vendor under it and the
 * customer at the left, one line per printed row with the service, the PO number and date of its job,
 * quantity, unit, price and amount, then the subtotal, taxes and total. Each invoice starts a page
 * group of its own.
 */
using System.Drawing;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v2 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v2()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 160F, 150F, 70F, 70F, 100F, 100F };
            string[] formats = { null, null, "{0:n2}", null, "{0:n2}", "{0:n2}" };

            XRLabel title = Text("INVOICE", 350F, 0F, 300F, TitleFont, TextAlignment.MiddleCenter);
            title.SizeF = new SizeF(300F, 50F);
            title.BackColor = Color.SteelBlue;
            title.ForeColor = Color.White;

            GroupHeaderBand header = Band<GroupHeaderBand>(
                title,
                Field("[User.FullName]", 350F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 350F, 80F, 300F),
                Field("[User.Email]", 350F, 100F, 300F),
                Text("Invoice to", 0F, 60F, 300F, BoldFont),
                Field("[Customer.Name]", 0F, 80F, 300F),
                Field("[Customer.Address]", 0F, 100F, 300F),
                Field("'Invoice No. ' + [Number]", 0F, 140F, 300F, null, BoldFont),
                Field("'Date: ' + FormatString('{0:d}', [Date])", 350F, 140F, 300F),
                Field("'Payable by: ' + FormatString('{0:d}', [Term])", 350F, 160F, 300F));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Service", "PO / date", "Quantity", "Unit", "Price", "Amount"),
                Fields(0F, widths, formats,
                    "[WorkType.Name]", "[POAndDate]", "[Quantity]", "[Unit.Name]", "[Price]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Subtotal", 350F, 10F, 180F, BoldFont),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[AmountTax1]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Tax2.Name]", 350F, 50F, 180F),
                Field("[AmountTax2]", 530F, 50F, 120F, "{0:n2}"),
                Field("'Total, ' + [Currency.Name]", 350F, 75F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 75F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 110F, PageWidth));

            Finish(this, Invoice, "Invoice v2", PerDocument(header, totals, rows));
        }
    }
}

/*
 * Predefined invoice layout v4, for invoices with discounts: each printed row shows its description,
 * quantity, the list price, the discount in percent, the discounted price and the amount; the totals
 * give the discount of the whole invoice separately. Each invoice starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v4 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The widths 200 + 80 + 90 + 70 + 100 + 110 sum to 650, where the totals end. Disc. % uses
        /// the plain {0:n2} number format, so 12.5 prints as 12.50 rather than as a percentage.
        /// </summary>
        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 200F, 80F, 90F, 70F, 100F, 110F };
            string[] formats = { null, "{0:n2}", "{0:n2}", "{0:n2}", "{0:n2}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Field("[User.FullName]", 0F, 0F, 400F, null, HeadingFont),
                Field("[User.FullAddress]", 0F, 25F, 400F),
                Field("[User.Email]", 0F, 45F, 400F),
                Text("INVOICE", 450F, 0F, 200F, TitleFont, TextAlignment.TopRight),
                Field("[Number]", 450F, 40F, 200F, null, BoldFont),
                Field("[Customer.Name]", 0F, 90F, 400F, null, BoldFont),
                Field("[Customer.Address]", 0F, 110F, 400F),
                Text("Date", 450F, 90F, 100F),
                Field("[Date]", 550F, 90F, 100F, "{0:d}"),
                Text("Due", 450F, 110F, 100F),
                Field("[Term]", 550F, 110F, 100F, "{0:d}"));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Description", "Quantity", "List price", "Disc. %", "Price", "Amount"),
                Fields(0F, widths, formats,
                    "[Description]", "[Quantity]", "[PriceWithoutDiscount]", "[DiscountPercent]", "[Price]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Subtotal", 350F, 10F, 180F),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Text("Invoice discount", 350F, 30F, 180F),
                Field("[AmountDiscount]", 530F, 30F, 120F, "{0:n2}"),
                Text("After discount", 350F, 50F, 180F),
                Field("[AmountWithDiscount]", 530F, 50F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 70F, 180F),
                Field("[AmountTax1]", 530F, 70F, 120F, "{0:n2}"),
                Field("'Total, ' + [Currency.Name]", 350F, 95F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 95F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 130F, PageWidth));

            Finish(this, Invoice, "Invoice v4", PerDocument(header, totals, rows));
        }
    }
}

/*
 * Predefined invoice layout v6, for translation work priced by match category: each printed row shows
 * its description, the fuzzy (match) category, quantity, price and amount; the header adds the
 * contract the invoice is issued under. Each invoice starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v6 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v6()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Price is formatted {0:n4} while quantity and amount use {0:n2}, so a rate of 0.0825
        /// keeps four decimals instead of rounding to 0.08. The widths sum to 650, where the totals
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 220F, 130F, 100F, 100F, 100F };
            string[] formats = { null, null, "{0:n2}", "{0:n4}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Text("INVOICE", 0F, 0F, 300F, TitleFont),
                Field("[Number]", 450F, 0F, 200F, null, HeadingFont),
                Field("[Date]", 450F, 25F, 200F, "{0:d}"),
                Field("[User.FullName]", 0F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 80F, 300F),
                Field("[Customer.Name]", 350F, 60F, 300F, null, BoldFont),
                Field("[Customer.Address]", 350F, 80F, 300F),
                Field("'Contract: ' + [ContractNumber] + ' ' + FormatString('{0:d}', [ContractDate])", 0F, 120F, 400F),
                Field("'Due date: ' + FormatString('{0:d}', [Term])", 450F, 120F, 200F));

            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Description", "Match", "Quantity", "Price", "Amount"),
                Fields(0F, widths, formats,
                    "[Description]", "[FuzzyType.Name]", "[Quantity]", "[Price]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Subtotal", 350F, 10F, 180F),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[AmountTax1]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Tax2.Name]", 350F, 50F, 180F),
                Field("[AmountTax2]", 530F, 50F, 120F, "{0:n2}"),
                Field("'Total, ' + [Currency.Name]", 350F, 75F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 75F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 110F, PageWidth));

            Finish(this, Invoice, "Invoice v6", PerDocument(header, totals, rows));
        }
    }
}

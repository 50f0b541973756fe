/*
 * Predefined quote layout: vendor and customer, the quote number, date, validity and delivery date,
 * the job title, one line per quote item (description, language pair, quantity, unit, discounted
 * price, amount), then the net amount, taxes, additional expenses and total, the payment terms and the
 * notes. Each quote starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Quotation : XtraReport
    {
        /// <summary>
        /// Quote items are read from QuoteItemCollection, not from the RowsToPrint collection that
        /// the invoice layouts use.
        /// </summary>
        private CollectionDataSource Quote;

        public Quotation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The widths 200 + 120 + 70 + 60 + 90 + 110 sum to 650, matching where the totals end (530
        /// + 120).
        /// </summary>
        private void InitializeComponent()
        {
            Quote = Source(typeof(BusinessObjects.Doc.Quote));
            float[] widths = { 200F, 120F, 70F, 60F, 90F, 110F };
            string[] formats = { null, null, "{0:n2}", null, "{0:n2}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Text("QUOTE", 0F, 0F, 300F, TitleFont),
                Field("[User.FullName]", 0F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 80F, 300F),
                Field("[User.Email]", 0F, 100F, 300F),
                Text("Prepared for:", 350F, 60F, 300F, BoldFont),
                Field("[Customer.Name]", 350F, 80F, 300F),
                Field("[CustomerContact.FirstName] + ' ' + [CustomerContact.LastName]", 350F, 100F, 300F),
                Field("'Quote No. ' + [Number]", 0F, 140F, 300F, null, BoldFont),
                Field("'Date: ' + FormatString('{0:d}', [Date])", 350F, 140F, 300F),
                Field("'Valid until: ' + FormatString('{0:d}', [QuoteDueDate])", 350F, 160F, 300F),
                Field("'Delivery: ' + [DeliveryDate]", 350F, 180F, 300F),
                Field("[JobTitle]", 0F, 160F, 300F));

            DetailReportBand items = Section(Quote, "QuoteItemCollection", 0,
                Captions(20F, widths, formats, "Description", "Languages", "Quantity", "Unit", "Price", "Amount"),
                Fields(0F, widths, formats,
                    "[Description]", "[Language.Name]", "[Quantity]", "[Unit.Name]", "[PriceWithDiscount]", "[Amount]"));

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Net amount", 350F, 10F, 180F),
                Field("[AmountNet]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[Tax1Amount]", 530F, 30F, 120F, "{0:n2}"),
                Field("[Tax2.Name]", 350F, 50F, 180F),
                Field("[Tax2Amount]", 530F, 50F, 120F, "{0:n2}"),
                Field("[AdditionalExpensesDescription]", 350F, 70F, 180F),
                Field("[AdditionalExpenses]", 530F, 70F, 120F, "{0:n2}"),
                Field("'Total, ' + [Currency.Name]", 350F, 95F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 95F, 120F, "{0:n2}", BoldFont),
                Field("[PaymentPolicy]", 0F, 130F, PageWidth),
                Field("[Notes]", 0F, 155F, PageWidth));

            Finish(this, Quote, "Quote", PerDocument(header, totals, items));
        }
    }
}

/*
 * Predefined invoice layout v7, addressed to a contact person: the customer block names the contact,
 * and each printed row shows the service, quantity, unit, price and amount with the row's notes on a
 * second line. Each invoice starts a page group of its own.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class Invoice_v7 : XtraReport
    {
        private CollectionDataSource Invoice;

        public Invoice_v7()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The five row fields are built first so that the row's own Notes field can be added below
        /// them at y = LineHeight. Starting at x = 20 with width 630, that field ends at 650, where
        /// the columns end.
        /// </summary>
        private void InitializeComponent()
        {
            Invoice = Source(typeof(BusinessObjects.Doc.Invoice));
            float[] widths = { 270F, 90F, 80F, 100F, 110F };
            string[] formats = { null, "{0:n2}", null, "{0:n2}", "{0:n2}" };

            GroupHeaderBand header = Band<GroupHeaderBand>(
                Field("[User.FullName]", 0F, 0F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 20F, 300F),
                Field("[User.Phone] + ' ' + [User.Email]", 0F, 40F, 300F),
                Field("[Customer.Name]", 350F, 70F, 300F, null, BoldFont),
                Field("'Attn: ' + [CustomerContact.FirstName] + ' ' + [CustomerContact.LastName]", 350F, 90F, 300F),
                Field("[Customer.Address]", 350F, 110F, 300F),
                Field("'Invoice ' + [Number]", 0F, 150F, 300F, null, HeadingFont),
                Field("'Date: ' + FormatString('{0:d}', [Date]) + ', due: ' + FormatString('{0:d}', [Term])", 350F, 150F, 300F));

            XRControl[] row = Fields(0F, widths, formats,
                "[WorkType.Name]", "[Quantity]", "[Unit.Name]", "[Price]", "[Amount]");
            DetailReportBand rows = Section(Invoice, "RowsToPrint", 0,
                Captions(20F, widths, formats, "Service", "Quantity", "Unit", "Price", "Amount"),
                new XRControl[] { row[0], row[1], row[2], row[3], row[4], Field("[Notes]", 20F, LineHeight, 630F) });

            GroupFooterBand totals = Band<GroupFooterBand>(
                Text("Subtotal", 350F, 10F, 180F),
                Field("[AmountDetails]", 530F, 10F, 120F, "{0:n2}"),
                Field("[Tax1.Name]", 350F, 30F, 180F),
                Field("[AmountTax1]", 530F, 30F, 120F, "{0:n2}"),
                Field("'Total, ' + [Currency.Name]", 350F, 55F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 55F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 90F, PageWidth));

            Finish(this, Invoice, "Invoice v7", PerDocument(header, totals, rows));
        }
    }
}

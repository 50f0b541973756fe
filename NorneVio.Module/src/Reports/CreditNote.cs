/*
 * Predefined credit note layout: vendor and customer, the credit note number and date, the invoice it
 * refers to, the credited amount in its currency and the notes. A credit note has no lines, so each
 * one is a single detail band ending its page.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports
{
    public class CreditNote : XtraReport
    {
        private CollectionDataSource CreditNoteSource;

        public CreditNote()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            CreditNoteSource = Source(typeof(BusinessObjects.Doc.CreditNote));

            DetailBand detail = Band<DetailBand>(
                Text("CREDIT NOTE", 0F, 0F, 400F, TitleFont),
                Field("[User.FullName]", 0F, 60F, 300F, null, BoldFont),
                Field("[User.FullAddress]", 0F, 80F, 300F),
                Field("'VAT: ' + [User.VAT]", 0F, 100F, 300F),
                Field("[Customer.Name]", 350F, 60F, 300F, null, BoldFont),
                Field("[Customer.Address]", 350F, 80F, 300F),
                Field("'VAT: ' + [Customer.VAT]", 350F, 100F, 300F),
                Field("'Credit note No. ' + ToStr([DocNum])", 0F, 140F, 300F, null, BoldFont),
                Field("'Date: ' + FormatString('{0:d}', [Date])", 350F, 140F, 300F),
                Field("'To invoice ' + [Invoice.Number] + ' of ' + FormatString('{0:d}', [Invoice.Date])", 0F, 160F, PageWidth),
                Field("'Credited amount, ' + [Currency.Name]", 350F, 200F, 180F, null, BoldFont),
                Field("[Amount]", 530F, 200F, 120F, "{0:n2}", BoldFont),
                Field("[Notes]", 0F, 240F, PageWidth));
            detail.PageBreak = PageBreak.AfterBand;

            Finish(this, CreditNoteSource, "Credit note", detail);
        }
    }
}

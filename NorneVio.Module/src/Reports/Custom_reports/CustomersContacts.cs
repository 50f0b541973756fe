/*
 * Custom report "Customers - Contacts list": all customers by name, each with its phone and address,
 * followed by its contact persons (name, title, e-mail, phone).
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class CustomersContacts : XtraReport
    {
        /// <summary>
        /// Customer records feed the main bands, and the contacts section reads each customer's
        /// EmployeeCollection.
        /// </summary>
        private CollectionDataSource Customers;

        public CustomersContacts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The four widths add up to 650 (180 + 130 + 200 + 140); Captions and Fields get the same
        /// widths and formats, so each caption sits over its value.
        /// </summary>
        private void InitializeComponent()
        {
            Customers = Source(typeof(BusinessObjects.Spr.Customer));
            float[] widths = { 180F, 130F, 200F, 140F };
            string[] formats = { null, null, null, null };

            DetailBand detail = Band<DetailBand>(
                Field("[Name]", 0F, 10F, 400F, null, BoldFont),
                Field("[Phone]", 450F, 10F, 200F),
                Field("[Address]", 0F, 30F, PageWidth));
            detail.SortFields.Add(new GroupField("Name", XRColumnSortOrder.Ascending));

            DetailReportBand contacts = Section(Customers, "EmployeeCollection", 0,
                Captions(0F, widths, formats, "Contact", "Title", "E-mail", "Phone"),
                Fields(0F, widths, formats,
                    "[FirstName] + ' ' + [LastName]", "[Title]", "[Email]", "[Phone]"));

            Finish(this, Customers, "Customers - Contacts list",
                Band<ReportHeaderBand>(Text("Customers - Contacts list", 0F, 0F, PageWidth, HeadingFont)),
                detail,
                contacts,
                PageNumbers());
        }
    }
}

/*
 * Custom report "Customers - List of jobs": all customers by name, each followed by its translation
 * jobs sorted by date (number, date, project, language pair, amount in base currency) and their total.
 * Customers without jobs show only their name.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class JobsByCustomers : XtraReport
    {
        private CollectionDataSource Customers;

        public JobsByCustomers()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Customers = Source(typeof(BusinessObjects.Spr.Customer));
            float[] widths = { 100F, 90F, 200F, 130F, 130F };
            string[] formats = { null, "{0:d}", null, null, "{0:n2}" };

            DetailBand detail = Band<DetailBand>(Field("[Name]", 0F, 15F, PageWidth, null, BoldFont));
            detail.SortFields.Add(new GroupField("Name", XRColumnSortOrder.Ascending));

            DetailReportBand jobs = Section(Customers, "TranslationJobCollection", 0,
                Captions(0F, widths, formats, "Number", "Date", "Project", "Languages", "Amount"),
                Fields(0F, widths, formats,
                    "[Number]", "[Date]", "[ProjectName]", "[LanguageCombination.Name]", "[AmountBase]"));
            ((DetailBand)jobs.Bands[1]).SortFields.Add(new GroupField("Date", XRColumnSortOrder.Ascending));
            jobs.Bands.Add(Band<ReportFooterBand>(
                Text("Total", 0F, 0F, 300F, BoldFont),
                Total("[AmountBase]", SummaryRunning.Report, 520F, 0F, 130F)));

            Finish(this, Customers, "Customers - List of jobs",
                Band<ReportHeaderBand>(Text("Customers - List of jobs", 0F, 0F, PageWidth, HeadingFont)),
                detail,
                jobs,
                PageNumbers());
        }
    }
}

/*
 * Custom report "Contractors - List of jobs with ratings": all assignments grouped by contractor and
 * sorted by date, one line per assignment (number, date, job name, rating, amount in base currency),
 * and per contractor the average rating and the total amount.
 */
using System.ComponentModel;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class ContractorsJobs : XtraReport
    {
        private IContainer components = null;
        private CollectionDataSource Assignments;

        public ContractorsJobs()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Assignments = Source(typeof(BusinessObjects.Doc.TranslationAssignment));
            float[] widths = { 110F, 90F, 250F, 70F, 130F };
            string[] formats = { null, "{0:d}", null, "{0}", "{0:n2}" };

            PageHeaderBand pageHeader = Band<PageHeaderBand>(
                Text("Contractors - List of jobs with ratings", 0F, 0F, PageWidth, HeadingFont));
            pageHeader.Controls.AddRange(Captions(35F, widths, formats, "Number", "Date", "Job", "Rating", "Amount"));
            pageHeader.HeightF = 60F;

            GroupHeaderBand contractor = Band<GroupHeaderBand>(Field("[Contractor.FullName]", 0F, 10F, PageWidth, null, BoldFont));
            contractor.GroupFields.Add(new GroupField("Contractor.FullName", XRColumnSortOrder.Ascending));

            DetailBand detail = Band<DetailBand>(Fields(0F, widths, formats,
                "[Number]", "[Date]", "[JobName]", "[Rating]", "[AmountBase]"));
            detail.SortFields.Add(new GroupField("Date", XRColumnSortOrder.Ascending));

            GroupFooterBand contractorTotals = Band<GroupFooterBand>(
                Text("Average rating / total", 0F, 0F, 300F, BoldFont),
                Total("[Rating]", SummaryRunning.Group, 450F, 0F, 70F, "{0:n1}", "sumAvg"),
                Total("[AmountBase]", SummaryRunning.Group, 520F, 0F, 130F));

            Bands.AddRange(new Band[] { pageHeader, contractor, detail, contractorTotals, PageNumbers() });
            ComponentStorage.Add(Assignments);
            DataSource = Assignments;
            DisplayName = "Contractors - List of jobs with ratings";
            Font = BaseFont;
        }
    }
}

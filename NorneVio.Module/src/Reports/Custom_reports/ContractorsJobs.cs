/*
 * Custom report "Contractors - List of jobs with ratings": the assignments grouped by contractor and
 * sorted by date, one line per assignment (number, date, job name, rating, amount in base currency),
 * and per contractor the average rating and the total amount. The parameters Contractor (its Id),
 * DateStart and DateEnd, which the vendor's report sets (HelpersReports.GenerateVendorsReport),
 * narrow the list to that contractor and period; left empty, they narrow nothing.
 */
using System;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class ContractorsJobs : XtraReport
    {
        private CollectionDataSource Assignments;

        public ContractorsJobs()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Assignments = Source(typeof(BusinessObjects.Doc.TranslationAssignment),
                "(IsNull(?Contractor) Or [Contractor.Id] = ?Contractor) And (IsNull(?DateStart) Or GetDate([Date]) >= ?DateStart) And (IsNull(?DateEnd) Or GetDate([Date]) <= ?DateEnd)");
            Parameters.AddRange(new Parameter[] {
                new Parameter { Name = "Contractor", Type = typeof(Guid), Visible = false },
                new Parameter { Name = "DateStart", Description = "From", Type = typeof(DateTime) },
                new Parameter { Name = "DateEnd", Description = "To", Type = typeof(DateTime) } });
            float[] widths = { 110F, 90F, 250F, 70F, 130F };
            string[] formats = { null, "{0:d}", null, "{0}", "{0:n2}" };

            PageHeaderBand pageHeader = Band<PageHeaderBand>(
                Text("Contractors - List of jobs with ratings", 0F, 0F, PageWidth, HeadingFont),
                Field("Iif(IsNull(?DateStart) And IsNull(?DateEnd), '', FormatString('{0:d} - {1:d}', ?DateStart, ?DateEnd))", 0F, 25F, PageWidth));
            pageHeader.Controls.AddRange(Captions(50F, widths, formats, "Number", "Date", "Job", "Rating", "Amount"));
            pageHeader.HeightF = 75F;

            GroupHeaderBand contractor = Band<GroupHeaderBand>(Field("[Contractor.FullName]", 0F, 10F, PageWidth, null, BoldFont));
            contractor.GroupFields.Add(new GroupField("Contractor.FullName", XRColumnSortOrder.Ascending));

            DetailBand detail = Band<DetailBand>(Fields(0F, widths, formats,
                "[Number]", "[Date]", "[JobName]", "[Rating]", "[AmountBase]"));
            detail.SortFields.Add(new GroupField("Date", XRColumnSortOrder.Ascending));

            GroupFooterBand contractorTotals = Band<GroupFooterBand>(
                Text("Average rating / total", 0F, 0F, 300F, BoldFont),
                Total("[Rating]", SummaryRunning.Group, 450F, 0F, 70F, "{0:n1}", "sumAvg"),
                Total("[AmountBase]", SummaryRunning.Group, 520F, 0F, 130F));

            Finish(this, Assignments, "Contractors - List of jobs with ratings", pageHeader, contractor, detail, contractorTotals, PageNumbers());
        }
    }
}

/*
 * Custom report "Project overview" for one translation project: its name, customer, languages,
 * deadline and status, the money side (amount, assigned to contractors, expenses, margin), then the
 * project's jobs, its assignments to contractors and its outgoing invoices, each as a list.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.Custom_reports
{
    public class ProjectOverviewReport : XtraReport
    {
        private CollectionDataSource Project;

        public ProjectOverviewReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The money row splits 650 into 160, 160, 160 and 170, with each caption directly above
        /// its value. The margin cell builds its own text, e.g. 250 and 12.5 give 250.00 (12.5 %),
        /// and the three lists share widths and formats, so each amount column uses {0:n2}.
        /// </summary>
        private void InitializeComponent()
        {
            Project = Source(typeof(BusinessObjects.Doc.TranslationProject));
            float[] widths = { 110F, 220F, 200F, 120F };
            string[] formats = { null, null, null, "{0:n2}" };

            DetailBand detail = Band<DetailBand>(
                Field("[ProjectName]", 0F, 0F, PageWidth, null, TitleFont),
                Field("'Customer: ' + [Customer.Name]", 0F, 40F, 400F),
                Field("'Status: ' + [Status]", 450F, 40F, 200F),
                Field("'Languages: ' + [Languages]", 0F, 60F, 400F),
                Field("'Deadline: ' + FormatString('{0:g}', [Term])", 450F, 60F, 200F),
                Text("Amount", 0F, 95F, 160F, BoldFont),
                Text("Assigned", 160F, 95F, 160F, BoldFont),
                Text("Expenses", 320F, 95F, 160F, BoldFont),
                Text("Margin", 480F, 95F, 170F, BoldFont),
                Field("[Amount]", 0F, 115F, 160F, "{0:n2}"),
                Field("[AmountAssigned]", 160F, 115F, 160F, "{0:n2}"),
                Field("[AmountExpenses]", 320F, 115F, 160F, "{0:n2}"),
                Field("FormatString('{0:n2} ({1:n1} %)', [AmountMargin], [AmountMarginPercentage])", 480F, 115F, 170F, "{0}"));

            Finish(this, Project, "Project overview",
                detail,
                Section(Project, "TranslationJobCollection", 0,
                    new XRControl[] { Heading("Jobs") },
                    Fields(0F, widths, formats, "[Number]", "[Customer.Name]", "[LanguageCombination.Name]", "[Amount]")),
                Section(Project, "TranslationAssignmentCollection", 1,
                    new XRControl[] { Heading("Assignments") },
                    Fields(0F, widths, formats, "[Number]", "[Contractor.FullName]", "[JobName]", "[Amount]")),
                Section(Project, "InvoicesOutgoing", 2,
                    new XRControl[] { Heading("Invoices") },
                    Fields(0F, widths, formats, "[Number]", "FormatString('{0:d}', [Date])", "[Customer.Name]", "[Amount]")));
        }
    }
}

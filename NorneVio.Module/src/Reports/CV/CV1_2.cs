/*
 * Predefined CV layout 1, right column: the user's name and slogan, the personal details, the work
 * experience and the education, laid out in the wide strip beside the left column of the same
 * layout. The data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV1_2 : XtraReport
    {
        private CollectionDataSource User;

        public CV1_2()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            const float column = 430F;

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, column, null, TitleFont),
                Field("[PersonalSlogan]", 0F, 40F, column),
                Field("[PersonalDetails]", 0F, 70F, column));

            Finish(this, User, "CV1 (right column)",
                detail,
                Section(User, "UserWorkExperienceCollection", 0, new XRControl[] { Text("Work experience", 0F, 10F, column, HeadingFont) },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear]) + ': ' + [Position]", 0F, 0F, column, null, BoldFont),
                        Field("[Workplace]", 0F, LineHeight, column),
                        Field("[Description]", 0F, 2 * LineHeight, column) }),
                Section(User, "UserEducationCollection", 1, new XRControl[] { Text("Education", 0F, 10F, column, HeadingFont) },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear]) + ': ' + [Institution]", 0F, 0F, column, null, BoldFont),
                        Field("[Degree] + ', ' + [SubjectArea]", 0F, LineHeight, column) }));
        }
    }
}

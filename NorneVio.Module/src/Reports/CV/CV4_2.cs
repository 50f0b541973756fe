/*
 * Predefined CV layout 4, right column: the user's name and slogan, the work experience with its
 * clients, the education and what customers said, laid out in the wide strip beside the left column
 * of the same layout. The data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV4_2 : XtraReport
    {
        private CollectionDataSource User;

        public CV4_2()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            const float column = 430F;

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, column, null, TitleFont),
                Field("[PersonalSlogan]", 0F, 40F, column));

            Finish(this, User, "CV4 (right column)",
                detail,
                Section(User, "UserWorkExperienceCollection", 0, new XRControl[] { Text("Experience", 0F, 10F, column, HeadingFont) },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear]) + ': ' + [Position] + ', ' + [Workplace]", 0F, 0F, column, null, BoldFont),
                        Field("[Description]", 0F, LineHeight, column),
                        Field("'Clients: ' + [Clients]", 0F, 2 * LineHeight, column) }),
                Section(User, "UserEducationCollection", 1, new XRControl[] { Text("Education", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("ToStr([FinishYear]) + ': ' + [Institution] + ', ' + [Degree]", 0F, 0F, column) }),
                Section(User, "UserFeedbackCollection", 2, new XRControl[] { Text("Feedback", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[Text] + ' - ' + [Author]", 0F, 0F, column) }));
        }
    }
}

/*
 * Predefined CV layout 1: the user's name, contacts and slogan, then the personal details, and one
 * section each for the language pairs, the work experience, the education and the software tools. The
 * data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV1_0 : XtraReport
    {
        /// <summary>
        /// Holds the data source for the User business object; the same instance goes to Finish and
        /// to every Section, so each section reads its collection from the user record.
        /// </summary>
        private CollectionDataSource User;

        public CV1_0()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the layout in code; the Languages and Software rows each pass two column widths
        /// (300 and 350), two expressions and text2's two null entries to Fields.
        /// </summary>
        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            string[] text2 = { null, null };

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, PageWidth, null, TitleFont),
                Field("[PersonalSlogan]", 0F, 40F, PageWidth),
                Field("[FullAddress]", 0F, 65F, PageWidth),
                Field("[Email] + '  ' + [Phone] + '  ' + [Web]", 0F, 85F, PageWidth),
                Field("[PersonalDetails]", 0F, 115F, PageWidth));

            Finish(this, User, "CV1",
                detail,
                Section(User, "UserLanguageCollection", 0, new XRControl[] { Heading("Languages") },
                    Fields(0F, new[] { 300F, 350F }, text2, "[LanguagePair.Name]", "[Fluency]")),
                Section(User, "UserWorkExperienceCollection", 1, new XRControl[] { Heading("Work experience") },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear])", 0F, 0F, 120F),
                        Field("[Position] + ', ' + [Workplace]", 120F, 0F, 530F, null, BoldFont),
                        Field("[Description]", 120F, LineHeight, 530F) }),
                Section(User, "UserEducationCollection", 2, new XRControl[] { Heading("Education") },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear])", 0F, 0F, 120F),
                        Field("[Institution]", 120F, 0F, 530F, null, BoldFont),
                        Field("[Degree] + ', ' + [SubjectArea]", 120F, LineHeight, 530F) }),
                Section(User, "UserSoftwareToolCollection", 3, new XRControl[] { Heading("Software") },
                    Fields(0F, new[] { 300F, 350F }, text2, "[ApplicationName]", "[Version]")));
        }
    }
}

/*
 * Predefined CV layout 4: the user's name and contacts, the skills with their level, the language
 * pairs, the work experience with its clients, the education and the user's own custom entries. The
 * data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    /// <summary>
    /// Five sections follow the header band, given indices 0 to 4 in the order they are passed to
    /// Finish: skills, language pairs, work experience, education and custom entries.
    /// </summary>
    public class CV4_0 : XtraReport
    {
        private CollectionDataSource User;

        public CV4_0()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Experience and education put the years in a 120-wide column and the text at 120 with
        /// width 530, so those rows end at 650, as the custom entries do (200 + 450).
        /// </summary>
        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, PageWidth, null, TitleFont),
                Field("[FullAddress]", 0F, 40F, PageWidth),
                Field("[Email] + '  ' + [Phone] + '  ' + [WebLinkedIn]", 0F, 60F, PageWidth));

            Finish(this, User, "CV4",
                detail,
                Section(User, "UserSkillCollection", 0, new XRControl[] { Heading("Skills") },
                    new XRControl[] { Field("[Skill]", 0F, 0F, 400F), Field("[Value]", 400F, 0F, 60F, "{0}") }),
                Section(User, "UserLanguageCollection", 1, new XRControl[] { Heading("Languages") },
                    new XRControl[] { Field("[LanguagePair.Name] + ' (' + [Fluency] + ')'", 0F, 0F, PageWidth) }),
                Section(User, "UserWorkExperienceCollection", 2, new XRControl[] { Heading("Experience") },
                    new XRControl[] {
                        Field("ToStr([StartYear]) + ' - ' + ToStr([FinishYear])", 0F, 0F, 120F),
                        Field("[Position] + ', ' + [Workplace]", 120F, 0F, 530F, null, BoldFont),
                        Field("'Clients: ' + [Clients]", 120F, LineHeight, 530F) }),
                Section(User, "UserEducationCollection", 3, new XRControl[] { Heading("Education") },
                    new XRControl[] {
                        Field("ToStr([FinishYear])", 0F, 0F, 120F),
                        Field("[Institution] + ', ' + [Degree]", 120F, 0F, 530F) }),
                Section(User, "UserCvCustomDataCollection", 4, new XRControl[] { Heading("Other") },
                    new XRControl[] {
                        Field("[CustomValue1]", 0F, 0F, 200F, null, BoldFont),
                        Field("[CustomValue2]", 200F, 0F, 450F),
                        Field("[MemoValue]", 200F, LineHeight, 450F) }));
        }
    }
}

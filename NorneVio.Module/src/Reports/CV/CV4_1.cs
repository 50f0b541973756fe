/*
 * Predefined CV layout 4, left column: a narrow strip with the user's contacts, skills with their
 * level, fields of expertise and diplomas, meant to stand beside the right column of the same layout.
 * The data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV4_1 : XtraReport
    {
        private CollectionDataSource User;

        public CV4_1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            const float column = 200F;

            DetailBand detail = Band<DetailBand>(
                Text("Contact", 0F, 0F, column, HeadingFont),
                Field("[Email]", 0F, 30F, column),
                Field("[Phone]", 0F, 50F, column),
                Field("[Skype]", 0F, 70F, column),
                Field("[City] + ', ' + [Country]", 0F, 90F, column));

            Finish(this, User, "CV4 (left column)",
                detail,
                Section(User, "UserSkillCollection", 0, new XRControl[] { Text("Skills", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[Skill]", 0F, 0F, 150F), Field("[Value]", 150F, 0F, 50F, "{0}") }),
                Section(User, "UserFieldCollection", 1, new XRControl[] { Text("Fields", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[FieldName]", 0F, 0F, column) }),
                Section(User, "UserDiplomaCollection", 2, new XRControl[] { Text("Diplomas", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("ToStr([Year]) + ' ' + [Name]", 0F, 0F, column) }));
        }
    }
}

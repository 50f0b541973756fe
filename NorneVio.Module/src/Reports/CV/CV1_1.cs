/*
 * Predefined CV layout 1, left column: a narrow strip with the user's contacts, native language,
 * language pairs, skills with their level and the translation tools, meant to stand beside the right
 * column of the same layout. The data source is the user record that holds the CV collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV1_1 : XtraReport
    {
        private CollectionDataSource User;

        public CV1_1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            const float column = 200F;

            DetailBand detail = Band<DetailBand>(
                Text("Contacts", 0F, 0F, column, HeadingFont),
                Field("[FullAddress]", 0F, 30F, column),
                Field("[Email]", 0F, 50F, column),
                Field("[Phone]", 0F, 70F, column),
                Field("[Web]", 0F, 90F, column),
                Field("'Native language: ' + [NativeLanguage]", 0F, 120F, column));

            Finish(this, User, "CV1 (left column)",
                detail,
                Section(User, "UserLanguageCollection", 0, new XRControl[] { Text("Languages", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[LanguagePair.Name] + ' (' + [Fluency] + ')'", 0F, 0F, column) }),
                Section(User, "UserSkillCollection", 1, new XRControl[] { Text("Skills", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[Skill]", 0F, 0F, 150F), Field("[Value]", 150F, 0F, 50F, "{0}") }),
                Section(User, "UserTranslationToolCollection", 2, new XRControl[] { Text("Translation tools", 0F, 10F, column, HeadingFont) },
                    new XRControl[] { Field("[ApplicationName] + ' ' + [Version]", 0F, 0F, column) }));
        }
    }
}

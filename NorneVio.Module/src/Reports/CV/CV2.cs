/*
 * Predefined CV layout 2, for a specialist profile: the user's name, career start and native
 * language, the personal details, then the fields of expertise with comments, the translation tools,
 * the other software and the diplomas by year. The data source is the user record that holds the CV
 * collections.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV2 : XtraReport
    {
        private CollectionDataSource User;

        public CV2()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            float[] halves = { 300F, 350F };
            string[] text2 = { null, null };

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, PageWidth, null, TitleFont),
                Field("'Translator since ' + ToStr([CareerStartYear]) + ', native language: ' + [NativeLanguage]", 0F, 40F, PageWidth),
                Field("[Email] + '  ' + [Phone]", 0F, 60F, PageWidth),
                Field("[PersonalDetails]", 0F, 90F, PageWidth));

            Finish(this, User, "CV2",
                detail,
                Section(User, "UserFieldCollection", 0, new XRControl[] { Heading("Fields of expertise") },
                    Fields(0F, halves, text2, "[FieldName]", "[Comment]")),
                Section(User, "UserTranslationToolCollection", 1, new XRControl[] { Heading("Translation tools") },
                    Fields(0F, halves, text2, "[ApplicationName]", "[Version]")),
                Section(User, "UserSoftwareToolCollection", 2, new XRControl[] { Heading("Other software") },
                    Fields(0F, halves, text2, "[ApplicationName]", "[Version]")),
                Section(User, "UserDiplomaCollection", 3, new XRControl[] { Heading("Diplomas and certificates") },
                    new XRControl[] { Field("ToStr([Year])", 0F, 0F, 100F), Field("[Name]", 100F, 0F, 550F) }));
        }
    }
}

/*
 * Predefined CV layout 3, for sales use: the user's name, slogan and contacts, the language pairs with
 * fluency, usual rate and daily volume, then what customers said (feedback with its author) and the
 * customers given as references. The data source is the user record that holds the CV collections.
 */
using System.Linq;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using static NorneVio.Module.Reports.ReportParts;

namespace NorneVio.Module.Reports.CV
{
    public class CV3 : XtraReport
    {
        private CollectionDataSource User;

        public CV3()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            User = Source(typeof(BusinessObjects.User));
            float[] widths = { 220F, 150F, 140F, 140F };
            string[] formats = { null, null, null, null };

            DetailBand detail = Band<DetailBand>(
                Field("[FullName]", 0F, 0F, PageWidth, null, TitleFont),
                Field("[PersonalSlogan]", 0F, 40F, PageWidth, null, BoldFont),
                Field("[FullAddress] + '  ' + [Email] + '  ' + [Web]", 0F, 65F, PageWidth));

            Finish(this, User, "CV3",
                detail,
                Section(User, "UserLanguageCollection", 0,
                    new XRControl[] { Heading("Languages") }
                        .Concat(Captions(40F, widths, formats, "Language pair", "Fluency", "Rate", "Volume per day")).ToArray(),
                    Fields(0F, widths, formats,
                        "[LanguagePair.Name]", "[Fluency]", "[DefaultRate]", "[DayVolume]")),
                Section(User, "UserFeedbackCollection", 1, new XRControl[] { Heading("Feedback") },
                    new XRControl[] { Field("[Text]", 0F, 0F, PageWidth), Field("'- ' + [Author]", 0F, LineHeight, PageWidth, null, BoldFont) }),
                Section(User, "UserReferenceCollection", 2, new XRControl[] { Heading("References") },
                    new XRControl[] { Field("[Customer.Name] + ', ' + [CustomerContact.FirstName] + ' ' + [CustomerContact.LastName] + ' ' + [CustomerContact.Email]", 0F, 0F, PageWidth) }));
        }
    }
}

/*
 * Links a contractor to a language direction with a free-text fluency note, forming one row of
 * that contractor's language list. Both references are XPO associations, so each side can list
 * these rows. Str builds the friendly key text from whichever of the two references is set.
 */
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [DevExpress.ExpressApp.DefaultListViewOptions(true, DevExpress.ExpressApp.NewItemRowPosition.Bottom), DevExpress.ExpressApp.DC.XafDisplayName("Contractor language"), DevExpress.Persistent.Base.FriendlyKeyProperty("Str")]
    public class ContractorLanguage : EntityBase {
        [DevExpress.Xpo.Association]
        public Contractor Contractor {
            get => fContractor;
            set => SetPropertyValue(nameof(Contractor), ref fContractor, value);
        }

        /// <summary>
        /// Str is computed on read and hidden in all views. Its separator is " -" with no space
        /// after the dash, so contractor A with direction B gives "Contractor language (A -B)".
        /// With neither set, the text is "Contractor language ()".
        /// </summary>
        [DevExpress.Xpo.NonPersistent, DevExpress.Persistent.Base.VisibleInReports(false), DevExpress.Persistent.Base.VisibleInDashboards(false), DevExpress.Persistent.Base.VisibleInListView(false), DevExpress.Persistent.Base.VisibleInDetailView(false)]
        public string Str {
            get {
                string str = "Contractor language (";
                if (Contractor != null) {
                    str = (str + Contractor.FullName);
                }

                if (Language != null) {
                    str = (str + (" -" + Language.Name));
                }

                return (str + ")");
            }
        }

        [DevExpress.Xpo.Association]
        public LanguageCombination Language {
            get => fLanguage;
            set => SetPropertyValue(nameof(Language), ref fLanguage, value);
        }

        [DevExpress.Xpo.Size(200)]
        public string Fluency {
            get => fFluency;
            set => SetPropertyValue(nameof(Fluency), ref fFluency, value);
        }

        public ContractorLanguage(DevExpress.Xpo.Session session) : 
            base(session) {
        }

        private Contractor fContractor;
        private LanguageCombination fLanguage;
        private string fFluency;
    }
}

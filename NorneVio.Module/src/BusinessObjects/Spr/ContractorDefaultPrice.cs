/*
 * Stores one default rate that a contractor charges, selected by work type, fuzzy type, language
 * direction, specialisation category and unit, together with its amount, currency and valid-from
 * date. Each reference is an XPO association, so the linked objects can list these prices from
 * their side. Every setter goes through SetPropertyValue, so the session records the change for
 * saving and bound views refresh. New records get a valid-from date of the first day of the
 * current year. The computed Str text serves as the friendly key shown wherever the record is
 * referred to.
 */
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [DevExpress.ExpressApp.DefaultListViewOptions(true, DevExpress.ExpressApp.NewItemRowPosition.Bottom), DevExpress.ExpressApp.DC.XafDisplayName("Contractor default price"), DevExpress.Persistent.Base.FriendlyKeyProperty("Str")]
    public class ContractorDefaultPrice : EntityBase {
        [DevExpress.Xpo.Association]
        public Contractor Contractor {
            get => fContractor;
            set => SetPropertyValue(nameof(Contractor), ref fContractor, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Valid-from date")]
        public System.DateTime DateActive {
            get => fDateActive;
            set => SetPropertyValue(nameof(DateActive), ref fDateActive, value);
        }

        /// <summary>
        /// Str is computed on each read and never stored, and is hidden in every view, so it is
        /// used only as the friendly key. Either part may be null: with no contractor and a work
        /// type named Editing the result is "Contractor price ( - Editing)", and with neither set
        /// it is "Contractor price ()".
        /// </summary>
        [DevExpress.Xpo.NonPersistent, DevExpress.Persistent.Base.VisibleInReports(false), DevExpress.Persistent.Base.VisibleInDashboards(false), DevExpress.Persistent.Base.VisibleInListView(false), DevExpress.Persistent.Base.VisibleInDetailView(false)]
        public string Str {
            get {
                string str = "Contractor price (";
                if (Contractor != null) {
                    str = (str + Contractor.FullName);
                }

                if (WorkType != null) {
                    str = (str + (" - " + WorkType.Name));
                }

                return (str + ")");
            }
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Work type"), DevExpress.Xpo.Association]
        public WorkingType WorkType {
            get => fWorkType;
            set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Fuzzy type"), DevExpress.Xpo.Association]
        public FuzzyType FuzzyType {
            get => fFuzzyType;
            set => SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Language direction"), DevExpress.Xpo.Association]
        public LanguageCombination LanguageCombination {
            get => fLanguageCombination;
            set => SetPropertyValue(nameof(LanguageCombination), ref fLanguageCombination, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Specialization category"), DevExpress.Xpo.Association]
        public WorkingFieldCategory WorkFieldCategory {
            get => _fworkFieldCategory;
            set => SetPropertyValue(nameof(WorkFieldCategory), ref _fworkFieldCategory, value);
        }

        [DevExpress.Xpo.Association]
        public Unit Unit {
            get => fUnit;
            set => SetPropertyValue(nameof(Unit), ref fUnit, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Price")]
        public decimal RateValue {
            get => fRateValue;
            set => SetPropertyValue(nameof(RateValue), ref fRateValue, value);
        }

        [DevExpress.Xpo.Association]
        public Currency Currency {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        public ContractorDefaultPrice(DevExpress.Xpo.Session session) : 
                base(session) {
        }

        /// <summary>
        /// AfterConstruction runs only when a new object is created, not when one is loaded, so
        /// stored dates are never overwritten. A price entered at any point in the year still
        /// starts from January 1 of that year.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            DateActive = new System.DateTime(System.DateTime.Today.Year, 1, 1);
        }

        private Contractor fContractor;
        private System.DateTime fDateActive;
        private WorkingType fWorkType;
        private FuzzyType fFuzzyType;
        private LanguageCombination fLanguageCombination;
        private WorkingFieldCategory _fworkFieldCategory;
        private Unit fUnit;
        private decimal fRateValue;
        private Currency fCurrency;
    }
}

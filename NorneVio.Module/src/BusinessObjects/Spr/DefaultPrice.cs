/*
 * Holds two persisted price records: a company-wide default price and a per-customer rate. Each is
 * keyed by work type, fuzzy type, unit, language direction, specialization category and currency,
 * and carries a valid-from date and an amount. Every property stores its value in a private field
 * through XPO's SetPropertyValue, which records the change and raises change notification so the
 * framework can save it and refresh views. When a record is first created, AfterConstruction dates
 * it to the first day of the current month. The non-persistent Str builds the text used as each
 * record's friendly key.
 */
using System;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [ImageName("BO_Price")]
    [XafDisplayName("Default price")]
    [FriendlyKeyProperty("Str")]
    public class DefaultPrice : EntityBase
    {
        #region Properties

        /// <summary>
        /// Built on every read, never stored, and hidden in all views. With WorkType "Translation"
        /// and no FuzzyType it yields "Default price ( Translation / ", then DateActive in the
        /// current culture's short date pattern, then ")". Note the space after the parenthesis.
        /// With WorkType null the text starts "Default price ( /".
        /// </summary>
        [NonPersistent, VisibleInListView(false), VisibleInDashboards(false), VisibleInReports(false),
         VisibleInDetailView(false)]
        public string Str => "Default price (" + (WorkType != null ? " " + WorkType.Name : "") +
                             (FuzzyType != null ? " - " + FuzzyType.Name : "") + " / " + DateActive.ToString("d") +
                             ")";


        [XafDisplayName("Valid-from date")]
        public DateTime DateActive
        {
            get => fDateActive;
            set => SetPropertyValue(nameof(DateActive), ref fDateActive, value);
        }

        /// <summary>
        /// The association pairs this reference with a collection on WorkingType. RuleRequiredField
        /// makes saving fail validation while it is null, so every saved default price names a work
        /// type.
        /// </summary>
        [Association, XafDisplayName("Work type"), RuleRequiredField()]
        public WorkingType WorkType
        {
            get => fWorkType;
            set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
        }

        /// <summary>
        /// Optional. When it is null, the fuzzy part is left out of Str.
        /// </summary>
        [Association, XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType
        {
            get => fFuzzyType;
            set => SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value);
        }

        /// <summary>
        /// Optional and not required by validation, so a price may have no unit.
        /// </summary>
        [Association]
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue(nameof(Unit), ref fUnit, value);
        }

        [Association, XafDisplayName("Language direction")]
        public LanguageCombination LanguageCombination
        {
            get => _fLanguageCombination;
            set => SetPropertyValue(nameof(LanguageCombination), ref _fLanguageCombination, value);
        }
        [Association, XafDisplayName("Specialization category")]
        public WorkingFieldCategory WorkFieldCategory
        {
            get => _fworkFieldCategory;
            set => SetPropertyValue(nameof(WorkFieldCategory), ref _fworkFieldCategory, value);
        }

        /// <summary>
        /// A decimal keeps the amount exact in money arithmetic. No range is checked here, so zero
        /// or negative values are accepted.
        /// </summary>
        [XafDisplayName("Price")]
        public decimal RateValue
        {
            get => fRateValue;
            set => SetPropertyValue(nameof(RateValue), ref fRateValue, value);
        }

        /// <summary>
        /// Required like WorkType, so a saved amount always has a currency.
        /// </summary>
        [Association, RuleRequiredField()]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        #endregion

        public DefaultPrice(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // XPO calls AfterConstruction only for newly created objects, never for ones loaded
            // from the database, so stored dates are not overwritten. The value is built from year
            // and month only. For example, a record created on the 17th of a month gets day 1 of
            // that month at midnight.
            DateActive = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }


        #region Fields

        private DateTime fDateActive;
        private WorkingType fWorkType;
        private FuzzyType fFuzzyType;
        private Unit fUnit;
        private LanguageCombination _fLanguageCombination;
        private WorkingFieldCategory _fworkFieldCategory;
        private decimal fRateValue;
        private Currency fCurrency;

        #endregion
    }


    /// <summary>
    /// The customer-specific counterpart of DefaultPrice, with the same fields plus Customer and a
    /// list-visibility flag. Its list view is editable in place, with the new-item row at the
    /// bottom. Unlike DefaultPrice, no property carries RuleRequiredField, so a rate can be saved
    /// without a customer, work type or currency.
    /// </summary>
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [FriendlyKeyProperty("Str")]
    public class CustomerDefaultRate : EntityBase
    {
        #region Properties

        [NonPersistent, VisibleInListView(false), VisibleInDashboards(false), VisibleInReports(false),
         VisibleInDetailView(false)]
        public string Str

        {
            // With Customer named "North" and WorkType "Translation" this returns "Customer rate (
            // North - Translation)". The date, fuzzy type, unit and amount are not included, so
            // two rates for the same customer and work type show identical text.
            get => "Customer rate (" + (Customer != null ? " " + Customer.Name : "") +
                   (WorkType != null ? " - " + WorkType.Name : "") + ")";
        }

        
        /// <summary>
        /// The association pairs this with a collection on Customer. A null customer is allowed by
        /// this class.
        /// </summary>
        [Association]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }


        [XafDisplayName("Valid-from date")]
        public DateTime DateActive
        {
            get => fDateActive;
            set => SetPropertyValue(nameof(DateActive), ref fDateActive, value);
        }

        [Association, XafDisplayName("Work type")]
        public WorkingType WorkType
        {
            get => fWorkType;
            set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
        }

        [Association, XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType
        {
            get => fFuzzyType;
            set => SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value);
        }

        [Association, XafDisplayName("Language direction")]
        public LanguageCombination LanguageCombination
        {
            get => _fLanguageCombination;
            set => SetPropertyValue(nameof(LanguageCombination), ref _fLanguageCombination, value);
        }
        
        [Association]
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue(nameof(Unit), ref fUnit, value);
        }

        [Association, XafDisplayName("Specialization category")]
        public WorkingFieldCategory WorkFieldCategory
        {
            get => _fworkFieldCategory;
            set => SetPropertyValue(nameof(WorkFieldCategory), ref _fworkFieldCategory, value);
        }

        [XafDisplayName("Price")]
        public decimal RateValue
        {
            get => fRateValue;
            set => SetPropertyValue(nameof(RateValue), ref fRateValue, value);
        }

        [Association]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        [XafDisplayName("Display in the customers list")]
        public bool DisplayInClientList
        {
            get => fDisplayInClientList;
            set => SetPropertyValue(nameof(DisplayInClientList), ref fDisplayInClientList, value);
        }

        #endregion

        public CustomerDefaultRate(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Same first-of-the-month default as DefaultPrice, applied only when the record is
            // created.
            DateActive = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        #region Fields

        private Customer fCustomer;
        private DateTime fDateActive;
        private WorkingType fWorkType;
        private FuzzyType fFuzzyType;
        private LanguageCombination _fLanguageCombination;
        private Unit fUnit;
        private WorkingFieldCategory _fworkFieldCategory;
        private decimal fRateValue;
        private Currency fCurrency;
        private bool fDisplayInClientList;

        #endregion
    }
}

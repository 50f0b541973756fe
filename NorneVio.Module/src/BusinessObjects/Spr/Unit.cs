/*
 * Defines the units of measure used in pricing, and the factors each unit carries for individual
 * work types, as XPO persistent objects. A unit can name a base unit and carry a general
 * adjustment factor. Each UnitWeight adds a factor for one work type. IsTime and FlatRate describe
 * how the unit's quantities are read and whether amounts are computed from them. Deletion is
 * guarded by reference rules covering documents, prices and settings, and deleting a unit first
 * detaches the units that use it as their base.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.BusinessObjects.Spr {
    // Each RuleIsReferenced below runs in the Delete context. Because InvertResult is true, it
    // fails when at least one object of the named type refers to this unit through the given
    // property, and deletion is then refused with the message template. BeforeTransaction makes
    // the check read data already stored rather than changes pending in the current session. A new
    // type that stores a Unit reference needs its own rule here, or its references will not block
    // deletion.
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [RuleIsReferenced("IsRf.Unit.ContractorDefaultPrice", DefaultContexts.Delete, typeof(ContractorDefaultPrice), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.Contractor", DefaultContexts.Delete, typeof(Contractor), "DefaultUnit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.DefaultPrice", DefaultContexts.Delete, typeof(DefaultPrice), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.CustomerDefaultRate", DefaultContexts.Delete, typeof(CustomerDefaultRate), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.InvoiceDetail", DefaultContexts.Delete, typeof(InvoiceDetail), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.TranslationAssignmentDetail", DefaultContexts.Delete, typeof(TranslationAssignmentDetail), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.TranslationAssignmentPayable", DefaultContexts.Delete, typeof(TranslationAssignmentPayable), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.TranslationJobDetail", DefaultContexts.Delete, typeof(TranslationJobDetail), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.QuoteItem", DefaultContexts.Delete, typeof(QuoteItem), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.TranslationJobReceivable", DefaultContexts.Delete, typeof(TranslationJobReceivable), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.UnitWeight", DefaultContexts.Delete, typeof(UnitWeight), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.PredefinedTaskSetDetail", DefaultContexts.Delete, typeof(PredefinedTaskSetDetail), "Unit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.User", DefaultContexts.Delete, typeof(User), "DefaultUnit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.WorkType", DefaultContexts.Delete, typeof(WorkingType), "DefaultUnit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.AnalysisImportSettings", DefaultContexts.Delete, typeof(AnalysisImportSettings), "ConvertTargetUnit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Unit.AnalysisImportSettingsDefaultUnit", DefaultContexts.Delete, typeof(AnalysisImportSettings), "DefaultUnit", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class Unit : EntityBaseSpr {
        public Unit(Session session) : base(session) { }

        private string _NameL1;
        private string _NameL2;
        private string _NameL3;
        // Null for a unit that is itself a base or stands alone.
        private Unit _BaseUnit;
        private decimal _AdjustmentFactor;
        private bool _IsTime;
        private bool _FlatRate;

        #region Fields - Properties

        // First of three alternative-language names. Like NameL2 and NameL3, it is hidden from
        // list, lookup and dashboard views, so it is edited in the detail view.
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL1 {
            get { return _NameL1; }
            set { SetPropertyValue(nameof(NameL1), ref _NameL1, value); }
        }

        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL2 {
            get { return _NameL2; }
            set { SetPropertyValue(nameof(NameL2), ref _NameL2, value); }
        }

        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL3 {
            get { return _NameL3; }
            set { SetPropertyValue(nameof(NameL3), ref _NameL3, value); }
        }

        // One end of a self-referencing association whose other end is DependentUnitCollection.
        // Assigning a unit here adds this unit to that unit's DependentUnitCollection, and
        // clearing it removes it. ImmediatePostData pushes each edit to the object at once, so
        // views bound to either end refresh without waiting for a save.
        [Association]
        [XafDisplayName("Base unit")]
        [ImmediatePostData]
        [ToolTip("Base unit allows to link this unit of measure with some base unit, which serves as a basement when determining prices. In price lists, you can define prices only for base units, and the system will automatically convert them by multiplying price for base unit per value specified in the 'Adjustment factor' field. See documentation for details.")]
        public Unit BaseUnit {
            get { return _BaseUnit; }
            set { SetPropertyValue(nameof(BaseUnit), ref _BaseUnit, value); }
        }

        // Multiplier from the base unit's price to this unit's price, as the BaseUnit tooltip
        // describes. With a base price of 0.10 per word and a factor of 250, this unit is priced
        // 0.10 × 250 = 25. It is labelled general because UnitWeightCollection holds further
        // factors tied to single work types. A new unit starts at 0 until a value is entered.
        [XafDisplayName("Adjustment factor (general)")]
        public decimal AdjustmentFactor {
            get { return _AdjustmentFactor; }
            set { SetPropertyValue(nameof(AdjustmentFactor), ref _AdjustmentFactor, value); }
        }

        [XafDisplayName("Is time")]
        [ToolTip("This unit measures time (hours, minutes, etc.). If unchecked, it measures volume (words, characters, lines, etc.)")]
        public bool IsTime {
            get { return _IsTime; }
            set { SetPropertyValue(nameof(IsTime), ref _IsTime, value); }
        }

        [XafDisplayName("Flat rate")]
        [ToolTip("When checked, amount in the job task won't be calculated by 'Price x Quantity' formula and must be entered manually. You can enter word count in the Quantity column for statistical reasons.")]
        public bool FlatRate {
            get { return _FlatRate; }
            set { SetPropertyValue(nameof(FlatRate), ref _FlatRate, value); }
        }

        // Units whose BaseUnit is this unit. XPO fills the list from the other end of the
        // self-association, so it is not written directly. No delete rule covers it, so a base
        // unit can be deleted while dependents exist; OnDeleting handles them.
        [Association]
        [XafDisplayName("Dependent units")]
        public XPCollection<Unit> DependentUnitCollection {
            get { return GetCollection<Unit>(nameof(DependentUnitCollection)); }
        }

        // This and the hidden collections that follow are inverse ends of associations from
        // prices, documents and settings that hold a Unit. The delete rules on the class query
        // those types directly, not these collections.
        [Association]
        [Browsable(false)]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection {
            get { return GetCollection<ContractorDefaultPrice>(nameof(ContractorDefaultPriceCollection)); }
        }

        [Association]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorCollection {
            get { return GetCollection<Contractor>(nameof(ContractorCollection)); }
        }

        [Association]
        [Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection {
            get { return GetCollection<DefaultPrice>(nameof(DefaultPriceCollection)); }
        }

        [Association]
        [Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection {
            get { return GetCollection<CustomerDefaultRate>(nameof(CustomerDefaultRateCollection)); }
        }
         
        [Association]
        [Browsable(false)]
        public XPCollection<WorkingType> WorkingTypeCollection {
            get { return GetCollection<WorkingType>(nameof(WorkingTypeCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<InvoiceDetail> InvoiceDetailCollection {
            get { return GetCollection<InvoiceDetail>(nameof(InvoiceDetailCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationAssignmentDetail> TranslationAssignmentDetailCollection {
            get { return GetCollection<TranslationAssignmentDetail>(nameof(TranslationAssignmentDetailCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationJobDetail> TranslationJobDetailCollection {
            get { return GetCollection<TranslationJobDetail>(nameof(TranslationJobDetailCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationJobReceivable> TranslationJobReceivableCollection {
            get { return GetCollection<TranslationJobReceivable>(nameof(TranslationJobReceivableCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationAssignmentPayable> TranslationAssignmentPayableCollection {
            get { return GetCollection<TranslationAssignmentPayable>(nameof(TranslationAssignmentPayableCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<QuoteItem> QuoteItemCollection {
            get { return GetCollection<QuoteItem>(nameof(QuoteItemCollection)); }
        }

        // Aggregated, so the weights belong to this unit and are created and edited inside its
        // detail view. Each weight holds a factor for one work type.
        [Association, Aggregated, XafDisplayName("Unit weights")]
        public XPCollection<UnitWeight> UnitWeightCollection {
            get { return GetCollection<UnitWeight>(nameof(UnitWeightCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<User> UserCollection {
            get { return GetCollection<User>(nameof(UserCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<AnalysisImportSettings> AnalysisImportSettingsCollection {
            get { return GetCollection<AnalysisImportSettings>(nameof(AnalysisImportSettingsCollection)); }
        }

        // AnalysisImportSettings refers to Unit through two properties, ConvertTargetUnit and
        // DefaultUnit. This end therefore carries an explicit association name to pair it with the
        // matching end on that class, keeping it apart from the unnamed
        // AnalysisImportSettingsCollection above.
        [DevExpress.Xpo.Association("Unit-DefaultUnit"), Browsable(false)]
        public XPCollection<AnalysisImportSettings> AnalysisImportSettingsDefaultUnitCollection {
            get { return GetCollection<AnalysisImportSettings>(nameof(AnalysisImportSettingsDefaultUnitCollection)); }
        }

        #endregion

        #region Methods

        // Clears BaseUnit on every dependent unit before this unit goes. After the delete they
        // become stand-alone units instead of pointing at a removed record. Their own
        // AdjustmentFactor values are left unchanged.
        protected override void OnDeleting() {
            foreach (Unit u in new List<Unit>(DependentUnitCollection)) 
                u.BaseUnit = null;
        }

        #endregion

    }

    /// <summary>
    /// Factor for one unit under one work type, beside the unit's general AdjustmentFactor. No rule
    /// in this class limits a unit to one weight per work type.
    /// </summary>
    [XafDisplayName("Unit weight")]
    public class UnitWeight : EntityBase {
        public UnitWeight(Session session) : base(session) { }

        private Unit _Unit;
        private WorkingType _WorkType;
        private decimal _AdjustmentFactor;

        /// <summary>
        /// Owning unit, the other end of the aggregated UnitWeightCollection.
        /// </summary>
        [Association]
        public Unit Unit {
            get { return _Unit; }
            set { SetPropertyValue(nameof(Unit), ref _Unit, value); }
        }

        /// <summary>
        /// Work type this weight applies to, linked through an association on WorkingType.
        /// </summary>
        [Association]
        [XafDisplayName("Work type")]
        public WorkingType WorkType {
            get { return _WorkType; }
            set { SetPropertyValue(nameof(WorkType), ref _WorkType, value); }
        }

        /// <summary>
        /// Factor for the given work type. It is kept separate from the unit's general factor and,
        /// like it, is 0 until set.
        /// </summary>
        [XafDisplayName("Adjustment factor")]
        public decimal AdjustmentFactor {
            get { return _AdjustmentFactor; }
            set { SetPropertyValue(nameof(AdjustmentFactor), ref _AdjustmentFactor, value); }
        }
        
    }
}

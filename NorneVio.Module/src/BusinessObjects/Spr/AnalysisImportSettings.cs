/*
 * A reference-data object that describes how analysis volumes become tasks: which volume type to
 * read, the default unit, and an optional conversion that divides a source volume into another
 * unit. Users, customers and contractors can point to one as their default, and translation jobs
 * and projects can point to one directly. The five delete rules block deletion while any of those
 * references exist. The hidden collections are the many-object ends of those associations. Nothing
 * here performs an import; the class only stores the choices.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.AuditTrail;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.BusinessObjects.Spr
{
    // Each RuleIsReferenced looks for objects of the given type whose named property points to
    // this object. InvertResult makes the rule fail when at least one is found, so the delete is
    // refused. BeforeTransaction counts only references saved in the database, not unsaved
    // in-memory changes.
    [DefaultClassOptions]
    [XafDisplayName("Analysis import settings")]
    [ImageName("spr.settings_analysis")]
    [NavigationItem("Reference data")]
    [RuleIsReferenced("IsRf.AnalysisImportSettings.User", DefaultContexts.Delete, typeof(User), "DefaultAnalysisImportSettings", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced("IsRf.AnalysisImportSettings.Customer", DefaultContexts.Delete, typeof(Customer), "DefaultAnalysisImportSettings", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced("IsRf.AnalysisImportSettings.Contractor", DefaultContexts.Delete, typeof(Contractor), "DefaultAnalysisImportSettings", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced("IsRf.AnalysisImportSettings.TranslationJob", DefaultContexts.Delete, typeof(TranslationJob), "AnalysisImportSettings", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced("IsRf.AnalysisImportSettings.TranslationProject", DefaultContexts.Delete, typeof(TranslationProject), "AnalysisImportSettings", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]

    public class AnalysisImportSettings : EntityBaseSpr
    {
        public AnalysisImportSettings(Session session) : base(session) { }
        // A two-state flag. This class gives no meaning to either value.
        private bool fImportType;
        [XafDisplayName("Import type")]
        public bool ImportType
        {
            get { return fImportType; }
            set { SetPropertyValue<bool>(nameof(ImportType), ref fImportType, value); }
        }
        private WorkingType fWorkType;
        [XafDisplayName("Work type")]
        [Association]
        public WorkingType WorkType
        {
            get { return fWorkType; }
            set { SetPropertyValue<WorkingType>(nameof(WorkType), ref fWorkType, value); }
        }
        // The explicit association name keeps this link apart from the ConvertTargetUnit
        // association, which refers to the same Unit type. The tooltip states it applies when
        // conversion is off.
        private Unit fDefaultUnit;
        [XafDisplayName("Default unit")]
        [Association("Unit-DefaultUnit")]
        [ToolTip("Main unit for created tasks when unit conversion is not used.")]
        public Unit DefaultUnit
        {
            get { return fDefaultUnit; }
            set { SetPropertyValue<Unit>(nameof(DefaultUnit), ref fDefaultUnit, value); }
        }
        private UnitType fUnitType;
        [XafDisplayName("What to import")]
        public UnitType UnitType
        {
            get { return fUnitType; }
            set { SetPropertyValue<UnitType>(nameof(UnitType), ref fUnitType, value); }
        }
        // ImmediatePostData sends the value to the object as soon as it is toggled, so the view
        // can react before the object is saved.
        private bool fConvertToAnotherUnit;
        [XafDisplayName("Convert to another unit")]
        [ImmediatePostData]
        public bool ConvertToAnotherUnit
        {
            get { return fConvertToAnotherUnit; }
            set { SetPropertyValue<bool>(nameof(ConvertToAnotherUnit), ref fConvertToAnotherUnit, value); }
        }
        // The unit the converted volume is expressed in. It is the second association to Unit and
        // uses the default association name.
        private Unit fConvertTargetUnit;
        [XafDisplayName("Target unit")]
        [Association]
        public Unit ConvertTargetUnit
        {
            get { return fConvertTargetUnit; }
            set { SetPropertyValue<Unit>(nameof(ConvertTargetUnit), ref fConvertTargetUnit, value); }
        }
        // Selects which imported volume the conversion divides.
        private UnitTypeForConversion fConvertBaseUnit;
        [XafDisplayName("Volume source")]
        public UnitTypeForConversion ConvertBaseUnit
        {
            get { return fConvertBaseUnit; }
            set { SetPropertyValue<UnitTypeForConversion>(nameof(ConvertBaseUnit), ref fConvertBaseUnit, value); }
        }
        // Defaults to 0, and no rule requires a positive value. For example, a source volume of
        // 2500 with a dividend of 250 gives 10 in the target unit.
        private decimal fConvertDividend;
        [XafDisplayName("Conversion dividend")]
        [ToolTip("Source volume will be divided by this value")]
        public decimal ConvertDividend
        {
            get { return fConvertDividend; }
            set { SetPropertyValue<decimal>(nameof(ConvertDividend), ref fConvertDividend, value); }
        }
        #region Collections
        // Hidden collections that form the many-object ends of the associations from User,
        // Customer, Contractor, TranslationJob and TranslationProject. Each string passed to
        // GetCollection must match its property name for XPO to resolve the association.
        [Association]
        [Browsable(false)]
        public XPCollection<User> UserCollection
        {
            get { return GetCollection<User>("UserCollection"); }
        }
        [Association]
        [Browsable(false)]
        public XPCollection<Customer> CustomerCollection
        {
            get { return GetCollection<Customer>("CustomerCollection"); }
        }
        [Association]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorCollection
        {
            get { return GetCollection<Contractor>("ContractorCollection"); }
        }
        [Association]
        [Browsable(false)]
        public XPCollection<TranslationJob> TranslationJobCollection
        {
            get { return GetCollection<TranslationJob>("TranslationJobCollection"); }
        }
        [Association]
        [Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection
        {
            get { return GetCollection<TranslationProject>("TranslationProjectCollection"); }
        }
        #endregion
    }
}

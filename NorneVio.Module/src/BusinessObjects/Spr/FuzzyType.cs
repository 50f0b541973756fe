/*
 * Defines a persisted fuzzy-match band record: a sort key, three alternative names, a band kind
 * and integer lower and upper limits. Every setter goes through XPO's SetPropertyValue, so an edit
 * marks the object modified and notifies bound views. The class is the one side of associations
 * with price, rate, scheme-detail, assignment-detail and job-detail records, whose collections are
 * hidden from the UI and loaded on demand through GetCollection. Deletion is guarded only by
 * validation rules: each rule searches one related type by its FuzzyType property and blocks the
 * delete if any row points at this band.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions, NavigationItem("Reference data")]
    [RuleIsReferenced("IsRf.FuzzyType.ContractorDefaultPrice", DefaultContexts.Delete, typeof(ContractorDefaultPrice), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.DefaultPrice", DefaultContexts.Delete, typeof(DefaultPrice), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.CustomerDefaultRate", DefaultContexts.Delete, typeof(CustomerDefaultRate), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.FuzzyTypeKitDetail", DefaultContexts.Delete, typeof(FuzzyTypeKitDetail), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.TranslationAssignmentDetail", DefaultContexts.Delete, typeof(TranslationAssignmentDetail), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.TranslationJobDetail", DefaultContexts.Delete, typeof(TranslationJobDetail), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyType.PredefinedTaskSetDetail", DefaultContexts.Delete, typeof(PredefinedTaskSetDetail), "FuzzyType", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class FuzzyType : NorneVio.Module.BusinessObjects.Base.EntityBaseSpr
    {
        // XPO needs this Session constructor; the new object belongs to that session and is saved
        // or discarded together with it.
        public FuzzyType(Session session) : base(session) { }

        // Stored as entered; a new band starts at zero, and nothing in this class keeps values
        // unique, so two bands may share a sort value.
        private int fSortOrder;
        [XafDisplayName("Sort order")]
        public int SortOrder
        {
            get { return fSortOrder; }
            set { SetPropertyValue(nameof(SortOrder), ref fSortOrder, value); }
        }

        // The three localized names are hidden from list, lookup and dashboard views, so they can
        // be edited only in the detail view; each may be left null.
        private string fNameL1;
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue(nameof(NameL1), ref fNameL1, value); }
        }

        private string fNameL2;
        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue(nameof(NameL2), ref fNameL2, value); }
        }

        private string fNameL3;
        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue(nameof(NameL3), ref fNameL3, value); }
        }

        // Holds a FuzzyTypeMatch value; a new record starts with that enum's zero value until one
        // is chosen.
        private FuzzyTypeMatch fMatchType;
        [XafDisplayName("Band type")]
        public FuzzyTypeMatch MatchType
        {
            get { return fMatchType; }
            set { SetPropertyValue(nameof(MatchType), ref fMatchType, value); }
        }

        // Both band limits are plain integers that start at zero on a new record and are stored
        // independently of each other and of MatchType.
        private int fFuzzyBandMin;
        [XafDisplayName("Band minimum")]
        public int FuzzyBandMin
        {
            get { return fFuzzyBandMin; }
            set { SetPropertyValue(nameof(FuzzyBandMin), ref fFuzzyBandMin, value); }
        }

        private int fFuzzyBandMax;
        [XafDisplayName("Band maximum")]
        public int FuzzyBandMax
        {
            get { return fFuzzyBandMax; }
            set { SetPropertyValue(nameof(FuzzyBandMax), ref fFuzzyBandMax, value); }
        }

        // The collections below are inverse ends of unnamed associations, which XPO pairs with the
        // single FuzzyType reference on each related type; Browsable(false) keeps them out of
        // views, and each matches the set its delete rule searches.
        [Association]
        [Browsable(false)]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection { get { return GetCollection<ContractorDefaultPrice>(nameof(ContractorDefaultPriceCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>(nameof(DefaultPriceCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<CustomerDefaultRate> DefaultRateCollection { get { return GetCollection<CustomerDefaultRate>(nameof(DefaultRateCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<FuzzyTypeKitDetail> FuzzyTypeKitDetailCollection { get { return GetCollection<FuzzyTypeKitDetail>(nameof(FuzzyTypeKitDetailCollection)); } }

        // Assignment and job details are not aggregated here, so deleting a band never removes
        // them; their delete rules refuse the delete instead.
        [Association]
        [Browsable(false)]
        public XPCollection<TranslationAssignmentDetail> TranslationAssignmentDetailCollection { get { return GetCollection<TranslationAssignmentDetail>(nameof(TranslationAssignmentDetailCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<TranslationJobDetail> TranslationJobDetailCollection { get { return GetCollection<TranslationJobDetail>(nameof(TranslationJobDetailCollection)); } }
    }
}

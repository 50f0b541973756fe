/*
 * Defines a persisted scheme that groups fuzzy bands, each paired with its own factor, through
 * owned detail rows, and that customers, contractors, users, jobs, projects, quotes and
 * assignments point to. Only the detail collection is shown and aggregated, so details are edited
 * inside the scheme and removed with it; the other collections are hidden inverse ends of
 * associations. Delete rules check the referring types through their DefaultFuzzyTypeSet or
 * FuzzyScheme property and block deletion while any reference remains, counting uncommitted
 * changes in the session.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions, NavigationItem("Reference data")]
    [XafDisplayName("Fuzzy type scheme")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.Customer", DefaultContexts.Delete, typeof(Customer), "DefaultFuzzyTypeSet", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.Contractor", DefaultContexts.Delete, typeof(Contractor), "DefaultFuzzyTypeSet", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.User", DefaultContexts.Delete, typeof(User), "DefaultFuzzyTypeSet", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.Translationjob", DefaultContexts.Delete, typeof(TranslationJob), "FuzzyScheme", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.TranslationProject", DefaultContexts.Delete, typeof(TranslationProject), "FuzzyScheme", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.Quote", DefaultContexts.Delete, typeof(Quote), "FuzzyScheme", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.FuzzyTypeKit.Assignment", DefaultContexts.Delete, typeof(TranslationAssignment), "FuzzyScheme", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class FuzzyTypeKit : NorneVio.Module.BusinessObjects.Base.EntityBaseSpr
    {
        // XPO needs this Session constructor; the scheme and its owned details live and are
        // committed in that session.
        public FuzzyTypeKit(Session session) : base(session) { }

        // Hidden inverse collection: XPO pairs each unnamed association with the single
        // FuzzyTypeKit reference on the other type, and a scheme in use is protected by the rules
        // above rather than by clearing these lists.
        [Association]
        [Browsable(false)]
        public XPCollection<Customer> CustomerCollection { get { return GetCollection<Customer>(nameof(CustomerCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorCollection { get { return GetCollection<Contractor>(nameof(ContractorCollection)); } }

        // Aggregated makes each FuzzyTypeKitDetail part of this scheme: it is edited in the
        // scheme's detail view and deleted with the scheme, which is why no delete rule lists
        // FuzzyTypeKitDetail. Each detail also references a FuzzyType, whose own rule then blocks
        // deleting that band while any scheme still uses it.
        [Aggregated, Association]
        [XafDisplayName("Fuzzy types")]
        public XPCollection<FuzzyTypeKitDetail> FuzzyTypeKitDetailCollection { get { return GetCollection<FuzzyTypeKitDetail>(nameof(FuzzyTypeKitDetailCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<User> UserCollection { get { return GetCollection<User>(nameof(UserCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<TranslationJob> TranslationJobCollection { get { return GetCollection<TranslationJob>(nameof(TranslationJobCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection { get { return GetCollection<TranslationProject>(nameof(TranslationProjectCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<Quote> QuoteCollection { get { return GetCollection<Quote>(nameof(QuoteCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<TranslationAssignment> TranslationAssignmentCollection { get { return GetCollection<TranslationAssignment>(nameof(TranslationAssignmentCollection)); } }
    }
}

/*
 * Defines a persisted language record with three localized names, two short code fields and a flag
 * value, each set through SetPropertyValue so the session tracks the change. The class is the
 * inverse end of associations with language combinations, localizable strings, contractors,
 * projects and termbase languages. Delete rules look up combinations by source and by target,
 * localizable strings, contractors by native language and projects by source language, and refuse
 * the delete while any match exists, pending session changes included; termbase language rows are
 * owned and go with the language instead.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions, NavigationItem("Reference data")]
    [RuleIsReferenced("IsRef_Language_Source", DefaultContexts.Delete, typeof(LanguageCombination), "LanguageSource", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef_Language_Target", DefaultContexts.Delete, typeof(LanguageCombination), "LanguageTarget", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef_Language_LocString", DefaultContexts.Delete, typeof(LocalizableString), "Language", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef_Language_Contractor", DefaultContexts.Delete, typeof(Contractor), "NativeLanguage", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef_Language_Project", DefaultContexts.Delete, typeof(TranslationProject), "SourceLanguage", InvertResult = true, CriteriaEvaluationBehavior = PersistentCriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class Language : NorneVio.Module.BusinessObjects.Base.EntityBaseSpr
    {
        // XPO needs this Session constructor; the language and its owned termbase rows are
        // committed in that session.
        public Language(Session session) : base(session) { }

        // The localized names are hidden from list, lookup and dashboard views, so they appear
        // only in the detail view, and each may be left null.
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

        private string fIso2;
        // Size(10) sets the database column length for this field and for Iso3 below, so a stored
        // code can hold at most ten characters.
        [Size(10), XafDisplayName("Language code")]
        public string Iso2
        {
            get { return fIso2; }
            set { SetPropertyValue(nameof(Iso2), ref fIso2, value); }
        }

        private string fIso3;
        [Size(10)]
        public string Iso3
        {
            get { return fIso3; }
            set { SetPropertyValue(nameof(Iso3), ref fIso3, value); }
        }

        // Holds a value of the Flags type and starts at that type's default on a new record.
        private Flags fFlag;
        public Flags Flag
        {
            get { return fFlag; }
            set { SetPropertyValue(nameof(Flag), ref fFlag, value); }
        }

        // Explicit association names are needed because Language has two links to
        // LanguageCombination; each name must match the one on the LanguageCombination reference
        // it pairs with, so source and target rows land in separate collections.
        [Association("LanguageCombination1-Language")]
        [Browsable(false)]
        public XPCollection<LanguageCombination> LanguageCombinationSourceCollection { get { return GetCollection<LanguageCombination>(nameof(LanguageCombinationSourceCollection)); } }

        [Association("LanguageCombination2-Language")]
        [Browsable(false)]
        public XPCollection<LanguageCombination> LanguageCombinationTargetCollection { get { return GetCollection<LanguageCombination>(nameof(LanguageCombinationTargetCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<LocalizableString> LocalizableStringCollection { get { return GetCollection<LocalizableString>(nameof(LocalizableStringCollection)); } }

        [Association]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorCollection { get { return GetCollection<Contractor>(nameof(ContractorCollection)); } }

        // The two project associations are named for the same reason, keeping projects that use
        // this language as their source apart from those linked through the target-languages
        // association.
        [Association("Project-SourceLanguage")]
        [Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection { get { return GetCollection<TranslationProject>(nameof(TranslationProjectCollection)); } }

        [Association("Project-TargetLanguages")]
        [Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectTargetLanguagesCollection { get { return GetCollection<TranslationProject>(nameof(TranslationProjectTargetLanguagesCollection)); } }

        // Aggregated makes termbase language rows children of this language, so deleting the
        // language deletes them too instead of being blocked by a rule.
        [Aggregated, Association()]
        [Browsable(false)]
        public XPCollection<TranslationTermbaseLanguage> TranslationTermbaseLanguageCollection { get { return GetCollection<TranslationTermbaseLanguage>(nameof(TranslationTermbaseLanguageCollection)); } }
    }
}

/*
 * Subject fields and the categories that group them, stored as XPO objects in a two-level tree.
 * Each field may belong to one category, and FullPath joins the category and field names into the
 * text that is shown and used as the key. Prices refer to whole categories, while contractors,
 * projects and jobs refer to single fields. Delete rules on both classes refuse removal while any
 * such record still points at them, so a category must be emptied of fields before it can be
 * deleted.
 */
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Doc;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr {
    /// <summary>
    /// FullPath serves as both the display text in lookups and the friendly key, so two fields with
    /// the same Name under different categories can still be told apart. The three delete rules
    /// block removal while a contractor work field, project or job refers to the field, and they
    /// check stored data.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [DefaultProperty("FullPath")]
    [XafDisplayName("Work field")]
    [FriendlyKeyProperty("FullPath")]
    [RuleIsReferenced("IsRef.WorkingField.ContractorWorkField", DefaultContexts.Delete, typeof(ContractorWorkField), "WorkField", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.WorkingField.TranslationProject", DefaultContexts.Delete, typeof(TranslationProject), "Field", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.WorkingField.TranslationJob", DefaultContexts.Delete, typeof(TranslationJob), "Field", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class WorkingField : EntityBaseSpr {
        public WorkingField(Session session) : base(session) { }

        private WorkingFieldCategory _Category;
        private string _NameL1;
        private string _NameL2;
        private string _NameL3;

        #region Fields - Properties      

        /// <summary>
        /// Optional parent category and the other end of
        /// WorkingFieldCategory.WorkingFieldCollection, so setting it moves the field into that
        /// category's list. While it is set, the category cannot be deleted.
        /// </summary>
        [Association]
        public WorkingFieldCategory Category {
            get { return _Category; }
            set { SetPropertyValue(nameof(Category), ref _Category, value); }
        }

        /// <summary>
        /// Alternative-language names, hidden from list, lookup and dashboard views in the same way
        /// as on Unit.
        /// </summary>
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

        /// <summary>
        /// FullPath is computed in two places. The PersistentAlias expression lets criteria and
        /// sorting on FullPath run in the database, and the getter builds the same text in memory,
        /// so both must be changed together. With category Legal and name Contracts the result is
        /// Legal/Contracts; with no category it is just Contracts.
        /// </summary>
        [PersistentAlias("Iif(Category is null, Name, Category.Name+'/'+Name)")]
        public string FullPath {
            get {
                if (Category == null) 
                    return Name;
                return Category.Name + "/" + Name;
            }
        }

        /// <summary>
        /// Hidden inverse ends of the references that the delete rules check.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<ContractorWorkField> ContractorWorkFieldCollection {
            get { return GetCollection<ContractorWorkField>(nameof(ContractorWorkFieldCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection {
            get { return GetCollection<TranslationProject>(nameof(TranslationProjectCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<TranslationJob> TranslationJobCollection {
            get { return GetCollection<TranslationJob>(nameof(TranslationJobCollection)); }
        }

        #endregion

    }

    /// <summary>
    /// Grouping level above WorkingField. Deletion is refused while any field belongs to the
    /// category, or while any contractor default price, default price or customer default rate
    /// refers to it. Its fields must therefore be moved or removed first.
    /// </summary>
    [XafDisplayName("Work field category")]
    [ImageName("BO_Category")]    
    [RuleIsReferenced("IsRef.WorkingFieldCategory.WorkingField", DefaultContexts.Delete, typeof(WorkingField), "Category", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.WorkingFieldCategory.ContractorDefaultPrice", DefaultContexts.Delete, typeof(ContractorDefaultPrice), "WorkFieldCategory", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.WorkingFieldCategory.DefaultPrice", DefaultContexts.Delete, typeof(DefaultPrice), "WorkFieldCategory", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.WorkingFieldCategory.CustomerDefaultPrice", DefaultContexts.Delete, typeof(CustomerDefaultRate), "WorkFieldCategory", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class WorkingFieldCategory : EntityBaseSpr {
        public WorkingFieldCategory(Session session) : base(session) { }

        private string _NameL1;
        private string _NameL2;
        private string _NameL3;

        #region Fields - Properties  

        /// <summary>
        /// Alternative-language names, shown only in the detail view.
        /// </summary>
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

        /// <summary>
        /// Fields in this category. Unlike the other collections it is visible, so the category's
        /// detail view lists its fields. Adding or removing a field here updates that field's
        /// Category.
        /// </summary>
        [Association]
        public XPCollection<WorkingField> WorkingFieldCollection {
            get { return GetCollection<WorkingField>(nameof(WorkingFieldCollection)); }
        }

        /// <summary>
        /// Price and rate records tied to the whole category rather than to a single field. They
        /// are hidden and exist as association ends for the types the delete rules check.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection {
            get { return GetCollection<ContractorDefaultPrice>(nameof(ContractorDefaultPriceCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection {
            get { return GetCollection<DefaultPrice>(nameof(DefaultPriceCollection)); }
        }

        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection {
            get { return GetCollection<CustomerDefaultRate>(nameof(CustomerDefaultRateCollection)); }
        }

        #endregion

    }
}

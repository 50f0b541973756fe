/*
 * Defines a persisted reference record for one expense or income type, tied to a category and to
 * three kinds of records that point back at it. Three delete-time rules check those links inside
 * the current transaction and refuse deletion while any RegEarning, Expense or IncomeOther record
 * still uses the type. IsPredefined is worked out from Id each time it is read.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr {
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [RuleIsReferenced("IsRf.ExpenseType.RegEarning", DefaultContexts.Delete, typeof(RegEarning), "ExpenseIncomeType", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.ExpenseType.Expense", DefaultContexts.Delete, typeof(Expense), "ExpenseType", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.ExpenseType.IncomeOther", DefaultContexts.Delete, typeof(IncomeOther), "IncomeType", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [XafDisplayName("Expense type")]
    public class ExpenseType : EntityBaseSpr {
        public ExpenseType(Session session) : base(session) { }
        private ExpenseCategory fCategory;
        /// <summary>
        /// With Association, XPO pairs this reference with the collection on the category side.
        /// SetPropertyValue also raises the change notification.
        /// </summary>
        [Association]
        public ExpenseCategory Category {
            get { return fCategory; }
            set { SetPropertyValue<ExpenseCategory>(nameof(Category), ref fCategory, value); }
        }
        private string fNameL1;
        /// <summary>
        /// The three localized names are hidden in list, lookup and dashboard views, so they are
        /// edited only in the detail view.
        /// </summary>
        [XafDisplayName("Name localized 1"), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL1 {
            get { return fNameL1; }
            set { SetPropertyValue<string>(nameof(NameL1), ref fNameL1, value); }
        }
        private string fNameL2;
        [XafDisplayName("Name localized 2"), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL2 {
            get { return fNameL2; }
            set { SetPropertyValue<string>(nameof(NameL2), ref fNameL2, value); }
        }
        private string fNameL3;
        [XafDisplayName("Name localized 3"), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL3 {
            get { return fNameL3; }
            set { SetPropertyValue<string>(nameof(NameL3), ref fNameL3, value); }
        }
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false),VisibleInReports(false), VisibleInDashboards(false)]
        public bool IsPredefined {
            get {
                // This returns true only for the four Ids listed in PredefinedData. For example, a
                // record whose Id equals IdExpenseIncomeCurrencyDiff gives true, and any other Id
                // gives false.
                if (Id == PredefinedData.IdExpenseIncomeBankCharges
                    || Id == PredefinedData.IdExpenseIncomeTranslationExpense
                    || Id == PredefinedData.IdExpenseIncomeTranslationIncome
                    || Id == PredefinedData.IdExpenseIncomeCurrencyDiff) { return true; }
                return false;
            }
        }
        #region Association
        /// <summary>
        /// These back-reference collections are loaded through GetCollection and hidden from the
        /// UI. They mirror the links the delete rules check.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<RegEarning> RegEarningCollection { get { return GetCollection<RegEarning>(nameof(RegEarningCollection)); } }
        [Association, Browsable(false)]
        public XPCollection<Expense> ExpenseCollection { get { return GetCollection<Expense>(nameof(ExpenseCollection)); } }
        [Association, Browsable(false)]
        public XPCollection<IncomeOther> IncomeOtherCollection { get { return GetCollection<IncomeOther>(nameof(IncomeOtherCollection)); } }
        #endregion Association 
    }
}

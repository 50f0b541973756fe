/*
 * A reference-data category for expenses and income. It has three extra localized names and owns
 * an aggregated collection of ExpenseType records linked through an association.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [ImageName("BO_Category")]
    [XafDisplayName("Expense/income category")]
    public class ExpenseCategory : EntityBaseSpr
    {
        public ExpenseCategory(Session session) : base(session) { }

        /// <summary>
        /// The three localized names are hidden from list, lookup and dashboard views, so they are
        /// edited only in the detail view. No rule requires any of them.
        /// </summary>
        private string fNameL1;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Name localized 1")]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue<string>(nameof(NameL1), ref fNameL1, value); }
        }

        private string fNameL2;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Name localized 2")]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue<string>(nameof(NameL2), ref fNameL2, value); }
        }

        private string fNameL3;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Name localized 3")]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue<string>(nameof(NameL3), ref fNameL3, value); }
        }

        #region CollectionsIncome
        /// <summary>
        /// Aggregated makes the category own its expense types: they are edited inside the
        /// category's detail view and deleted with it. The nameof argument keeps the collection
        /// name in step with the property name.
        /// </summary>
        [Aggregated]
        [Association]
        public XPCollection<ExpenseType> ExpenseTypeCollection
        {
            get { return GetCollection<ExpenseType>(nameof(ExpenseTypeCollection)); }
        }
        #endregion
    }
}

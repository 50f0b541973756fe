/*
 * Defines a customer category with up to three localized names and a short code, linked
 * one-to-many to customers. The localized names appear only in detail views and are hidden from
 * list, lookup and dashboard views. Validation refuses to delete a category while any Customer
 * still has it as Category. That check also counts changes not yet committed in the session.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [XafDisplayName("Customer category"), ImageName("BO_Category")]
    [RuleIsReferenced("IsRf.CustomerCategory.Customer", DefaultContexts.Delete, typeof(Customer), "Category", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    public class CustomerCategory : EntityBaseSpr {
        private string fNameL1;
        private string fNameL2;
        private string fNameL3;
        private string fCode;

        /// <summary>
        /// The three localized names are kept side by side; no code in this class picks one of them
        /// for display.
        /// </summary>
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false),VisibleInLookupListView(false),VisibleInDashboards(false)]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue("NameL1", ref fNameL1, value); }
        }

        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue("NameL2", ref fNameL2, value); }
        }

        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue("NameL3", ref fNameL3, value); }
        }

        [XafDisplayName("Category code")]
        [Size(10)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue("Code", ref fCode, value); }
        }

        [Association, XafDisplayName("Customers")]
        public XPCollection<Customer> CustomerCollection
        {
            get { return GetCollection<Customer>("CustomerCollection"); }
        }

        /// <summary>
        /// XPO uses this constructor for new objects and when loading stored ones.
        /// </summary>
        public CustomerCategory(Session session) : base(session) { }

    }
}

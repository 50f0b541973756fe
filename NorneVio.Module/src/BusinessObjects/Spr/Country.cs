/*
 * Country reference entry holding a code, three localized names and a Region, and exposing the
 * customers and contractors linked to it. The two delete-context rules make XAF validation fail
 * while any Contractor or Customer still points at the country through its CountryRef property, so
 * a referenced country cannot be deleted. The association collections are hidden from the UI and
 * serve only as this side of those references.
 */
using System.ComponentModel;
using System.Drawing;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    /// <summary>
    /// InvertResult turns each RuleIsReferenced check into a failure when a reference exists, which
    /// is what blocks the delete. The property string is matched by name against the referencing
    /// class.
    /// </summary>
    [DefaultClassOptions]
    [ImageName("spr.country")]
    [NavigationItem("Reference data")]
    [XafDisplayName("Country")]
    [RuleIsReferenced("IsRf.Country.Contractor", DefaultContexts.Delete,
        typeof(Contractor), "CountryRef", InvertResult = true)]
    [RuleIsReferenced("IsRf.Country.Customer", DefaultContexts.Delete,
        typeof(Customer), "CountryRef", InvertResult = true)]
    public class Country : EntityBaseSpr
    {
        public Country(Session session) : base(session)
        {
        }

        [XafDisplayName("Country code")]
        public string Code
        {
            get => fCode;
            set => SetPropertyValue(nameof(Code), ref fCode, value);
        }

        [XafDisplayName("Name localized 1")]
        public string NameL1
        {
            get => fNameL1;
            set => SetPropertyValue(nameof(NameL1), ref fNameL1, value);
        }

        [XafDisplayName("Name localized 2")]
        public string NameL2
        {
            get => fNameL2;
            set => SetPropertyValue(nameof(NameL2), ref fNameL2, value);
        }

        [XafDisplayName("Name localized 3")]
        public string NameL3
        {
            get => fNameL3;
            set => SetPropertyValue(nameof(NameL3), ref fNameL3, value);
        }

        /// <summary>
        /// Stored as a reference to a Region and paired through the Association attribute with the
        /// matching end on Region. SetPropertyValue records the change so it is saved with the
        /// session.
        /// </summary>
        [XafDisplayName("Region")]
        [Association]
        public Region Region
        {
            get => fRegion;
            set => SetPropertyValue(nameof(Region), ref fRegion, value);
        }

        [Association]
        [Browsable(false)]
        public XPCollection<Customer> CustomerCollection => GetCollection<Customer>(nameof(CustomerCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorCollection =>
            GetCollection<Contractor>(nameof(ContractorCollection));

        #region Variable

        private string fCode;
        private string fNameL1;
        private string fNameL2;
        private string fNameL3;
        private Region fRegion;

        #endregion Variable
    }
}

/*
 * Three XPO persistent classes hold per-user settings: UserCustomDeadline is a reusable deadline
 * preset, a time of day plus a day offset, tied to a User; UserPoland and UserItaly hold the
 * seller's identity, address, registry and tax data for Polish and Italian e-invoices. All derive
 * from EntityBase. Every setter goes through SetPropertyValue, so the owning Session tracks each
 * change and writes it when the unit of work commits. Apart from the Str caption, none of the
 * classes computes anything: they only store values, and a few rules and attributes decide what
 * may be saved and where each value is shown.
 */
using System;
using System.Linq;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.EInvoices.Italy;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.EInvoices.PolandFA;

namespace NorneVio.Module.BusinessObjects
{
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Custom deadline value")]
    [VisibleInDashboards(false), VisibleInReports(false)]
    public class UserCustomDeadline : EntityBase
    {
        /// <summary>
        /// The user who owns this preset. It is the single-object end of an unnamed association,
        /// which XPO pairs with the matching collection on User.
        /// </summary>
        private User fUser;

        /// <summary>
        /// The value is edited with a time editor, and the Str caption reads only its Hour and
        /// Minute, so the stored date part is never shown here.
        /// </summary>
        private DateTime fTimeValue;

        /// <summary>
        /// A plain int with no range check, so zero and negative offsets are stored as entered.
        /// </summary>
        private int fDaysAdded;
        /// <summary>
        /// Hidden from views, so a preset is linked to its user through the association rather than
        /// by picking a user in the editor.
        /// </summary>
        [Association]
        [Browsable(false)]
        public User User {
            get { return fUser; }
            set { SetPropertyValue("User", ref fUser, value); }
        }

        /// <summary>
        /// Computed on every read and not stored. It is shown in lists but hidden in the detail
        /// view.
        /// </summary>
        [VisibleInDetailView(false)]
        [XafDisplayName("Caption")]
        public string Str
        {
            get
            {
                // The numbers are formatted without padding. For example, 09:05 with DaysAdded 2
                // gives "9:5, +2 day(s)", and 14:30 with 0 gives "14:30, +0 day(s)".
                return string.Format("{0}:{1}, +{2} day(s)", TimeValue.Hour, TimeValue.Minute, DaysAdded);
            }
        }

        [XafDisplayName("Time value")]
        [EditorAlias(EditorAliases.TimeEditor)]
        [VisibleInListView(false)]
        public DateTime TimeValue
        {
            get { return fTimeValue; }
            set { SetPropertyValue("TimeValue", ref fTimeValue, value); }
        }

        [XafDisplayName("Days added")]
        [ToolTip("Number of days added to a date of job or assignment")]
        [VisibleInListView(false)]
        public int DaysAdded
        {
            get { return fDaysAdded; }
            set { SetPropertyValue("DaysAdded", ref fDaysAdded, value); }
        }

        /// <summary>
        /// XPO needs this Session constructor to create new objects and to load saved ones.
        /// </summary>
        public UserCustomDeadline(Session session) : base(session) { }
    }

    /// <summary>
    /// Localizable(false) keeps these captions out of XAF localization. The class is listed for
    /// reports but hidden from dashboards.
    /// </summary>
    [ImageName("Actions_Settings")]
    [XafDisplayName("Settings (Poland invoices)")]
    [VisibleInReports, VisibleInDashboards(false), Localizable(false)]
    public class UserPoland : EntityBase
    {
        public UserPoland(Session session) : base(session) { }
        /// <summary>
        /// Stored as a TKodUS enum value from the PolandFA e-invoice types, so only members of that
        /// enum can be chosen.
        /// </summary>
        private TKodUS fTaxOfficeCode;
        [XafDisplayName("Tax office code")]

        public TKodUS TaxOfficeCode
        {
            get { return fTaxOfficeCode; }
            set { SetPropertyValue<TKodUS>(nameof(TaxOfficeCode), ref fTaxOfficeCode, value); }
        }
        /// <summary>
        /// Free text. No format or length rule is applied here, so the XPO default string column
        /// size applies.
        /// </summary>
        private string fRegon;
        [XafDisplayName("REGON")]
        public string Regon
        {
            get { return fRegon; }
            set { SetPropertyValue<string>(nameof(Regon), ref fRegon, value); }
        }
        /// <summary>
        /// A TKodKraju enum value from the same PolandFA types. It is separate from any country
        /// data held elsewhere on the user.
        /// </summary>
        private TKodKraju fCountryCode;
        [XafDisplayName("Country code")]
        public TKodKraju CountryCode
        {
            get { return fCountryCode; }
            set { SetPropertyValue<TKodKraju>(nameof(CountryCode), ref fCountryCode, value); }
        }
        /// <summary>
        /// The address fields that follow are independent optional strings with no validation. Any
        /// of them can be left empty.
        /// </summary>
        private string fAddressState;
        [XafDisplayName("State")]
        public string AddressState
        {
            get { return fAddressState; }
            set { SetPropertyValue<string>(nameof(AddressState), ref fAddressState, value); }
        }
        private string fAddressStreet;
        [XafDisplayName("Street")]
        public string AddressStreet
        {
            get { return fAddressStreet; }
            set { SetPropertyValue<string>(nameof(AddressStreet), ref fAddressStreet, value); }
        }
        private string fAddressRegion;
        [XafDisplayName("Region")]

        public string AddressRegion
        {
            get { return fAddressRegion; }
            set { SetPropertyValue<string>(nameof(AddressRegion), ref fAddressRegion, value); }
        }
        private string fAddressCommunity;
        [XafDisplayName("Community")]
        public string AddressCommunity
        {
            get { return fAddressCommunity; }
            set { SetPropertyValue<string>(nameof(AddressCommunity), ref fAddressCommunity, value); }
        }
        private string fAddressHouse;
        [XafDisplayName("Building number")]
        public string AddressHouse
        {
            get { return fAddressHouse; }
            set { SetPropertyValue<string>(nameof(AddressHouse), ref fAddressHouse, value); }
        }
        private string fAddressFlat;
        [XafDisplayName("Flat number")]
        public string AddressFlat
        {
            get { return fAddressFlat; }
            set { SetPropertyValue<string>(nameof(AddressFlat), ref fAddressFlat, value); }
        }
        private string fAddressCity;
        [XafDisplayName("City")]
        public string AddressCity
        {
            get { return fAddressCity; }
            set { SetPropertyValue<string>(nameof(AddressCity), ref fAddressCity, value); }
        }
        private string fAddressZip;
        [XafDisplayName("Postal code")]
        public string AddressZip
        {
            get { return fAddressZip; }
            set { SetPropertyValue<string>(nameof(AddressZip), ref fAddressZip, value); }
        }
        private string faddressPostOffice;
        [XafDisplayName("Post office")]
        public string AddressPostOffice
        {
            get { return faddressPostOffice; }
            set { SetPropertyValue<string>(nameof(AddressPostOffice), ref faddressPostOffice, value); }
        }

        /// <summary>
        /// A plain flag. No rule requires the three explanation fields below to be filled when it
        /// is true, or empty when it is false.
        /// </summary>
        private bool fVATFree;
        [XafDisplayName("VAT free according article 113")]
        public bool VATFree
        {
            get { return fVATFree; }
            set { SetPropertyValue<bool>(nameof(VATFree), ref fVATFree, value); }
        }

        /// <summary>
        /// Only this explanation gets a 500-character column. The two that follow use the default
        /// string size.
        /// </summary>
        private string fVATFreeReason;
        [Size(500)]
        [XafDisplayName("VAT free explanation - law articles")]
        public string VATFreeReason
        {
            get { return fVATFreeReason; }
            set { SetPropertyValue<string>(nameof(VATFreeReason), ref fVATFreeReason, value); }
        }

        private string fVATFreeReason2;
        [XafDisplayName("VAT free explanation - articles from directive 2006/112/EC")]
        public string VATFreeReason2
        {
            get { return fVATFreeReason2; }
            set { SetPropertyValue<string>(nameof(VATFreeReason2), ref fVATFreeReason2, value); }
        }

        private string fVATFreeReason3;
        [XafDisplayName("VAT free explanation - legal basis")]
        public string VATFreeReason3
        {
            get { return fVATFreeReason3; }
            set { SetPropertyValue<string>(nameof(VATFreeReason3), ref fVATFreeReason3, value); }
        }
    }

    /// <summary>
    /// Unlike the Polish settings, this class uses validation rules: CountryId, TaxId and
    /// TaxSystemType must have values before the object can be saved.
    /// </summary>
    [ImageName("Actions_Settings")]
    [XafDisplayName("Settings (Italy invoices)")]
    [VisibleInReports, VisibleInDashboards(false), Localizable(false)]
    public class UserItaly : EntityBase
    {
        public UserItaly(Session session) : base(session) { }

        /// <summary>
        /// RuleRequiredField rejects an empty value when the object is saved, and Size(2) makes the
        /// database column two characters wide.
        /// </summary>
        private string fCountryId;
        [RuleRequiredField]
        [Size(2)]
        [XafDisplayName("Country ID")]
        public string CountryId
        {
            get { return fCountryId; }
            set { SetPropertyValue<string>(nameof(CountryId), ref fCountryId, value); }
        }

        /// <summary>
        /// Optional free text, separate from the required TaxId below.
        /// </summary>
        private string fVAT;
        [XafDisplayName("VAT number")]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue<string>(nameof(VAT), ref fVAT, value); }
        }

        private string fTaxId;
        [RuleRequiredField]
        [XafDisplayName("Tax ID")]
        public string TaxId
        {
            get { return fTaxId; }
            set { SetPropertyValue<string>(nameof(TaxId), ref fTaxId, value); }
        }

        private string fEoriCode;
        [XafDisplayName("EORI code (optional)")]
        public string EoriCode
        {
            get { return fEoriCode; }
            set { SetPropertyValue<string>(nameof(EoriCode), ref fEoriCode, value); }
        }

        /// <summary>
        /// An enum from the Italy e-invoice types. It is marked required in the same way as the two
        /// text fields above.
        /// </summary>
        private RegimeFiscaleType fTaxSystemType;
        [RuleRequiredField]
        [XafDisplayName("Tax system")]
        public RegimeFiscaleType TaxSystemType
        {
            get { return fTaxSystemType; }
            set { SetPropertyValue<RegimeFiscaleType>(nameof(TaxSystemType), ref fTaxSystemType, value); }
        }

        /// <summary>
        /// The Rea-prefixed fields below are optional. Office and index number are free text.
        /// </summary>
        private string fReaOffice;
        [XafDisplayName("Office")]
        public string ReaOffice
        {
            get { return fReaOffice; }
            set { SetPropertyValue<string>(nameof(ReaOffice), ref fReaOffice, value); }
        }

        private string fReaIndexNumber;
        [XafDisplayName("Economical index number")]
        public string ReaIndexNumber
        {
            get { return fReaIndexNumber; }
            set { SetPropertyValue<string>(nameof(ReaIndexNumber), ref fReaIndexNumber, value); }
        }


        /// <summary>
        /// Defaults to 0 when not entered. No rule requires a positive amount.
        /// </summary>
        private decimal fReaShareCapital;
        [XafDisplayName("Share capital")]
        public decimal ReaShareCapital
        {
            get { return fReaShareCapital; }
            set { SetPropertyValue<decimal>(nameof(ReaShareCapital), ref fReaShareCapital, value); }
        }


        /// <summary>
        /// An enum from the Italy e-invoice types. It takes the enum's default value until changed.
        /// </summary>
        private SocioUnicoType fReaShareholderEn;
        [XafDisplayName("Share holder")]
        public SocioUnicoType ReaShareholderEn
        {
            get { return fReaShareholderEn; }
            set { SetPropertyValue<SocioUnicoType>(nameof(ReaShareholderEn), ref fReaShareholderEn, value); }
        }


        private StatoLiquidazioneType fReaLiqStateEn;
        [ToolTip("LS if the company is in a state of liquidation, or LN if the company is not in a state of liquidation")]
        [XafDisplayName("Liquidation state")]
        public StatoLiquidazioneType ReaLiqStateEn
        {
            get { return fReaLiqStateEn; }
            set { SetPropertyValue<StatoLiquidazioneType>(nameof(ReaLiqStateEn), ref fReaLiqStateEn, value); }
        }

        /// <summary>
        /// Optional free text with the default string size.
        /// </summary>
        private string fAdministrationReference;
        [XafDisplayName("Administration reference")]
        public string AdministrationReference
        {
            get { return fAdministrationReference; }
            set { SetPropertyValue<string>(nameof(AdministrationReference), ref fAdministrationReference, value); }
        }
    }
}

using System.Xml.Serialization;

namespace NorneVio.Module.EInvoices.Ixmenix
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TPartnerAccount {
        
        private string accountField;
        
        private string bICField;
        
        public string Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        public string BIC {
            get {
                return this.bICField;
            }
            set {
                this.bICField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TBalancePeriod {
        
        private string monthField;
        
        private string yearField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageIdentification {
        
        private string companyField;
        
        private string keyField;
        
        public string Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageDocument {
        
        private PackageDocumentDocumentType documentTypeField;
        
        private TMarket marketField;
        
        private bool marketFieldSpecified;
        
        private string documentNumberField;
        
        private string itemField;
        
        private ItemChoiceType itemElementNameField;
        
        private string modelField;
        
        private string endToEndIdentifField;
        
        private System.DateTime documentDateField;
        
        private bool documentDateFieldSpecified;

        private System.DateTime servGoodsDateField;
        
        private bool servGoodsDateFieldSpecified;

        private TBalancePeriod balancePeriodField;
        
        private TBalancePeriod balancePeriodToField;
        
        private System.DateTime bookingDateField;
        
        private bool bookingDateFieldSpecified;

        private System.DateTime receiveIssueDateField;
        
        private bool receiveIssueDateFieldSpecified;
        
        private string documentDescriptionField;
        
        private System.DateTime taxDateField;
        
        private bool taxDateFieldSpecified;
        
        private System.DateTime baseDateField;
        
        private bool baseDateFieldSpecified;
        
        private System.DateTime dueDateField;
        
        private bool dueDateFieldSpecified;

        private System.DateTime expectedPaymentDateField;
        
        private bool expectedPaymentDateFieldSpecified;

        private TPartner partnerField;
        
        private PackageDocumentIntrastat intrastatField;
        
        private string currencyField;
        
        private PackageDocumentAdvanceInfo advanceInfoField;
        
        private decimal documentAmountField;
        
        private bool documentAmountFieldSpecified;
        
        private double currencyRateField;
        
        private bool currencyRateFieldSpecified;
        
        private System.DateTime currencyRateDateField;
        
        private bool currencyRateDateFieldSpecified;

        private string sourceDocumNumbField;
        
        private TScan scanField;
        
        private PackageDocumentAccountingEntry[] accountingEntryField;
        
        public PackageDocumentDocumentType DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        public TMarket Market {
            get {
                return this.marketField;
            }
            set {
                this.marketField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarketSpecified {
            get {
                return this.marketFieldSpecified;
            }
            set {
                this.marketFieldSpecified = value;
            }
        }
        
        public string DocumentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DocumentNumberExt", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("SupplierDocNumb", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        public string Model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        public string EndToEndIdentif {
            get {
                return this.endToEndIdentifField;
            }
            set {
                this.endToEndIdentifField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DocumentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DocumentDateSpecified {
            get {
                return this.documentDateFieldSpecified;
            }
            set {
                this.documentDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ServGoodsDate {
            get {
                return this.servGoodsDateField;
            }
            set {
                this.servGoodsDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServGoodsDateSpecified {
            get {
                return this.servGoodsDateFieldSpecified;
            }
            set {
                this.servGoodsDateFieldSpecified = value;
            }
        }
        
        public TBalancePeriod BalancePeriod {
            get {
                return this.balancePeriodField;
            }
            set {
                this.balancePeriodField = value;
            }
        }
        
        public TBalancePeriod BalancePeriodTo {
            get {
                return this.balancePeriodToField;
            }
            set {
                this.balancePeriodToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime BookingDate {
            get {
                return this.bookingDateField;
            }
            set {
                this.bookingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BookingDateSpecified {
            get {
                return this.bookingDateFieldSpecified;
            }
            set {
                this.bookingDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ReceiveIssueDate {
            get {
                return this.receiveIssueDateField;
            }
            set {
                this.receiveIssueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveIssueDateSpecified {
            get {
                return this.receiveIssueDateFieldSpecified;
            }
            set {
                this.receiveIssueDateFieldSpecified = value;
            }
        }
        
        public string DocumentDescription {
            get {
                return this.documentDescriptionField;
            }
            set {
                this.documentDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime TaxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxDateSpecified {
            get {
                return this.taxDateFieldSpecified;
            }
            set {
                this.taxDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime BaseDate {
            get {
                return this.baseDateField;
            }
            set {
                this.baseDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BaseDateSpecified {
            get {
                return this.baseDateFieldSpecified;
            }
            set {
                this.baseDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DueDateSpecified {
            get {
                return this.dueDateFieldSpecified;
            }
            set {
                this.dueDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ExpectedPaymentDate {
            get {
                return this.expectedPaymentDateField;
            }
            set {
                this.expectedPaymentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpectedPaymentDateSpecified {
            get {
                return this.expectedPaymentDateFieldSpecified;
            }
            set {
                this.expectedPaymentDateFieldSpecified = value;
            }
        }
        
        public TPartner Partner {
            get {
                return this.partnerField;
            }
            set {
                this.partnerField = value;
            }
        }
        
        public PackageDocumentIntrastat Intrastat {
            get {
                return this.intrastatField;
            }
            set {
                this.intrastatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public PackageDocumentAdvanceInfo AdvanceInfo {
            get {
                return this.advanceInfoField;
            }
            set {
                this.advanceInfoField = value;
            }
        }
        
        public decimal DocumentAmount {
            get {
                return this.documentAmountField;
            }
            set {
                this.documentAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DocumentAmountSpecified {
            get {
                return this.documentAmountFieldSpecified;
            }
            set {
                this.documentAmountFieldSpecified = value;
            }
        }
        
        public double CurrencyRate {
            get {
                return this.currencyRateField;
            }
            set {
                this.currencyRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencyRateSpecified {
            get {
                return this.currencyRateFieldSpecified;
            }
            set {
                this.currencyRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime CurrencyRateDate {
            get {
                return this.currencyRateDateField;
            }
            set {
                this.currencyRateDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencyRateDateSpecified {
            get {
                return this.currencyRateDateFieldSpecified;
            }
            set {
                this.currencyRateDateFieldSpecified = value;
            }
        }

        public string SourceDocumNumb {
            get {
                return this.sourceDocumNumbField;
            }
            set {
                this.sourceDocumNumbField = value;
            }
        }

        public TScan Scan {
            get {
                return this.scanField;
            }
            set {
                this.scanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AccountingEntry")]
        public PackageDocumentAccountingEntry[] AccountingEntry {
            get {
                return this.accountingEntryField;
            }
            set {
                this.accountingEntryField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageDocumentIntrastat {
        
        private System.DateTime datum_intrastatField;
        
        private bool datum_intrastatFieldSpecified;
        
        private TPartner iPartnerField;
        
        private string paritetaField;
        
        private string legaField;
        
        private string vrsta_poslaField;
        
        private string vrsta_transportaField;
        
        private string iDrzavaField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Datum_intrastat {
            get {
                return this.datum_intrastatField;
            }
            set {
                this.datum_intrastatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Datum_intrastatSpecified {
            get {
                return this.datum_intrastatFieldSpecified;
            }
            set {
                this.datum_intrastatFieldSpecified = value;
            }
        }
        
        public TPartner IPartner {
            get {
                return this.iPartnerField;
            }
            set {
                this.iPartnerField = value;
            }
        }
        
        public string Pariteta {
            get {
                return this.paritetaField;
            }
            set {
                this.paritetaField = value;
            }
        }
        
        public string Lega {
            get {
                return this.legaField;
            }
            set {
                this.legaField = value;
            }
        }
        
        public string Vrsta_posla {
            get {
                return this.vrsta_poslaField;
            }
            set {
                this.vrsta_poslaField = value;
            }
        }
        
        public string Vrsta_transporta {
            get {
                return this.vrsta_transportaField;
            }
            set {
                this.vrsta_transportaField = value;
            }
        }
        
        public string IDrzava {
            get {
                return this.iDrzavaField;
            }
            set {
                this.iDrzavaField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageDocumentAdvanceInfo {
        
        private string advanceAccountField;
        
        private decimal amountField;
        
        private decimal currencyAmountField;
        
        private bool currencyAmountFieldSpecified;
        
        public string AdvanceAccount {
            get {
                return this.advanceAccountField;
            }
            set {
                this.advanceAccountField = value;
            }
        }
        
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        public decimal CurrencyAmount {
            get {
                return this.currencyAmountField;
            }
            set {
                this.currencyAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencyAmountSpecified {
            get {
                return this.currencyAmountFieldSpecified;
            }
            set {
                this.currencyAmountFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageDocumentAccountingEntry {
        
        private TMarket marketField;
        
        private bool marketFieldSpecified;
        
        private PackageDocumentAccountingEntryEntryType entryTypeField;
        
        private string countryConsumptionField;
        
        private string documentNumberField;
        
        private string linkField;

        private System.DateTime documentDateField;
        
        private bool documentDateFieldSpecified;
        
        private System.DateTime servGoodsDateField;
        
        private bool servGoodsDateFieldSpecified;

        private TBalancePeriod balancePeriodField;

        private TBalancePeriod balancePeriodToField;

        private System.DateTime bookingDateField;
        
        private bool bookingDateFieldSpecified;
        
        private System.DateTime receiveIssueDateField;
        
        private bool receiveIssueDateFieldSpecified;
        
        private string documentDescriptionField;
        
        private System.DateTime taxDateField;
        
        private bool taxDateFieldSpecified;

        private System.DateTime dueDateField;
        
        private bool dueDateFieldSpecified;

        private System.DateTime baseDateField;
        
        private bool baseDateFieldSpecified;

        private System.DateTime expectedPaymentDateField;
        
        private bool expectedPaymentDateFieldSpecified;
        
        private object documentTypeField;
        
        private string accountField;

        private TPartner partnerField;
        
        private object itemField;
        
        private object item1Field;
        
        private object item2Field;
        
        private object item3Field;
        
        private object item4Field;
        
        private object item5Field;
        
        private object item6Field;
        
        private decimal item7Field;
        
        private Item7ChoiceType item7ElementNameField;
        
        private decimal taxationAmountField;
        
        private bool taxationAmountFieldSpecified;
        
        private string currencyField;
        
        private double currencyRateField;
        
        private bool currencyRateFieldSpecified;
        
        private System.DateTime currencyRateDateField;
        
        private bool currencyRateDateFieldSpecified;
        
        private decimal item8Field;
        
        private Item8ChoiceType item8ElementNameField;
        
        private string countryField;
        
        private string codeBSField;
        
        private string codeBSTField;
        
        private PackageDocumentAccountingEntryTransfer transferField;
        
        private bool transferFieldSpecified;
        
        private decimal deductible_proportionField;
        
        private string actual_accountField;

        private PackageDocumentAccountingEntryIntrastat intrastatField;

        private TScan scanField;
        
        public TMarket Market {
            get {
                return this.marketField;
            }
            set {
                this.marketField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarketSpecified {
            get {
                return this.marketFieldSpecified;
            }
            set {
                this.marketFieldSpecified = value;
            }
        }
        
        public PackageDocumentAccountingEntryEntryType EntryType {
            get {
                return this.entryTypeField;
            }
            set {
                this.entryTypeField = value;
            }
        }
        
        public string CountryConsumption {
            get {
                return this.countryConsumptionField;
            }
            set {
                this.countryConsumptionField = value;
            }
        }
        
        public string DocumentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
            }
        }
        
        public string Link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DocumentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DocumentDateSpecified {
            get {
                return this.documentDateFieldSpecified;
            }
            set {
                this.documentDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ServGoodsDate {
            get {
                return this.servGoodsDateField;
            }
            set {
                this.servGoodsDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServGoodsDateSpecified {
            get {
                return this.servGoodsDateFieldSpecified;
            }
            set {
                this.servGoodsDateFieldSpecified = value;
            }
        }
        
        public TBalancePeriod BalancePeriod {
            get {
                return this.balancePeriodField;
            }
            set {
                this.balancePeriodField = value;
            }
        }
        
        public TBalancePeriod BalancePeriodTo {
            get {
                return this.balancePeriodToField;
            }
            set {
                this.balancePeriodToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime BookingDate {
            get {
                return this.bookingDateField;
            }
            set {
                this.bookingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BookingDateSpecified {
            get {
                return this.bookingDateFieldSpecified;
            }
            set {
                this.bookingDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ReceiveIssueDate {
            get {
                return this.receiveIssueDateField;
            }
            set {
                this.receiveIssueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveIssueDateSpecified {
            get {
                return this.receiveIssueDateFieldSpecified;
            }
            set {
                this.receiveIssueDateFieldSpecified = value;
            }
        }
        
        public string DocumentDescription {
            get {
                return this.documentDescriptionField;
            }
            set {
                this.documentDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime TaxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxDateSpecified {
            get {
                return this.taxDateFieldSpecified;
            }
            set {
                this.taxDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DueDateSpecified {
            get {
                return this.dueDateFieldSpecified;
            }
            set {
                this.dueDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime BaseDate {
            get {
                return this.baseDateField;
            }
            set {
                this.baseDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BaseDateSpecified {
            get {
                return this.baseDateFieldSpecified;
            }
            set {
                this.baseDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ExpectedPaymentDate {
            get {
                return this.expectedPaymentDateField;
            }
            set {
                this.expectedPaymentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpectedPaymentDateSpecified {
            get {
                return this.expectedPaymentDateFieldSpecified;
            }
            set {
                this.expectedPaymentDateFieldSpecified = value;
            }
        }
        
        public object DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        public string Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        public TPartner Partner {
            get {
                return this.partnerField;
            }
            set {
                this.partnerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CostCenter", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Cost_center", typeof(TAnalyst))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst1", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_1", typeof(TAnalyst))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst2", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_2", typeof(TAnalyst))]
        public object Item2 {
            get {
                return this.item2Field;
            }
            set {
                this.item2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst3", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_3", typeof(TAnalyst))]
        public object Item3 {
            get {
                return this.item3Field;
            }
            set {
                this.item3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst4", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_4", typeof(TAnalyst))]
        public object Item4 {
            get {
                return this.item4Field;
            }
            set {
                this.item4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst5", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_5", typeof(TAnalyst))]
        public object Item5 {
            get {
                return this.item5Field;
            }
            set {
                this.item5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Analyst6", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Analyst_6", typeof(TAnalyst))]
        public object Item6 {
            get {
                return this.item6Field;
            }
            set {
                this.item6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Credit", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("Debit", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item7ElementName")]
        public decimal Item7 {
            get {
                return this.item7Field;
            }
            set {
                this.item7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Item7ChoiceType Item7ElementName {
            get {
                return this.item7ElementNameField;
            }
            set {
                this.item7ElementNameField = value;
            }
        }
        
        public decimal TaxationAmount {
            get {
                return this.taxationAmountField;
            }
            set {
                this.taxationAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxationAmountSpecified {
            get {
                return this.taxationAmountFieldSpecified;
            }
            set {
                this.taxationAmountFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public double CurrencyRate {
            get {
                return this.currencyRateField;
            }
            set {
                this.currencyRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencyRateSpecified {
            get {
                return this.currencyRateFieldSpecified;
            }
            set {
                this.currencyRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime CurrencyRateDate {
            get {
                return this.currencyRateDateField;
            }
            set {
                this.currencyRateDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencyRateDateSpecified {
            get {
                return this.currencyRateDateFieldSpecified;
            }
            set {
                this.currencyRateDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CreditInCurr", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("DebitInCurr", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item8ElementName")]
        public decimal Item8 {
            get {
                return this.item8Field;
            }
            set {
                this.item8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Item8ChoiceType Item8ElementName {
            get {
                return this.item8ElementNameField;
            }
            set {
                this.item8ElementNameField = value;
            }
        }
        
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public string CodeBS {
            get {
                return this.codeBSField;
            }
            set {
                this.codeBSField = value;
            }
        }
        
        public string CodeBST {
            get {
                return this.codeBSTField;
            }
            set {
                this.codeBSTField = value;
            }
        }
        
        public PackageDocumentAccountingEntryTransfer Transfer {
            get {
                return this.transferField;
            }
            set {
                this.transferField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransferSpecified {
            get {
                return this.transferFieldSpecified;
            }
            set {
                this.transferFieldSpecified = value;
            }
        }
        
        public decimal Deductible_proportion {
            get {
                return this.deductible_proportionField;
            }
            set {
                this.deductible_proportionField = value;
            }
        }
        
        public string Actual_account {
            get {
                return this.actual_accountField;
            }
            set {
                this.actual_accountField = value;
            }
        }

        public PackageDocumentAccountingEntryIntrastat Intrastat {
            get {
                return this.intrastatField;
            }
            set {
                this.intrastatField = value;
            }
        }

        public TScan Scan {
            get {
                return this.scanField;
            }
            set {
                this.scanField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PackageDocumentAccountingEntryIntrastat {
        
        private System.DateTime intrastatDateField;
        
        private bool intrastatDateFieldSpecified;
        
        private TPartner partyIdField;
        
        private string tODCodeField;
        
        private string locationCodeField;
        
        private string natureOfTransactionField;
        
        private string modeOfTransportCodeField;
        
        private string mSConsDestCodeField;
        
        private string cN8CodeField;
        
        private string countryOfOriginCodeField;
        
        private decimal netMassField;
        
        private bool netMassFieldSpecified;
        
        private decimal quantityInSUField;
        
        private bool quantityInSUFieldSpecified;
        
        private decimal decIncInvValueField;
        
        private bool decIncInvValueFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime IntrastatDate {
            get {
                return this.intrastatDateField;
            }
            set {
                this.intrastatDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IntrastatDateSpecified {
            get {
                return this.intrastatDateFieldSpecified;
            }
            set {
                this.intrastatDateFieldSpecified = value;
            }
        }
        
        public TPartner PartyId {
            get {
                return this.partyIdField;
            }
            set {
                this.partyIdField = value;
            }
        }
        
        public string TODCode {
            get {
                return this.tODCodeField;
            }
            set {
                this.tODCodeField = value;
            }
        }
        
        public string LocationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
            }
        }
        
        public string NatureOfTransaction {
            get {
                return this.natureOfTransactionField;
            }
            set {
                this.natureOfTransactionField = value;
            }
        }
        
        public string ModeOfTransportCode {
            get {
                return this.modeOfTransportCodeField;
            }
            set {
                this.modeOfTransportCodeField = value;
            }
        }
        
        public string MSConsDestCode {
            get {
                return this.mSConsDestCodeField;
            }
            set {
                this.mSConsDestCodeField = value;
            }
        }
        
        public string CN8Code {
            get {
                return this.cN8CodeField;
            }
            set {
                this.cN8CodeField = value;
            }
        }
        
        public string CountryOfOriginCode {
            get {
                return this.countryOfOriginCodeField;
            }
            set {
                this.countryOfOriginCodeField = value;
            }
        }
        
        public decimal NetMass {
            get {
                return this.netMassField;
            }
            set {
                this.netMassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetMassSpecified {
            get {
                return this.netMassFieldSpecified;
            }
            set {
                this.netMassFieldSpecified = value;
            }
        }
        
        public decimal QuantityInSU {
            get {
                return this.quantityInSUField;
            }
            set {
                this.quantityInSUField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityInSUSpecified {
            get {
                return this.quantityInSUFieldSpecified;
            }
            set {
                this.quantityInSUFieldSpecified = value;
            }
        }
        
        public decimal DecIncInvValue {
            get {
                return this.decIncInvValueField;
            }
            set {
                this.decIncInvValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DecIncInvValueSpecified {
            get {
                return this.decIncInvValueFieldSpecified;
            }
            set {
                this.decIncInvValueFieldSpecified = value;
            }
        }
    }
}

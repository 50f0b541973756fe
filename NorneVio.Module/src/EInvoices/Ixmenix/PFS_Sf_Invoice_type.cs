#pragma warning disable 1591

namespace NorneVio.Module.EInvoices.Ixmenix {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Package {

        private PackageHead headField;

        private PackageIdentification identificationField;

        private PackageDocument[] bodyField;

        public PackageHead Head {
            get {
                return this.headField;
            }
            set {
                this.headField = value;
            }
        }

        public PackageIdentification Identification {
            get {
                return this.identificationField;
            }
            set {
                this.identificationField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Document", IsNullable=false)]
        public PackageDocument[] Body {
            get {
                return this.bodyField;
            }
            set {
                this.bodyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class PackageHead {

        private string programField;

        private string programVersionField;

        private string programAuthorField;

        private string versionXMLField;

        public string Program {
            get {
                return this.programField;
            }
            set {
                this.programField = value;
            }
        }

        public string ProgramVersion {
            get {
                return this.programVersionField;
            }
            set {
                this.programVersionField = value;
            }
        }

        public string ProgramAuthor {
            get {
                return this.programAuthorField;
            }
            set {
                this.programAuthorField = value;
            }
        }

        public string VersionXML {
            get {
                return this.versionXMLField;
            }
            set {
                this.versionXMLField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TAnalyst {

        private string codeField;

        private TAnalystTitle1 title1Field;

        private bool title1FieldSpecified;

        private TAnalystTitle2 title2Field;

        private bool title2FieldSpecified;

        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        public TAnalystTitle1 Title1 {
            get {
                return this.title1Field;
            }
            set {
                this.title1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Title1Specified {
            get {
                return this.title1FieldSpecified;
            }
            set {
                this.title1FieldSpecified = value;
            }
        }

        public TAnalystTitle2 Title2 {
            get {
                return this.title2Field;
            }
            set {
                this.title2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Title2Specified {
            get {
                return this.title2FieldSpecified;
            }
            set {
                this.title2FieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TScan {

        private string scan_IDField;

        private TScanImage[] imagesField;

        public string Scan_ID {
            get {
                return this.scan_IDField;
            }
            set {
                this.scan_IDField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Image", IsNullable=false)]
        public TScanImage[] Images {
            get {
                return this.imagesField;
            }
            set {
                this.imagesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TScanImage {

        private TImageFormat formatField;

        private byte[] rAWField;

        public TImageFormat Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RAW {
            get {
                return this.rAWField;
            }
            set {
                this.rAWField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TPhoneNumber {

        private string numberField;

        private TPhoneNumberType typeField;

        private bool typeFieldSpecified;

        private TPhoneNumberPurpose purposeField;

        private bool purposeFieldSpecified;

        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }

        public TPhoneNumberType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        public TPhoneNumberPurpose Purpose {
            get {
                return this.purposeField;
            }
            set {
                this.purposeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurposeSpecified {
            get {
                return this.purposeFieldSpecified;
            }
            set {
                this.purposeFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TPerson {

        private string identifField;

        private string codeField;

        private string surnameField;

        private string nameField;

        private string address1Field;

        private string address2Field;

        private object itemField;

        private string placeField;

        private string countryField;

        private string eMailField;

        private TPhoneNumber[] phoneNumbersField;

        public string Identif {
            get {
                return this.identifField;
            }
            set {
                this.identifField = value;
            }
        }

        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        public string Surname {
            get {
                return this.surnameField;
            }
            set {
                this.surnameField = value;
            }
        }

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }

        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("PostOffice", typeof(TPostOffice))]
        [System.Xml.Serialization.XmlElementAttribute("Postcode", typeof(string))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        public string Place {
            get {
                return this.placeField;
            }
            set {
                this.placeField = value;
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

        public string EMail {
            get {
                return this.eMailField;
            }
            set {
                this.eMailField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("PhoneNumber", IsNullable=false)]
        public TPhoneNumber[] PhoneNumbers {
            get {
                return this.phoneNumbersField;
            }
            set {
                this.phoneNumbersField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TPostOffice {

        private string codeField;

        private string title1Field;

        private string title2Field;

        private string countryField;

        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        public string Title1 {
            get {
                return this.title1Field;
            }
            set {
                this.title1Field = value;
            }
        }

        public string Title2 {
            get {
                return this.title2Field;
            }
            set {
                this.title2Field = value;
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TPartner {

        private string codeField;

        private string title1Field;

        private string title2Field;

        private string title3Field;

        private string addressField;

        private object itemField;

        private string placeField;

        private string countryField;

        private TVATStatus vATStatusField;

        private bool vATStatusFieldSpecified;

        private string vATNumberField;

        private string taxCodeField;

        private string registrationNumberField;

        private string phoneNumberField;

        private string faxNumberField;

        private string otherProgramCodeField;

        private string eMailField;

        private TPartnerAccount[] accountsField;

        private TPerson[] personsField;

        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        public string Title1 {
            get {
                return this.title1Field;
            }
            set {
                this.title1Field = value;
            }
        }

        public string Title2 {
            get {
                return this.title2Field;
            }
            set {
                this.title2Field = value;
            }
        }

        public string Title3 {
            get {
                return this.title3Field;
            }
            set {
                this.title3Field = value;
            }
        }

        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("PostOffice", typeof(TPostOffice))]
        [System.Xml.Serialization.XmlElementAttribute("Postcode", typeof(string))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        public string Place {
            get {
                return this.placeField;
            }
            set {
                this.placeField = value;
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

        public TVATStatus VATStatus {
            get {
                return this.vATStatusField;
            }
            set {
                this.vATStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VATStatusSpecified {
            get {
                return this.vATStatusFieldSpecified;
            }
            set {
                this.vATStatusFieldSpecified = value;
            }
        }

        public string VATNumber {
            get {
                return this.vATNumberField;
            }
            set {
                this.vATNumberField = value;
            }
        }

        public string TaxCode {
            get {
                return this.taxCodeField;
            }
            set {
                this.taxCodeField = value;
            }
        }

        public string RegistrationNumber {
            get {
                return this.registrationNumberField;
            }
            set {
                this.registrationNumberField = value;
            }
        }

        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }

        public string FaxNumber {
            get {
                return this.faxNumberField;
            }
            set {
                this.faxNumberField = value;
            }
        }

        public string OtherProgramCode {
            get {
                return this.otherProgramCodeField;
            }
            set {
                this.otherProgramCodeField = value;
            }
        }

        public string EMail {
            get {
                return this.eMailField;
            }
            set {
                this.eMailField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Account", IsNullable=false)]
        public TPartnerAccount[] Accounts {
            get {
                return this.accountsField;
            }
            set {
                this.accountsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Person", IsNullable=false)]
        public TPerson[] Persons {
            get {
                return this.personsField;
            }
            set {
                this.personsField = value;
            }
        }
    }
}
#pragma warning restore 1591

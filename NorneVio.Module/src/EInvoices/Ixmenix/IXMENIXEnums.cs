/*
 * The enumerations of the IXMENIX accounting exchange format that IXMENIX.cs and
 * PFS_Sf_Invoice_type.cs refer to, in the same generated style. They hold the values the program
 * writes; the choice enumerations name the alternative elements of their choice members (each name
 * must match an element name there). The enumerations the program never sets (analyst titles,
 * image format, phone number kind and purpose, transfer) have only the member NotSpecified: their
 * schema values are not in the tree, and the XML serializer refuses an enumeration without
 * members. Their elements are written only when the program sets them (or their Specified flag),
 * which it never does.
 */
#pragma warning disable 1591

namespace NorneVio.Module.EInvoices.Ixmenix {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TMarket {

        Domac,

        EU,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum PackageDocumentDocumentType {

        IssuedInvoice,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemChoiceType {

        DocumentNumberExt,

        SupplierDocNumb,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum PackageDocumentAccountingEntryEntryType {

        GrossAmount,

        VATStandardRate,

        BaseStandardRate,

        ExemptSuppliesServiceToEU,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum Item7ChoiceType {

        Credit,

        Debit,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum Item8ChoiceType {

        CreditInCurr,

        DebitInCurr,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum PackageDocumentAccountingEntryTransfer {

        NotSpecified,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TVATStatus {

        Taxpayer,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TAnalystTitle1 {

        NotSpecified,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TAnalystTitle2 {

        NotSpecified,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TImageFormat {

        NotSpecified,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TPhoneNumberType {

        NotSpecified,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.2046.0")]
    [System.SerializableAttribute()]
    public enum TPhoneNumberPurpose {

        NotSpecified,
    }
}

#pragma warning restore 1591

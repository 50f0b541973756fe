/*
 * The Italian electronic invoice (FatturaPA, schema version 1.2) as XML-serializable classes: the
 * parts of the schema this program fills, with the schema's type, element and enumeration names.
 * The root is written as FatturaElettronica in the schema's namespace with versione="FPR12"; as in
 * the schema, the elements below the root are unqualified and keep the schema's order. Optional
 * values the program sets only sometimes are written only when set.
 */
using System;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorneVio.Module.EInvoices.Italy
{
    /// <summary>
    /// Holds the namespace that every XmlType and the XmlRoot in this file refer to. Being a const,
    /// it can be used inside attribute arguments, which accept only compile-time constants.
    /// </summary>
    public static class FatturaPANamespace
    {
        /// <summary>
        /// Changing this text moves the root element and every type here into another namespace.
        /// Documents written with the old value would then no longer be read back as
        /// FatturaElettronica.
        /// </summary>
        public const string Uri = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2";
    }

    /// <summary>
    /// Numbers as the schema's types write them: amounts and rates with two decimals
    /// (Amount2DecimalType, RateType), quantities and prices with two to eight (QuantitaType,
    /// Amount8DecimalType); a point as the separator.
    /// </summary>
    public static class FatturaPANumber
    {
        /// <summary>
        /// Writes two decimals, with no grouping and a point as the separator, whatever the current
        /// thread's culture is. For example, 1234.567m gives "1234.57", -3m gives "-3.00" and 0m
        /// gives "0.00". Every amount and rate property in this file writes through here.
        /// </summary>
        public static string Amount(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds to eight places first, then writes at least two and at most eight decimals, so
        /// the format string never has to drop digits itself. For example, 3m gives "3.00", 0.125m
        /// gives "0.125" and 0.123456789m rounds to 0.12345679. Math.Round with no mode sends an
        /// exact tie to the even digit.
        /// </summary>
        public static string Amount8(decimal value)
        {
            return Math.Round(value, 8).ToString("0.00######", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The reverse of both writers: the setters of the text properties call it when XML is
        /// read.
        /// </summary>
        public static decimal Parse(string value)
        {
            // Only digits, one decimal point and a leading sign are accepted. "-12.50" parses, but
            // "1,234.50", a value with spaces around it or one with an exponent throws
            // FormatException, and null throws ArgumentNullException.
            return decimal.Parse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }
    }

    #region Document
    /// <summary>
    /// The header is written once. Each entry of FatturaElettronicaBody becomes one repeated
    /// element with no wrapper around it, and a null or empty array writes no body at all.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    [XmlRoot("FatturaElettronica", Namespace = FatturaPANamespace.Uri, IsNullable = false)]
    public class FatturaElettronicaType
    {
        /// <summary>
        /// XmlSerializer writes elements in the order the properties are declared. A property added
        /// to any class here must therefore be placed at its schema position, not at the end.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FatturaElettronicaHeaderType FatturaElettronicaHeader { get; set; }

        [XmlElement("FatturaElettronicaBody", Form = XmlSchemaForm.Unqualified)]
        public FatturaElettronicaBodyType[] FatturaElettronicaBody { get; set; }

        /// <summary>
        /// Transmission format of the document; private-sector invoices use FPR12.
        /// </summary>
        [XmlAttribute("versione")]
        public FormatoTrasmissioneType Versione { get; set; } = FormatoTrasmissioneType.FPR12;
    }
    #endregion

    #region Header
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class FatturaElettronicaHeaderType
    {
        /// <summary>
        /// A null reference-typed property here, or anywhere in these classes, is simply not
        /// written. The serializer does not check the document against the schema, so nothing
        /// complains when a required part is missing.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiTrasmissioneType DatiTrasmissione { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CedentePrestatoreType CedentePrestatore { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CessionarioCommittenteType CessionarioCommittente { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiTrasmissioneType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IdFiscaleType IdTrasmittente { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string ProgressivoInvio { get; set; }

        /// <summary>
        /// Not nullable and with no ShouldSerialize method, so it is always written. A new
        /// DatiTrasmissioneType holds the enum's first member, FPA12, until it is set, while the
        /// root's versione attribute starts at FPR12.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FormatoTrasmissioneType FormatoTrasmissione { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CodiceDestinatario { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ContattiTrasmittenteType ContattiTrasmittente { get; set; }
    }

    /// <summary>
    /// Used for the transmitter's id and for the VAT ids of both parties. Both values are plain
    /// strings, written exactly as given.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class IdFiscaleType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IdPaese { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IdCodice { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class ContattiTrasmittenteType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Telefono { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Email { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class CedentePrestatoreType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiAnagraficiCedenteType DatiAnagrafici { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IndirizzoType Sede { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IscrizioneREAType IscrizioneREA { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string RiferimentoAmministrazione { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiAnagraficiCedenteType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IdFiscaleType IdFiscaleIVA { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CodiceFiscale { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public AnagraficaType Anagrafica { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public RegimeFiscaleType RegimeFiscale { get; set; }
    }

    /// <summary>
    /// A name given either as Denominazione (organization) or as Nome and Cognome (person).
    /// Items holds the values and ItemsElementName, at the same index, the element each value
    /// is written as.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class AnagraficaType
    {
        /// <summary>
        /// Items and ItemsElementName are read pairwise by index, so both need the same length, and
        /// items are written in array order. For example, Items {a first name, a surname} with
        /// ItemsElementName {Nome, Cognome} writes Nome then Cognome. A single entry marked
        /// Denominazione writes only that element.
        /// </summary>
        [XmlElement("Cognome", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Denominazione", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Nome", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps the choice array itself out of the XML. The XmlChoiceIdentifier above
        /// names this property by string, so renaming it means changing that string too.
        /// </summary>
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class IndirizzoType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Indirizzo { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NumeroCivico { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CAP { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Comune { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Provincia { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Nazione { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class IscrizioneREAType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Ufficio { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string NumeroREA { get; set; }

        /// <summary>
        /// Every decimal in these classes follows one pattern. The decimal carries XmlIgnore, and a
        /// string property named after the schema element writes and reads it through
        /// FatturaPANumber. The number of decimals is therefore fixed by the schema type, not by
        /// the decimal's own scale; here 10000m is written "10000.00".
        /// </summary>
        [XmlIgnore]
        public decimal CapitaleSociale { get; set; }

        [XmlElement("CapitaleSociale", Form = XmlSchemaForm.Unqualified)]
        public string CapitaleSocialeText { get { return FatturaPANumber.Amount(CapitaleSociale); } set { CapitaleSociale = FatturaPANumber.Parse(value); } }

        /// <summary>
        /// The share capital is optional; a zero capital is left out.
        /// </summary>
        public bool ShouldSerializeCapitaleSocialeText()
        {
            // XmlSerializer finds this method by the name ShouldSerialize plus the property name,
            // CapitaleSocialeText, not the element name. A method named after CapitaleSociale
            // would be ignored.
            return CapitaleSociale != 0;
        }

        /// <summary>
        /// SocioUnico and StatoLiquidazione are plain enums, so both are always written once
        /// IscrizioneREA is present. If they are never set, they come out as SU and LS, the first
        /// member of each enum.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public SocioUnicoType SocioUnico { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public StatoLiquidazioneType StatoLiquidazione { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class CessionarioCommittenteType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiAnagraficiCessionarioType DatiAnagrafici { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IndirizzoType Sede { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiAnagraficiCessionarioType
    {
        /// <summary>
        /// Unlike the seller's block, this one has no RegimeFiscale. IdFiscaleIVA, CodiceFiscale
        /// and Anagrafica are each left out when null.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public IdFiscaleType IdFiscaleIVA { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CodiceFiscale { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public AnagraficaType Anagrafica { get; set; }
    }
    #endregion

    #region Body
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class FatturaElettronicaBodyType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiGeneraliType DatiGenerali { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiBeniServiziType DatiBeniServizi { get; set; }

        /// <summary>
        /// Each array entry becomes one DatiPagamento element directly inside the body, after
        /// DatiBeniServizi; a null array writes none.
        /// </summary>
        [XmlElement("DatiPagamento", Form = XmlSchemaForm.Unqualified)]
        public DatiPagamentoType[] DatiPagamento { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiGeneraliType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiGeneraliDocumentoType DatiGeneraliDocumento { get; set; }

        /// <summary>
        /// Written after DatiGeneraliDocumento, one element per entry, and none when the array is
        /// null.
        /// </summary>
        [XmlElement("DatiOrdineAcquisto", Form = XmlSchemaForm.Unqualified)]
        public DatiDocumentiCorrelatiType[] DatiOrdineAcquisto { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiGeneraliDocumentoType
    {
        /// <summary>
        /// The enum has one member, TD01, which is also the value a new instance holds.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TipoDocumentoType TipoDocumento { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Divisa { get; set; }

        /// <summary>
        /// DataType "date" writes only the calendar date, as yyyy-MM-dd, and drops the time of day.
        /// DateTime is always written, so an unset Data comes out as 0001-01-01.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "date")]
        public DateTime Data { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Numero { get; set; }

        /// <summary>
        /// Left out when null, so an invoice without withholding needs nothing set here.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DatiRitenutaType DatiRitenuta { get; set; }

        /// <summary>
        /// Discounts or surcharges on the whole document, one element per entry. In each entry,
        /// Percentuale and Importo are both always written, with two decimals, even when zero.
        /// </summary>
        [XmlElement("ScontoMaggiorazione", Form = XmlSchemaForm.Unqualified)]
        public ScontoMaggiorazioneType[] ScontoMaggiorazione { get; set; }

        [XmlIgnore]
        public decimal ImportoTotaleDocumento { get; set; }

        /// <summary>
        /// Always written, "0.00" included. Nothing here adds up the lines, so the caller supplies
        /// the total.
        /// </summary>
        [XmlElement("ImportoTotaleDocumento", Form = XmlSchemaForm.Unqualified)]
        public string ImportoTotaleDocumentoText { get { return FatturaPANumber.Amount(ImportoTotaleDocumento); } set { ImportoTotaleDocumento = FatturaPANumber.Parse(value); } }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiRitenutaType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TipoRitenutaType TipoRitenuta { get; set; }

        [XmlIgnore]
        public decimal ImportoRitenuta { get; set; }

        /// <summary>
        /// The withholding amount and rate both use two decimals: 123.4m becomes "123.40" and a
        /// rate of 20m becomes "20.00".
        /// </summary>
        [XmlElement("ImportoRitenuta", Form = XmlSchemaForm.Unqualified)]
        public string ImportoRitenutaText { get { return FatturaPANumber.Amount(ImportoRitenuta); } set { ImportoRitenuta = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal AliquotaRitenuta { get; set; }

        [XmlElement("AliquotaRitenuta", Form = XmlSchemaForm.Unqualified)]
        public string AliquotaRitenutaText { get { return FatturaPANumber.Amount(AliquotaRitenuta); } set { AliquotaRitenuta = FatturaPANumber.Parse(value); } }

        /// <summary>
        /// A has the only member of its enum, so a new DatiRitenutaType already holds it.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CausalePagamentoType CausalePagamento { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class ScontoMaggiorazioneType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TipoScontoMaggiorazioneType Tipo { get; set; }

        [XmlIgnore]
        public decimal Percentuale { get; set; }

        [XmlElement("Percentuale", Form = XmlSchemaForm.Unqualified)]
        public string PercentualeText { get { return FatturaPANumber.Amount(Percentuale); } set { Percentuale = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal Importo { get; set; }

        [XmlElement("Importo", Form = XmlSchemaForm.Unqualified)]
        public string ImportoText { get { return FatturaPANumber.Amount(Importo); } set { Importo = FatturaPANumber.Parse(value); } }
    }

    /// <summary>
    /// A related document (here a purchase order) and the invoice lines it applies to.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiDocumentiCorrelatiType
    {
        /// <summary>
        /// DataType "integer" on a string means the caller passes each line number as text, such as
        /// "1", to match a NumeroLinea in the same body. This class does not look up the lines.
        /// There is one element per entry, and none when the array is null.
        /// </summary>
        [XmlElement("RiferimentoNumeroLinea", Form = XmlSchemaForm.Unqualified, DataType = "integer")]
        public string[] RiferimentoNumeroLinea { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IdDocumento { get; set; }

        /// <summary>
        /// Date only, written like DatiGeneraliDocumento.Data; when unset it comes out as
        /// 0001-01-01.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "date")]
        public DateTime Data { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiBeniServiziType
    {
        /// <summary>
        /// All DettaglioLinee entries are written before any DatiRiepilogo entry. The summary
        /// values are set by the caller, not derived from the lines here.
        /// </summary>
        [XmlElement("DettaglioLinee", Form = XmlSchemaForm.Unqualified)]
        public DettaglioLineeType[] DettaglioLinee { get; set; }

        [XmlElement("DatiRiepilogo", Form = XmlSchemaForm.Unqualified)]
        public DatiRiepilogoType[] DatiRiepilogo { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DettaglioLineeType
    {
        /// <summary>
        /// The caller numbers the lines as text, for example "1" and "2"; these are the values that
        /// RiferimentoNumeroLinea refers to.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "integer")]
        public string NumeroLinea { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TipoCessionePrestazioneType? TipoCessionePrestazione { get; set; }

        /// <summary>
        /// Null leaves the element out, so ordinary lines carry none. SC or AC marks the line as a
        /// discount or a charge.
        /// </summary>
        public bool ShouldSerializeTipoCessionePrestazione()
        {
            return TipoCessionePrestazione.HasValue;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Descrizione { get; set; }

        [XmlIgnore]
        public decimal Quantita { get; set; }

        /// <summary>
        /// Written through Amount8: 1m gives "1.00", 2.5m gives "2.50" and 1.333333333m gives
        /// "1.33333333".
        /// </summary>
        [XmlElement("Quantita", Form = XmlSchemaForm.Unqualified)]
        public string QuantitaText { get { return FatturaPANumber.Amount8(Quantita); } set { Quantita = FatturaPANumber.Parse(value); } }

        /// <summary>
        /// A decimal cannot be null, so this flag decides whether Quantita is written at all. It
        /// starts false, which means setting Quantita alone writes nothing. XmlSerializer's own
        /// Specified convention would look for QuantitaTextSpecified, so the method below is what
        /// connects this flag to the element.
        /// </summary>
        [XmlIgnore]
        public bool QuantitaSpecified { get; set; }

        public bool ShouldSerializeQuantitaText()
        {
            return QuantitaSpecified;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string UnitaMisura { get; set; }

        [XmlIgnore]
        public decimal PrezzoUnitario { get; set; }

        /// <summary>
        /// PrezzoUnitario and PrezzoTotale have no ShouldSerialize method. Both are always written
        /// through Amount8, so 150m appears as "150.00" and a zero price appears as "0.00".
        /// </summary>
        [XmlElement("PrezzoUnitario", Form = XmlSchemaForm.Unqualified)]
        public string PrezzoUnitarioText { get { return FatturaPANumber.Amount8(PrezzoUnitario); } set { PrezzoUnitario = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal PrezzoTotale { get; set; }

        [XmlElement("PrezzoTotale", Form = XmlSchemaForm.Unqualified)]
        public string PrezzoTotaleText { get { return FatturaPANumber.Amount8(PrezzoTotale); } set { PrezzoTotale = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal AliquotaIVA { get; set; }

        /// <summary>
        /// The line's VAT rate, with two decimals: 22m gives "22.00", and a zero rate is still
        /// written as "0.00".
        /// </summary>
        [XmlElement("AliquotaIVA", Form = XmlSchemaForm.Unqualified)]
        public string AliquotaIVAText { get { return FatturaPANumber.Amount(AliquotaIVA); } set { AliquotaIVA = FatturaPANumber.Parse(value); } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public RitenutaType? Ritenuta { get; set; }

        /// <summary>
        /// Null leaves the element out; setting it to SI marks the line as subject to withholding.
        /// </summary>
        public bool ShouldSerializeRitenuta()
        {
            return Ritenuta.HasValue;
        }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiRiepilogoType
    {
        /// <summary>
        /// AliquotaIVA, ImponibileImporto and Imposta are all written with two decimals and never
        /// left out. Nothing in this class checks them against the lines.
        /// </summary>
        [XmlIgnore]
        public decimal AliquotaIVA { get; set; }

        [XmlElement("AliquotaIVA", Form = XmlSchemaForm.Unqualified)]
        public string AliquotaIVAText { get { return FatturaPANumber.Amount(AliquotaIVA); } set { AliquotaIVA = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal ImponibileImporto { get; set; }

        [XmlElement("ImponibileImporto", Form = XmlSchemaForm.Unqualified)]
        public string ImponibileImportoText { get { return FatturaPANumber.Amount(ImponibileImporto); } set { ImponibileImporto = FatturaPANumber.Parse(value); } }

        [XmlIgnore]
        public decimal Imposta { get; set; }

        [XmlElement("Imposta", Form = XmlSchemaForm.Unqualified)]
        public string ImpostaText { get { return FatturaPANumber.Amount(Imposta); } set { Imposta = FatturaPANumber.Parse(value); } }

        /// <summary>
        /// Always written; a new entry holds I, the enum's only member.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public EsigibilitaIVAType EsigibilitaIVA { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DatiPagamentoType
    {
        /// <summary>
        /// Always written; a new entry holds TP02, the enum's first member, until it is set.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CondizioniPagamentoType CondizioniPagamento { get; set; }

        [XmlElement("DettaglioPagamento", Form = XmlSchemaForm.Unqualified)]
        public DettaglioPagamentoType[] DettaglioPagamento { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public class DettaglioPagamentoType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ModalitaPagamentoType ModalitaPagamento { get; set; }

        /// <summary>
        /// Date only; an unset due date is written as 0001-01-01.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "date")]
        public DateTime DataScadenzaPagamento { get; set; }

        [XmlIgnore]
        public decimal ImportoPagamento { get; set; }

        /// <summary>
        /// Two decimals, for example 1220m gives "1220.00"; it is written even when zero.
        /// </summary>
        [XmlElement("ImportoPagamento", Form = XmlSchemaForm.Unqualified)]
        public string ImportoPagamentoText { get { return FatturaPANumber.Amount(ImportoPagamento); } set { ImportoPagamento = FatturaPANumber.Parse(value); } }
    }
    #endregion

    #region Enumerations
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum FormatoTrasmissioneType
    {
        /// <summary>
        /// XmlSerializer writes each enum member's name as the element or attribute text, so
        /// renaming a member changes the XML. FPA12 is member zero and therefore the default of
        /// FormatoTrasmissione.
        /// </summary>
        FPA12,
        FPR12
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri, IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        /// <summary>
        /// IncludeInSchema = false keeps this enum out of a generated schema. Its member names are
        /// used only as the element names for AnagraficaType.Items entries.
        /// </summary>
        Cognome,
        Denominazione,
        Nome
    }

    /// <summary>
    /// Tax regime of the seller (RF01 ordinary regime ... RF19 flat-rate regime).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum RegimeFiscaleType
    {
        /// <summary>
        /// The member name is written as the RegimeFiscale text. An unset value writes RF01, the
        /// first member.
        /// </summary>
        RF01,
        RF02,
        RF04,
        RF05,
        RF06,
        RF07,
        RF08,
        RF09,
        RF10,
        RF11,
        RF12,
        RF13,
        RF14,
        RF15,
        RF16,
        RF17,
        RF18,
        RF19
    }

    /// <summary>
    /// SU: single shareholder; SM: several shareholders.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum SocioUnicoType
    {
        SU,
        SM
    }

    /// <summary>
    /// LS: company in liquidation; LN: not in liquidation.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum StatoLiquidazioneType
    {
        /// <summary>
        /// LS is member zero, so an IscrizioneREA whose StatoLiquidazione is never set writes LS.
        /// </summary>
        LS,
        LN
    }

    /// <summary>
    /// TD01: invoice.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum TipoDocumentoType
    {
        TD01
    }

    /// <summary>
    /// RT02: withholding for legal persons.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum TipoRitenutaType
    {
        RT02
    }

    /// <summary>
    /// A: self-employed professional services.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum CausalePagamentoType
    {
        A
    }

    /// <summary>
    /// SC: discount; MG: surcharge.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum TipoScontoMaggiorazioneType
    {
        /// <summary>
        /// Written as the Tipo text of ScontoMaggiorazione. A new entry holds SC until it is set.
        /// </summary>
        SC,
        MG
    }

    /// <summary>
    /// SC: discount line; AC: ancillary charge line.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum TipoCessionePrestazioneType
    {
        /// <summary>
        /// A separate enum from TipoScontoMaggiorazioneType, even though both write "SC". Only a
        /// non-null TipoCessionePrestazione puts either value into a line.
        /// </summary>
        SC,
        AC
    }

    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum RitenutaType
    {
        /// <summary>
        /// The single member, SI. Ritenuta is nullable in DettaglioLineeType, so that a line
        /// without withholding simply leaves it null.
        /// </summary>
        SI
    }

    /// <summary>
    /// I: VAT due immediately.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum EsigibilitaIVAType
    {
        I
    }

    /// <summary>
    /// TP02: payment in full; TP03: advance payment.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum CondizioniPagamentoType
    {
        /// <summary>
        /// TP02 is member zero, so an unset CondizioniPagamento writes TP02.
        /// </summary>
        TP02,
        TP03
    }

    /// <summary>
    /// MP05: bank transfer.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = FatturaPANamespace.Uri)]
    public enum ModalitaPagamentoType
    {
        /// <summary>
        /// The single member, MP05, is also the default of
        /// DettaglioPagamentoType.ModalitaPagamento.
        /// </summary>
        MP05
    }
    #endregion
}

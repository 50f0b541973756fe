/*
 * The parts of the JPK_FA(1) schema (invoice file of the Polish standard audit file) that JPK.cs
 * lacks: the root JPK with its header (Naglowek) and taxpayer (Podmiot1), the shared types of the
 * DefinicjeTypy namespace used there, and the enumerations the invoice classes refer to. Written in
 * the same generated style as JPK.cs.
 *
 * TKodUS holds every code of the official form (two-digit voivodeship code followed by a
 * two-digit office number), so the taxpayer's tax office can always be chosen; the ministry's own
 * code list is narrower and its schema rejects codes that don't exist.
 */
#pragma warning disable 1591

namespace NorneVio.Module.EInvoices.PolandFA
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/", IsNullable = false)]
    public class JPK
    {

        private JPKNaglowek naglowekField;

        private JPKPodmiot1 podmiot1Field;

        private JPKFaktura[] fakturaField;

        private JPKFakturaCtrl fakturaCtrlField;

        private JPKStawkiPodatku stawkiPodatkuField;

        private JPKFakturaWiersz[] fakturaWierszField;

        private JPKFakturaWierszCtrl fakturaWierszCtrlField;

        public JPKNaglowek Naglowek
        {
            get
            {
                return this.naglowekField;
            }
            set
            {
                this.naglowekField = value;
            }
        }

        public JPKPodmiot1 Podmiot1
        {
            get
            {
                return this.podmiot1Field;
            }
            set
            {
                this.podmiot1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Faktura")]
        public JPKFaktura[] Faktura
        {
            get
            {
                return this.fakturaField;
            }
            set
            {
                this.fakturaField = value;
            }
        }

        public JPKFakturaCtrl FakturaCtrl
        {
            get
            {
                return this.fakturaCtrlField;
            }
            set
            {
                this.fakturaCtrlField = value;
            }
        }

        public JPKStawkiPodatku StawkiPodatku
        {
            get
            {
                return this.stawkiPodatkuField;
            }
            set
            {
                this.stawkiPodatkuField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("FakturaWiersz")]
        public JPKFakturaWiersz[] FakturaWiersz
        {
            get
            {
                return this.fakturaWierszField;
            }
            set
            {
                this.fakturaWierszField = value;
            }
        }

        public JPKFakturaWierszCtrl FakturaWierszCtrl
        {
            get
            {
                return this.fakturaWierszCtrlField;
            }
            set
            {
                this.fakturaWierszCtrlField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public class JPKNaglowek
    {

        private TNaglowekKodFormularza kodFormularzaField;

        private byte wariantFormularzaField;

        private sbyte celZlozeniaField;

        private System.DateTime dataWytworzeniaJPKField;

        private System.DateTime dataOdField;

        private System.DateTime dataDoField;

        private currCode_Type domyslnyKodWalutyField;

        private TKodUS kodUrzeduField;

        public TNaglowekKodFormularza KodFormularza
        {
            get
            {
                return this.kodFormularzaField;
            }
            set
            {
                this.kodFormularzaField = value;
            }
        }

        public byte WariantFormularza
        {
            get
            {
                return this.wariantFormularzaField;
            }
            set
            {
                this.wariantFormularzaField = value;
            }
        }

        public sbyte CelZlozenia
        {
            get
            {
                return this.celZlozeniaField;
            }
            set
            {
                this.celZlozeniaField = value;
            }
        }

        public System.DateTime DataWytworzeniaJPK
        {
            get
            {
                return this.dataWytworzeniaJPKField;
            }
            set
            {
                this.dataWytworzeniaJPKField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DataOd
        {
            get
            {
                return this.dataOdField;
            }
            set
            {
                this.dataOdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DataDo
        {
            get
            {
                return this.dataDoField;
            }
            set
            {
                this.dataDoField = value;
            }
        }

        public currCode_Type DomyslnyKodWaluty
        {
            get
            {
                return this.domyslnyKodWalutyField;
            }
            set
            {
                this.domyslnyKodWalutyField = value;
            }
        }

        public TKodUS KodUrzedu
        {
            get
            {
                return this.kodUrzeduField;
            }
            set
            {
                this.kodUrzeduField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public class TNaglowekKodFormularza
    {

        private string kodSystemowyField;

        private string wersjaSchemyField;

        private TKodFormularza valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string kodSystemowy
        {
            get
            {
                return this.kodSystemowyField;
            }
            set
            {
                this.kodSystemowyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wersjaSchemy
        {
            get
            {
                return this.wersjaSchemyField;
            }
            set
            {
                this.wersjaSchemyField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public TKodFormularza Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public class JPKPodmiot1
    {

        private TIdentyfikatorOsobyNiefizycznej identyfikatorPodmiotuField;

        private TAdresPolski adresPodmiotuField;

        public TIdentyfikatorOsobyNiefizycznej IdentyfikatorPodmiotu
        {
            get
            {
                return this.identyfikatorPodmiotuField;
            }
            set
            {
                this.identyfikatorPodmiotuField = value;
            }
        }

        public TAdresPolski AdresPodmiotu
        {
            get
            {
                return this.adresPodmiotuField;
            }
            set
            {
                this.adresPodmiotuField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public class TIdentyfikatorOsobyNiefizycznej
    {

        private string nIPField;

        private string pelnaNazwaField;

        private string rEGONField;

        public string NIP
        {
            get
            {
                return this.nIPField;
            }
            set
            {
                this.nIPField = value;
            }
        }

        public string PelnaNazwa
        {
            get
            {
                return this.pelnaNazwaField;
            }
            set
            {
                this.pelnaNazwaField = value;
            }
        }

        public string REGON
        {
            get
            {
                return this.rEGONField;
            }
            set
            {
                this.rEGONField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public class TAdresPolski
    {

        private TKodKraju kodKrajuField;

        private string wojewodztwoField;

        private string powiatField;

        private string gminaField;

        private string ulicaField;

        private string nrDomuField;

        private string nrLokaluField;

        private string miejscowoscField;

        private string kodPocztowyField;

        private string pocztaField;

        public TKodKraju KodKraju
        {
            get
            {
                return this.kodKrajuField;
            }
            set
            {
                this.kodKrajuField = value;
            }
        }

        public string Wojewodztwo
        {
            get
            {
                return this.wojewodztwoField;
            }
            set
            {
                this.wojewodztwoField = value;
            }
        }

        public string Powiat
        {
            get
            {
                return this.powiatField;
            }
            set
            {
                this.powiatField = value;
            }
        }

        public string Gmina
        {
            get
            {
                return this.gminaField;
            }
            set
            {
                this.gminaField = value;
            }
        }

        public string Ulica
        {
            get
            {
                return this.ulicaField;
            }
            set
            {
                this.ulicaField = value;
            }
        }

        public string NrDomu
        {
            get
            {
                return this.nrDomuField;
            }
            set
            {
                this.nrDomuField = value;
            }
        }

        public string NrLokalu
        {
            get
            {
                return this.nrLokaluField;
            }
            set
            {
                this.nrLokaluField = value;
            }
        }

        public string Miejscowosc
        {
            get
            {
                return this.miejscowoscField;
            }
            set
            {
                this.miejscowoscField = value;
            }
        }

        public string KodPocztowy
        {
            get
            {
                return this.kodPocztowyField;
            }
            set
            {
                this.kodPocztowyField = value;
            }
        }

        public string Poczta
        {
            get
            {
                return this.pocztaField;
            }
            set
            {
                this.pocztaField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public enum TKodFormularza
    {
        JPK_FA,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public enum currCode_Type
    {
        PLN,
    }

    /// <summary>
    /// VAT: invoice; KOREKTA: correcting invoice; ZAL: advance invoice.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public enum JPKFakturaRodzajFaktury
    {
        VAT,
        KOREKTA,
        ZAL,
    }

    /// <summary>
    /// VAT rate of an invoice line in percent; zw: exempt.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/")]
    public enum JPKFakturaWierszP_12
    {
        [System.Xml.Serialization.XmlEnumAttribute("23")] Item23,
        [System.Xml.Serialization.XmlEnumAttribute("22")] Item22,
        [System.Xml.Serialization.XmlEnumAttribute("8")] Item8,
        [System.Xml.Serialization.XmlEnumAttribute("7")] Item7,
        [System.Xml.Serialization.XmlEnumAttribute("5")] Item5,
        [System.Xml.Serialization.XmlEnumAttribute("4")] Item4,
        [System.Xml.Serialization.XmlEnumAttribute("3")] Item3,
        [System.Xml.Serialization.XmlEnumAttribute("0")] Item0,
        zw,
    }

    /// <summary>
    /// Country codes of the other EU member states as used for VAT (EL for Greece).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public enum MSCountryCode_Type
    {
        AT,
        BE,
        BG,
        CY,
        CZ,
        DK,
        EE,
        FI,
        FR,
        DE,
        EL,
        HR,
        HU,
        IE,
        IT,
        LV,
        LT,
        LU,
        MT,
        NL,
        PT,
        RO,
        SK,
        SI,
        ES,
        SE,
        GB,
    }

    /// <summary>
    /// Country codes (ISO 3166-1 alpha-2, and XK for Kosovo).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public enum TKodKraju
    {
        AD,
        AE,
        AF,
        AG,
        AI,
        AL,
        AM,
        AO,
        AQ,
        AR,
        AS,
        AT,
        AU,
        AW,
        AX,
        AZ,
        BA,
        BB,
        BD,
        BE,
        BF,
        BG,
        BH,
        BI,
        BJ,
        BL,
        BM,
        BN,
        BO,
        BQ,
        BR,
        BS,
        BT,
        BV,
        BW,
        BY,
        BZ,
        CA,
        CC,
        CD,
        CF,
        CG,
        CH,
        CI,
        CK,
        CL,
        CM,
        CN,
        CO,
        CR,
        CU,
        CV,
        CW,
        CX,
        CY,
        CZ,
        DE,
        DJ,
        DK,
        DM,
        DO,
        DZ,
        EC,
        EE,
        EG,
        EH,
        ER,
        ES,
        ET,
        FI,
        FJ,
        FK,
        FM,
        FO,
        FR,
        GA,
        GB,
        GD,
        GE,
        GF,
        GG,
        GH,
        GI,
        GL,
        GM,
        GN,
        GP,
        GQ,
        GR,
        GS,
        GT,
        GU,
        GW,
        GY,
        HK,
        HM,
        HN,
        HR,
        HT,
        HU,
        ID,
        IE,
        IL,
        IM,
        IN,
        IO,
        IQ,
        IR,
        IS,
        IT,
        JE,
        JM,
        JO,
        JP,
        KE,
        KG,
        KH,
        KI,
        KM,
        KN,
        KP,
        KR,
        KW,
        KY,
        KZ,
        LA,
        LB,
        LC,
        LI,
        LK,
        LR,
        LS,
        LT,
        LU,
        LV,
        LY,
        MA,
        MC,
        MD,
        ME,
        MF,
        MG,
        MH,
        MK,
        ML,
        MM,
        MN,
        MO,
        MP,
        MQ,
        MR,
        MS,
        MT,
        MU,
        MV,
        MW,
        MX,
        MY,
        MZ,
        NA,
        NC,
        NE,
        NF,
        NG,
        NI,
        NL,
        NO,
        NP,
        NR,
        NU,
        NZ,
        OM,
        PA,
        PE,
        PF,
        PG,
        PH,
        PK,
        PL,
        PM,
        PN,
        PR,
        PS,
        PT,
        PW,
        PY,
        QA,
        RE,
        RO,
        RS,
        RU,
        RW,
        SA,
        SB,
        SC,
        SD,
        SE,
        SG,
        SH,
        SI,
        SJ,
        SK,
        SL,
        SM,
        SN,
        SO,
        SR,
        SS,
        ST,
        SV,
        SX,
        SY,
        SZ,
        TC,
        TD,
        TF,
        TG,
        TH,
        TJ,
        TK,
        TL,
        TM,
        TN,
        TO,
        TR,
        TT,
        TV,
        TW,
        TZ,
        UA,
        UG,
        UM,
        US,
        UY,
        UZ,
        VA,
        VC,
        VE,
        VG,
        VI,
        VN,
        VU,
        WF,
        WS,
        XK,
        YE,
        YT,
        ZA,
        ZM,
        ZW,
    }

    /// <summary>
    /// Tax office codes (see the file header).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/")]
    public enum TKodUS
    {
        [System.Xml.Serialization.XmlEnumAttribute("0201")] Item0201,
        [System.Xml.Serialization.XmlEnumAttribute("0202")] Item0202,
        [System.Xml.Serialization.XmlEnumAttribute("0203")] Item0203,
        [System.Xml.Serialization.XmlEnumAttribute("0204")] Item0204,
        [System.Xml.Serialization.XmlEnumAttribute("0205")] Item0205,
        [System.Xml.Serialization.XmlEnumAttribute("0206")] Item0206,
        [System.Xml.Serialization.XmlEnumAttribute("0207")] Item0207,
        [System.Xml.Serialization.XmlEnumAttribute("0208")] Item0208,
        [System.Xml.Serialization.XmlEnumAttribute("0209")] Item0209,
        [System.Xml.Serialization.XmlEnumAttribute("0210")] Item0210,
        [System.Xml.Serialization.XmlEnumAttribute("0211")] Item0211,
        [System.Xml.Serialization.XmlEnumAttribute("0212")] Item0212,
        [System.Xml.Serialization.XmlEnumAttribute("0213")] Item0213,
        [System.Xml.Serialization.XmlEnumAttribute("0214")] Item0214,
        [System.Xml.Serialization.XmlEnumAttribute("0215")] Item0215,
        [System.Xml.Serialization.XmlEnumAttribute("0216")] Item0216,
        [System.Xml.Serialization.XmlEnumAttribute("0217")] Item0217,
        [System.Xml.Serialization.XmlEnumAttribute("0218")] Item0218,
        [System.Xml.Serialization.XmlEnumAttribute("0219")] Item0219,
        [System.Xml.Serialization.XmlEnumAttribute("0220")] Item0220,
        [System.Xml.Serialization.XmlEnumAttribute("0221")] Item0221,
        [System.Xml.Serialization.XmlEnumAttribute("0222")] Item0222,
        [System.Xml.Serialization.XmlEnumAttribute("0223")] Item0223,
        [System.Xml.Serialization.XmlEnumAttribute("0224")] Item0224,
        [System.Xml.Serialization.XmlEnumAttribute("0225")] Item0225,
        [System.Xml.Serialization.XmlEnumAttribute("0226")] Item0226,
        [System.Xml.Serialization.XmlEnumAttribute("0227")] Item0227,
        [System.Xml.Serialization.XmlEnumAttribute("0228")] Item0228,
        [System.Xml.Serialization.XmlEnumAttribute("0229")] Item0229,
        [System.Xml.Serialization.XmlEnumAttribute("0230")] Item0230,
        [System.Xml.Serialization.XmlEnumAttribute("0231")] Item0231,
        [System.Xml.Serialization.XmlEnumAttribute("0232")] Item0232,
        [System.Xml.Serialization.XmlEnumAttribute("0233")] Item0233,
        [System.Xml.Serialization.XmlEnumAttribute("0234")] Item0234,
        [System.Xml.Serialization.XmlEnumAttribute("0235")] Item0235,
        [System.Xml.Serialization.XmlEnumAttribute("0236")] Item0236,
        [System.Xml.Serialization.XmlEnumAttribute("0237")] Item0237,
        [System.Xml.Serialization.XmlEnumAttribute("0238")] Item0238,
        [System.Xml.Serialization.XmlEnumAttribute("0239")] Item0239,
        [System.Xml.Serialization.XmlEnumAttribute("0240")] Item0240,
        [System.Xml.Serialization.XmlEnumAttribute("0241")] Item0241,
        [System.Xml.Serialization.XmlEnumAttribute("0242")] Item0242,
        [System.Xml.Serialization.XmlEnumAttribute("0243")] Item0243,
        [System.Xml.Serialization.XmlEnumAttribute("0244")] Item0244,
        [System.Xml.Serialization.XmlEnumAttribute("0245")] Item0245,
        [System.Xml.Serialization.XmlEnumAttribute("0246")] Item0246,
        [System.Xml.Serialization.XmlEnumAttribute("0247")] Item0247,
        [System.Xml.Serialization.XmlEnumAttribute("0248")] Item0248,
        [System.Xml.Serialization.XmlEnumAttribute("0249")] Item0249,
        [System.Xml.Serialization.XmlEnumAttribute("0250")] Item0250,
        [System.Xml.Serialization.XmlEnumAttribute("0251")] Item0251,
        [System.Xml.Serialization.XmlEnumAttribute("0252")] Item0252,
        [System.Xml.Serialization.XmlEnumAttribute("0253")] Item0253,
        [System.Xml.Serialization.XmlEnumAttribute("0254")] Item0254,
        [System.Xml.Serialization.XmlEnumAttribute("0255")] Item0255,
        [System.Xml.Serialization.XmlEnumAttribute("0256")] Item0256,
        [System.Xml.Serialization.XmlEnumAttribute("0257")] Item0257,
        [System.Xml.Serialization.XmlEnumAttribute("0258")] Item0258,
        [System.Xml.Serialization.XmlEnumAttribute("0259")] Item0259,
        [System.Xml.Serialization.XmlEnumAttribute("0260")] Item0260,
        [System.Xml.Serialization.XmlEnumAttribute("0261")] Item0261,
        [System.Xml.Serialization.XmlEnumAttribute("0262")] Item0262,
        [System.Xml.Serialization.XmlEnumAttribute("0263")] Item0263,
        [System.Xml.Serialization.XmlEnumAttribute("0264")] Item0264,
        [System.Xml.Serialization.XmlEnumAttribute("0265")] Item0265,
        [System.Xml.Serialization.XmlEnumAttribute("0266")] Item0266,
        [System.Xml.Serialization.XmlEnumAttribute("0267")] Item0267,
        [System.Xml.Serialization.XmlEnumAttribute("0268")] Item0268,
        [System.Xml.Serialization.XmlEnumAttribute("0269")] Item0269,
        [System.Xml.Serialization.XmlEnumAttribute("0270")] Item0270,
        [System.Xml.Serialization.XmlEnumAttribute("0271")] Item0271,
        [System.Xml.Serialization.XmlEnumAttribute("0272")] Item0272,
        [System.Xml.Serialization.XmlEnumAttribute("0273")] Item0273,
        [System.Xml.Serialization.XmlEnumAttribute("0274")] Item0274,
        [System.Xml.Serialization.XmlEnumAttribute("0275")] Item0275,
        [System.Xml.Serialization.XmlEnumAttribute("0276")] Item0276,
        [System.Xml.Serialization.XmlEnumAttribute("0277")] Item0277,
        [System.Xml.Serialization.XmlEnumAttribute("0278")] Item0278,
        [System.Xml.Serialization.XmlEnumAttribute("0279")] Item0279,
        [System.Xml.Serialization.XmlEnumAttribute("0280")] Item0280,
        [System.Xml.Serialization.XmlEnumAttribute("0281")] Item0281,
        [System.Xml.Serialization.XmlEnumAttribute("0282")] Item0282,
        [System.Xml.Serialization.XmlEnumAttribute("0283")] Item0283,
        [System.Xml.Serialization.XmlEnumAttribute("0284")] Item0284,
        [System.Xml.Serialization.XmlEnumAttribute("0285")] Item0285,
        [System.Xml.Serialization.XmlEnumAttribute("0286")] Item0286,
        [System.Xml.Serialization.XmlEnumAttribute("0287")] Item0287,
        [System.Xml.Serialization.XmlEnumAttribute("0288")] Item0288,
        [System.Xml.Serialization.XmlEnumAttribute("0289")] Item0289,
        [System.Xml.Serialization.XmlEnumAttribute("0290")] Item0290,
        [System.Xml.Serialization.XmlEnumAttribute("0291")] Item0291,
        [System.Xml.Serialization.XmlEnumAttribute("0292")] Item0292,
        [System.Xml.Serialization.XmlEnumAttribute("0293")] Item0293,
        [System.Xml.Serialization.XmlEnumAttribute("0294")] Item0294,
        [System.Xml.Serialization.XmlEnumAttribute("0295")] Item0295,
        [System.Xml.Serialization.XmlEnumAttribute("0296")] Item0296,
        [System.Xml.Serialization.XmlEnumAttribute("0297")] Item0297,
        [System.Xml.Serialization.XmlEnumAttribute("0298")] Item0298,
        [System.Xml.Serialization.XmlEnumAttribute("0299")] Item0299,
        [System.Xml.Serialization.XmlEnumAttribute("0401")] Item0401,
        [System.Xml.Serialization.XmlEnumAttribute("0402")] Item0402,
        [System.Xml.Serialization.XmlEnumAttribute("0403")] Item0403,
        [System.Xml.Serialization.XmlEnumAttribute("0404")] Item0404,
        [System.Xml.Serialization.XmlEnumAttribute("0405")] Item0405,
        [System.Xml.Serialization.XmlEnumAttribute("0406")] Item0406,
        [System.Xml.Serialization.XmlEnumAttribute("0407")] Item0407,
        [System.Xml.Serialization.XmlEnumAttribute("0408")] Item0408,
        [System.Xml.Serialization.XmlEnumAttribute("0409")] Item0409,
        [System.Xml.Serialization.XmlEnumAttribute("0410")] Item0410,
        [System.Xml.Serialization.XmlEnumAttribute("0411")] Item0411,
        [System.Xml.Serialization.XmlEnumAttribute("0412")] Item0412,
        [System.Xml.Serialization.XmlEnumAttribute("0413")] Item0413,
        [System.Xml.Serialization.XmlEnumAttribute("0414")] Item0414,
        [System.Xml.Serialization.XmlEnumAttribute("0415")] Item0415,
        [System.Xml.Serialization.XmlEnumAttribute("0416")] Item0416,
        [System.Xml.Serialization.XmlEnumAttribute("0417")] Item0417,
        [System.Xml.Serialization.XmlEnumAttribute("0418")] Item0418,
        [System.Xml.Serialization.XmlEnumAttribute("0419")] Item0419,
        [System.Xml.Serialization.XmlEnumAttribute("0420")] Item0420,
        [System.Xml.Serialization.XmlEnumAttribute("0421")] Item0421,
        [System.Xml.Serialization.XmlEnumAttribute("0422")] Item0422,
        [System.Xml.Serialization.XmlEnumAttribute("0423")] Item0423,
        [System.Xml.Serialization.XmlEnumAttribute("0424")] Item0424,
        [System.Xml.Serialization.XmlEnumAttribute("0425")] Item0425,
        [System.Xml.Serialization.XmlEnumAttribute("0426")] Item0426,
        [System.Xml.Serialization.XmlEnumAttribute("0427")] Item0427,
        [System.Xml.Serialization.XmlEnumAttribute("0428")] Item0428,
        [System.Xml.Serialization.XmlEnumAttribute("0429")] Item0429,
        [System.Xml.Serialization.XmlEnumAttribute("0430")] Item0430,
        [System.Xml.Serialization.XmlEnumAttribute("0431")] Item0431,
        [System.Xml.Serialization.XmlEnumAttribute("0432")] Item0432,
        [System.Xml.Serialization.XmlEnumAttribute("0433")] Item0433,
        [System.Xml.Serialization.XmlEnumAttribute("0434")] Item0434,
        [System.Xml.Serialization.XmlEnumAttribute("0435")] Item0435,
        [System.Xml.Serialization.XmlEnumAttribute("0436")] Item0436,
        [System.Xml.Serialization.XmlEnumAttribute("0437")] Item0437,
        [System.Xml.Serialization.XmlEnumAttribute("0438")] Item0438,
        [System.Xml.Serialization.XmlEnumAttribute("0439")] Item0439,
        [System.Xml.Serialization.XmlEnumAttribute("0440")] Item0440,
        [System.Xml.Serialization.XmlEnumAttribute("0441")] Item0441,
        [System.Xml.Serialization.XmlEnumAttribute("0442")] Item0442,
        [System.Xml.Serialization.XmlEnumAttribute("0443")] Item0443,
        [System.Xml.Serialization.XmlEnumAttribute("0444")] Item0444,
        [System.Xml.Serialization.XmlEnumAttribute("0445")] Item0445,
        [System.Xml.Serialization.XmlEnumAttribute("0446")] Item0446,
        [System.Xml.Serialization.XmlEnumAttribute("0447")] Item0447,
        [System.Xml.Serialization.XmlEnumAttribute("0448")] Item0448,
        [System.Xml.Serialization.XmlEnumAttribute("0449")] Item0449,
        [System.Xml.Serialization.XmlEnumAttribute("0450")] Item0450,
        [System.Xml.Serialization.XmlEnumAttribute("0451")] Item0451,
        [System.Xml.Serialization.XmlEnumAttribute("0452")] Item0452,
        [System.Xml.Serialization.XmlEnumAttribute("0453")] Item0453,
        [System.Xml.Serialization.XmlEnumAttribute("0454")] Item0454,
        [System.Xml.Serialization.XmlEnumAttribute("0455")] Item0455,
        [System.Xml.Serialization.XmlEnumAttribute("0456")] Item0456,
        [System.Xml.Serialization.XmlEnumAttribute("0457")] Item0457,
        [System.Xml.Serialization.XmlEnumAttribute("0458")] Item0458,
        [System.Xml.Serialization.XmlEnumAttribute("0459")] Item0459,
        [System.Xml.Serialization.XmlEnumAttribute("0460")] Item0460,
        [System.Xml.Serialization.XmlEnumAttribute("0461")] Item0461,
        [System.Xml.Serialization.XmlEnumAttribute("0462")] Item0462,
        [System.Xml.Serialization.XmlEnumAttribute("0463")] Item0463,
        [System.Xml.Serialization.XmlEnumAttribute("0464")] Item0464,
        [System.Xml.Serialization.XmlEnumAttribute("0465")] Item0465,
        [System.Xml.Serialization.XmlEnumAttribute("0466")] Item0466,
        [System.Xml.Serialization.XmlEnumAttribute("0467")] Item0467,
        [System.Xml.Serialization.XmlEnumAttribute("0468")] Item0468,
        [System.Xml.Serialization.XmlEnumAttribute("0469")] Item0469,
        [System.Xml.Serialization.XmlEnumAttribute("0470")] Item0470,
        [System.Xml.Serialization.XmlEnumAttribute("0471")] Item0471,
        [System.Xml.Serialization.XmlEnumAttribute("0472")] Item0472,
        [System.Xml.Serialization.XmlEnumAttribute("0473")] Item0473,
        [System.Xml.Serialization.XmlEnumAttribute("0474")] Item0474,
        [System.Xml.Serialization.XmlEnumAttribute("0475")] Item0475,
        [System.Xml.Serialization.XmlEnumAttribute("0476")] Item0476,
        [System.Xml.Serialization.XmlEnumAttribute("0477")] Item0477,
        [System.Xml.Serialization.XmlEnumAttribute("0478")] Item0478,
        [System.Xml.Serialization.XmlEnumAttribute("0479")] Item0479,
        [System.Xml.Serialization.XmlEnumAttribute("0480")] Item0480,
        [System.Xml.Serialization.XmlEnumAttribute("0481")] Item0481,
        [System.Xml.Serialization.XmlEnumAttribute("0482")] Item0482,
        [System.Xml.Serialization.XmlEnumAttribute("0483")] Item0483,
        [System.Xml.Serialization.XmlEnumAttribute("0484")] Item0484,
        [System.Xml.Serialization.XmlEnumAttribute("0485")] Item0485,
        [System.Xml.Serialization.XmlEnumAttribute("0486")] Item0486,
        [System.Xml.Serialization.XmlEnumAttribute("0487")] Item0487,
        [System.Xml.Serialization.XmlEnumAttribute("0488")] Item0488,
        [System.Xml.Serialization.XmlEnumAttribute("0489")] Item0489,
        [System.Xml.Serialization.XmlEnumAttribute("0490")] Item0490,
        [System.Xml.Serialization.XmlEnumAttribute("0491")] Item0491,
        [System.Xml.Serialization.XmlEnumAttribute("0492")] Item0492,
        [System.Xml.Serialization.XmlEnumAttribute("0493")] Item0493,
        [System.Xml.Serialization.XmlEnumAttribute("0494")] Item0494,
        [System.Xml.Serialization.XmlEnumAttribute("0495")] Item0495,
        [System.Xml.Serialization.XmlEnumAttribute("0496")] Item0496,
        [System.Xml.Serialization.XmlEnumAttribute("0497")] Item0497,
        [System.Xml.Serialization.XmlEnumAttribute("0498")] Item0498,
        [System.Xml.Serialization.XmlEnumAttribute("0499")] Item0499,
        [System.Xml.Serialization.XmlEnumAttribute("0601")] Item0601,
        [System.Xml.Serialization.XmlEnumAttribute("0602")] Item0602,
        [System.Xml.Serialization.XmlEnumAttribute("0603")] Item0603,
        [System.Xml.Serialization.XmlEnumAttribute("0604")] Item0604,
        [System.Xml.Serialization.XmlEnumAttribute("0605")] Item0605,
        [System.Xml.Serialization.XmlEnumAttribute("0606")] Item0606,
        [System.Xml.Serialization.XmlEnumAttribute("0607")] Item0607,
        [System.Xml.Serialization.XmlEnumAttribute("0608")] Item0608,
        [System.Xml.Serialization.XmlEnumAttribute("0609")] Item0609,
        [System.Xml.Serialization.XmlEnumAttribute("0610")] Item0610,
        [System.Xml.Serialization.XmlEnumAttribute("0611")] Item0611,
        [System.Xml.Serialization.XmlEnumAttribute("0612")] Item0612,
        [System.Xml.Serialization.XmlEnumAttribute("0613")] Item0613,
        [System.Xml.Serialization.XmlEnumAttribute("0614")] Item0614,
        [System.Xml.Serialization.XmlEnumAttribute("0615")] Item0615,
        [System.Xml.Serialization.XmlEnumAttribute("0616")] Item0616,
        [System.Xml.Serialization.XmlEnumAttribute("0617")] Item0617,
        [System.Xml.Serialization.XmlEnumAttribute("0618")] Item0618,
        [System.Xml.Serialization.XmlEnumAttribute("0619")] Item0619,
        [System.Xml.Serialization.XmlEnumAttribute("0620")] Item0620,
        [System.Xml.Serialization.XmlEnumAttribute("0621")] Item0621,
        [System.Xml.Serialization.XmlEnumAttribute("0622")] Item0622,
        [System.Xml.Serialization.XmlEnumAttribute("0623")] Item0623,
        [System.Xml.Serialization.XmlEnumAttribute("0624")] Item0624,
        [System.Xml.Serialization.XmlEnumAttribute("0625")] Item0625,
        [System.Xml.Serialization.XmlEnumAttribute("0626")] Item0626,
        [System.Xml.Serialization.XmlEnumAttribute("0627")] Item0627,
        [System.Xml.Serialization.XmlEnumAttribute("0628")] Item0628,
        [System.Xml.Serialization.XmlEnumAttribute("0629")] Item0629,
        [System.Xml.Serialization.XmlEnumAttribute("0630")] Item0630,
        [System.Xml.Serialization.XmlEnumAttribute("0631")] Item0631,
        [System.Xml.Serialization.XmlEnumAttribute("0632")] Item0632,
        [System.Xml.Serialization.XmlEnumAttribute("0633")] Item0633,
        [System.Xml.Serialization.XmlEnumAttribute("0634")] Item0634,
        [System.Xml.Serialization.XmlEnumAttribute("0635")] Item0635,
        [System.Xml.Serialization.XmlEnumAttribute("0636")] Item0636,
        [System.Xml.Serialization.XmlEnumAttribute("0637")] Item0637,
        [System.Xml.Serialization.XmlEnumAttribute("0638")] Item0638,
        [System.Xml.Serialization.XmlEnumAttribute("0639")] Item0639,
        [System.Xml.Serialization.XmlEnumAttribute("0640")] Item0640,
        [System.Xml.Serialization.XmlEnumAttribute("0641")] Item0641,
        [System.Xml.Serialization.XmlEnumAttribute("0642")] Item0642,
        [System.Xml.Serialization.XmlEnumAttribute("0643")] Item0643,
        [System.Xml.Serialization.XmlEnumAttribute("0644")] Item0644,
        [System.Xml.Serialization.XmlEnumAttribute("0645")] Item0645,
        [System.Xml.Serialization.XmlEnumAttribute("0646")] Item0646,
        [System.Xml.Serialization.XmlEnumAttribute("0647")] Item0647,
        [System.Xml.Serialization.XmlEnumAttribute("0648")] Item0648,
        [System.Xml.Serialization.XmlEnumAttribute("0649")] Item0649,
        [System.Xml.Serialization.XmlEnumAttribute("0650")] Item0650,
        [System.Xml.Serialization.XmlEnumAttribute("0651")] Item0651,
        [System.Xml.Serialization.XmlEnumAttribute("0652")] Item0652,
        [System.Xml.Serialization.XmlEnumAttribute("0653")] Item0653,
        [System.Xml.Serialization.XmlEnumAttribute("0654")] Item0654,
        [System.Xml.Serialization.XmlEnumAttribute("0655")] Item0655,
        [System.Xml.Serialization.XmlEnumAttribute("0656")] Item0656,
        [System.Xml.Serialization.XmlEnumAttribute("0657")] Item0657,
        [System.Xml.Serialization.XmlEnumAttribute("0658")] Item0658,
        [System.Xml.Serialization.XmlEnumAttribute("0659")] Item0659,
        [System.Xml.Serialization.XmlEnumAttribute("0660")] Item0660,
        [System.Xml.Serialization.XmlEnumAttribute("0661")] Item0661,
        [System.Xml.Serialization.XmlEnumAttribute("0662")] Item0662,
        [System.Xml.Serialization.XmlEnumAttribute("0663")] Item0663,
        [System.Xml.Serialization.XmlEnumAttribute("0664")] Item0664,
        [System.Xml.Serialization.XmlEnumAttribute("0665")] Item0665,
        [System.Xml.Serialization.XmlEnumAttribute("0666")] Item0666,
        [System.Xml.Serialization.XmlEnumAttribute("0667")] Item0667,
        [System.Xml.Serialization.XmlEnumAttribute("0668")] Item0668,
        [System.Xml.Serialization.XmlEnumAttribute("0669")] Item0669,
        [System.Xml.Serialization.XmlEnumAttribute("0670")] Item0670,
        [System.Xml.Serialization.XmlEnumAttribute("0671")] Item0671,
        [System.Xml.Serialization.XmlEnumAttribute("0672")] Item0672,
        [System.Xml.Serialization.XmlEnumAttribute("0673")] Item0673,
        [System.Xml.Serialization.XmlEnumAttribute("0674")] Item0674,
        [System.Xml.Serialization.XmlEnumAttribute("0675")] Item0675,
        [System.Xml.Serialization.XmlEnumAttribute("0676")] Item0676,
        [System.Xml.Serialization.XmlEnumAttribute("0677")] Item0677,
        [System.Xml.Serialization.XmlEnumAttribute("0678")] Item0678,
        [System.Xml.Serialization.XmlEnumAttribute("0679")] Item0679,
        [System.Xml.Serialization.XmlEnumAttribute("0680")] Item0680,
        [System.Xml.Serialization.XmlEnumAttribute("0681")] Item0681,
        [System.Xml.Serialization.XmlEnumAttribute("0682")] Item0682,
        [System.Xml.Serialization.XmlEnumAttribute("0683")] Item0683,
        [System.Xml.Serialization.XmlEnumAttribute("0684")] Item0684,
        [System.Xml.Serialization.XmlEnumAttribute("0685")] Item0685,
        [System.Xml.Serialization.XmlEnumAttribute("0686")] Item0686,
        [System.Xml.Serialization.XmlEnumAttribute("0687")] Item0687,
        [System.Xml.Serialization.XmlEnumAttribute("0688")] Item0688,
        [System.Xml.Serialization.XmlEnumAttribute("0689")] Item0689,
        [System.Xml.Serialization.XmlEnumAttribute("0690")] Item0690,
        [System.Xml.Serialization.XmlEnumAttribute("0691")] Item0691,
        [System.Xml.Serialization.XmlEnumAttribute("0692")] Item0692,
        [System.Xml.Serialization.XmlEnumAttribute("0693")] Item0693,
        [System.Xml.Serialization.XmlEnumAttribute("0694")] Item0694,
        [System.Xml.Serialization.XmlEnumAttribute("0695")] Item0695,
        [System.Xml.Serialization.XmlEnumAttribute("0696")] Item0696,
        [System.Xml.Serialization.XmlEnumAttribute("0697")] Item0697,
        [System.Xml.Serialization.XmlEnumAttribute("0698")] Item0698,
        [System.Xml.Serialization.XmlEnumAttribute("0699")] Item0699,
        [System.Xml.Serialization.XmlEnumAttribute("0801")] Item0801,
        [System.Xml.Serialization.XmlEnumAttribute("0802")] Item0802,
        [System.Xml.Serialization.XmlEnumAttribute("0803")] Item0803,
        [System.Xml.Serialization.XmlEnumAttribute("0804")] Item0804,
        [System.Xml.Serialization.XmlEnumAttribute("0805")] Item0805,
        [System.Xml.Serialization.XmlEnumAttribute("0806")] Item0806,
        [System.Xml.Serialization.XmlEnumAttribute("0807")] Item0807,
        [System.Xml.Serialization.XmlEnumAttribute("0808")] Item0808,
        [System.Xml.Serialization.XmlEnumAttribute("0809")] Item0809,
        [System.Xml.Serialization.XmlEnumAttribute("0810")] Item0810,
        [System.Xml.Serialization.XmlEnumAttribute("0811")] Item0811,
        [System.Xml.Serialization.XmlEnumAttribute("0812")] Item0812,
        [System.Xml.Serialization.XmlEnumAttribute("0813")] Item0813,
        [System.Xml.Serialization.XmlEnumAttribute("0814")] Item0814,
        [System.Xml.Serialization.XmlEnumAttribute("0815")] Item0815,
        [System.Xml.Serialization.XmlEnumAttribute("0816")] Item0816,
        [System.Xml.Serialization.XmlEnumAttribute("0817")] Item0817,
        [System.Xml.Serialization.XmlEnumAttribute("0818")] Item0818,
        [System.Xml.Serialization.XmlEnumAttribute("0819")] Item0819,
        [System.Xml.Serialization.XmlEnumAttribute("0820")] Item0820,
        [System.Xml.Serialization.XmlEnumAttribute("0821")] Item0821,
        [System.Xml.Serialization.XmlEnumAttribute("0822")] Item0822,
        [System.Xml.Serialization.XmlEnumAttribute("0823")] Item0823,
        [System.Xml.Serialization.XmlEnumAttribute("0824")] Item0824,
        [System.Xml.Serialization.XmlEnumAttribute("0825")] Item0825,
        [System.Xml.Serialization.XmlEnumAttribute("0826")] Item0826,
        [System.Xml.Serialization.XmlEnumAttribute("0827")] Item0827,
        [System.Xml.Serialization.XmlEnumAttribute("0828")] Item0828,
        [System.Xml.Serialization.XmlEnumAttribute("0829")] Item0829,
        [System.Xml.Serialization.XmlEnumAttribute("0830")] Item0830,
        [System.Xml.Serialization.XmlEnumAttribute("0831")] Item0831,
        [System.Xml.Serialization.XmlEnumAttribute("0832")] Item0832,
        [System.Xml.Serialization.XmlEnumAttribute("0833")] Item0833,
        [System.Xml.Serialization.XmlEnumAttribute("0834")] Item0834,
        [System.Xml.Serialization.XmlEnumAttribute("0835")] Item0835,
        [System.Xml.Serialization.XmlEnumAttribute("0836")] Item0836,
        [System.Xml.Serialization.XmlEnumAttribute("0837")] Item0837,
        [System.Xml.Serialization.XmlEnumAttribute("0838")] Item0838,
        [System.Xml.Serialization.XmlEnumAttribute("0839")] Item0839,
        [System.Xml.Serialization.XmlEnumAttribute("0840")] Item0840,
        [System.Xml.Serialization.XmlEnumAttribute("0841")] Item0841,
        [System.Xml.Serialization.XmlEnumAttribute("0842")] Item0842,
        [System.Xml.Serialization.XmlEnumAttribute("0843")] Item0843,
        [System.Xml.Serialization.XmlEnumAttribute("0844")] Item0844,
        [System.Xml.Serialization.XmlEnumAttribute("0845")] Item0845,
        [System.Xml.Serialization.XmlEnumAttribute("0846")] Item0846,
        [System.Xml.Serialization.XmlEnumAttribute("0847")] Item0847,
        [System.Xml.Serialization.XmlEnumAttribute("0848")] Item0848,
        [System.Xml.Serialization.XmlEnumAttribute("0849")] Item0849,
        [System.Xml.Serialization.XmlEnumAttribute("0850")] Item0850,
        [System.Xml.Serialization.XmlEnumAttribute("0851")] Item0851,
        [System.Xml.Serialization.XmlEnumAttribute("0852")] Item0852,
        [System.Xml.Serialization.XmlEnumAttribute("0853")] Item0853,
        [System.Xml.Serialization.XmlEnumAttribute("0854")] Item0854,
        [System.Xml.Serialization.XmlEnumAttribute("0855")] Item0855,
        [System.Xml.Serialization.XmlEnumAttribute("0856")] Item0856,
        [System.Xml.Serialization.XmlEnumAttribute("0857")] Item0857,
        [System.Xml.Serialization.XmlEnumAttribute("0858")] Item0858,
        [System.Xml.Serialization.XmlEnumAttribute("0859")] Item0859,
        [System.Xml.Serialization.XmlEnumAttribute("0860")] Item0860,
        [System.Xml.Serialization.XmlEnumAttribute("0861")] Item0861,
        [System.Xml.Serialization.XmlEnumAttribute("0862")] Item0862,
        [System.Xml.Serialization.XmlEnumAttribute("0863")] Item0863,
        [System.Xml.Serialization.XmlEnumAttribute("0864")] Item0864,
        [System.Xml.Serialization.XmlEnumAttribute("0865")] Item0865,
        [System.Xml.Serialization.XmlEnumAttribute("0866")] Item0866,
        [System.Xml.Serialization.XmlEnumAttribute("0867")] Item0867,
        [System.Xml.Serialization.XmlEnumAttribute("0868")] Item0868,
        [System.Xml.Serialization.XmlEnumAttribute("0869")] Item0869,
        [System.Xml.Serialization.XmlEnumAttribute("0870")] Item0870,
        [System.Xml.Serialization.XmlEnumAttribute("0871")] Item0871,
        [System.Xml.Serialization.XmlEnumAttribute("0872")] Item0872,
        [System.Xml.Serialization.XmlEnumAttribute("0873")] Item0873,
        [System.Xml.Serialization.XmlEnumAttribute("0874")] Item0874,
        [System.Xml.Serialization.XmlEnumAttribute("0875")] Item0875,
        [System.Xml.Serialization.XmlEnumAttribute("0876")] Item0876,
        [System.Xml.Serialization.XmlEnumAttribute("0877")] Item0877,
        [System.Xml.Serialization.XmlEnumAttribute("0878")] Item0878,
        [System.Xml.Serialization.XmlEnumAttribute("0879")] Item0879,
        [System.Xml.Serialization.XmlEnumAttribute("0880")] Item0880,
        [System.Xml.Serialization.XmlEnumAttribute("0881")] Item0881,
        [System.Xml.Serialization.XmlEnumAttribute("0882")] Item0882,
        [System.Xml.Serialization.XmlEnumAttribute("0883")] Item0883,
        [System.Xml.Serialization.XmlEnumAttribute("0884")] Item0884,
        [System.Xml.Serialization.XmlEnumAttribute("0885")] Item0885,
        [System.Xml.Serialization.XmlEnumAttribute("0886")] Item0886,
        [System.Xml.Serialization.XmlEnumAttribute("0887")] Item0887,
        [System.Xml.Serialization.XmlEnumAttribute("0888")] Item0888,
        [System.Xml.Serialization.XmlEnumAttribute("0889")] Item0889,
        [System.Xml.Serialization.XmlEnumAttribute("0890")] Item0890,
        [System.Xml.Serialization.XmlEnumAttribute("0891")] Item0891,
        [System.Xml.Serialization.XmlEnumAttribute("0892")] Item0892,
        [System.Xml.Serialization.XmlEnumAttribute("0893")] Item0893,
        [System.Xml.Serialization.XmlEnumAttribute("0894")] Item0894,
        [System.Xml.Serialization.XmlEnumAttribute("0895")] Item0895,
        [System.Xml.Serialization.XmlEnumAttribute("0896")] Item0896,
        [System.Xml.Serialization.XmlEnumAttribute("0897")] Item0897,
        [System.Xml.Serialization.XmlEnumAttribute("0898")] Item0898,
        [System.Xml.Serialization.XmlEnumAttribute("0899")] Item0899,
        [System.Xml.Serialization.XmlEnumAttribute("1001")] Item1001,
        [System.Xml.Serialization.XmlEnumAttribute("1002")] Item1002,
        [System.Xml.Serialization.XmlEnumAttribute("1003")] Item1003,
        [System.Xml.Serialization.XmlEnumAttribute("1004")] Item1004,
        [System.Xml.Serialization.XmlEnumAttribute("1005")] Item1005,
        [System.Xml.Serialization.XmlEnumAttribute("1006")] Item1006,
        [System.Xml.Serialization.XmlEnumAttribute("1007")] Item1007,
        [System.Xml.Serialization.XmlEnumAttribute("1008")] Item1008,
        [System.Xml.Serialization.XmlEnumAttribute("1009")] Item1009,
        [System.Xml.Serialization.XmlEnumAttribute("1010")] Item1010,
        [System.Xml.Serialization.XmlEnumAttribute("1011")] Item1011,
        [System.Xml.Serialization.XmlEnumAttribute("1012")] Item1012,
        [System.Xml.Serialization.XmlEnumAttribute("1013")] Item1013,
        [System.Xml.Serialization.XmlEnumAttribute("1014")] Item1014,
        [System.Xml.Serialization.XmlEnumAttribute("1015")] Item1015,
        [System.Xml.Serialization.XmlEnumAttribute("1016")] Item1016,
        [System.Xml.Serialization.XmlEnumAttribute("1017")] Item1017,
        [System.Xml.Serialization.XmlEnumAttribute("1018")] Item1018,
        [System.Xml.Serialization.XmlEnumAttribute("1019")] Item1019,
        [System.Xml.Serialization.XmlEnumAttribute("1020")] Item1020,
        [System.Xml.Serialization.XmlEnumAttribute("1021")] Item1021,
        [System.Xml.Serialization.XmlEnumAttribute("1022")] Item1022,
        [System.Xml.Serialization.XmlEnumAttribute("1023")] Item1023,
        [System.Xml.Serialization.XmlEnumAttribute("1024")] Item1024,
        [System.Xml.Serialization.XmlEnumAttribute("1025")] Item1025,
        [System.Xml.Serialization.XmlEnumAttribute("1026")] Item1026,
        [System.Xml.Serialization.XmlEnumAttribute("1027")] Item1027,
        [System.Xml.Serialization.XmlEnumAttribute("1028")] Item1028,
        [System.Xml.Serialization.XmlEnumAttribute("1029")] Item1029,
        [System.Xml.Serialization.XmlEnumAttribute("1030")] Item1030,
        [System.Xml.Serialization.XmlEnumAttribute("1031")] Item1031,
        [System.Xml.Serialization.XmlEnumAttribute("1032")] Item1032,
        [System.Xml.Serialization.XmlEnumAttribute("1033")] Item1033,
        [System.Xml.Serialization.XmlEnumAttribute("1034")] Item1034,
        [System.Xml.Serialization.XmlEnumAttribute("1035")] Item1035,
        [System.Xml.Serialization.XmlEnumAttribute("1036")] Item1036,
        [System.Xml.Serialization.XmlEnumAttribute("1037")] Item1037,
        [System.Xml.Serialization.XmlEnumAttribute("1038")] Item1038,
        [System.Xml.Serialization.XmlEnumAttribute("1039")] Item1039,
        [System.Xml.Serialization.XmlEnumAttribute("1040")] Item1040,
        [System.Xml.Serialization.XmlEnumAttribute("1041")] Item1041,
        [System.Xml.Serialization.XmlEnumAttribute("1042")] Item1042,
        [System.Xml.Serialization.XmlEnumAttribute("1043")] Item1043,
        [System.Xml.Serialization.XmlEnumAttribute("1044")] Item1044,
        [System.Xml.Serialization.XmlEnumAttribute("1045")] Item1045,
        [System.Xml.Serialization.XmlEnumAttribute("1046")] Item1046,
        [System.Xml.Serialization.XmlEnumAttribute("1047")] Item1047,
        [System.Xml.Serialization.XmlEnumAttribute("1048")] Item1048,
        [System.Xml.Serialization.XmlEnumAttribute("1049")] Item1049,
        [System.Xml.Serialization.XmlEnumAttribute("1050")] Item1050,
        [System.Xml.Serialization.XmlEnumAttribute("1051")] Item1051,
        [System.Xml.Serialization.XmlEnumAttribute("1052")] Item1052,
        [System.Xml.Serialization.XmlEnumAttribute("1053")] Item1053,
        [System.Xml.Serialization.XmlEnumAttribute("1054")] Item1054,
        [System.Xml.Serialization.XmlEnumAttribute("1055")] Item1055,
        [System.Xml.Serialization.XmlEnumAttribute("1056")] Item1056,
        [System.Xml.Serialization.XmlEnumAttribute("1057")] Item1057,
        [System.Xml.Serialization.XmlEnumAttribute("1058")] Item1058,
        [System.Xml.Serialization.XmlEnumAttribute("1059")] Item1059,
        [System.Xml.Serialization.XmlEnumAttribute("1060")] Item1060,
        [System.Xml.Serialization.XmlEnumAttribute("1061")] Item1061,
        [System.Xml.Serialization.XmlEnumAttribute("1062")] Item1062,
        [System.Xml.Serialization.XmlEnumAttribute("1063")] Item1063,
        [System.Xml.Serialization.XmlEnumAttribute("1064")] Item1064,
        [System.Xml.Serialization.XmlEnumAttribute("1065")] Item1065,
        [System.Xml.Serialization.XmlEnumAttribute("1066")] Item1066,
        [System.Xml.Serialization.XmlEnumAttribute("1067")] Item1067,
        [System.Xml.Serialization.XmlEnumAttribute("1068")] Item1068,
        [System.Xml.Serialization.XmlEnumAttribute("1069")] Item1069,
        [System.Xml.Serialization.XmlEnumAttribute("1070")] Item1070,
        [System.Xml.Serialization.XmlEnumAttribute("1071")] Item1071,
        [System.Xml.Serialization.XmlEnumAttribute("1072")] Item1072,
        [System.Xml.Serialization.XmlEnumAttribute("1073")] Item1073,
        [System.Xml.Serialization.XmlEnumAttribute("1074")] Item1074,
        [System.Xml.Serialization.XmlEnumAttribute("1075")] Item1075,
        [System.Xml.Serialization.XmlEnumAttribute("1076")] Item1076,
        [System.Xml.Serialization.XmlEnumAttribute("1077")] Item1077,
        [System.Xml.Serialization.XmlEnumAttribute("1078")] Item1078,
        [System.Xml.Serialization.XmlEnumAttribute("1079")] Item1079,
        [System.Xml.Serialization.XmlEnumAttribute("1080")] Item1080,
        [System.Xml.Serialization.XmlEnumAttribute("1081")] Item1081,
        [System.Xml.Serialization.XmlEnumAttribute("1082")] Item1082,
        [System.Xml.Serialization.XmlEnumAttribute("1083")] Item1083,
        [System.Xml.Serialization.XmlEnumAttribute("1084")] Item1084,
        [System.Xml.Serialization.XmlEnumAttribute("1085")] Item1085,
        [System.Xml.Serialization.XmlEnumAttribute("1086")] Item1086,
        [System.Xml.Serialization.XmlEnumAttribute("1087")] Item1087,
        [System.Xml.Serialization.XmlEnumAttribute("1088")] Item1088,
        [System.Xml.Serialization.XmlEnumAttribute("1089")] Item1089,
        [System.Xml.Serialization.XmlEnumAttribute("1090")] Item1090,
        [System.Xml.Serialization.XmlEnumAttribute("1091")] Item1091,
        [System.Xml.Serialization.XmlEnumAttribute("1092")] Item1092,
        [System.Xml.Serialization.XmlEnumAttribute("1093")] Item1093,
        [System.Xml.Serialization.XmlEnumAttribute("1094")] Item1094,
        [System.Xml.Serialization.XmlEnumAttribute("1095")] Item1095,
        [System.Xml.Serialization.XmlEnumAttribute("1096")] Item1096,
        [System.Xml.Serialization.XmlEnumAttribute("1097")] Item1097,
        [System.Xml.Serialization.XmlEnumAttribute("1098")] Item1098,
        [System.Xml.Serialization.XmlEnumAttribute("1099")] Item1099,
        [System.Xml.Serialization.XmlEnumAttribute("1201")] Item1201,
        [System.Xml.Serialization.XmlEnumAttribute("1202")] Item1202,
        [System.Xml.Serialization.XmlEnumAttribute("1203")] Item1203,
        [System.Xml.Serialization.XmlEnumAttribute("1204")] Item1204,
        [System.Xml.Serialization.XmlEnumAttribute("1205")] Item1205,
        [System.Xml.Serialization.XmlEnumAttribute("1206")] Item1206,
        [System.Xml.Serialization.XmlEnumAttribute("1207")] Item1207,
        [System.Xml.Serialization.XmlEnumAttribute("1208")] Item1208,
        [System.Xml.Serialization.XmlEnumAttribute("1209")] Item1209,
        [System.Xml.Serialization.XmlEnumAttribute("1210")] Item1210,
        [System.Xml.Serialization.XmlEnumAttribute("1211")] Item1211,
        [System.Xml.Serialization.XmlEnumAttribute("1212")] Item1212,
        [System.Xml.Serialization.XmlEnumAttribute("1213")] Item1213,
        [System.Xml.Serialization.XmlEnumAttribute("1214")] Item1214,
        [System.Xml.Serialization.XmlEnumAttribute("1215")] Item1215,
        [System.Xml.Serialization.XmlEnumAttribute("1216")] Item1216,
        [System.Xml.Serialization.XmlEnumAttribute("1217")] Item1217,
        [System.Xml.Serialization.XmlEnumAttribute("1218")] Item1218,
        [System.Xml.Serialization.XmlEnumAttribute("1219")] Item1219,
        [System.Xml.Serialization.XmlEnumAttribute("1220")] Item1220,
        [System.Xml.Serialization.XmlEnumAttribute("1221")] Item1221,
        [System.Xml.Serialization.XmlEnumAttribute("1222")] Item1222,
        [System.Xml.Serialization.XmlEnumAttribute("1223")] Item1223,
        [System.Xml.Serialization.XmlEnumAttribute("1224")] Item1224,
        [System.Xml.Serialization.XmlEnumAttribute("1225")] Item1225,
        [System.Xml.Serialization.XmlEnumAttribute("1226")] Item1226,
        [System.Xml.Serialization.XmlEnumAttribute("1227")] Item1227,
        [System.Xml.Serialization.XmlEnumAttribute("1228")] Item1228,
        [System.Xml.Serialization.XmlEnumAttribute("1229")] Item1229,
        [System.Xml.Serialization.XmlEnumAttribute("1230")] Item1230,
        [System.Xml.Serialization.XmlEnumAttribute("1231")] Item1231,
        [System.Xml.Serialization.XmlEnumAttribute("1232")] Item1232,
        [System.Xml.Serialization.XmlEnumAttribute("1233")] Item1233,
        [System.Xml.Serialization.XmlEnumAttribute("1234")] Item1234,
        [System.Xml.Serialization.XmlEnumAttribute("1235")] Item1235,
        [System.Xml.Serialization.XmlEnumAttribute("1236")] Item1236,
        [System.Xml.Serialization.XmlEnumAttribute("1237")] Item1237,
        [System.Xml.Serialization.XmlEnumAttribute("1238")] Item1238,
        [System.Xml.Serialization.XmlEnumAttribute("1239")] Item1239,
        [System.Xml.Serialization.XmlEnumAttribute("1240")] Item1240,
        [System.Xml.Serialization.XmlEnumAttribute("1241")] Item1241,
        [System.Xml.Serialization.XmlEnumAttribute("1242")] Item1242,
        [System.Xml.Serialization.XmlEnumAttribute("1243")] Item1243,
        [System.Xml.Serialization.XmlEnumAttribute("1244")] Item1244,
        [System.Xml.Serialization.XmlEnumAttribute("1245")] Item1245,
        [System.Xml.Serialization.XmlEnumAttribute("1246")] Item1246,
        [System.Xml.Serialization.XmlEnumAttribute("1247")] Item1247,
        [System.Xml.Serialization.XmlEnumAttribute("1248")] Item1248,
        [System.Xml.Serialization.XmlEnumAttribute("1249")] Item1249,
        [System.Xml.Serialization.XmlEnumAttribute("1250")] Item1250,
        [System.Xml.Serialization.XmlEnumAttribute("1251")] Item1251,
        [System.Xml.Serialization.XmlEnumAttribute("1252")] Item1252,
        [System.Xml.Serialization.XmlEnumAttribute("1253")] Item1253,
        [System.Xml.Serialization.XmlEnumAttribute("1254")] Item1254,
        [System.Xml.Serialization.XmlEnumAttribute("1255")] Item1255,
        [System.Xml.Serialization.XmlEnumAttribute("1256")] Item1256,
        [System.Xml.Serialization.XmlEnumAttribute("1257")] Item1257,
        [System.Xml.Serialization.XmlEnumAttribute("1258")] Item1258,
        [System.Xml.Serialization.XmlEnumAttribute("1259")] Item1259,
        [System.Xml.Serialization.XmlEnumAttribute("1260")] Item1260,
        [System.Xml.Serialization.XmlEnumAttribute("1261")] Item1261,
        [System.Xml.Serialization.XmlEnumAttribute("1262")] Item1262,
        [System.Xml.Serialization.XmlEnumAttribute("1263")] Item1263,
        [System.Xml.Serialization.XmlEnumAttribute("1264")] Item1264,
        [System.Xml.Serialization.XmlEnumAttribute("1265")] Item1265,
        [System.Xml.Serialization.XmlEnumAttribute("1266")] Item1266,
        [System.Xml.Serialization.XmlEnumAttribute("1267")] Item1267,
        [System.Xml.Serialization.XmlEnumAttribute("1268")] Item1268,
        [System.Xml.Serialization.XmlEnumAttribute("1269")] Item1269,
        [System.Xml.Serialization.XmlEnumAttribute("1270")] Item1270,
        [System.Xml.Serialization.XmlEnumAttribute("1271")] Item1271,
        [System.Xml.Serialization.XmlEnumAttribute("1272")] Item1272,
        [System.Xml.Serialization.XmlEnumAttribute("1273")] Item1273,
        [System.Xml.Serialization.XmlEnumAttribute("1274")] Item1274,
        [System.Xml.Serialization.XmlEnumAttribute("1275")] Item1275,
        [System.Xml.Serialization.XmlEnumAttribute("1276")] Item1276,
        [System.Xml.Serialization.XmlEnumAttribute("1277")] Item1277,
        [System.Xml.Serialization.XmlEnumAttribute("1278")] Item1278,
        [System.Xml.Serialization.XmlEnumAttribute("1279")] Item1279,
        [System.Xml.Serialization.XmlEnumAttribute("1280")] Item1280,
        [System.Xml.Serialization.XmlEnumAttribute("1281")] Item1281,
        [System.Xml.Serialization.XmlEnumAttribute("1282")] Item1282,
        [System.Xml.Serialization.XmlEnumAttribute("1283")] Item1283,
        [System.Xml.Serialization.XmlEnumAttribute("1284")] Item1284,
        [System.Xml.Serialization.XmlEnumAttribute("1285")] Item1285,
        [System.Xml.Serialization.XmlEnumAttribute("1286")] Item1286,
        [System.Xml.Serialization.XmlEnumAttribute("1287")] Item1287,
        [System.Xml.Serialization.XmlEnumAttribute("1288")] Item1288,
        [System.Xml.Serialization.XmlEnumAttribute("1289")] Item1289,
        [System.Xml.Serialization.XmlEnumAttribute("1290")] Item1290,
        [System.Xml.Serialization.XmlEnumAttribute("1291")] Item1291,
        [System.Xml.Serialization.XmlEnumAttribute("1292")] Item1292,
        [System.Xml.Serialization.XmlEnumAttribute("1293")] Item1293,
        [System.Xml.Serialization.XmlEnumAttribute("1294")] Item1294,
        [System.Xml.Serialization.XmlEnumAttribute("1295")] Item1295,
        [System.Xml.Serialization.XmlEnumAttribute("1296")] Item1296,
        [System.Xml.Serialization.XmlEnumAttribute("1297")] Item1297,
        [System.Xml.Serialization.XmlEnumAttribute("1298")] Item1298,
        [System.Xml.Serialization.XmlEnumAttribute("1299")] Item1299,
        [System.Xml.Serialization.XmlEnumAttribute("1401")] Item1401,
        [System.Xml.Serialization.XmlEnumAttribute("1402")] Item1402,
        [System.Xml.Serialization.XmlEnumAttribute("1403")] Item1403,
        [System.Xml.Serialization.XmlEnumAttribute("1404")] Item1404,
        [System.Xml.Serialization.XmlEnumAttribute("1405")] Item1405,
        [System.Xml.Serialization.XmlEnumAttribute("1406")] Item1406,
        [System.Xml.Serialization.XmlEnumAttribute("1407")] Item1407,
        [System.Xml.Serialization.XmlEnumAttribute("1408")] Item1408,
        [System.Xml.Serialization.XmlEnumAttribute("1409")] Item1409,
        [System.Xml.Serialization.XmlEnumAttribute("1410")] Item1410,
        [System.Xml.Serialization.XmlEnumAttribute("1411")] Item1411,
        [System.Xml.Serialization.XmlEnumAttribute("1412")] Item1412,
        [System.Xml.Serialization.XmlEnumAttribute("1413")] Item1413,
        [System.Xml.Serialization.XmlEnumAttribute("1414")] Item1414,
        [System.Xml.Serialization.XmlEnumAttribute("1415")] Item1415,
        [System.Xml.Serialization.XmlEnumAttribute("1416")] Item1416,
        [System.Xml.Serialization.XmlEnumAttribute("1417")] Item1417,
        [System.Xml.Serialization.XmlEnumAttribute("1418")] Item1418,
        [System.Xml.Serialization.XmlEnumAttribute("1419")] Item1419,
        [System.Xml.Serialization.XmlEnumAttribute("1420")] Item1420,
        [System.Xml.Serialization.XmlEnumAttribute("1421")] Item1421,
        [System.Xml.Serialization.XmlEnumAttribute("1422")] Item1422,
        [System.Xml.Serialization.XmlEnumAttribute("1423")] Item1423,
        [System.Xml.Serialization.XmlEnumAttribute("1424")] Item1424,
        [System.Xml.Serialization.XmlEnumAttribute("1425")] Item1425,
        [System.Xml.Serialization.XmlEnumAttribute("1426")] Item1426,
        [System.Xml.Serialization.XmlEnumAttribute("1427")] Item1427,
        [System.Xml.Serialization.XmlEnumAttribute("1428")] Item1428,
        [System.Xml.Serialization.XmlEnumAttribute("1429")] Item1429,
        [System.Xml.Serialization.XmlEnumAttribute("1430")] Item1430,
        [System.Xml.Serialization.XmlEnumAttribute("1431")] Item1431,
        [System.Xml.Serialization.XmlEnumAttribute("1432")] Item1432,
        [System.Xml.Serialization.XmlEnumAttribute("1433")] Item1433,
        [System.Xml.Serialization.XmlEnumAttribute("1434")] Item1434,
        [System.Xml.Serialization.XmlEnumAttribute("1435")] Item1435,
        [System.Xml.Serialization.XmlEnumAttribute("1436")] Item1436,
        [System.Xml.Serialization.XmlEnumAttribute("1437")] Item1437,
        [System.Xml.Serialization.XmlEnumAttribute("1438")] Item1438,
        [System.Xml.Serialization.XmlEnumAttribute("1439")] Item1439,
        [System.Xml.Serialization.XmlEnumAttribute("1440")] Item1440,
        [System.Xml.Serialization.XmlEnumAttribute("1441")] Item1441,
        [System.Xml.Serialization.XmlEnumAttribute("1442")] Item1442,
        [System.Xml.Serialization.XmlEnumAttribute("1443")] Item1443,
        [System.Xml.Serialization.XmlEnumAttribute("1444")] Item1444,
        [System.Xml.Serialization.XmlEnumAttribute("1445")] Item1445,
        [System.Xml.Serialization.XmlEnumAttribute("1446")] Item1446,
        [System.Xml.Serialization.XmlEnumAttribute("1447")] Item1447,
        [System.Xml.Serialization.XmlEnumAttribute("1448")] Item1448,
        [System.Xml.Serialization.XmlEnumAttribute("1449")] Item1449,
        [System.Xml.Serialization.XmlEnumAttribute("1450")] Item1450,
        [System.Xml.Serialization.XmlEnumAttribute("1451")] Item1451,
        [System.Xml.Serialization.XmlEnumAttribute("1452")] Item1452,
        [System.Xml.Serialization.XmlEnumAttribute("1453")] Item1453,
        [System.Xml.Serialization.XmlEnumAttribute("1454")] Item1454,
        [System.Xml.Serialization.XmlEnumAttribute("1455")] Item1455,
        [System.Xml.Serialization.XmlEnumAttribute("1456")] Item1456,
        [System.Xml.Serialization.XmlEnumAttribute("1457")] Item1457,
        [System.Xml.Serialization.XmlEnumAttribute("1458")] Item1458,
        [System.Xml.Serialization.XmlEnumAttribute("1459")] Item1459,
        [System.Xml.Serialization.XmlEnumAttribute("1460")] Item1460,
        [System.Xml.Serialization.XmlEnumAttribute("1461")] Item1461,
        [System.Xml.Serialization.XmlEnumAttribute("1462")] Item1462,
        [System.Xml.Serialization.XmlEnumAttribute("1463")] Item1463,
        [System.Xml.Serialization.XmlEnumAttribute("1464")] Item1464,
        [System.Xml.Serialization.XmlEnumAttribute("1465")] Item1465,
        [System.Xml.Serialization.XmlEnumAttribute("1466")] Item1466,
        [System.Xml.Serialization.XmlEnumAttribute("1467")] Item1467,
        [System.Xml.Serialization.XmlEnumAttribute("1468")] Item1468,
        [System.Xml.Serialization.XmlEnumAttribute("1469")] Item1469,
        [System.Xml.Serialization.XmlEnumAttribute("1470")] Item1470,
        [System.Xml.Serialization.XmlEnumAttribute("1471")] Item1471,
        [System.Xml.Serialization.XmlEnumAttribute("1472")] Item1472,
        [System.Xml.Serialization.XmlEnumAttribute("1473")] Item1473,
        [System.Xml.Serialization.XmlEnumAttribute("1474")] Item1474,
        [System.Xml.Serialization.XmlEnumAttribute("1475")] Item1475,
        [System.Xml.Serialization.XmlEnumAttribute("1476")] Item1476,
        [System.Xml.Serialization.XmlEnumAttribute("1477")] Item1477,
        [System.Xml.Serialization.XmlEnumAttribute("1478")] Item1478,
        [System.Xml.Serialization.XmlEnumAttribute("1479")] Item1479,
        [System.Xml.Serialization.XmlEnumAttribute("1480")] Item1480,
        [System.Xml.Serialization.XmlEnumAttribute("1481")] Item1481,
        [System.Xml.Serialization.XmlEnumAttribute("1482")] Item1482,
        [System.Xml.Serialization.XmlEnumAttribute("1483")] Item1483,
        [System.Xml.Serialization.XmlEnumAttribute("1484")] Item1484,
        [System.Xml.Serialization.XmlEnumAttribute("1485")] Item1485,
        [System.Xml.Serialization.XmlEnumAttribute("1486")] Item1486,
        [System.Xml.Serialization.XmlEnumAttribute("1487")] Item1487,
        [System.Xml.Serialization.XmlEnumAttribute("1488")] Item1488,
        [System.Xml.Serialization.XmlEnumAttribute("1489")] Item1489,
        [System.Xml.Serialization.XmlEnumAttribute("1490")] Item1490,
        [System.Xml.Serialization.XmlEnumAttribute("1491")] Item1491,
        [System.Xml.Serialization.XmlEnumAttribute("1492")] Item1492,
        [System.Xml.Serialization.XmlEnumAttribute("1493")] Item1493,
        [System.Xml.Serialization.XmlEnumAttribute("1494")] Item1494,
        [System.Xml.Serialization.XmlEnumAttribute("1495")] Item1495,
        [System.Xml.Serialization.XmlEnumAttribute("1496")] Item1496,
        [System.Xml.Serialization.XmlEnumAttribute("1497")] Item1497,
        [System.Xml.Serialization.XmlEnumAttribute("1498")] Item1498,
        [System.Xml.Serialization.XmlEnumAttribute("1499")] Item1499,
        [System.Xml.Serialization.XmlEnumAttribute("1601")] Item1601,
        [System.Xml.Serialization.XmlEnumAttribute("1602")] Item1602,
        [System.Xml.Serialization.XmlEnumAttribute("1603")] Item1603,
        [System.Xml.Serialization.XmlEnumAttribute("1604")] Item1604,
        [System.Xml.Serialization.XmlEnumAttribute("1605")] Item1605,
        [System.Xml.Serialization.XmlEnumAttribute("1606")] Item1606,
        [System.Xml.Serialization.XmlEnumAttribute("1607")] Item1607,
        [System.Xml.Serialization.XmlEnumAttribute("1608")] Item1608,
        [System.Xml.Serialization.XmlEnumAttribute("1609")] Item1609,
        [System.Xml.Serialization.XmlEnumAttribute("1610")] Item1610,
        [System.Xml.Serialization.XmlEnumAttribute("1611")] Item1611,
        [System.Xml.Serialization.XmlEnumAttribute("1612")] Item1612,
        [System.Xml.Serialization.XmlEnumAttribute("1613")] Item1613,
        [System.Xml.Serialization.XmlEnumAttribute("1614")] Item1614,
        [System.Xml.Serialization.XmlEnumAttribute("1615")] Item1615,
        [System.Xml.Serialization.XmlEnumAttribute("1616")] Item1616,
        [System.Xml.Serialization.XmlEnumAttribute("1617")] Item1617,
        [System.Xml.Serialization.XmlEnumAttribute("1618")] Item1618,
        [System.Xml.Serialization.XmlEnumAttribute("1619")] Item1619,
        [System.Xml.Serialization.XmlEnumAttribute("1620")] Item1620,
        [System.Xml.Serialization.XmlEnumAttribute("1621")] Item1621,
        [System.Xml.Serialization.XmlEnumAttribute("1622")] Item1622,
        [System.Xml.Serialization.XmlEnumAttribute("1623")] Item1623,
        [System.Xml.Serialization.XmlEnumAttribute("1624")] Item1624,
        [System.Xml.Serialization.XmlEnumAttribute("1625")] Item1625,
        [System.Xml.Serialization.XmlEnumAttribute("1626")] Item1626,
        [System.Xml.Serialization.XmlEnumAttribute("1627")] Item1627,
        [System.Xml.Serialization.XmlEnumAttribute("1628")] Item1628,
        [System.Xml.Serialization.XmlEnumAttribute("1629")] Item1629,
        [System.Xml.Serialization.XmlEnumAttribute("1630")] Item1630,
        [System.Xml.Serialization.XmlEnumAttribute("1631")] Item1631,
        [System.Xml.Serialization.XmlEnumAttribute("1632")] Item1632,
        [System.Xml.Serialization.XmlEnumAttribute("1633")] Item1633,
        [System.Xml.Serialization.XmlEnumAttribute("1634")] Item1634,
        [System.Xml.Serialization.XmlEnumAttribute("1635")] Item1635,
        [System.Xml.Serialization.XmlEnumAttribute("1636")] Item1636,
        [System.Xml.Serialization.XmlEnumAttribute("1637")] Item1637,
        [System.Xml.Serialization.XmlEnumAttribute("1638")] Item1638,
        [System.Xml.Serialization.XmlEnumAttribute("1639")] Item1639,
        [System.Xml.Serialization.XmlEnumAttribute("1640")] Item1640,
        [System.Xml.Serialization.XmlEnumAttribute("1641")] Item1641,
        [System.Xml.Serialization.XmlEnumAttribute("1642")] Item1642,
        [System.Xml.Serialization.XmlEnumAttribute("1643")] Item1643,
        [System.Xml.Serialization.XmlEnumAttribute("1644")] Item1644,
        [System.Xml.Serialization.XmlEnumAttribute("1645")] Item1645,
        [System.Xml.Serialization.XmlEnumAttribute("1646")] Item1646,
        [System.Xml.Serialization.XmlEnumAttribute("1647")] Item1647,
        [System.Xml.Serialization.XmlEnumAttribute("1648")] Item1648,
        [System.Xml.Serialization.XmlEnumAttribute("1649")] Item1649,
        [System.Xml.Serialization.XmlEnumAttribute("1650")] Item1650,
        [System.Xml.Serialization.XmlEnumAttribute("1651")] Item1651,
        [System.Xml.Serialization.XmlEnumAttribute("1652")] Item1652,
        [System.Xml.Serialization.XmlEnumAttribute("1653")] Item1653,
        [System.Xml.Serialization.XmlEnumAttribute("1654")] Item1654,
        [System.Xml.Serialization.XmlEnumAttribute("1655")] Item1655,
        [System.Xml.Serialization.XmlEnumAttribute("1656")] Item1656,
        [System.Xml.Serialization.XmlEnumAttribute("1657")] Item1657,
        [System.Xml.Serialization.XmlEnumAttribute("1658")] Item1658,
        [System.Xml.Serialization.XmlEnumAttribute("1659")] Item1659,
        [System.Xml.Serialization.XmlEnumAttribute("1660")] Item1660,
        [System.Xml.Serialization.XmlEnumAttribute("1661")] Item1661,
        [System.Xml.Serialization.XmlEnumAttribute("1662")] Item1662,
        [System.Xml.Serialization.XmlEnumAttribute("1663")] Item1663,
        [System.Xml.Serialization.XmlEnumAttribute("1664")] Item1664,
        [System.Xml.Serialization.XmlEnumAttribute("1665")] Item1665,
        [System.Xml.Serialization.XmlEnumAttribute("1666")] Item1666,
        [System.Xml.Serialization.XmlEnumAttribute("1667")] Item1667,
        [System.Xml.Serialization.XmlEnumAttribute("1668")] Item1668,
        [System.Xml.Serialization.XmlEnumAttribute("1669")] Item1669,
        [System.Xml.Serialization.XmlEnumAttribute("1670")] Item1670,
        [System.Xml.Serialization.XmlEnumAttribute("1671")] Item1671,
        [System.Xml.Serialization.XmlEnumAttribute("1672")] Item1672,
        [System.Xml.Serialization.XmlEnumAttribute("1673")] Item1673,
        [System.Xml.Serialization.XmlEnumAttribute("1674")] Item1674,
        [System.Xml.Serialization.XmlEnumAttribute("1675")] Item1675,
        [System.Xml.Serialization.XmlEnumAttribute("1676")] Item1676,
        [System.Xml.Serialization.XmlEnumAttribute("1677")] Item1677,
        [System.Xml.Serialization.XmlEnumAttribute("1678")] Item1678,
        [System.Xml.Serialization.XmlEnumAttribute("1679")] Item1679,
        [System.Xml.Serialization.XmlEnumAttribute("1680")] Item1680,
        [System.Xml.Serialization.XmlEnumAttribute("1681")] Item1681,
        [System.Xml.Serialization.XmlEnumAttribute("1682")] Item1682,
        [System.Xml.Serialization.XmlEnumAttribute("1683")] Item1683,
        [System.Xml.Serialization.XmlEnumAttribute("1684")] Item1684,
        [System.Xml.Serialization.XmlEnumAttribute("1685")] Item1685,
        [System.Xml.Serialization.XmlEnumAttribute("1686")] Item1686,
        [System.Xml.Serialization.XmlEnumAttribute("1687")] Item1687,
        [System.Xml.Serialization.XmlEnumAttribute("1688")] Item1688,
        [System.Xml.Serialization.XmlEnumAttribute("1689")] Item1689,
        [System.Xml.Serialization.XmlEnumAttribute("1690")] Item1690,
        [System.Xml.Serialization.XmlEnumAttribute("1691")] Item1691,
        [System.Xml.Serialization.XmlEnumAttribute("1692")] Item1692,
        [System.Xml.Serialization.XmlEnumAttribute("1693")] Item1693,
        [System.Xml.Serialization.XmlEnumAttribute("1694")] Item1694,
        [System.Xml.Serialization.XmlEnumAttribute("1695")] Item1695,
        [System.Xml.Serialization.XmlEnumAttribute("1696")] Item1696,
        [System.Xml.Serialization.XmlEnumAttribute("1697")] Item1697,
        [System.Xml.Serialization.XmlEnumAttribute("1698")] Item1698,
        [System.Xml.Serialization.XmlEnumAttribute("1699")] Item1699,
        [System.Xml.Serialization.XmlEnumAttribute("1801")] Item1801,
        [System.Xml.Serialization.XmlEnumAttribute("1802")] Item1802,
        [System.Xml.Serialization.XmlEnumAttribute("1803")] Item1803,
        [System.Xml.Serialization.XmlEnumAttribute("1804")] Item1804,
        [System.Xml.Serialization.XmlEnumAttribute("1805")] Item1805,
        [System.Xml.Serialization.XmlEnumAttribute("1806")] Item1806,
        [System.Xml.Serialization.XmlEnumAttribute("1807")] Item1807,
        [System.Xml.Serialization.XmlEnumAttribute("1808")] Item1808,
        [System.Xml.Serialization.XmlEnumAttribute("1809")] Item1809,
        [System.Xml.Serialization.XmlEnumAttribute("1810")] Item1810,
        [System.Xml.Serialization.XmlEnumAttribute("1811")] Item1811,
        [System.Xml.Serialization.XmlEnumAttribute("1812")] Item1812,
        [System.Xml.Serialization.XmlEnumAttribute("1813")] Item1813,
        [System.Xml.Serialization.XmlEnumAttribute("1814")] Item1814,
        [System.Xml.Serialization.XmlEnumAttribute("1815")] Item1815,
        [System.Xml.Serialization.XmlEnumAttribute("1816")] Item1816,
        [System.Xml.Serialization.XmlEnumAttribute("1817")] Item1817,
        [System.Xml.Serialization.XmlEnumAttribute("1818")] Item1818,
        [System.Xml.Serialization.XmlEnumAttribute("1819")] Item1819,
        [System.Xml.Serialization.XmlEnumAttribute("1820")] Item1820,
        [System.Xml.Serialization.XmlEnumAttribute("1821")] Item1821,
        [System.Xml.Serialization.XmlEnumAttribute("1822")] Item1822,
        [System.Xml.Serialization.XmlEnumAttribute("1823")] Item1823,
        [System.Xml.Serialization.XmlEnumAttribute("1824")] Item1824,
        [System.Xml.Serialization.XmlEnumAttribute("1825")] Item1825,
        [System.Xml.Serialization.XmlEnumAttribute("1826")] Item1826,
        [System.Xml.Serialization.XmlEnumAttribute("1827")] Item1827,
        [System.Xml.Serialization.XmlEnumAttribute("1828")] Item1828,
        [System.Xml.Serialization.XmlEnumAttribute("1829")] Item1829,
        [System.Xml.Serialization.XmlEnumAttribute("1830")] Item1830,
        [System.Xml.Serialization.XmlEnumAttribute("1831")] Item1831,
        [System.Xml.Serialization.XmlEnumAttribute("1832")] Item1832,
        [System.Xml.Serialization.XmlEnumAttribute("1833")] Item1833,
        [System.Xml.Serialization.XmlEnumAttribute("1834")] Item1834,
        [System.Xml.Serialization.XmlEnumAttribute("1835")] Item1835,
        [System.Xml.Serialization.XmlEnumAttribute("1836")] Item1836,
        [System.Xml.Serialization.XmlEnumAttribute("1837")] Item1837,
        [System.Xml.Serialization.XmlEnumAttribute("1838")] Item1838,
        [System.Xml.Serialization.XmlEnumAttribute("1839")] Item1839,
        [System.Xml.Serialization.XmlEnumAttribute("1840")] Item1840,
        [System.Xml.Serialization.XmlEnumAttribute("1841")] Item1841,
        [System.Xml.Serialization.XmlEnumAttribute("1842")] Item1842,
        [System.Xml.Serialization.XmlEnumAttribute("1843")] Item1843,
        [System.Xml.Serialization.XmlEnumAttribute("1844")] Item1844,
        [System.Xml.Serialization.XmlEnumAttribute("1845")] Item1845,
        [System.Xml.Serialization.XmlEnumAttribute("1846")] Item1846,
        [System.Xml.Serialization.XmlEnumAttribute("1847")] Item1847,
        [System.Xml.Serialization.XmlEnumAttribute("1848")] Item1848,
        [System.Xml.Serialization.XmlEnumAttribute("1849")] Item1849,
        [System.Xml.Serialization.XmlEnumAttribute("1850")] Item1850,
        [System.Xml.Serialization.XmlEnumAttribute("1851")] Item1851,
        [System.Xml.Serialization.XmlEnumAttribute("1852")] Item1852,
        [System.Xml.Serialization.XmlEnumAttribute("1853")] Item1853,
        [System.Xml.Serialization.XmlEnumAttribute("1854")] Item1854,
        [System.Xml.Serialization.XmlEnumAttribute("1855")] Item1855,
        [System.Xml.Serialization.XmlEnumAttribute("1856")] Item1856,
        [System.Xml.Serialization.XmlEnumAttribute("1857")] Item1857,
        [System.Xml.Serialization.XmlEnumAttribute("1858")] Item1858,
        [System.Xml.Serialization.XmlEnumAttribute("1859")] Item1859,
        [System.Xml.Serialization.XmlEnumAttribute("1860")] Item1860,
        [System.Xml.Serialization.XmlEnumAttribute("1861")] Item1861,
        [System.Xml.Serialization.XmlEnumAttribute("1862")] Item1862,
        [System.Xml.Serialization.XmlEnumAttribute("1863")] Item1863,
        [System.Xml.Serialization.XmlEnumAttribute("1864")] Item1864,
        [System.Xml.Serialization.XmlEnumAttribute("1865")] Item1865,
        [System.Xml.Serialization.XmlEnumAttribute("1866")] Item1866,
        [System.Xml.Serialization.XmlEnumAttribute("1867")] Item1867,
        [System.Xml.Serialization.XmlEnumAttribute("1868")] Item1868,
        [System.Xml.Serialization.XmlEnumAttribute("1869")] Item1869,
        [System.Xml.Serialization.XmlEnumAttribute("1870")] Item1870,
        [System.Xml.Serialization.XmlEnumAttribute("1871")] Item1871,
        [System.Xml.Serialization.XmlEnumAttribute("1872")] Item1872,
        [System.Xml.Serialization.XmlEnumAttribute("1873")] Item1873,
        [System.Xml.Serialization.XmlEnumAttribute("1874")] Item1874,
        [System.Xml.Serialization.XmlEnumAttribute("1875")] Item1875,
        [System.Xml.Serialization.XmlEnumAttribute("1876")] Item1876,
        [System.Xml.Serialization.XmlEnumAttribute("1877")] Item1877,
        [System.Xml.Serialization.XmlEnumAttribute("1878")] Item1878,
        [System.Xml.Serialization.XmlEnumAttribute("1879")] Item1879,
        [System.Xml.Serialization.XmlEnumAttribute("1880")] Item1880,
        [System.Xml.Serialization.XmlEnumAttribute("1881")] Item1881,
        [System.Xml.Serialization.XmlEnumAttribute("1882")] Item1882,
        [System.Xml.Serialization.XmlEnumAttribute("1883")] Item1883,
        [System.Xml.Serialization.XmlEnumAttribute("1884")] Item1884,
        [System.Xml.Serialization.XmlEnumAttribute("1885")] Item1885,
        [System.Xml.Serialization.XmlEnumAttribute("1886")] Item1886,
        [System.Xml.Serialization.XmlEnumAttribute("1887")] Item1887,
        [System.Xml.Serialization.XmlEnumAttribute("1888")] Item1888,
        [System.Xml.Serialization.XmlEnumAttribute("1889")] Item1889,
        [System.Xml.Serialization.XmlEnumAttribute("1890")] Item1890,
        [System.Xml.Serialization.XmlEnumAttribute("1891")] Item1891,
        [System.Xml.Serialization.XmlEnumAttribute("1892")] Item1892,
        [System.Xml.Serialization.XmlEnumAttribute("1893")] Item1893,
        [System.Xml.Serialization.XmlEnumAttribute("1894")] Item1894,
        [System.Xml.Serialization.XmlEnumAttribute("1895")] Item1895,
        [System.Xml.Serialization.XmlEnumAttribute("1896")] Item1896,
        [System.Xml.Serialization.XmlEnumAttribute("1897")] Item1897,
        [System.Xml.Serialization.XmlEnumAttribute("1898")] Item1898,
        [System.Xml.Serialization.XmlEnumAttribute("1899")] Item1899,
        [System.Xml.Serialization.XmlEnumAttribute("2001")] Item2001,
        [System.Xml.Serialization.XmlEnumAttribute("2002")] Item2002,
        [System.Xml.Serialization.XmlEnumAttribute("2003")] Item2003,
        [System.Xml.Serialization.XmlEnumAttribute("2004")] Item2004,
        [System.Xml.Serialization.XmlEnumAttribute("2005")] Item2005,
        [System.Xml.Serialization.XmlEnumAttribute("2006")] Item2006,
        [System.Xml.Serialization.XmlEnumAttribute("2007")] Item2007,
        [System.Xml.Serialization.XmlEnumAttribute("2008")] Item2008,
        [System.Xml.Serialization.XmlEnumAttribute("2009")] Item2009,
        [System.Xml.Serialization.XmlEnumAttribute("2010")] Item2010,
        [System.Xml.Serialization.XmlEnumAttribute("2011")] Item2011,
        [System.Xml.Serialization.XmlEnumAttribute("2012")] Item2012,
        [System.Xml.Serialization.XmlEnumAttribute("2013")] Item2013,
        [System.Xml.Serialization.XmlEnumAttribute("2014")] Item2014,
        [System.Xml.Serialization.XmlEnumAttribute("2015")] Item2015,
        [System.Xml.Serialization.XmlEnumAttribute("2016")] Item2016,
        [System.Xml.Serialization.XmlEnumAttribute("2017")] Item2017,
        [System.Xml.Serialization.XmlEnumAttribute("2018")] Item2018,
        [System.Xml.Serialization.XmlEnumAttribute("2019")] Item2019,
        [System.Xml.Serialization.XmlEnumAttribute("2020")] Item2020,
        [System.Xml.Serialization.XmlEnumAttribute("2021")] Item2021,
        [System.Xml.Serialization.XmlEnumAttribute("2022")] Item2022,
        [System.Xml.Serialization.XmlEnumAttribute("2023")] Item2023,
        [System.Xml.Serialization.XmlEnumAttribute("2024")] Item2024,
        [System.Xml.Serialization.XmlEnumAttribute("2025")] Item2025,
        [System.Xml.Serialization.XmlEnumAttribute("2026")] Item2026,
        [System.Xml.Serialization.XmlEnumAttribute("2027")] Item2027,
        [System.Xml.Serialization.XmlEnumAttribute("2028")] Item2028,
        [System.Xml.Serialization.XmlEnumAttribute("2029")] Item2029,
        [System.Xml.Serialization.XmlEnumAttribute("2030")] Item2030,
        [System.Xml.Serialization.XmlEnumAttribute("2031")] Item2031,
        [System.Xml.Serialization.XmlEnumAttribute("2032")] Item2032,
        [System.Xml.Serialization.XmlEnumAttribute("2033")] Item2033,
        [System.Xml.Serialization.XmlEnumAttribute("2034")] Item2034,
        [System.Xml.Serialization.XmlEnumAttribute("2035")] Item2035,
        [System.Xml.Serialization.XmlEnumAttribute("2036")] Item2036,
        [System.Xml.Serialization.XmlEnumAttribute("2037")] Item2037,
        [System.Xml.Serialization.XmlEnumAttribute("2038")] Item2038,
        [System.Xml.Serialization.XmlEnumAttribute("2039")] Item2039,
        [System.Xml.Serialization.XmlEnumAttribute("2040")] Item2040,
        [System.Xml.Serialization.XmlEnumAttribute("2041")] Item2041,
        [System.Xml.Serialization.XmlEnumAttribute("2042")] Item2042,
        [System.Xml.Serialization.XmlEnumAttribute("2043")] Item2043,
        [System.Xml.Serialization.XmlEnumAttribute("2044")] Item2044,
        [System.Xml.Serialization.XmlEnumAttribute("2045")] Item2045,
        [System.Xml.Serialization.XmlEnumAttribute("2046")] Item2046,
        [System.Xml.Serialization.XmlEnumAttribute("2047")] Item2047,
        [System.Xml.Serialization.XmlEnumAttribute("2048")] Item2048,
        [System.Xml.Serialization.XmlEnumAttribute("2049")] Item2049,
        [System.Xml.Serialization.XmlEnumAttribute("2050")] Item2050,
        [System.Xml.Serialization.XmlEnumAttribute("2051")] Item2051,
        [System.Xml.Serialization.XmlEnumAttribute("2052")] Item2052,
        [System.Xml.Serialization.XmlEnumAttribute("2053")] Item2053,
        [System.Xml.Serialization.XmlEnumAttribute("2054")] Item2054,
        [System.Xml.Serialization.XmlEnumAttribute("2055")] Item2055,
        [System.Xml.Serialization.XmlEnumAttribute("2056")] Item2056,
        [System.Xml.Serialization.XmlEnumAttribute("2057")] Item2057,
        [System.Xml.Serialization.XmlEnumAttribute("2058")] Item2058,
        [System.Xml.Serialization.XmlEnumAttribute("2059")] Item2059,
        [System.Xml.Serialization.XmlEnumAttribute("2060")] Item2060,
        [System.Xml.Serialization.XmlEnumAttribute("2061")] Item2061,
        [System.Xml.Serialization.XmlEnumAttribute("2062")] Item2062,
        [System.Xml.Serialization.XmlEnumAttribute("2063")] Item2063,
        [System.Xml.Serialization.XmlEnumAttribute("2064")] Item2064,
        [System.Xml.Serialization.XmlEnumAttribute("2065")] Item2065,
        [System.Xml.Serialization.XmlEnumAttribute("2066")] Item2066,
        [System.Xml.Serialization.XmlEnumAttribute("2067")] Item2067,
        [System.Xml.Serialization.XmlEnumAttribute("2068")] Item2068,
        [System.Xml.Serialization.XmlEnumAttribute("2069")] Item2069,
        [System.Xml.Serialization.XmlEnumAttribute("2070")] Item2070,
        [System.Xml.Serialization.XmlEnumAttribute("2071")] Item2071,
        [System.Xml.Serialization.XmlEnumAttribute("2072")] Item2072,
        [System.Xml.Serialization.XmlEnumAttribute("2073")] Item2073,
        [System.Xml.Serialization.XmlEnumAttribute("2074")] Item2074,
        [System.Xml.Serialization.XmlEnumAttribute("2075")] Item2075,
        [System.Xml.Serialization.XmlEnumAttribute("2076")] Item2076,
        [System.Xml.Serialization.XmlEnumAttribute("2077")] Item2077,
        [System.Xml.Serialization.XmlEnumAttribute("2078")] Item2078,
        [System.Xml.Serialization.XmlEnumAttribute("2079")] Item2079,
        [System.Xml.Serialization.XmlEnumAttribute("2080")] Item2080,
        [System.Xml.Serialization.XmlEnumAttribute("2081")] Item2081,
        [System.Xml.Serialization.XmlEnumAttribute("2082")] Item2082,
        [System.Xml.Serialization.XmlEnumAttribute("2083")] Item2083,
        [System.Xml.Serialization.XmlEnumAttribute("2084")] Item2084,
        [System.Xml.Serialization.XmlEnumAttribute("2085")] Item2085,
        [System.Xml.Serialization.XmlEnumAttribute("2086")] Item2086,
        [System.Xml.Serialization.XmlEnumAttribute("2087")] Item2087,
        [System.Xml.Serialization.XmlEnumAttribute("2088")] Item2088,
        [System.Xml.Serialization.XmlEnumAttribute("2089")] Item2089,
        [System.Xml.Serialization.XmlEnumAttribute("2090")] Item2090,
        [System.Xml.Serialization.XmlEnumAttribute("2091")] Item2091,
        [System.Xml.Serialization.XmlEnumAttribute("2092")] Item2092,
        [System.Xml.Serialization.XmlEnumAttribute("2093")] Item2093,
        [System.Xml.Serialization.XmlEnumAttribute("2094")] Item2094,
        [System.Xml.Serialization.XmlEnumAttribute("2095")] Item2095,
        [System.Xml.Serialization.XmlEnumAttribute("2096")] Item2096,
        [System.Xml.Serialization.XmlEnumAttribute("2097")] Item2097,
        [System.Xml.Serialization.XmlEnumAttribute("2098")] Item2098,
        [System.Xml.Serialization.XmlEnumAttribute("2099")] Item2099,
        [System.Xml.Serialization.XmlEnumAttribute("2201")] Item2201,
        [System.Xml.Serialization.XmlEnumAttribute("2202")] Item2202,
        [System.Xml.Serialization.XmlEnumAttribute("2203")] Item2203,
        [System.Xml.Serialization.XmlEnumAttribute("2204")] Item2204,
        [System.Xml.Serialization.XmlEnumAttribute("2205")] Item2205,
        [System.Xml.Serialization.XmlEnumAttribute("2206")] Item2206,
        [System.Xml.Serialization.XmlEnumAttribute("2207")] Item2207,
        [System.Xml.Serialization.XmlEnumAttribute("2208")] Item2208,
        [System.Xml.Serialization.XmlEnumAttribute("2209")] Item2209,
        [System.Xml.Serialization.XmlEnumAttribute("2210")] Item2210,
        [System.Xml.Serialization.XmlEnumAttribute("2211")] Item2211,
        [System.Xml.Serialization.XmlEnumAttribute("2212")] Item2212,
        [System.Xml.Serialization.XmlEnumAttribute("2213")] Item2213,
        [System.Xml.Serialization.XmlEnumAttribute("2214")] Item2214,
        [System.Xml.Serialization.XmlEnumAttribute("2215")] Item2215,
        [System.Xml.Serialization.XmlEnumAttribute("2216")] Item2216,
        [System.Xml.Serialization.XmlEnumAttribute("2217")] Item2217,
        [System.Xml.Serialization.XmlEnumAttribute("2218")] Item2218,
        [System.Xml.Serialization.XmlEnumAttribute("2219")] Item2219,
        [System.Xml.Serialization.XmlEnumAttribute("2220")] Item2220,
        [System.Xml.Serialization.XmlEnumAttribute("2221")] Item2221,
        [System.Xml.Serialization.XmlEnumAttribute("2222")] Item2222,
        [System.Xml.Serialization.XmlEnumAttribute("2223")] Item2223,
        [System.Xml.Serialization.XmlEnumAttribute("2224")] Item2224,
        [System.Xml.Serialization.XmlEnumAttribute("2225")] Item2225,
        [System.Xml.Serialization.XmlEnumAttribute("2226")] Item2226,
        [System.Xml.Serialization.XmlEnumAttribute("2227")] Item2227,
        [System.Xml.Serialization.XmlEnumAttribute("2228")] Item2228,
        [System.Xml.Serialization.XmlEnumAttribute("2229")] Item2229,
        [System.Xml.Serialization.XmlEnumAttribute("2230")] Item2230,
        [System.Xml.Serialization.XmlEnumAttribute("2231")] Item2231,
        [System.Xml.Serialization.XmlEnumAttribute("2232")] Item2232,
        [System.Xml.Serialization.XmlEnumAttribute("2233")] Item2233,
        [System.Xml.Serialization.XmlEnumAttribute("2234")] Item2234,
        [System.Xml.Serialization.XmlEnumAttribute("2235")] Item2235,
        [System.Xml.Serialization.XmlEnumAttribute("2236")] Item2236,
        [System.Xml.Serialization.XmlEnumAttribute("2237")] Item2237,
        [System.Xml.Serialization.XmlEnumAttribute("2238")] Item2238,
        [System.Xml.Serialization.XmlEnumAttribute("2239")] Item2239,
        [System.Xml.Serialization.XmlEnumAttribute("2240")] Item2240,
        [System.Xml.Serialization.XmlEnumAttribute("2241")] Item2241,
        [System.Xml.Serialization.XmlEnumAttribute("2242")] Item2242,
        [System.Xml.Serialization.XmlEnumAttribute("2243")] Item2243,
        [System.Xml.Serialization.XmlEnumAttribute("2244")] Item2244,
        [System.Xml.Serialization.XmlEnumAttribute("2245")] Item2245,
        [System.Xml.Serialization.XmlEnumAttribute("2246")] Item2246,
        [System.Xml.Serialization.XmlEnumAttribute("2247")] Item2247,
        [System.Xml.Serialization.XmlEnumAttribute("2248")] Item2248,
        [System.Xml.Serialization.XmlEnumAttribute("2249")] Item2249,
        [System.Xml.Serialization.XmlEnumAttribute("2250")] Item2250,
        [System.Xml.Serialization.XmlEnumAttribute("2251")] Item2251,
        [System.Xml.Serialization.XmlEnumAttribute("2252")] Item2252,
        [System.Xml.Serialization.XmlEnumAttribute("2253")] Item2253,
        [System.Xml.Serialization.XmlEnumAttribute("2254")] Item2254,
        [System.Xml.Serialization.XmlEnumAttribute("2255")] Item2255,
        [System.Xml.Serialization.XmlEnumAttribute("2256")] Item2256,
        [System.Xml.Serialization.XmlEnumAttribute("2257")] Item2257,
        [System.Xml.Serialization.XmlEnumAttribute("2258")] Item2258,
        [System.Xml.Serialization.XmlEnumAttribute("2259")] Item2259,
        [System.Xml.Serialization.XmlEnumAttribute("2260")] Item2260,
        [System.Xml.Serialization.XmlEnumAttribute("2261")] Item2261,
        [System.Xml.Serialization.XmlEnumAttribute("2262")] Item2262,
        [System.Xml.Serialization.XmlEnumAttribute("2263")] Item2263,
        [System.Xml.Serialization.XmlEnumAttribute("2264")] Item2264,
        [System.Xml.Serialization.XmlEnumAttribute("2265")] Item2265,
        [System.Xml.Serialization.XmlEnumAttribute("2266")] Item2266,
        [System.Xml.Serialization.XmlEnumAttribute("2267")] Item2267,
        [System.Xml.Serialization.XmlEnumAttribute("2268")] Item2268,
        [System.Xml.Serialization.XmlEnumAttribute("2269")] Item2269,
        [System.Xml.Serialization.XmlEnumAttribute("2270")] Item2270,
        [System.Xml.Serialization.XmlEnumAttribute("2271")] Item2271,
        [System.Xml.Serialization.XmlEnumAttribute("2272")] Item2272,
        [System.Xml.Serialization.XmlEnumAttribute("2273")] Item2273,
        [System.Xml.Serialization.XmlEnumAttribute("2274")] Item2274,
        [System.Xml.Serialization.XmlEnumAttribute("2275")] Item2275,
        [System.Xml.Serialization.XmlEnumAttribute("2276")] Item2276,
        [System.Xml.Serialization.XmlEnumAttribute("2277")] Item2277,
        [System.Xml.Serialization.XmlEnumAttribute("2278")] Item2278,
        [System.Xml.Serialization.XmlEnumAttribute("2279")] Item2279,
        [System.Xml.Serialization.XmlEnumAttribute("2280")] Item2280,
        [System.Xml.Serialization.XmlEnumAttribute("2281")] Item2281,
        [System.Xml.Serialization.XmlEnumAttribute("2282")] Item2282,
        [System.Xml.Serialization.XmlEnumAttribute("2283")] Item2283,
        [System.Xml.Serialization.XmlEnumAttribute("2284")] Item2284,
        [System.Xml.Serialization.XmlEnumAttribute("2285")] Item2285,
        [System.Xml.Serialization.XmlEnumAttribute("2286")] Item2286,
        [System.Xml.Serialization.XmlEnumAttribute("2287")] Item2287,
        [System.Xml.Serialization.XmlEnumAttribute("2288")] Item2288,
        [System.Xml.Serialization.XmlEnumAttribute("2289")] Item2289,
        [System.Xml.Serialization.XmlEnumAttribute("2290")] Item2290,
        [System.Xml.Serialization.XmlEnumAttribute("2291")] Item2291,
        [System.Xml.Serialization.XmlEnumAttribute("2292")] Item2292,
        [System.Xml.Serialization.XmlEnumAttribute("2293")] Item2293,
        [System.Xml.Serialization.XmlEnumAttribute("2294")] Item2294,
        [System.Xml.Serialization.XmlEnumAttribute("2295")] Item2295,
        [System.Xml.Serialization.XmlEnumAttribute("2296")] Item2296,
        [System.Xml.Serialization.XmlEnumAttribute("2297")] Item2297,
        [System.Xml.Serialization.XmlEnumAttribute("2298")] Item2298,
        [System.Xml.Serialization.XmlEnumAttribute("2299")] Item2299,
        [System.Xml.Serialization.XmlEnumAttribute("2401")] Item2401,
        [System.Xml.Serialization.XmlEnumAttribute("2402")] Item2402,
        [System.Xml.Serialization.XmlEnumAttribute("2403")] Item2403,
        [System.Xml.Serialization.XmlEnumAttribute("2404")] Item2404,
        [System.Xml.Serialization.XmlEnumAttribute("2405")] Item2405,
        [System.Xml.Serialization.XmlEnumAttribute("2406")] Item2406,
        [System.Xml.Serialization.XmlEnumAttribute("2407")] Item2407,
        [System.Xml.Serialization.XmlEnumAttribute("2408")] Item2408,
        [System.Xml.Serialization.XmlEnumAttribute("2409")] Item2409,
        [System.Xml.Serialization.XmlEnumAttribute("2410")] Item2410,
        [System.Xml.Serialization.XmlEnumAttribute("2411")] Item2411,
        [System.Xml.Serialization.XmlEnumAttribute("2412")] Item2412,
        [System.Xml.Serialization.XmlEnumAttribute("2413")] Item2413,
        [System.Xml.Serialization.XmlEnumAttribute("2414")] Item2414,
        [System.Xml.Serialization.XmlEnumAttribute("2415")] Item2415,
        [System.Xml.Serialization.XmlEnumAttribute("2416")] Item2416,
        [System.Xml.Serialization.XmlEnumAttribute("2417")] Item2417,
        [System.Xml.Serialization.XmlEnumAttribute("2418")] Item2418,
        [System.Xml.Serialization.XmlEnumAttribute("2419")] Item2419,
        [System.Xml.Serialization.XmlEnumAttribute("2420")] Item2420,
        [System.Xml.Serialization.XmlEnumAttribute("2421")] Item2421,
        [System.Xml.Serialization.XmlEnumAttribute("2422")] Item2422,
        [System.Xml.Serialization.XmlEnumAttribute("2423")] Item2423,
        [System.Xml.Serialization.XmlEnumAttribute("2424")] Item2424,
        [System.Xml.Serialization.XmlEnumAttribute("2425")] Item2425,
        [System.Xml.Serialization.XmlEnumAttribute("2426")] Item2426,
        [System.Xml.Serialization.XmlEnumAttribute("2427")] Item2427,
        [System.Xml.Serialization.XmlEnumAttribute("2428")] Item2428,
        [System.Xml.Serialization.XmlEnumAttribute("2429")] Item2429,
        [System.Xml.Serialization.XmlEnumAttribute("2430")] Item2430,
        [System.Xml.Serialization.XmlEnumAttribute("2431")] Item2431,
        [System.Xml.Serialization.XmlEnumAttribute("2432")] Item2432,
        [System.Xml.Serialization.XmlEnumAttribute("2433")] Item2433,
        [System.Xml.Serialization.XmlEnumAttribute("2434")] Item2434,
        [System.Xml.Serialization.XmlEnumAttribute("2435")] Item2435,
        [System.Xml.Serialization.XmlEnumAttribute("2436")] Item2436,
        [System.Xml.Serialization.XmlEnumAttribute("2437")] Item2437,
        [System.Xml.Serialization.XmlEnumAttribute("2438")] Item2438,
        [System.Xml.Serialization.XmlEnumAttribute("2439")] Item2439,
        [System.Xml.Serialization.XmlEnumAttribute("2440")] Item2440,
        [System.Xml.Serialization.XmlEnumAttribute("2441")] Item2441,
        [System.Xml.Serialization.XmlEnumAttribute("2442")] Item2442,
        [System.Xml.Serialization.XmlEnumAttribute("2443")] Item2443,
        [System.Xml.Serialization.XmlEnumAttribute("2444")] Item2444,
        [System.Xml.Serialization.XmlEnumAttribute("2445")] Item2445,
        [System.Xml.Serialization.XmlEnumAttribute("2446")] Item2446,
        [System.Xml.Serialization.XmlEnumAttribute("2447")] Item2447,
        [System.Xml.Serialization.XmlEnumAttribute("2448")] Item2448,
        [System.Xml.Serialization.XmlEnumAttribute("2449")] Item2449,
        [System.Xml.Serialization.XmlEnumAttribute("2450")] Item2450,
        [System.Xml.Serialization.XmlEnumAttribute("2451")] Item2451,
        [System.Xml.Serialization.XmlEnumAttribute("2452")] Item2452,
        [System.Xml.Serialization.XmlEnumAttribute("2453")] Item2453,
        [System.Xml.Serialization.XmlEnumAttribute("2454")] Item2454,
        [System.Xml.Serialization.XmlEnumAttribute("2455")] Item2455,
        [System.Xml.Serialization.XmlEnumAttribute("2456")] Item2456,
        [System.Xml.Serialization.XmlEnumAttribute("2457")] Item2457,
        [System.Xml.Serialization.XmlEnumAttribute("2458")] Item2458,
        [System.Xml.Serialization.XmlEnumAttribute("2459")] Item2459,
        [System.Xml.Serialization.XmlEnumAttribute("2460")] Item2460,
        [System.Xml.Serialization.XmlEnumAttribute("2461")] Item2461,
        [System.Xml.Serialization.XmlEnumAttribute("2462")] Item2462,
        [System.Xml.Serialization.XmlEnumAttribute("2463")] Item2463,
        [System.Xml.Serialization.XmlEnumAttribute("2464")] Item2464,
        [System.Xml.Serialization.XmlEnumAttribute("2465")] Item2465,
        [System.Xml.Serialization.XmlEnumAttribute("2466")] Item2466,
        [System.Xml.Serialization.XmlEnumAttribute("2467")] Item2467,
        [System.Xml.Serialization.XmlEnumAttribute("2468")] Item2468,
        [System.Xml.Serialization.XmlEnumAttribute("2469")] Item2469,
        [System.Xml.Serialization.XmlEnumAttribute("2470")] Item2470,
        [System.Xml.Serialization.XmlEnumAttribute("2471")] Item2471,
        [System.Xml.Serialization.XmlEnumAttribute("2472")] Item2472,
        [System.Xml.Serialization.XmlEnumAttribute("2473")] Item2473,
        [System.Xml.Serialization.XmlEnumAttribute("2474")] Item2474,
        [System.Xml.Serialization.XmlEnumAttribute("2475")] Item2475,
        [System.Xml.Serialization.XmlEnumAttribute("2476")] Item2476,
        [System.Xml.Serialization.XmlEnumAttribute("2477")] Item2477,
        [System.Xml.Serialization.XmlEnumAttribute("2478")] Item2478,
        [System.Xml.Serialization.XmlEnumAttribute("2479")] Item2479,
        [System.Xml.Serialization.XmlEnumAttribute("2480")] Item2480,
        [System.Xml.Serialization.XmlEnumAttribute("2481")] Item2481,
        [System.Xml.Serialization.XmlEnumAttribute("2482")] Item2482,
        [System.Xml.Serialization.XmlEnumAttribute("2483")] Item2483,
        [System.Xml.Serialization.XmlEnumAttribute("2484")] Item2484,
        [System.Xml.Serialization.XmlEnumAttribute("2485")] Item2485,
        [System.Xml.Serialization.XmlEnumAttribute("2486")] Item2486,
        [System.Xml.Serialization.XmlEnumAttribute("2487")] Item2487,
        [System.Xml.Serialization.XmlEnumAttribute("2488")] Item2488,
        [System.Xml.Serialization.XmlEnumAttribute("2489")] Item2489,
        [System.Xml.Serialization.XmlEnumAttribute("2490")] Item2490,
        [System.Xml.Serialization.XmlEnumAttribute("2491")] Item2491,
        [System.Xml.Serialization.XmlEnumAttribute("2492")] Item2492,
        [System.Xml.Serialization.XmlEnumAttribute("2493")] Item2493,
        [System.Xml.Serialization.XmlEnumAttribute("2494")] Item2494,
        [System.Xml.Serialization.XmlEnumAttribute("2495")] Item2495,
        [System.Xml.Serialization.XmlEnumAttribute("2496")] Item2496,
        [System.Xml.Serialization.XmlEnumAttribute("2497")] Item2497,
        [System.Xml.Serialization.XmlEnumAttribute("2498")] Item2498,
        [System.Xml.Serialization.XmlEnumAttribute("2499")] Item2499,
        [System.Xml.Serialization.XmlEnumAttribute("2601")] Item2601,
        [System.Xml.Serialization.XmlEnumAttribute("2602")] Item2602,
        [System.Xml.Serialization.XmlEnumAttribute("2603")] Item2603,
        [System.Xml.Serialization.XmlEnumAttribute("2604")] Item2604,
        [System.Xml.Serialization.XmlEnumAttribute("2605")] Item2605,
        [System.Xml.Serialization.XmlEnumAttribute("2606")] Item2606,
        [System.Xml.Serialization.XmlEnumAttribute("2607")] Item2607,
        [System.Xml.Serialization.XmlEnumAttribute("2608")] Item2608,
        [System.Xml.Serialization.XmlEnumAttribute("2609")] Item2609,
        [System.Xml.Serialization.XmlEnumAttribute("2610")] Item2610,
        [System.Xml.Serialization.XmlEnumAttribute("2611")] Item2611,
        [System.Xml.Serialization.XmlEnumAttribute("2612")] Item2612,
        [System.Xml.Serialization.XmlEnumAttribute("2613")] Item2613,
        [System.Xml.Serialization.XmlEnumAttribute("2614")] Item2614,
        [System.Xml.Serialization.XmlEnumAttribute("2615")] Item2615,
        [System.Xml.Serialization.XmlEnumAttribute("2616")] Item2616,
        [System.Xml.Serialization.XmlEnumAttribute("2617")] Item2617,
        [System.Xml.Serialization.XmlEnumAttribute("2618")] Item2618,
        [System.Xml.Serialization.XmlEnumAttribute("2619")] Item2619,
        [System.Xml.Serialization.XmlEnumAttribute("2620")] Item2620,
        [System.Xml.Serialization.XmlEnumAttribute("2621")] Item2621,
        [System.Xml.Serialization.XmlEnumAttribute("2622")] Item2622,
        [System.Xml.Serialization.XmlEnumAttribute("2623")] Item2623,
        [System.Xml.Serialization.XmlEnumAttribute("2624")] Item2624,
        [System.Xml.Serialization.XmlEnumAttribute("2625")] Item2625,
        [System.Xml.Serialization.XmlEnumAttribute("2626")] Item2626,
        [System.Xml.Serialization.XmlEnumAttribute("2627")] Item2627,
        [System.Xml.Serialization.XmlEnumAttribute("2628")] Item2628,
        [System.Xml.Serialization.XmlEnumAttribute("2629")] Item2629,
        [System.Xml.Serialization.XmlEnumAttribute("2630")] Item2630,
        [System.Xml.Serialization.XmlEnumAttribute("2631")] Item2631,
        [System.Xml.Serialization.XmlEnumAttribute("2632")] Item2632,
        [System.Xml.Serialization.XmlEnumAttribute("2633")] Item2633,
        [System.Xml.Serialization.XmlEnumAttribute("2634")] Item2634,
        [System.Xml.Serialization.XmlEnumAttribute("2635")] Item2635,
        [System.Xml.Serialization.XmlEnumAttribute("2636")] Item2636,
        [System.Xml.Serialization.XmlEnumAttribute("2637")] Item2637,
        [System.Xml.Serialization.XmlEnumAttribute("2638")] Item2638,
        [System.Xml.Serialization.XmlEnumAttribute("2639")] Item2639,
        [System.Xml.Serialization.XmlEnumAttribute("2640")] Item2640,
        [System.Xml.Serialization.XmlEnumAttribute("2641")] Item2641,
        [System.Xml.Serialization.XmlEnumAttribute("2642")] Item2642,
        [System.Xml.Serialization.XmlEnumAttribute("2643")] Item2643,
        [System.Xml.Serialization.XmlEnumAttribute("2644")] Item2644,
        [System.Xml.Serialization.XmlEnumAttribute("2645")] Item2645,
        [System.Xml.Serialization.XmlEnumAttribute("2646")] Item2646,
        [System.Xml.Serialization.XmlEnumAttribute("2647")] Item2647,
        [System.Xml.Serialization.XmlEnumAttribute("2648")] Item2648,
        [System.Xml.Serialization.XmlEnumAttribute("2649")] Item2649,
        [System.Xml.Serialization.XmlEnumAttribute("2650")] Item2650,
        [System.Xml.Serialization.XmlEnumAttribute("2651")] Item2651,
        [System.Xml.Serialization.XmlEnumAttribute("2652")] Item2652,
        [System.Xml.Serialization.XmlEnumAttribute("2653")] Item2653,
        [System.Xml.Serialization.XmlEnumAttribute("2654")] Item2654,
        [System.Xml.Serialization.XmlEnumAttribute("2655")] Item2655,
        [System.Xml.Serialization.XmlEnumAttribute("2656")] Item2656,
        [System.Xml.Serialization.XmlEnumAttribute("2657")] Item2657,
        [System.Xml.Serialization.XmlEnumAttribute("2658")] Item2658,
        [System.Xml.Serialization.XmlEnumAttribute("2659")] Item2659,
        [System.Xml.Serialization.XmlEnumAttribute("2660")] Item2660,
        [System.Xml.Serialization.XmlEnumAttribute("2661")] Item2661,
        [System.Xml.Serialization.XmlEnumAttribute("2662")] Item2662,
        [System.Xml.Serialization.XmlEnumAttribute("2663")] Item2663,
        [System.Xml.Serialization.XmlEnumAttribute("2664")] Item2664,
        [System.Xml.Serialization.XmlEnumAttribute("2665")] Item2665,
        [System.Xml.Serialization.XmlEnumAttribute("2666")] Item2666,
        [System.Xml.Serialization.XmlEnumAttribute("2667")] Item2667,
        [System.Xml.Serialization.XmlEnumAttribute("2668")] Item2668,
        [System.Xml.Serialization.XmlEnumAttribute("2669")] Item2669,
        [System.Xml.Serialization.XmlEnumAttribute("2670")] Item2670,
        [System.Xml.Serialization.XmlEnumAttribute("2671")] Item2671,
        [System.Xml.Serialization.XmlEnumAttribute("2672")] Item2672,
        [System.Xml.Serialization.XmlEnumAttribute("2673")] Item2673,
        [System.Xml.Serialization.XmlEnumAttribute("2674")] Item2674,
        [System.Xml.Serialization.XmlEnumAttribute("2675")] Item2675,
        [System.Xml.Serialization.XmlEnumAttribute("2676")] Item2676,
        [System.Xml.Serialization.XmlEnumAttribute("2677")] Item2677,
        [System.Xml.Serialization.XmlEnumAttribute("2678")] Item2678,
        [System.Xml.Serialization.XmlEnumAttribute("2679")] Item2679,
        [System.Xml.Serialization.XmlEnumAttribute("2680")] Item2680,
        [System.Xml.Serialization.XmlEnumAttribute("2681")] Item2681,
        [System.Xml.Serialization.XmlEnumAttribute("2682")] Item2682,
        [System.Xml.Serialization.XmlEnumAttribute("2683")] Item2683,
        [System.Xml.Serialization.XmlEnumAttribute("2684")] Item2684,
        [System.Xml.Serialization.XmlEnumAttribute("2685")] Item2685,
        [System.Xml.Serialization.XmlEnumAttribute("2686")] Item2686,
        [System.Xml.Serialization.XmlEnumAttribute("2687")] Item2687,
        [System.Xml.Serialization.XmlEnumAttribute("2688")] Item2688,
        [System.Xml.Serialization.XmlEnumAttribute("2689")] Item2689,
        [System.Xml.Serialization.XmlEnumAttribute("2690")] Item2690,
        [System.Xml.Serialization.XmlEnumAttribute("2691")] Item2691,
        [System.Xml.Serialization.XmlEnumAttribute("2692")] Item2692,
        [System.Xml.Serialization.XmlEnumAttribute("2693")] Item2693,
        [System.Xml.Serialization.XmlEnumAttribute("2694")] Item2694,
        [System.Xml.Serialization.XmlEnumAttribute("2695")] Item2695,
        [System.Xml.Serialization.XmlEnumAttribute("2696")] Item2696,
        [System.Xml.Serialization.XmlEnumAttribute("2697")] Item2697,
        [System.Xml.Serialization.XmlEnumAttribute("2698")] Item2698,
        [System.Xml.Serialization.XmlEnumAttribute("2699")] Item2699,
        [System.Xml.Serialization.XmlEnumAttribute("2801")] Item2801,
        [System.Xml.Serialization.XmlEnumAttribute("2802")] Item2802,
        [System.Xml.Serialization.XmlEnumAttribute("2803")] Item2803,
        [System.Xml.Serialization.XmlEnumAttribute("2804")] Item2804,
        [System.Xml.Serialization.XmlEnumAttribute("2805")] Item2805,
        [System.Xml.Serialization.XmlEnumAttribute("2806")] Item2806,
        [System.Xml.Serialization.XmlEnumAttribute("2807")] Item2807,
        [System.Xml.Serialization.XmlEnumAttribute("2808")] Item2808,
        [System.Xml.Serialization.XmlEnumAttribute("2809")] Item2809,
        [System.Xml.Serialization.XmlEnumAttribute("2810")] Item2810,
        [System.Xml.Serialization.XmlEnumAttribute("2811")] Item2811,
        [System.Xml.Serialization.XmlEnumAttribute("2812")] Item2812,
        [System.Xml.Serialization.XmlEnumAttribute("2813")] Item2813,
        [System.Xml.Serialization.XmlEnumAttribute("2814")] Item2814,
        [System.Xml.Serialization.XmlEnumAttribute("2815")] Item2815,
        [System.Xml.Serialization.XmlEnumAttribute("2816")] Item2816,
        [System.Xml.Serialization.XmlEnumAttribute("2817")] Item2817,
        [System.Xml.Serialization.XmlEnumAttribute("2818")] Item2818,
        [System.Xml.Serialization.XmlEnumAttribute("2819")] Item2819,
        [System.Xml.Serialization.XmlEnumAttribute("2820")] Item2820,
        [System.Xml.Serialization.XmlEnumAttribute("2821")] Item2821,
        [System.Xml.Serialization.XmlEnumAttribute("2822")] Item2822,
        [System.Xml.Serialization.XmlEnumAttribute("2823")] Item2823,
        [System.Xml.Serialization.XmlEnumAttribute("2824")] Item2824,
        [System.Xml.Serialization.XmlEnumAttribute("2825")] Item2825,
        [System.Xml.Serialization.XmlEnumAttribute("2826")] Item2826,
        [System.Xml.Serialization.XmlEnumAttribute("2827")] Item2827,
        [System.Xml.Serialization.XmlEnumAttribute("2828")] Item2828,
        [System.Xml.Serialization.XmlEnumAttribute("2829")] Item2829,
        [System.Xml.Serialization.XmlEnumAttribute("2830")] Item2830,
        [System.Xml.Serialization.XmlEnumAttribute("2831")] Item2831,
        [System.Xml.Serialization.XmlEnumAttribute("2832")] Item2832,
        [System.Xml.Serialization.XmlEnumAttribute("2833")] Item2833,
        [System.Xml.Serialization.XmlEnumAttribute("2834")] Item2834,
        [System.Xml.Serialization.XmlEnumAttribute("2835")] Item2835,
        [System.Xml.Serialization.XmlEnumAttribute("2836")] Item2836,
        [System.Xml.Serialization.XmlEnumAttribute("2837")] Item2837,
        [System.Xml.Serialization.XmlEnumAttribute("2838")] Item2838,
        [System.Xml.Serialization.XmlEnumAttribute("2839")] Item2839,
        [System.Xml.Serialization.XmlEnumAttribute("2840")] Item2840,
        [System.Xml.Serialization.XmlEnumAttribute("2841")] Item2841,
        [System.Xml.Serialization.XmlEnumAttribute("2842")] Item2842,
        [System.Xml.Serialization.XmlEnumAttribute("2843")] Item2843,
        [System.Xml.Serialization.XmlEnumAttribute("2844")] Item2844,
        [System.Xml.Serialization.XmlEnumAttribute("2845")] Item2845,
        [System.Xml.Serialization.XmlEnumAttribute("2846")] Item2846,
        [System.Xml.Serialization.XmlEnumAttribute("2847")] Item2847,
        [System.Xml.Serialization.XmlEnumAttribute("2848")] Item2848,
        [System.Xml.Serialization.XmlEnumAttribute("2849")] Item2849,
        [System.Xml.Serialization.XmlEnumAttribute("2850")] Item2850,
        [System.Xml.Serialization.XmlEnumAttribute("2851")] Item2851,
        [System.Xml.Serialization.XmlEnumAttribute("2852")] Item2852,
        [System.Xml.Serialization.XmlEnumAttribute("2853")] Item2853,
        [System.Xml.Serialization.XmlEnumAttribute("2854")] Item2854,
        [System.Xml.Serialization.XmlEnumAttribute("2855")] Item2855,
        [System.Xml.Serialization.XmlEnumAttribute("2856")] Item2856,
        [System.Xml.Serialization.XmlEnumAttribute("2857")] Item2857,
        [System.Xml.Serialization.XmlEnumAttribute("2858")] Item2858,
        [System.Xml.Serialization.XmlEnumAttribute("2859")] Item2859,
        [System.Xml.Serialization.XmlEnumAttribute("2860")] Item2860,
        [System.Xml.Serialization.XmlEnumAttribute("2861")] Item2861,
        [System.Xml.Serialization.XmlEnumAttribute("2862")] Item2862,
        [System.Xml.Serialization.XmlEnumAttribute("2863")] Item2863,
        [System.Xml.Serialization.XmlEnumAttribute("2864")] Item2864,
        [System.Xml.Serialization.XmlEnumAttribute("2865")] Item2865,
        [System.Xml.Serialization.XmlEnumAttribute("2866")] Item2866,
        [System.Xml.Serialization.XmlEnumAttribute("2867")] Item2867,
        [System.Xml.Serialization.XmlEnumAttribute("2868")] Item2868,
        [System.Xml.Serialization.XmlEnumAttribute("2869")] Item2869,
        [System.Xml.Serialization.XmlEnumAttribute("2870")] Item2870,
        [System.Xml.Serialization.XmlEnumAttribute("2871")] Item2871,
        [System.Xml.Serialization.XmlEnumAttribute("2872")] Item2872,
        [System.Xml.Serialization.XmlEnumAttribute("2873")] Item2873,
        [System.Xml.Serialization.XmlEnumAttribute("2874")] Item2874,
        [System.Xml.Serialization.XmlEnumAttribute("2875")] Item2875,
        [System.Xml.Serialization.XmlEnumAttribute("2876")] Item2876,
        [System.Xml.Serialization.XmlEnumAttribute("2877")] Item2877,
        [System.Xml.Serialization.XmlEnumAttribute("2878")] Item2878,
        [System.Xml.Serialization.XmlEnumAttribute("2879")] Item2879,
        [System.Xml.Serialization.XmlEnumAttribute("2880")] Item2880,
        [System.Xml.Serialization.XmlEnumAttribute("2881")] Item2881,
        [System.Xml.Serialization.XmlEnumAttribute("2882")] Item2882,
        [System.Xml.Serialization.XmlEnumAttribute("2883")] Item2883,
        [System.Xml.Serialization.XmlEnumAttribute("2884")] Item2884,
        [System.Xml.Serialization.XmlEnumAttribute("2885")] Item2885,
        [System.Xml.Serialization.XmlEnumAttribute("2886")] Item2886,
        [System.Xml.Serialization.XmlEnumAttribute("2887")] Item2887,
        [System.Xml.Serialization.XmlEnumAttribute("2888")] Item2888,
        [System.Xml.Serialization.XmlEnumAttribute("2889")] Item2889,
        [System.Xml.Serialization.XmlEnumAttribute("2890")] Item2890,
        [System.Xml.Serialization.XmlEnumAttribute("2891")] Item2891,
        [System.Xml.Serialization.XmlEnumAttribute("2892")] Item2892,
        [System.Xml.Serialization.XmlEnumAttribute("2893")] Item2893,
        [System.Xml.Serialization.XmlEnumAttribute("2894")] Item2894,
        [System.Xml.Serialization.XmlEnumAttribute("2895")] Item2895,
        [System.Xml.Serialization.XmlEnumAttribute("2896")] Item2896,
        [System.Xml.Serialization.XmlEnumAttribute("2897")] Item2897,
        [System.Xml.Serialization.XmlEnumAttribute("2898")] Item2898,
        [System.Xml.Serialization.XmlEnumAttribute("2899")] Item2899,
        [System.Xml.Serialization.XmlEnumAttribute("3001")] Item3001,
        [System.Xml.Serialization.XmlEnumAttribute("3002")] Item3002,
        [System.Xml.Serialization.XmlEnumAttribute("3003")] Item3003,
        [System.Xml.Serialization.XmlEnumAttribute("3004")] Item3004,
        [System.Xml.Serialization.XmlEnumAttribute("3005")] Item3005,
        [System.Xml.Serialization.XmlEnumAttribute("3006")] Item3006,
        [System.Xml.Serialization.XmlEnumAttribute("3007")] Item3007,
        [System.Xml.Serialization.XmlEnumAttribute("3008")] Item3008,
        [System.Xml.Serialization.XmlEnumAttribute("3009")] Item3009,
        [System.Xml.Serialization.XmlEnumAttribute("3010")] Item3010,
        [System.Xml.Serialization.XmlEnumAttribute("3011")] Item3011,
        [System.Xml.Serialization.XmlEnumAttribute("3012")] Item3012,
        [System.Xml.Serialization.XmlEnumAttribute("3013")] Item3013,
        [System.Xml.Serialization.XmlEnumAttribute("3014")] Item3014,
        [System.Xml.Serialization.XmlEnumAttribute("3015")] Item3015,
        [System.Xml.Serialization.XmlEnumAttribute("3016")] Item3016,
        [System.Xml.Serialization.XmlEnumAttribute("3017")] Item3017,
        [System.Xml.Serialization.XmlEnumAttribute("3018")] Item3018,
        [System.Xml.Serialization.XmlEnumAttribute("3019")] Item3019,
        [System.Xml.Serialization.XmlEnumAttribute("3020")] Item3020,
        [System.Xml.Serialization.XmlEnumAttribute("3021")] Item3021,
        [System.Xml.Serialization.XmlEnumAttribute("3022")] Item3022,
        [System.Xml.Serialization.XmlEnumAttribute("3023")] Item3023,
        [System.Xml.Serialization.XmlEnumAttribute("3024")] Item3024,
        [System.Xml.Serialization.XmlEnumAttribute("3025")] Item3025,
        [System.Xml.Serialization.XmlEnumAttribute("3026")] Item3026,
        [System.Xml.Serialization.XmlEnumAttribute("3027")] Item3027,
        [System.Xml.Serialization.XmlEnumAttribute("3028")] Item3028,
        [System.Xml.Serialization.XmlEnumAttribute("3029")] Item3029,
        [System.Xml.Serialization.XmlEnumAttribute("3030")] Item3030,
        [System.Xml.Serialization.XmlEnumAttribute("3031")] Item3031,
        [System.Xml.Serialization.XmlEnumAttribute("3032")] Item3032,
        [System.Xml.Serialization.XmlEnumAttribute("3033")] Item3033,
        [System.Xml.Serialization.XmlEnumAttribute("3034")] Item3034,
        [System.Xml.Serialization.XmlEnumAttribute("3035")] Item3035,
        [System.Xml.Serialization.XmlEnumAttribute("3036")] Item3036,
        [System.Xml.Serialization.XmlEnumAttribute("3037")] Item3037,
        [System.Xml.Serialization.XmlEnumAttribute("3038")] Item3038,
        [System.Xml.Serialization.XmlEnumAttribute("3039")] Item3039,
        [System.Xml.Serialization.XmlEnumAttribute("3040")] Item3040,
        [System.Xml.Serialization.XmlEnumAttribute("3041")] Item3041,
        [System.Xml.Serialization.XmlEnumAttribute("3042")] Item3042,
        [System.Xml.Serialization.XmlEnumAttribute("3043")] Item3043,
        [System.Xml.Serialization.XmlEnumAttribute("3044")] Item3044,
        [System.Xml.Serialization.XmlEnumAttribute("3045")] Item3045,
        [System.Xml.Serialization.XmlEnumAttribute("3046")] Item3046,
        [System.Xml.Serialization.XmlEnumAttribute("3047")] Item3047,
        [System.Xml.Serialization.XmlEnumAttribute("3048")] Item3048,
        [System.Xml.Serialization.XmlEnumAttribute("3049")] Item3049,
        [System.Xml.Serialization.XmlEnumAttribute("3050")] Item3050,
        [System.Xml.Serialization.XmlEnumAttribute("3051")] Item3051,
        [System.Xml.Serialization.XmlEnumAttribute("3052")] Item3052,
        [System.Xml.Serialization.XmlEnumAttribute("3053")] Item3053,
        [System.Xml.Serialization.XmlEnumAttribute("3054")] Item3054,
        [System.Xml.Serialization.XmlEnumAttribute("3055")] Item3055,
        [System.Xml.Serialization.XmlEnumAttribute("3056")] Item3056,
        [System.Xml.Serialization.XmlEnumAttribute("3057")] Item3057,
        [System.Xml.Serialization.XmlEnumAttribute("3058")] Item3058,
        [System.Xml.Serialization.XmlEnumAttribute("3059")] Item3059,
        [System.Xml.Serialization.XmlEnumAttribute("3060")] Item3060,
        [System.Xml.Serialization.XmlEnumAttribute("3061")] Item3061,
        [System.Xml.Serialization.XmlEnumAttribute("3062")] Item3062,
        [System.Xml.Serialization.XmlEnumAttribute("3063")] Item3063,
        [System.Xml.Serialization.XmlEnumAttribute("3064")] Item3064,
        [System.Xml.Serialization.XmlEnumAttribute("3065")] Item3065,
        [System.Xml.Serialization.XmlEnumAttribute("3066")] Item3066,
        [System.Xml.Serialization.XmlEnumAttribute("3067")] Item3067,
        [System.Xml.Serialization.XmlEnumAttribute("3068")] Item3068,
        [System.Xml.Serialization.XmlEnumAttribute("3069")] Item3069,
        [System.Xml.Serialization.XmlEnumAttribute("3070")] Item3070,
        [System.Xml.Serialization.XmlEnumAttribute("3071")] Item3071,
        [System.Xml.Serialization.XmlEnumAttribute("3072")] Item3072,
        [System.Xml.Serialization.XmlEnumAttribute("3073")] Item3073,
        [System.Xml.Serialization.XmlEnumAttribute("3074")] Item3074,
        [System.Xml.Serialization.XmlEnumAttribute("3075")] Item3075,
        [System.Xml.Serialization.XmlEnumAttribute("3076")] Item3076,
        [System.Xml.Serialization.XmlEnumAttribute("3077")] Item3077,
        [System.Xml.Serialization.XmlEnumAttribute("3078")] Item3078,
        [System.Xml.Serialization.XmlEnumAttribute("3079")] Item3079,
        [System.Xml.Serialization.XmlEnumAttribute("3080")] Item3080,
        [System.Xml.Serialization.XmlEnumAttribute("3081")] Item3081,
        [System.Xml.Serialization.XmlEnumAttribute("3082")] Item3082,
        [System.Xml.Serialization.XmlEnumAttribute("3083")] Item3083,
        [System.Xml.Serialization.XmlEnumAttribute("3084")] Item3084,
        [System.Xml.Serialization.XmlEnumAttribute("3085")] Item3085,
        [System.Xml.Serialization.XmlEnumAttribute("3086")] Item3086,
        [System.Xml.Serialization.XmlEnumAttribute("3087")] Item3087,
        [System.Xml.Serialization.XmlEnumAttribute("3088")] Item3088,
        [System.Xml.Serialization.XmlEnumAttribute("3089")] Item3089,
        [System.Xml.Serialization.XmlEnumAttribute("3090")] Item3090,
        [System.Xml.Serialization.XmlEnumAttribute("3091")] Item3091,
        [System.Xml.Serialization.XmlEnumAttribute("3092")] Item3092,
        [System.Xml.Serialization.XmlEnumAttribute("3093")] Item3093,
        [System.Xml.Serialization.XmlEnumAttribute("3094")] Item3094,
        [System.Xml.Serialization.XmlEnumAttribute("3095")] Item3095,
        [System.Xml.Serialization.XmlEnumAttribute("3096")] Item3096,
        [System.Xml.Serialization.XmlEnumAttribute("3097")] Item3097,
        [System.Xml.Serialization.XmlEnumAttribute("3098")] Item3098,
        [System.Xml.Serialization.XmlEnumAttribute("3099")] Item3099,
        [System.Xml.Serialization.XmlEnumAttribute("3201")] Item3201,
        [System.Xml.Serialization.XmlEnumAttribute("3202")] Item3202,
        [System.Xml.Serialization.XmlEnumAttribute("3203")] Item3203,
        [System.Xml.Serialization.XmlEnumAttribute("3204")] Item3204,
        [System.Xml.Serialization.XmlEnumAttribute("3205")] Item3205,
        [System.Xml.Serialization.XmlEnumAttribute("3206")] Item3206,
        [System.Xml.Serialization.XmlEnumAttribute("3207")] Item3207,
        [System.Xml.Serialization.XmlEnumAttribute("3208")] Item3208,
        [System.Xml.Serialization.XmlEnumAttribute("3209")] Item3209,
        [System.Xml.Serialization.XmlEnumAttribute("3210")] Item3210,
        [System.Xml.Serialization.XmlEnumAttribute("3211")] Item3211,
        [System.Xml.Serialization.XmlEnumAttribute("3212")] Item3212,
        [System.Xml.Serialization.XmlEnumAttribute("3213")] Item3213,
        [System.Xml.Serialization.XmlEnumAttribute("3214")] Item3214,
        [System.Xml.Serialization.XmlEnumAttribute("3215")] Item3215,
        [System.Xml.Serialization.XmlEnumAttribute("3216")] Item3216,
        [System.Xml.Serialization.XmlEnumAttribute("3217")] Item3217,
        [System.Xml.Serialization.XmlEnumAttribute("3218")] Item3218,
        [System.Xml.Serialization.XmlEnumAttribute("3219")] Item3219,
        [System.Xml.Serialization.XmlEnumAttribute("3220")] Item3220,
        [System.Xml.Serialization.XmlEnumAttribute("3221")] Item3221,
        [System.Xml.Serialization.XmlEnumAttribute("3222")] Item3222,
        [System.Xml.Serialization.XmlEnumAttribute("3223")] Item3223,
        [System.Xml.Serialization.XmlEnumAttribute("3224")] Item3224,
        [System.Xml.Serialization.XmlEnumAttribute("3225")] Item3225,
        [System.Xml.Serialization.XmlEnumAttribute("3226")] Item3226,
        [System.Xml.Serialization.XmlEnumAttribute("3227")] Item3227,
        [System.Xml.Serialization.XmlEnumAttribute("3228")] Item3228,
        [System.Xml.Serialization.XmlEnumAttribute("3229")] Item3229,
        [System.Xml.Serialization.XmlEnumAttribute("3230")] Item3230,
        [System.Xml.Serialization.XmlEnumAttribute("3231")] Item3231,
        [System.Xml.Serialization.XmlEnumAttribute("3232")] Item3232,
        [System.Xml.Serialization.XmlEnumAttribute("3233")] Item3233,
        [System.Xml.Serialization.XmlEnumAttribute("3234")] Item3234,
        [System.Xml.Serialization.XmlEnumAttribute("3235")] Item3235,
        [System.Xml.Serialization.XmlEnumAttribute("3236")] Item3236,
        [System.Xml.Serialization.XmlEnumAttribute("3237")] Item3237,
        [System.Xml.Serialization.XmlEnumAttribute("3238")] Item3238,
        [System.Xml.Serialization.XmlEnumAttribute("3239")] Item3239,
        [System.Xml.Serialization.XmlEnumAttribute("3240")] Item3240,
        [System.Xml.Serialization.XmlEnumAttribute("3241")] Item3241,
        [System.Xml.Serialization.XmlEnumAttribute("3242")] Item3242,
        [System.Xml.Serialization.XmlEnumAttribute("3243")] Item3243,
        [System.Xml.Serialization.XmlEnumAttribute("3244")] Item3244,
        [System.Xml.Serialization.XmlEnumAttribute("3245")] Item3245,
        [System.Xml.Serialization.XmlEnumAttribute("3246")] Item3246,
        [System.Xml.Serialization.XmlEnumAttribute("3247")] Item3247,
        [System.Xml.Serialization.XmlEnumAttribute("3248")] Item3248,
        [System.Xml.Serialization.XmlEnumAttribute("3249")] Item3249,
        [System.Xml.Serialization.XmlEnumAttribute("3250")] Item3250,
        [System.Xml.Serialization.XmlEnumAttribute("3251")] Item3251,
        [System.Xml.Serialization.XmlEnumAttribute("3252")] Item3252,
        [System.Xml.Serialization.XmlEnumAttribute("3253")] Item3253,
        [System.Xml.Serialization.XmlEnumAttribute("3254")] Item3254,
        [System.Xml.Serialization.XmlEnumAttribute("3255")] Item3255,
        [System.Xml.Serialization.XmlEnumAttribute("3256")] Item3256,
        [System.Xml.Serialization.XmlEnumAttribute("3257")] Item3257,
        [System.Xml.Serialization.XmlEnumAttribute("3258")] Item3258,
        [System.Xml.Serialization.XmlEnumAttribute("3259")] Item3259,
        [System.Xml.Serialization.XmlEnumAttribute("3260")] Item3260,
        [System.Xml.Serialization.XmlEnumAttribute("3261")] Item3261,
        [System.Xml.Serialization.XmlEnumAttribute("3262")] Item3262,
        [System.Xml.Serialization.XmlEnumAttribute("3263")] Item3263,
        [System.Xml.Serialization.XmlEnumAttribute("3264")] Item3264,
        [System.Xml.Serialization.XmlEnumAttribute("3265")] Item3265,
        [System.Xml.Serialization.XmlEnumAttribute("3266")] Item3266,
        [System.Xml.Serialization.XmlEnumAttribute("3267")] Item3267,
        [System.Xml.Serialization.XmlEnumAttribute("3268")] Item3268,
        [System.Xml.Serialization.XmlEnumAttribute("3269")] Item3269,
        [System.Xml.Serialization.XmlEnumAttribute("3270")] Item3270,
        [System.Xml.Serialization.XmlEnumAttribute("3271")] Item3271,
        [System.Xml.Serialization.XmlEnumAttribute("3272")] Item3272,
        [System.Xml.Serialization.XmlEnumAttribute("3273")] Item3273,
        [System.Xml.Serialization.XmlEnumAttribute("3274")] Item3274,
        [System.Xml.Serialization.XmlEnumAttribute("3275")] Item3275,
        [System.Xml.Serialization.XmlEnumAttribute("3276")] Item3276,
        [System.Xml.Serialization.XmlEnumAttribute("3277")] Item3277,
        [System.Xml.Serialization.XmlEnumAttribute("3278")] Item3278,
        [System.Xml.Serialization.XmlEnumAttribute("3279")] Item3279,
        [System.Xml.Serialization.XmlEnumAttribute("3280")] Item3280,
        [System.Xml.Serialization.XmlEnumAttribute("3281")] Item3281,
        [System.Xml.Serialization.XmlEnumAttribute("3282")] Item3282,
        [System.Xml.Serialization.XmlEnumAttribute("3283")] Item3283,
        [System.Xml.Serialization.XmlEnumAttribute("3284")] Item3284,
        [System.Xml.Serialization.XmlEnumAttribute("3285")] Item3285,
        [System.Xml.Serialization.XmlEnumAttribute("3286")] Item3286,
        [System.Xml.Serialization.XmlEnumAttribute("3287")] Item3287,
        [System.Xml.Serialization.XmlEnumAttribute("3288")] Item3288,
        [System.Xml.Serialization.XmlEnumAttribute("3289")] Item3289,
        [System.Xml.Serialization.XmlEnumAttribute("3290")] Item3290,
        [System.Xml.Serialization.XmlEnumAttribute("3291")] Item3291,
        [System.Xml.Serialization.XmlEnumAttribute("3292")] Item3292,
        [System.Xml.Serialization.XmlEnumAttribute("3293")] Item3293,
        [System.Xml.Serialization.XmlEnumAttribute("3294")] Item3294,
        [System.Xml.Serialization.XmlEnumAttribute("3295")] Item3295,
        [System.Xml.Serialization.XmlEnumAttribute("3296")] Item3296,
        [System.Xml.Serialization.XmlEnumAttribute("3297")] Item3297,
        [System.Xml.Serialization.XmlEnumAttribute("3298")] Item3298,
        [System.Xml.Serialization.XmlEnumAttribute("3299")] Item3299,
    }

}

#pragma warning restore 1591

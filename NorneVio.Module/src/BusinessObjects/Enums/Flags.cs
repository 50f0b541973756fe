/*
 * Country choices, each tying a fixed number to a flag image and, where needed, a display caption.
 * ImageName names an image in the application's image set, so a flag can appear beside the country
 * in lists and editors. XafDisplayName supplies the caption text. Values run 1 through 193 with no
 * gaps. They are ordered by the two-letter code in each image name, not by country name, so
 * Algeria is 47 because its image is flags.dz. Any code that stores or casts these numbers depends
 * on them staying fixed.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    /// <summary>
    /// Every member from 1 upward has an image named flags. plus a lowercase two-letter code. Only
    /// none has no image, so code that reads the image attribute must allow for it being absent.
    /// </summary>
    public enum Flags
    {
        /// <summary>
        /// Zero is the default value of any Flags field or property that was never set, so a
        /// country not yet chosen lands here. It has no image and shows a dash as its caption.
        /// </summary>
        [XafDisplayName("-")]
        none = 0,

        /// <summary>
        /// Members without XafDisplayName get their caption from the member name, so a one-word
        /// name such as Andorra needs no attribute.
        /// </summary>
        [ImageName("flags.ad")]
        Andorra = 1,

        /// <summary>
        /// An explicit display name makes the caption fixed text that does not depend on the member
        /// name. Renaming the member keeps both this caption and the value 2.
        /// </summary>
        [ImageName("flags.ae")]
        [XafDisplayName("United Arab Emirates")]
        UnitedArabEmirates = 2,

        [ImageName("flags.af")]
        Afghanistan = 3,

        /// <summary>
        /// The member name leaves out the word and, which appears only in the caption Antigua and
        /// Barbuda. TrinidadTobago, SaoTomePrincipe and SaintVincentGrenadines split identifier and
        /// caption the same way.
        /// </summary>
        [ImageName("flags.ag")]
        [XafDisplayName("Antigua and Barbuda")]
        AntiguaBarbuda = 4,

        [ImageName("flags.al")]
        Albania = 5,

        [ImageName("flags.am")]
        Armenia = 6,

        [ImageName("flags.ao")]
        Angola = 7,

        [ImageName("flags.ar")]
        Argentina = 8,

        [ImageName("flags.at")]
        Austria = 9,

        [ImageName("flags.au")]
        Australia = 10,

        [ImageName("flags.az")]
        Azerbaijan = 11,

        [ImageName("flags.ba")]
        [XafDisplayName("Bosnia and Herzegovina")]
        BosniaAndHerzegovina = 12,

        [ImageName("flags.bb")]
        Barbados = 13,

        [ImageName("flags.be")]
        Belgium = 14,

        [ImageName("flags.bf")]
        [XafDisplayName("Burkina Faso")]
        BurkinaFaso = 15,

        [ImageName("flags.bg")]
        Bulgaria = 16,

        [ImageName("flags.bh")]
        Bahrain = 17,

        [ImageName("flags.bj")]
        Benin = 18,

        [ImageName("flags.bn")]
        [XafDisplayName("Brunei Darussalam")]
        BruneiDarussalam = 19,

        [ImageName("flags.bo")]
        Bolivia = 20,

        [ImageName("flags.br")]
        Brazil = 21,

        [ImageName("flags.bs")]
        Bahamas = 22,

        [ImageName("flags.bt")]
        Bhutan = 23,

        [ImageName("flags.bw")]
        Botswana = 24,

        [ImageName("flags.by")]
        Belarus = 25,

        [ImageName("flags.bz")]
        Belize = 26,

        [ImageName("flags.ca")]
        Canada = 27,

        /// <summary>
        /// Congo uses image flags.cd and shows its member name. CongoBrazzaville, at 30, uses
        /// flags.cg with the caption Congo (Brazzaville). The two must keep distinct images and
        /// values even though both names start with Congo.
        /// </summary>
        [ImageName("flags.cd")]
        Congo = 28,

        [ImageName("flags.cf")]
        [XafDisplayName("Central African Republic")]
        CentralAfricanRepublic = 29,

        [ImageName("flags.cg")]
        [XafDisplayName("Congo (Brazzaville)")]
        CongoBrazzaville = 30,

        /// <summary>
        /// Switzerland sits at 31, between CongoBrazzaville and CoteDIvoire, because its image code
        /// ch falls between cg and ci. Sorting by numeric value therefore does not follow the
        /// alphabetical order of captions.
        /// </summary>
        [ImageName("flags.ch")]
        Switzerland = 31,

        /// <summary>
        /// The display name holds the accented, apostrophed form, which a C# identifier cannot
        /// contain, so the member is spelled CoteDIvoire.
        /// </summary>
        [ImageName("flags.ci")]
        [XafDisplayName("Côte d'Ivoire")]
        CoteDIvoire = 32,

        [ImageName("flags.cl")]
        Chile = 33,

        [ImageName("flags.cm")]
        Cameroon = 34,

        [ImageName("flags.cn")]
        China = 35,

        [ImageName("flags.co")]
        Colombia = 36,

        [ImageName("flags.cr")]
        [XafDisplayName("Costa Rica")]
        CostaRica = 37,

        [ImageName("flags.cu")]
        Cuba = 38,

        [ImageName("flags.cv")]
        [XafDisplayName("Cape Verde")]
        CapeVerde = 39,

        [ImageName("flags.cy")]
        Cyprus = 40,

        [ImageName("flags.cz")]
        [XafDisplayName("Czech Republic")]
        CzechRepublic = 41,

        /// <summary>
        /// The member is named by the lowercase code de rather than a country name, and the display
        /// name Germany supplies the caption. Code that means Germany must write Flags.de.
        /// </summary>
        [ImageName("flags.de")]
        [XafDisplayName("Germany")]
        de = 42,

        [ImageName("flags.dj")]
        Djibouti = 43,

        [ImageName("flags.dk")]
        Denmark = 44,

        [ImageName("flags.dm")]
        Dominica = 45,

        [ImageName("flags.do")]
        [XafDisplayName("Dominican Republic")]
        DominicanRepublic = 46,

        [ImageName("flags.dz")]
        Algeria = 47,

        [ImageName("flags.ec")]
        Ecuador = 48,

        [ImageName("flags.ee")]
        Estonia = 49,

        [ImageName("flags.eg")]
        Egypt = 50,

        [ImageName("flags.eh")]
        [XafDisplayName("Western Sahara")]
        WesternSahara = 51,

        [ImageName("flags.er")]
        Eritrea = 52,

        [ImageName("flags.es")]
        Spain = 53,

        [ImageName("flags.et")]
        Ethiopia = 54,

        [ImageName("flags.fi")]
        Finland = 55,

        [ImageName("flags.fj")]
        Fiji = 56,

        [ImageName("flags.fm")]
        Micronesia = 57,

        [ImageName("flags.fr")]
        France = 58,

        [ImageName("flags.ga")]
        Gabon = 59,

        [ImageName("flags.gb")]
        [XafDisplayName("United Kingdom")]
        UnitedKingdom = 60,

        [ImageName("flags.gd")]
        Grenada = 61,

        [ImageName("flags.ge")]
        Georgia = 62,

        [ImageName("flags.gh")]
        Ghana = 63,

        [ImageName("flags.gm")]
        Gambia = 64,

        [ImageName("flags.gn")]
        Guinea = 65,

        [ImageName("flags.gq")]
        [XafDisplayName("Equatorial Guinea")]
        EquatorialGuinea = 66,

        [ImageName("flags.gr")]
        Greece = 67,

        [ImageName("flags.gt")]
        Guatemala = 68,

        [ImageName("flags.gw")]
        [XafDisplayName("Guinea-Bissau")]
        GuineaBissau = 69,

        [ImageName("flags.gy")]
        Guyana = 70,

        [ImageName("flags.hn")]
        Honduras = 71,

        [ImageName("flags.hr")]
        Croatia = 72,

        [ImageName("flags.ht")]
        Haiti = 73,

        [ImageName("flags.hu")]
        Hungary = 74,

        [ImageName("flags.id")]
        Indonesia = 75,

        [ImageName("flags.ie")]
        Ireland = 76,

        [ImageName("flags.il")]
        Israel = 77,

        [ImageName("flags.in")]
        India = 78,

        [ImageName("flags.iq")]
        Iraq = 79,

        [ImageName("flags.ir")]
        Iran = 80,

        [ImageName("flags.is")]
        Iceland = 81,

        [ImageName("flags.it")]
        Italy = 82,

        [ImageName("flags.jm")]
        Jamaica = 83,

        [ImageName("flags.jo")]
        Jordan = 84,

        [ImageName("flags.jp")]
        Japan = 85,

        [ImageName("flags.ke")]
        Kenya = 86,

        [ImageName("flags.kg")]
        Kyrgyzstan = 87,

        [ImageName("flags.kh")]
        Cambodia = 88,

        [ImageName("flags.ki")]
        Kiribati = 89,

        [ImageName("flags.km")]
        Comoros = 90,

        [ImageName("flags.kn")]
        [XafDisplayName("Saint Kitts and Nevis")]
        SaintKittsandNevis = 91,

        /// <summary>
        /// North and South Korea both begin with Korea, so their display names add a part in
        /// parentheses to keep the two captions apart in a list. They sit at 92 and 93 because
        /// flags.kp sorts before flags.kr.
        /// </summary>
        [ImageName("flags.kp")]
        [XafDisplayName("Korea (North)")]
        KoreaNorth = 92,

        [ImageName("flags.kr")]
        [XafDisplayName("Korea (South)")]
        KoreaSouth = 93,

        [ImageName("flags.kw")]
        Kuwait = 94,

        [ImageName("flags.kz")]
        Kazakhstan = 95,

        [ImageName("flags.la")]
        [XafDisplayName("Lao PDR")]
        LaoPDR = 96,

        [ImageName("flags.lb")]
        Lebanon = 97,

        [ImageName("flags.lc")]
        [XafDisplayName("Saint Lucia")]
        SaintLucia = 98,

        [ImageName("flags.li")]
        Liechtenstein = 99,

        [ImageName("flags.lk")]
        [XafDisplayName("Sri Lanka")]
        SriLanka = 100,

        [ImageName("flags.lr")]
        Liberia = 101,

        [ImageName("flags.ls")]
        Lesotho = 102,

        [ImageName("flags.lt")]
        Lithuania = 103,

        [ImageName("flags.lu")]
        Luxembourg = 104,

        [ImageName("flags.lv")]
        Latvia = 105,

        [ImageName("flags.ly")]
        Libya = 106,

        [ImageName("flags.ma")]
        Morocco = 107,

        [ImageName("flags.mc")]
        Monaco = 108,

        [ImageName("flags.md")]
        Moldova = 109,

        [ImageName("flags.me")]
        Montenegro = 110,

        [ImageName("flags.mg")]
        Madagascar = 111,

        [ImageName("flags.mh")]
        [XafDisplayName("Marshall Islands")]
        MarshallIslands = 112,

        [ImageName("flags.mk")]
        Macedonia = 113,

        [ImageName("flags.ml")]
        Mali = 114,

        [ImageName("flags.mm")]
        Myanmar = 115,

        [ImageName("flags.mn")]
        Mongolia = 116,

        [ImageName("flags.mr")]
        Mauritania = 117,

        [ImageName("flags.mt")]
        Malta = 118,

        [ImageName("flags.mu")]
        Mauritius = 119,

        [ImageName("flags.mv")]
        Maldives = 120,

        [ImageName("flags.mw")]
        Malawi = 121,

        [ImageName("flags.mx")]
        Mexico = 122,

        [ImageName("flags.my")]
        Malaysia = 123,

        [ImageName("flags.mz")]
        Mozambique = 124,

        [ImageName("flags.na")]
        Namibia = 125,

        [ImageName("flags.ne")]
        Niger = 126,

        [ImageName("flags.ng")]
        Nigeria = 127,

        [ImageName("flags.ni")]
        Nicaragua = 128,

        [ImageName("flags.nl")]
        Netherlands = 129,

        [ImageName("flags.no")]
        Norway = 130,

        [ImageName("flags.np")]
        Nepal = 131,

        [ImageName("flags.nr")]
        Nauru = 132,

        [ImageName("flags.nz")]
        [XafDisplayName("New Zealand")]
        NewZealand = 133,

        [ImageName("flags.om")]
        Oman = 134,

        [ImageName("flags.pa")]
        Panama = 135,

        [ImageName("flags.pe")]
        Peru = 136,

        [ImageName("flags.pg")]
        [XafDisplayName("Papua New Guinea")]
        PapuaNewGuinea = 137,

        [ImageName("flags.ph")]
        Philippines = 138,

        [ImageName("flags.pk")]
        Pakistan = 139,

        [ImageName("flags.pl")]
        Poland = 140,

        [ImageName("flags.pt")]
        Portugal = 141,

        [ImageName("flags.pw")]
        Palau = 142,

        [ImageName("flags.py")]
        Paraguay = 143,

        [ImageName("flags.qa")]
        Qatar = 144,

        [ImageName("flags.ro")]
        Romania = 145,

        [ImageName("flags.rs")]
        Serbia = 146,

        /// <summary>
        /// Like de, this member is named by its lowercase code. The caption Russian Federation
        /// comes only from the display name, and code must write Flags.ru.
        /// </summary>
        [ImageName("flags.ru")]
        [XafDisplayName("Russian Federation")]
        ru = 147,

        [ImageName("flags.rw")]
        Rwanda = 148,

        [ImageName("flags.sa")]
        [XafDisplayName("Saudi Arabia")]
        SaudiArabia = 149,

        [ImageName("flags.sb")]
        [XafDisplayName("Solomon Islands")]
        SolomonIslands = 150,

        [ImageName("flags.sc")]
        Seychelles = 151,

        [ImageName("flags.sd")]
        Sudan = 152,

        [ImageName("flags.se")]
        Sweden = 153,

        [ImageName("flags.sg")]
        Singapore = 154,

        [ImageName("flags.si")]
        Slovenia = 155,

        [ImageName("flags.sk")]
        Slovakia = 156,

        [ImageName("flags.sl")]
        [XafDisplayName("Sierra Leone")]
        SierraLeone = 157,

        [ImageName("flags.sm")]
        [XafDisplayName("San Marino")]
        SanMarino = 158,

        [ImageName("flags.sn")]
        Senegal = 159,

        [ImageName("flags.so")]
        Somalia = 160,

        [ImageName("flags.sr")]
        Suriname = 161,

        [ImageName("flags.st")]
        [XafDisplayName("Sao Tome and Principe")]
        SaoTomePrincipe = 162,

        [ImageName("flags.sv")]
        [XafDisplayName("El Salvador")]
        ElSalvador = 163,

        [ImageName("flags.sy")]
        Syria = 164,

        [ImageName("flags.sz")]
        Swaziland = 165,

        [ImageName("flags.td")]
        Chad = 166,

        [ImageName("flags.tg")]
        Togo = 167,

        [ImageName("flags.th")]
        Thailand = 168,

        [ImageName("flags.tj")]
        Tajikistan = 169,

        [ImageName("flags.tl")]
        [XafDisplayName("Timor-Leste")]
        TimorLeste = 170,

        [ImageName("flags.tm")]
        Turkmenistan = 171,

        [ImageName("flags.tn")]
        Tunisia = 172,

        [ImageName("flags.to")]
        Tonga = 173,

        [ImageName("flags.tr")]
        Turkey = 174,

        [ImageName("flags.tt")]
        [XafDisplayName("Trinidad and Tobago")]
        TrinidadTobago = 175,

        [ImageName("flags.tv")]
        Tuvalu = 176,

        [ImageName("flags.tw")]
        Taiwan = 177,

        [ImageName("flags.tz")]
        Tanzania = 178,

        [ImageName("flags.ua")]
        Ukraine = 179,

        [ImageName("flags.ug")]
        Uganda = 180,

        /// <summary>
        /// Also named by its lowercase code, so code must write Flags.us. The caption United States
        /// of America comes from the display name.
        /// </summary>
        [ImageName("flags.us")]
        [XafDisplayName("United States of America")]
        us = 181,

        [ImageName("flags.uy")]
        Uruguay = 182,

        [ImageName("flags.uz")]
        Uzbekistan = 183,

        [ImageName("flags.va")]
        [XafDisplayName("Holy See")]
        HolySee = 184,

        [ImageName("flags.vc")]
        [XafDisplayName("Saint Vincent and Grenadines")]
        SaintVincentGrenadines = 185,

        [ImageName("flags.ve")]
        [XafDisplayName("Venezuela")]
        Venezuel = 186,

        [ImageName("flags.vn")]
        [XafDisplayName("Viet Nam")]
        VietNam = 187,

        [ImageName("flags.vu")]
        Vanuatu = 188,

        [ImageName("flags.ws")]
        Samoa = 189,

        [ImageName("flags.ye")]
        Yemen = 190,

        [ImageName("flags.za")]
        [XafDisplayName("South Africa")]
        SouthAfrica = 191,

        [ImageName("flags.zm")]
        Zambia = 192,

        /// <summary>
        /// This is the last member, at 193, with no trailing comma. A new country needs a comma
        /// added here and a fresh value such as 194. Inserting it in code-letter order and
        /// renumbering would shift every later value.
        /// </summary>
        [ImageName("flags.zw")]
        Zimbabwe = 193
    }
}

/*
 * Language lookup item keyed by the string language_code, which stays visible in lists as "Code".
 * language_name is the default display text.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// A ProZ.com language
    /// </summary>
    [DomainComponent]
    [XafDefaultProperty("language_name")]
    public class ProzLanguage
    {
        [Key]
        [XafDisplayName("Code")]
        public string language_code { get; set; }

        [XafDisplayName("Name")]
        public string language_name { get; set; }
    }
}

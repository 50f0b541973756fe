/*
 * Country lookup item keyed by the string country_code, shown in lists as "Code". country_name is
 * the default property used as display text.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// A ProZ.com country
    /// </summary>
    [DomainComponent]
    [XafDefaultProperty("country_name")]
    public class ProzCountry
    {
        [Key]
        [XafDisplayName("Code")]
        public string country_code { get; set; }

        [XafDisplayName("Name")]
        public string country_name { get; set; }
    }
}

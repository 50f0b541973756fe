/*
 * Software lookup item keyed by software_id, which list and lookup views hide. software_name is
 * the XafDefaultProperty, so it is the text shown for a selected entry.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// A ProZ.com software entry
    /// </summary>
    [DomainComponent]
    [XafDefaultProperty("software_name")]
    public class ProzSoftware
    {
        [Key]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public int software_id { get; set; }

        [XafDisplayName("Name")]
        public string software_name { get; set; }
    }
}

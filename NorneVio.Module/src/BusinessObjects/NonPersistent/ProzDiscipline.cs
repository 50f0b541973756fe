/*
 * Lookup item for specific disciplines. disc_spec_id is the key and is hidden in list and lookup
 * views, while disc_spec_name, the default property, is the text XAF shows for a selected record.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// A ProZ.com discipline
    /// </summary>
    [DomainComponent]
    [DefaultProperty("disc_spec_name")]
    public class ProzDiscipline
    {
        [Key]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public int disc_spec_id { get; set; }

        [XafDisplayName("Discipline name")]
        public string disc_spec_name { get; set; }
    }
}

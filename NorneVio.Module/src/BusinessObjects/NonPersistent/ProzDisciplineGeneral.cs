/*
 * Lookup item for general disciplines, built like ProzDiscipline. The hidden disc_gen_id is the
 * key, and disc_gen_name, the default property, is what lists and lookups display.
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
    [DomainComponent]
    [DefaultProperty("disc_gen_name")]
    public class ProzDisciplineGeneral
    {
        [Key]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public int disc_gen_id { get; set; }

        [XafDisplayName("Discipline name")]
        public string disc_gen_name { get; set; }
    }
}

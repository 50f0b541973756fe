/*
 * Carries one client record as exchanged with the translation platform, shown in XAF lists and
 * lookups by its name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Client"), XafDefaultProperty("name")]
    public class MemsourceClient
    {
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Name")]
        public string name { get; set; }
        /// <summary>
        /// Visible in lists but hidden in the detail form; createdBy below is handled the same way.
        /// </summary>
        [XafDisplayName("External ID"), VisibleInDetailView(false)]
        public string externalId { get; set; }
        [XafDisplayName("Note")]
        public string note { get; set; }
        /// <summary>
        /// The reverse: shown only in the detail form.
        /// </summary>
        [XafDisplayName("Display note in project"), VisibleInListView(false)]
        public bool displayNoteInProject { get; set; }
        [XafDisplayName("Created by"), VisibleInDetailView(false)]
        public MemsourceUser createdBy { get; set; }
    }
}

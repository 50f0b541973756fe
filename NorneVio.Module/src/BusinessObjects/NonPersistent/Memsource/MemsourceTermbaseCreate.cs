/*
 * Carries one termbase for the platform with its language codes, client, domain, subdomain and
 * note. langsEdit is a JsonIgnore list of Language objects for the checked-list editor, kept
 * separate from the langs codes.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Newtonsoft.Json;
using KeyAttribute = DevExpress.ExpressApp.Data.KeyAttribute;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDefaultProperty("name"), XafDisplayName("Termbase")]
    public class MemsourceTermbaseCreate
    {
        /// <summary>
        /// Integer key for XAF only, excluded from JSON; id holds the platform identifier.
        /// </summary>
        [Browsable(false), Key, JsonIgnore]
        public int ID { get; set; }
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Name")]
        public string name { get; set; }
        [Browsable(false)]
        public System.Collections.Generic.List<string> langs { get; set; }
        /// <summary>
        /// Starts null; nothing in this class fills it or keeps it in step with langs.
        /// </summary>
        [XafDisplayName("Languages"), EditorAlias("CheckedListEditor"), JsonIgnore]
        public XPCollection<Language> langsEdit { get; set; }
        [XafDisplayName("Client")]
        public MemsourceClient client { get; set; }
        [XafDisplayName("Domain")]
        public MemsourceDomain domain { get; set; }
        [XafDisplayName("Subdomain")]
        public MemsourceSubDomain subDomain { get; set; }
        [XafDisplayName("Note")]
        public string note { get; set; }
    }
}

/*
 * Carries a subdomain's name and id; the name is the caption in lookups, and the hidden id is the
 * key XAF uses.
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
    [DomainComponent, DefaultProperty("name"), XafDisplayName("Subdomain")]
    public class MemsourceSubDomain
    {
        public string name { get; set; }
        [Browsable(false), Key]
        public string id { get; set; }
    }
}

/*
 * Carries a domain's name and id; the name is shown in lookups, and the hidden id serves as XAF's
 * key.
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
    [DomainComponent, DefaultProperty("name"), XafDisplayName("Domain")]
    public class MemsourceDomain
    {
        public string name { get; set; }
        [Browsable(false), Key]
        public string id { get; set; }
    }
}

/*
 * Carries a cost center's name and id for selection in XAF, where the name is shown; no property
 * is marked as the key.
 */
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDefaultProperty("name"), XafDisplayName("Cost center")]
    public class MemsourceCostCenter
    {
        public string name { get; set; }
        public string id { get; set; }
    }
}

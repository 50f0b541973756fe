/*
 * Holds one vendor entry from the translation platform for XAF views. The integer ID is the hidden
 * local key, while id is the platform's own string identifier.
 */
using DevExpress.ExpressApp.DC;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("Vendor")]
    public class MemsourceVendor
    {
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; set; }
        public string type { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string userName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
    }
}

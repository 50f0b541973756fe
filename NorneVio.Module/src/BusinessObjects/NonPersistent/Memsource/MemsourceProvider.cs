/*
 * Holds one provider assigned to a job and has the same shape as a vendor entry. MemsourceJob
 * keeps a list of these and joins their first and last names for display.
 */
using DevExpress.ExpressApp.DC;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("Provider")]
    public class MemsourceProvider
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

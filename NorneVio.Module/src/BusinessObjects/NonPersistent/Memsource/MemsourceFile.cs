/*
 * Holds one file entry from the translation platform for XAF views: a hidden integer key plus the
 * platform uid, name, size and type as received.
 */
using DevExpress.ExpressApp.DC;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("File")]
    public class MemsourceFile
    {
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; set; }
        public string uid { get; set; }
        public string name { get; set; }
        public int size { get; set; }
        public string type { get; set; }
    }
}

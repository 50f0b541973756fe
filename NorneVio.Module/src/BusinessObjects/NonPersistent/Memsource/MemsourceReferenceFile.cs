/*
 * Holds one reference file of a project. MemsourceProject keeps these in its hidden references
 * list, and the integer ID is XAF's local key.
 */
using DevExpress.ExpressApp.DC;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("Reference file")]
    public class MemsourceReferenceFile
    {
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; set; }
        public string id { get; set; }
        public string filename { get; set; }
        public string note { get; set; }
    }
}

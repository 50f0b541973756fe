/*
 * Holds one workflow step from the translation platform. XAF shows it by name wherever it is
 * referenced, and the integer ID is the hidden local key.
 */
using DevExpress.ExpressApp.DC;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("Workflow step")]
    [XafDefaultProperty("name")]
    public class MemsourceWorkflowStep
    {
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public int order { get; set; }

    }
}

/*
 * Links one translation memory to a project for a target locale, with read and write flags and a
 * penalty.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Translation memories")]
    public class MemsourceProjectTms
    {
        public MemsourceProjectTms()
        {
            
        }
        /// <summary>
        /// Local key for XAF only; JsonIgnore keeps it out of what is sent or received.
        /// </summary>
        [Browsable(false), Key, JsonIgnore]
        public int ID { get; set; }
        [XafDisplayName("Target language")]
        public string targetLocale { get; set; }
        [XafDisplayName("Read")]
        public bool readMode { get; set; }
        [XafDisplayName("Write")]
        public bool writeMode { get; set; }
        [XafDisplayName("Translation memory")]
        public MemsourceTranslationMemory transMemory { get; set; }
        /// <summary>
        /// Stored as a plain double; this class applies no range check.
        /// </summary>
        [XafDisplayName("Penalty")]
        public double penalty { get; set; }
    }
}

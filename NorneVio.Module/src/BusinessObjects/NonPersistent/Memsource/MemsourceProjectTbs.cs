/*
 * Links one termbase to a project for a target locale, with read, write and quality-assurance
 * flags.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Termbases")]
    public class MemsourceProjectTbs
    {
        public MemsourceProjectTbs()
        {

        }
        /// <summary>
        /// Key for XAF only; JsonIgnore leaves it out of the serialized record.
        /// </summary>
        [Browsable(false), Key, JsonIgnore]
        public int ID { get; set; }
        [XafDisplayName("Target language")]
        public string targetLocale { get; set; }
        [XafDisplayName("Read")]
        public bool readMode { get; set; }
        [XafDisplayName("Write")]
        public bool writeMode { get; set; }
        /// <summary>
        /// Uses the termbase creation type, so the nested object brings that class's edit-only
        /// fields, which that class also excludes from JSON.
        /// </summary>
        [XafDisplayName("Termbase")]
        public MemsourceTermbaseCreate termBase { get; set; }
        [XafDisplayName("Quality assurance")]
        public bool qualityAssurance { get; set; }
    }
}

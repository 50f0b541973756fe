/*
 * Carries the fields for creating a user on the translation platform. The XAF detail view edits
 * it, and Newtonsoft.Json turns it into a request body whose keys are the property names exactly
 * as written, so renaming a property changes the payload. Properties marked JsonIgnore stay on the
 * client side: the keys, Contractor and the two language editor collections. Hidden ones such as
 * active, sourceLangs, targetLangs and workflowSteps are still sent.
 */
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("User")]
    public class MemsourceUserCreate
    {
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        [JsonIgnore]
        public int ID { get; set; }

        /// <summary>
        /// id is excluded from JSON, so a create request never carries a platform id.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        [JsonIgnore]
        public string id { get; set; }

        /// <summary>
        /// Links the form to a local Contractor record; it is never serialized.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public Spr.Contractor Contractor { get; set; }

        [XafDisplayName("First name")]
        public string firstName { get; set; }

        [XafDisplayName("Last name")]
        public string lastName { get; set; }

        [XafDisplayName("E-mail")]
        public string email { get; set; }

        [XafDisplayName("Role")]
        [JsonConverter(typeof(StringEnumConverter))]
        public MemsourceRole role { get; set; }

        [XafDisplayName("User name")]
        public string userName { get; set; }

        [XafDisplayName("Password")]
        public string password { get; set; }

        [XafDisplayName("Time zone")]
        [EditorAlias("MemsourceTimeZoneditor")]
        public string timezone { get; set; }

        [XafDisplayName("Note")]
        public string note { get; set; }

        [XafDisplayName("Terminologist")]
        public bool terminologist { get; set; }

        [XafDisplayName("Active")]
        [Browsable(false)]
        public bool active { get; set; }

        [Browsable(false)]
        public List<string> sourceLangs { get; set; }

        /// <summary>
        /// sourceLangsEdit is what the checked-list editor shows, but only sourceLangs, a list of
        /// strings, reaches the JSON. This class does not copy values between the two, and
        /// targetLangsEdit and targetLangs work the same way.
        /// </summary>
        [XafDisplayName("Source languages")]
        [EditorAlias("CheckedListEditor")]
        [JsonIgnore]
        public XPCollection<Language> sourceLangsEdit { get; set; }

        [Browsable(false)]
        public List<string> targetLangs { get; set; }

        [XafDisplayName("Target languages")]
        [EditorAlias("CheckedListEditor")]
        [JsonIgnore]
        public XPCollection<Language> targetLangsEdit { get; set; }

        [XafDisplayName("Workflow steps")]
        [Browsable(false)]
        public List<MemsourceWorkflowStep> workflowSteps { get; set; }

        [XafDisplayName("Domains")]
        [EditorAlias("CheckedListEditor")]
        public List<MemsourceDomain> domains { get; set; }

        [XafDisplayName("Subdomains")]
        [EditorAlias("CheckedListEditor")]
        public List<MemsourceSubDomain> subDomains { get; set; }

        [XafDisplayName("Clients")]
        [EditorAlias("CheckedListEditor")]
        public List<MemsourceClient> clients { get; set; }

    }
}

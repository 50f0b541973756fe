/*
 * Holds a user as read back from the translation platform for display in XAF views.
 * Newtonsoft.Json fills it by matching JSON keys to the property names as written, and only the
 * integer ID, which XAF uses as the key, is left out of the JSON.
 */
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("User")]
    public class MemsourceUser
    {
        /// <summary>
        /// ID is local to the client; the platform's own identifier is the string id.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        [JsonIgnore]
        public int ID { get; set; }

        [XafDisplayName("Id")]
        public string id { get; set; }

        [XafDisplayName("Note")]
        public string note { get; set; }

        [XafDisplayName("First name")]
        public string firstName { get; set; }

        [XafDisplayName("Last name")]
        public string lastName { get; set; }

        [XafDisplayName("E-mail")]
        public string email { get; set; }

        [XafDisplayName("Date created")]
        public DateTime dateCreated { get; set; }

        /// <summary>
        /// dateDeleted is not nullable, so when the JSON omits it the value stays
        /// DateTime.MinValue.
        /// </summary>
        [XafDisplayName("Date deleted")]
        public DateTime dateDeleted { get; set; }

        /// <summary>
        /// createdBy nests another MemsourceUser, so the creator arrives as a full user object that
        /// has its own createdBy.
        /// </summary>
        [XafDisplayName("Created by")]
        public MemsourceUser createdBy { get; set; }

        /// <summary>
        /// This property has no converter attribute, so role is written as a number when
        /// serialized, unlike the create form.
        /// </summary>
        [XafDisplayName("Role")]
        public MemsourceRole role { get; set; }

        [XafDisplayName("Time zone")]
        public string timezone { get; set; }

        [XafDisplayName("User name")]
        public string userName { get; set; }

        [XafDisplayName("Terminologist")]
        public bool terminologist { get; set; }

        [XafDisplayName("Source languages")]
        public List<string> sourceLangs { get; set; }

        [XafDisplayName("Target languages")]
        public List<string> targetLangs { get; set; }

        [XafDisplayName("Workflow steps")]
        public List<MemsourceWorkflowStep> workflowSteps { get; set; }

        [XafDisplayName("Clients")]
        public List<MemsourceClient> clients { get; set; }

        [XafDisplayName("Domains")]
        public List<MemsourceDomain> domains { get; set; }

        [XafDisplayName("Subdomains")]
        public List<MemsourceDomain> subDomains { get; set; }

        [XafDisplayName("Active")]
        public bool active { get; set; }

    }
}

/*
 * Holds one translation project from the platform for XAF views, keyed by the platform's string
 * uid rather than a local integer. Raw fields such as targetLangs and progress are hidden and
 * shown through derived text properties. TargetLangsList holds Language records for the detail
 * view, and several list columns are hidden from that view.
 */
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent]
    [XafDisplayName("Project")]
    public class MemsourceProject
    {
        /// <summary>
        /// XAF identifies projects by uid, so it must be set and must differ between loaded
        /// projects.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public string uid { get; set; }

        [Browsable(false)]
        public int internalId { get; set; }

        [XafDisplayName("Id")]
        [VisibleInDetailView(false)]
        public string id { get; set; }

        [XafDisplayName("Name")]
        public string name { get; set; }

        [XafDisplayName("Client")]
        [EditorAlias("LookupProperty")]
        public MemsourceClient client { get; set; }

        [XafDisplayName("Date")]
        [VisibleInDetailView(false)]
        public DateTime dateCreated { get; set; }

        [XafDisplayName("Domain")]
        [EditorAlias("LookupProperty")]
        public MemsourceDomain domain { get; set; }

        [XafDisplayName("Subdomain")]
        [EditorAlias("LookupProperty")]
        public MemsourceSubDomain subDomain { get; set; }

        [XafDisplayName("Source language")]
        public string sourceLang { get; set; }

        [Browsable(false)]
        public List<string> targetLangs { get; set; }

        /// <summary>
        /// List column only: targetLangs joined with a comma and a space, so ["de","fr"] gives "de,
        /// fr", and null or empty gives an empty string. JsonIgnore keeps it out of the JSON.
        /// </summary>
        [XafDisplayName("Target languages")]
        [Newtonsoft.Json.JsonIgnore]
        [VisibleInDetailView(false)]
        public string TargetLangsStr => targetLangs != null && targetLangs.Any() ? string.Join(", ", targetLangs) : string.Empty;

        /// <summary>
        /// Detail-view counterpart under the same caption, holding Language records. It is not
        /// serialized, and this class does not fill it from targetLangs.
        /// </summary>
        [XafDisplayName("Target languages")]
        [Newtonsoft.Json.JsonIgnore]
        public List<NorneVio.Module.BusinessObjects.Spr.Language> TargetLangsList { get; set; }

        [Browsable(false)]
        public List<MemsourceReferenceFile> references { get; set; }

        [Browsable(false)]
        public string userRole { get; set; }

        [XafDisplayName("Shared")]
        [VisibleInDetailView(false)]
        public bool shared { get; set; }

        [Browsable(false)]
        [VisibleInDetailView(false)]
        public MemsourceProgress progress { get; set; }

        /// <summary>
        /// Empty when progress is null, otherwise the finished and total counts, so 3 and 10 give
        /// "3 of 10".
        /// </summary>
        [XafDisplayName("Progress")]
        [VisibleInDetailView(false)]
        public string progressStr => progress == null ? string.Empty : string.Format("{0} of {1}",
            progress.finishedCount, progress.totalCount);


        [XafDisplayName("Cost center")]
        [VisibleInDetailView(false)]
        public MemsourceCostCenter costCenter { get; set; }

        /// <summary>
        /// Nullable, unlike the job deadline, so a project without a deadline holds null.
        /// </summary>
        [XafDisplayName("Deadline")]
        public DateTime? dateDue { get; set; }

        [XafDisplayName("Status")]
        [VisibleInDetailView(false)]
        public MemsourceProjectStatus status { get; set; }

        [XafDisplayName("Purchase order")]
        public string purchaseOrder { get; set; }

        [XafDisplayName("Published on Job board")]
        [VisibleInDetailView(false)]
        public bool isPublishedOnJobBoard { get; set; }

        [XafDisplayName("Note")]
        public string note { get; set; }

        [XafDisplayName("Created by")]
        [VisibleInDetailView(false)]
        public MemsourceUser createdBy { get; set; }

        public MemsourceProject()
        {
            // Starting with an empty list means the property is never null on a new instance.
            // Because JSON ignores the property, deserialized projects keep this empty list.
            TargetLangsList = new List<Spr.Language>();
        }
    }
}

/*
 * Holds one translation job from the platform for XAF list and detail views, with its project,
 * workflow step and assigned providers nested as objects. The providers list itself is hidden, and
 * providersStr turns it into one readable text column instead.
 */
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.DC;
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
    [XafDisplayName("Job")]
    public class MemsourceJob
    {
        /// <summary>
        /// Local integer key for XAF; the platform identifier is uid.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; set; }

        [XafDisplayName("Id")]
        public string uid { get; set; }
        [XafDisplayName("Date")]
        public DateTime dateCreated { get; set; }

        [XafDisplayName("Deadline")]
        public DateTime dateDue { get; set; }

        [XafDisplayName("Status")]
        public MemsourceJobStatus status { get; set; }

        [XafDisplayName("File name")]
        public string filename { get; set; }

        [XafDisplayName("Wordcount")]
        public int wordsCount { get; set; }

        [Browsable(false)]
        public List<MemsourceProvider> providers { get; set; }

        /// <summary>
        /// Recomputed on every read. Null or empty providers give an empty string. Otherwise each
        /// provider becomes first name, a space and last name, and the entries are joined by a
        /// comma and a space. For example, providers A B and C D give "A B, C D", and a null first
        /// name leaves a leading space, as in " D".
        /// </summary>
        [XafDisplayName("Assigned vendors")]
        public string providersStr => providers == null || !providers.Any() ? string.Empty :
                string.Join(", ", providers.Select(x => x.firstName + " " + x.lastName));

        [XafDisplayName("Target language")]
        public string targetLang { get; set; }

        [XafDisplayName("Project")]
        public MemsourceProject project { get; set; }

        [XafDisplayName("Workflow level")]
        public int workflowLevel { get; set; }

        [XafDisplayName("Workflow step")]
        public MemsourceWorkflowStep workflowStep { get; set; }

        [Browsable(false)]
        public int beginIndex { get; set; }

        [Browsable(false)]
        public int endIndex { get; set; }

        [XafDisplayName("Parent job split")]
        public bool isParentJobSplit { get; set; }

        [Browsable(false)]
        public int lastWorkflowLevel { get; set; }

        [XafDisplayName("Imported")]
        public bool imported { get; set; }

    }
}

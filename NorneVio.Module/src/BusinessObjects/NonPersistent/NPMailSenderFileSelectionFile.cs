/*
 * Describes one file offered for attachment, as a row in the selection lists. It is plain data
 * with no logic and no change notification.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("File")]
    [VisibleInReports(false), VisibleInDashboards(false)]
    public class NPMailSenderFileSelectionFile
    {
        [Browsable(false), Key]
        public int ID { get; set; }
        [XafDisplayName("Type")]
        public string FileType { get; set; }
        [XafDisplayName("File name")]
        public string FileName { get; set; }
        [XafDisplayName("Full path")]
        public string FullPath { get; set; }
        /// <summary>
        /// The display name gives the unit as kilobytes; nothing here converts the value, so
        /// whoever fills it must supply kilobytes.
        /// </summary>
        [XafDisplayName("File size, Kb")]
        public decimal FileSize { get; set; }
        /// <summary>
        /// The hidden fields carry data for attaching rather than for display: an attachment id,
        /// the internal flag, the internal file type, a folder name for use inside a zip, and
        /// whether the file came from a Trados project.
        /// </summary>
        [Browsable(false)]
        public Guid FileAttachmentId { get; set; }
        [Browsable(false)]
        public bool AsInternal { get; set; }
        [Browsable(false)]
        public FileType FileTypeInternal { get; set; }
        [Browsable(false)]
        public string FolderNameForZipFile { get; set; }
        [Browsable(false)]
        public bool IsTradosFile { get; set; }
    }
}

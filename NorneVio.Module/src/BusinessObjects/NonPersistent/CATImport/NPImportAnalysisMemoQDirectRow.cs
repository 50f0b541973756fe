/*
 * Holds one project row offered for import in NPImportAnalysisMemoQDirect. It keeps the counts as
 * decimals and the language pair as plain strings.
 */
using DevExpress.ExpressApp.DC;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("MemoQ project")]
    public class NPImportAnalysisMemoQDirectRow
    {
        [System.ComponentModel.Browsable(false)]
        public Guid Id { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Not nullable, unlike the Trados row, so a missing deadline must still be stored as a
        /// DateTime; the default is DateTime.MinValue.
        /// </summary>
        public DateTime Deadline { get; set; }
        public string Customer { get; set; }
        [XafDisplayName("Job name")]
        public string JobName { get; set; }
        public string Domain { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Word and character counts are decimals, matching the results rows.
        /// </summary>
        public decimal Words { get; set; }
        public decimal Characters { get; set; }
        [XafDisplayName("Source language")]
        public string SourceLanguage { get; set; }
        [XafDisplayName("Target language")]
        public string TargetLanguage { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string Path { get; set; }
    }
}

/*
 * Holds one project row listed for import from a projects.xml file; NPImportAnalysisTradosDirect
 * keeps a list of these rows.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Trados project")]
    public class NPImportAnalysisTradosDirectRow
    {
        [System.ComponentModel.Browsable(false)]
        public Guid Id { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Nullable, so a project without a deadline is kept as null rather than as a placeholder
        /// date.
        /// </summary>
        public DateTime? Deadline { get; set; }
        public string Customer { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Path is hidden from the UI but is still kept on the row.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Path { get; set; }
    }
}

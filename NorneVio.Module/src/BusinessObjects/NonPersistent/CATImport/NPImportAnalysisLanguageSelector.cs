/*
 * Describes one selectable entry, either a file name or a language name, in a list the user picks
 * from during analysis import. Index and the raw FileContents bytes travel with each entry. Index
 * is hidden from list and lookup views but is kept on the object.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Printing.ImportExport;
using DevExpress.Utils.Paint;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Select language")]
    public class NPImportAnalysisLanguageSelector
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        [XafDisplayName("File/language name")]
        public string Language { get; set; }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public int Index { get; set; }
        
        public byte[] FileContents { get; set; }
    }
}

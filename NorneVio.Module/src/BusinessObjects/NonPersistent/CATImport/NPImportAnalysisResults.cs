/*
 * Holds one analysis import result: the chosen import settings, the fuzzy scheme, and the table of
 * rows that pair each fuzzy type found in the analysis with a target fuzzy type. The rows live in
 * a BindingList created in the constructor, so bound grids get ListChanged when rows are added or
 * removed. The list reference itself can never be replaced.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Analysis results")]
    public class NPImportAnalysisResults : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;
        
        [XafDisplayName("Analysis import settings")]
        public AnalysisImportSettings AnalysisImportSettings { get; set; }

        [XafDisplayName("Fuzzy scheme")]
        public FuzzyTypeKit FuzzyScheme { get; set; }

        /// <summary>
        /// Aggregated marks the rows as owned by this object, so XAF edits them as part of it
        /// rather than as separate objects.
        /// </summary>
        [Aggregated]
        [XafDisplayName("Analysis table")]
        public BindingList<NPImportAnalysisResultsRow> NPImportAnalysisResultsRowCollection { get; }

        public NPImportAnalysisResults()
        {
            NPImportAnalysisResultsRowCollection = new BindingList<NPImportAnalysisResultsRow>();
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

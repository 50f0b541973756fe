/*
 * Describes one line of an imported analysis. It holds the fuzzy type as named in the source
 * analysis with its minimum and maximum, the word and character counts, and the target fuzzy type
 * and language pair set for the row. Several values travel with the row but are hidden from the
 * UI. Only LanguagePair raises PropertyChanged; the other properties are plain auto-properties.
 */
using NorneVio.Module.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Analysis results item")]
    public class NPImportAnalysisResultsRow : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;

        [XafDisplayName("Fuzzy type in analysis")]
        public string FuzzyTypeSource { get; set; }

        [XafDisplayName("Fuzzy min")]
        public int FuzzyMin { get; set; }

        [XafDisplayName("Fuzzy max")]
        public int FuzzyMax { get; set; }

        [XafDisplayName("Words")]
        public decimal Words { get; set; }

        [XafDisplayName("Characters")]
        public decimal Characters { get; set; }

        /// <summary>
        /// Marked required for XAF validation, so a row whose FuzzyType is still null fails the
        /// rule when the object is validated and needs a target type first.
        /// </summary>
        [RuleRequiredField]
        [XafDisplayName("Target fuzzy type")]
        public FuzzyType FuzzyType { get; set; }

        /// <summary>
        /// This and the following hidden values stay on the row but are kept out of every view.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TradosPluginLanguageDomain TradosSourceLanguage { get; set; }

        [System.ComponentModel.Browsable(false)]
        public TradosPluginLanguageDomain TradosTargetLanguage { get; set; }

        [System.ComponentModel.Browsable(false)]
        public decimal WordsAverage { get; set; }

        [System.ComponentModel.Browsable(false)]
        public decimal Lines { get; set; }

        [XafDisplayName("Language")]
        public LanguageCombination LanguagePair
        {
            get { return fLanguagePair; }
            set
            {
                // Raises PropertyChanged on each assignment, so a bound language column refreshes
                // even when the same pair is set again.
                fLanguagePair = value;
                OnPropertyChanged("LanguagePair");
            }
        }

        LanguageCombination fLanguagePair;


        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Form for creating several translation jobs in one step: one Deadline shared by all of them, plus
 * a list of rows that each give a language pair, work type, unit and quantity. The constructor
 * creates the row list, so an editor can add rows to it at once. Each row is a plain
 * DomainComponent with no change notification and no key.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Spr;


namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DevExpress.ExpressApp.DC.XafDisplayName("Batch job creation")]
    [ImageName("other.jobbatch")]
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class TranslationProjectBatchJobCreate : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;

        #region OnPropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> This member overrides Object.OnPropertyChanged.</summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Starting with an empty BindingList means LanguageCollection is never null after
        /// construction. Only its setter can replace it or set it to null.
        /// </summary>
        public TranslationProjectBatchJobCreate()
        {
            LanguageCollection = new BindingList<TranslationProjectBatchJobCreateLanguage>();
        }

        /// <summary>
        /// Hidden key for the non-persistent object. Nothing here assigns it, so it stays 0 unless
        /// the caller sets it.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        /// <summary>
        /// Nullable, so a form left blank gives null here rather than a default date.
        /// </summary>
        public DateTime? Deadline { get; set; }

        public BindingList<TranslationProjectBatchJobCreateLanguage> LanguageCollection { get; set; }

        #region IXafEntityObject
        public void OnCreated() { }

        public void OnLoaded() { }

        public void OnSaving() { }
        #endregion

        #region ObjectSpace

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
    }

    /// <summary>
    /// One row of LanguageCollection, meaning one job to create.
    /// </summary>
    [DevExpress.ExpressApp.DC.XafDisplayName("Job tasks")]
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class TranslationProjectBatchJobCreateLanguage
    {
        public LanguageCombination Language { get; set; }
        public WorkingType WorkType { get; set; }
        public Unit Unit { get; set; }
        /// <summary>
        /// Defaults to 0 until the user enters a value.
        /// </summary>
        public decimal Quantity { get; set; }
    }
}

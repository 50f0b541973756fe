/*
 * Form used during an application update to map each document role (translatable file, translated
 * file, invoice, reference file, glossary, CV) to a FileType. All six lookups draw from the same
 * hidden FileTypes list and filter it to types whose IsPredefined is false. The class never fills
 * FileTypes itself, so whoever creates the form must assign it before the lookups are used. Each
 * selection raises PropertyChanged under its property name, and the IXafEntityObject hooks do
 * nothing.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Update
{
    [DevExpress.ExpressApp.DC.DomainComponent]
    [DevExpress.ExpressApp.DC.XafDisplayName("Application update")]
    [DevExpress.Persistent.Base.ImageName("other.MoveUp")]
    public class NPUpdate3030 : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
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

        public NPUpdate3030()
        {
        }

        /// <summary>
        /// Hidden and never assigned here, so it stays 0 unless the caller sets it.
        /// </summary>
        [Browsable(false)]
        public int ID { get; set; }
        /// <summary>
        /// The shared source behind every DataSourceProperty("FileTypes") lookup below. It is
        /// hidden from the view and starts as null.
        /// </summary>
        [Browsable(false)]
        public List<FileType> FileTypes { get; set; }

        private FileType fTranslatableFile;
        /// <summary>
        /// DataSourceCriteria narrows FileTypes to entries with IsPredefined = false. For example,
        /// if FileTypes holds four types and one is predefined, each lookup offers three.
        /// </summary>
        [XafDisplayName("Translatable file"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType TranslatableFile
        {
            get { return fTranslatableFile; }
            set { fTranslatableFile = value; OnPropertyChanged("TranslatableFile"); }
        }

        private FileType fTranslatedFile;
        /// <summary>
        /// The same type can be picked for several roles, because nothing here compares the
        /// selections.
        /// </summary>
        [XafDisplayName("Translated file"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType TranslatedFile
        {
            get { return fTranslatedFile; }
            set { fTranslatedFile = value; OnPropertyChanged("TranslatedFile"); }
        }

        private FileType fInvoice;
        [XafDisplayName("Invoice"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType Invoice
        {
            get { return fInvoice; }
            set { fInvoice = value; OnPropertyChanged("Invoice"); }
        }

        private FileType fReferenceFile;
        [XafDisplayName("Reference file"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType ReferenceFile
        {
            get { return fReferenceFile; }
            set { fReferenceFile = value; OnPropertyChanged("ReferenceFile"); }
        }

        private FileType fGlossary;
        [XafDisplayName("Glossary"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType Glossary
        {
            get { return fGlossary; }
            set { fGlossary = value; OnPropertyChanged("Glossary"); }
        }

        /// <summary>
        /// Like the other five roles, this is null until the user picks a value.
        /// </summary>
        private FileType fCV;
        [XafDisplayName("CV"), DataSourceCriteria("[IsPredefined]=false"), DataSourceProperty("FileTypes")]
        public FileType CV
        {
            get { return fCV; }
            set { fCV = value; OnPropertyChanged("CV"); }
        }

        #region IXafEntityObject
        /// <summary>
        /// The hooks leave every role null and FileTypes untouched.
        /// </summary>
        public void OnCreated()
        {
        }

        public void OnLoaded()
        {
        }

        public void OnSaving()
        {
        }
        #endregion

        #region ObjectSpace

        /// <summary>
        /// XAF sets this link. The class does not read objectSpace itself.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        #endregion
    }
}

/*
 * Holds one set of translation memory options for a list or dialog: which TranslationMemory entity
 * to use, whether it opens read-only, and a penalty value. The class saves nothing itself. Each
 * setter stores its value and then raises PropertyChanged so bound XAF editors refresh, and the
 * object reaches its object space only through IObjectSpaceLink.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Data;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using RestSharp;
using System.Data.SqlClient;
using Newtonsoft.Json;
using DevExpress.ExpressApp.Xpo.DB;
using DevExpress.ExpressApp.DC;
using System.ServiceModel;
using System.Net.Http;
using NorneVio.Module.Controllers;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados {
    [DomainComponent]
    [ImageName("other.tresource")]
    [XafDisplayName("Translation memory")]
    public class NPTradosProjectCreateTM : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is subscribed. Every setter below
        /// calls it after writing the field, so listeners always read the new value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        IObjectSpace objectSpace;

        /// <summary>
        /// XAF key with no change notification. Nothing here assigns it, so every unset ID is 0,
        /// and the code that fills a list must give each row its own value.
        /// </summary>
        [Key]
        [Browsable(false)]
        public Int32 ID { get; set; }

        private TranslationMemory fTranslationMemory;
        [XafDisplayName("Translation memory")]
        public TranslationMemory TranslationMemory
        {
            get { return fTranslationMemory; }
            set
            {
                fTranslationMemory = value;
                OnPropertyChanged("TranslationMemory");
            }
        }

        private Boolean fReadOnly;
        [XafDisplayName("Read only (do not update)")]
        public Boolean ReadOnly
        {
            get { return fReadOnly; }
            set
            {
                fReadOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }

        /// <summary>
        /// Stored exactly as given: any Int32, including negatives, is accepted, and nothing here
        /// clamps or checks it.
        /// </summary>
        private Int32 fPenalty;
        [XafDisplayName("Penalty")]
        public Int32 Penalty
        {
            get { return fPenalty; }
            set
            {
                fPenalty = value;
                OnPropertyChanged("Penalty");
            }
        }

        void IXafEntityObject.OnCreated()
        {
        }

        void IXafEntityObject.OnLoaded()
        {
        }

        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds one project entry for a list: hidden integer and Guid identifiers, a hidden project file
 * path, its date and optional term, name, source language, target languages and total word count.
 * The integer ID is the XAF key, while the Guid Id is a separate value that is not used as the
 * key. Setters store each value and raise PropertyChanged. Nothing here reads the project file or
 * counts words; the values stay exactly as assigned.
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
    [ImageName("logo.trados")]
    [XafDisplayName("Studio project")]
    public class NPTradosStudioProject : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Browsable(false)]
        public IObjectSpace objectSpace;

        /// <summary>
        /// XAF key with no change notification. Nothing here assigns it, so whoever builds a list
        /// must number entries distinctly, since every unset ID is 0.
        /// </summary>
        [Key]
        [Browsable(false)]
        public Int32 ID { get; set; }

        /// <summary>
        /// Hidden Guid kept beside the integer key. It is not the key, and nothing here fills it or
        /// checks that it is unique.
        /// </summary>
        private Guid fId;
        [Browsable(false)]
        public Guid Id
        {
            get { return fId; }
            set
            {
                fId = value;
                OnPropertyChanged("Id");
            }
        }

        private DateTime fDate;
        [XafDisplayName("Date")]
        public DateTime Date
        {
            get { return fDate; }
            set
            {
                fDate = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Nullable, unlike Date, so a project can have no term. Date itself holds
        /// DateTime.MinValue when it was never set.
        /// </summary>
        private Nullable<DateTime> fTerm;
        [XafDisplayName("Term")]
        public Nullable<DateTime> Term
        {
            get { return fTerm; }
            set
            {
                fTerm = value;
                OnPropertyChanged("Term");
            }
        }

        private string fName;
        [XafDisplayName("Project name")]
        public string Name
        {
            get { return fName; }
            set
            {
                fName = value;
                OnPropertyChanged("Name");
            }
        }

        private string fProjectFilePath;
        [Browsable(false)]
        public string ProjectFilePath
        {
            get { return fProjectFilePath; }
            set
            {
                fProjectFilePath = value;
                OnPropertyChanged("ProjectFilePath");
            }
        }

        private string fSourceLanguage;
        [XafDisplayName("Source language")]
        public string SourceLanguage
        {
            get { return fSourceLanguage; }
            set
            {
                fSourceLanguage = value;
                OnPropertyChanged("SourceLanguage");
            }
        }

        /// <summary>
        /// One string for all target languages. Nothing here splits or parses it, so its layout is
        /// whatever the filling code writes.
        /// </summary>
        private string fTargetLanguages;
        [XafDisplayName("Target languages")]
        public string TargetLanguages
        {
            get { return fTargetLanguages; }
            set
            {
                fTargetLanguages = value;
                OnPropertyChanged("TargetLanguages");
            }
        }

        /// <summary>
        /// Any int is accepted; nothing clamps or validates the count.
        /// </summary>
        private int fTotalWords;
        [XafDisplayName("Total words")]
        public int TotalWords
        {
            get { return fTotalWords; }
            set
            {
                fTotalWords = value;
                OnPropertyChanged("TotalWords");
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

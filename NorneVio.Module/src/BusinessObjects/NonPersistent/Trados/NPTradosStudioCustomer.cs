/*
 * Holds one customer entry as a list row, with a hidden string Id as its key plus Name and Email.
 * Setters store the value and raise PropertyChanged. The create, load and save hooks are empty.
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
    [XafDisplayName("Studio user")]
    public class NPTradosStudioCustomer : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Public field that backs IObjectSpaceLink.ObjectSpace. Assigning it directly and
        /// assigning it through the interface change the same reference.
        /// </summary>
        [Browsable(false)]
        public IObjectSpace objectSpace;

        /// <summary>
        /// String key, so each entry in a listing needs a distinct Id. Unlike the integer ID
        /// properties in the other classes here, its setter raises PropertyChanged.
        /// </summary>
        private String fId;
        [Key]
        [Browsable(false)]
        public String Id
        {
            get { return fId; }
            set
            {
                fId = value;
                OnPropertyChanged("Id");
            }
        }

        private String fName;
        [XafDisplayName("Name")]
        public String Name
        {
            get { return fName; }
            set
            {
                fName = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Stored as given; nothing checks the address format.
        /// </summary>
        private String fEmail;
        [XafDisplayName("E-mail")]
        public String Email
        {
            get { return fEmail; }
            set
            {
                fEmail = value;
                OnPropertyChanged("Email");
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

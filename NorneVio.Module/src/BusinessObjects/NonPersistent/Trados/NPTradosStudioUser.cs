/*
 * Holds one user as a list row keyed by FullName, with a description, email, phone and a TM user
 * ID string. Each setter writes its field and raises PropertyChanged so bound editors refresh. The
 * object space is kept in a public field that is also reached through IObjectSpaceLink.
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
    public class NPTradosStudioUser : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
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
        /// The visible FullName is also the key, so two users with the same full name in one
        /// listing collide, and editing the name changes the object's key. Browsable(true) states
        /// explicitly that this key is shown in views.
        /// </summary>
        [Key]
        [XafDisplayName("Full name")]
        [Browsable(true)]
        public String FullName
        {
            get { return fFullName; }
            set
            {
                fFullName = value;
                OnPropertyChanged("FullName");
            }
        }

        /// <summary>
        /// Backing field for FullName, declared after the property; the order of declarations has
        /// no effect on behaviour.
        /// </summary>
        private String fFullName;

        private String fDescription;
        /// <summary>
        /// Has no XafDisplayName, so its caption comes from the property name.
        /// </summary>
        public String Description
        {
            get { return fDescription; }
            set
            {
                fDescription = value;
                OnPropertyChanged("Description");
            }
        }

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

        private String fPhone;
        [XafDisplayName("Phone number")]
        public String Phone
        {
            get { return fPhone; }
            set
            {
                fPhone = value;
                OnPropertyChanged("Phone");
            }
        }
        /// <summary>
        /// Kept as a plain string. Nothing here links it to a user record or checks its form.
        /// </summary>
        private String fTmUserId;

        [XafDisplayName("TM user ID")]
        public String TmUserId
        {
            get { return fTmUserId; }
            set
            {
                fTmUserId = value;
                OnPropertyChanged("TmUserId");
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

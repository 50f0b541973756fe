/*
 * Holds one role as a selectable list entry, pairing a visible Name with a hidden RoleId string.
 * Setters store the value and raise PropertyChanged. The IXafEntityObject hooks are empty, so
 * creating, loading and saving add no behaviour of their own.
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
    [ImageName(@"BO_Role")]
    [XafDisplayName("Role")]
    public class NPTradosRole : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        IObjectSpace objectSpace;

        /// <summary>
        /// Integer key for XAF, separate from RoleId. It starts at 0 and is never set here, so the
        /// code that builds a list must make it unique per entry.
        /// </summary>
        [Key]
        [Browsable(false)]
        public Int32 ID { get; set; }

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
        /// Hidden from the UI but kept as a plain string. Nothing here checks its format or that it
        /// belongs with Name.
        /// </summary>
        private String fRoleId;
        [Browsable(false)]
        public String RoleId
        {
            get { return fRoleId; }
            set
            {
                fRoleId = value;
                OnPropertyChanged("RoleId");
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

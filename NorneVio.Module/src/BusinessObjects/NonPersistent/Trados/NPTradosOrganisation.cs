/*
 * Represents one organization record for selection in an XAF view, with no persistence of its own.
 * It stores only a display name, a hidden identifier and a hidden path. Name and OrgId raise
 * PropertyChanged after storing their values, while Path is a plain auto-property that notifies
 * nothing.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    /// <summary>
    /// XafDefaultProperty makes Name the text shown when this object appears in lookups and
    /// captions.
    /// </summary>
    [DomainComponent, XafDisplayName("Organization"), ImageName("logo.groupshare"), XafDefaultProperty(nameof(Name))]
    public class NPTradosOrganisation : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace = null;

        string fName;
        string fOrgId;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public NPTradosOrganisation()
        {
            
        }
        [Browsable(false), Key]
        public int ID { get; set; }

        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged(nameof(Name)); }
        }

        [Browsable(false)]
        public string OrgId
        {
            get { return fOrgId; }
            set { fOrgId = value; OnPropertyChanged(nameof(OrgId)); }
        }

        /// <summary>
        /// Hidden from views and without change notification, so reassigning it raises no event for
        /// listeners.
        /// </summary>
        [Browsable(false)]
        public string Path { get; set; }

        void IXafEntityObject.OnCreated()
        {
        }

        void IXafEntityObject.OnLoaded()
        {
        }

        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds a single culture string edited through the editor registered as "CultureEditor" and raises
 * PropertyChanged whenever the string is set so a bound view shows the choice; the linked object
 * space is stored for XAF but not otherwise used.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace NorneVio.Module.BusinessObjects.NonPersistent {
    [DomainComponent]
    [XafDisplayName("Select preferred culture")]
    [ImageName("Business_World")]
    public class NPSelectCulture : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged {
        private IObjectSpace objectSpace = null;
        private String fCulture;

        private void OnPropertyChanged(String propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public Int32 ID { get; set; }
        /// <summary>
        /// Stored as a plain string exactly as the editor supplies it; the setter does no
        /// validation or parsing.
        /// </summary>
        [XafDisplayName("Culture")]
        [EditorAlias("CultureEditor")]
        public String Culture {
            get {
                return fCulture;
            }
            set {
                fCulture = value;
                OnPropertyChanged("Culture");
            }
        }

        void IXafEntityObject.OnCreated() {
        }
        void IXafEntityObject.OnLoaded() {
        }
        void IXafEntityObject.OnSaving() {
        }
        IObjectSpace IObjectSpaceLink.ObjectSpace {
            get {
                return objectSpace;
            }
            set {
                objectSpace = value;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds a start and end date for screens that ask for a date range and is hidden from reports and
 * dashboards; both dates are auto-properties, so unlike the class's event helper suggests, setting
 * them raises no PropertyChanged.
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
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class TimePeriod : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged {
        private IObjectSpace objectSpace = null;

        private void OnPropertyChanged(String propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Both dates default to DateTime.MinValue until they are set.
        /// </summary>
        [XafDisplayName("Start date")]
        public DateTime DateStart { get; set; }
        [XafDisplayName("End date")]
        public DateTime DateEnd { get; set; }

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

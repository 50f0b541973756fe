/*
 * Holds a start and end date for a dialog that asks the user for a time period. XAF calls
 * OnCreated when it creates the object, and that presets the range from the first of the current
 * month up to now. Each date setter then raises PropertyChanged so the bound editors refresh. The
 * object space link is only stored for XAF to set and read.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Time period")]
    public class DialogDatePeriod : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        /// <summary>
        /// Stored and returned only through the explicit IObjectSpaceLink.ObjectSpace property.
        /// </summary>
        IObjectSpace objectSpace;

        DateTime fDateStart;
        [XafDisplayName("Start date")]
        public DateTime DateStart
        {
            get { return fDateStart; }
            set
            {
                fDateStart = value;
                OnPropertyChanged("DateStart");
            }
        }

        DateTime fDateEnd;
        [XafDisplayName("End date")]
        public DateTime DateEnd
        {
            get { return fDateEnd; }
            set
            {
                fDateEnd = value;
                OnPropertyChanged("DateEnd");
            }
        }

        void IXafEntityObject.OnCreated() {
            // Both dates come from the local clock. The start has no time part, while the end
            // keeps the current time: on the 17th at 14:05, DateStart is the 1st at 00:00 and
            // DateEnd is the 17th at 14:05.
            this.DateStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.DateEnd = DateTime.Now;
        }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds one date-and-time value for a dialog that prompts the user for a date. Unlike the period
 * dialog, OnCreated sets nothing here, so Date starts at DateTime.MinValue until the caller or the
 * user fills it. The setter raises PropertyChanged on every assignment so the editor stays in
 * step.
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
    [XafDisplayName("Dialog")]
    public class DialogDate : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;

        DateTime fDate;
        [XafDisplayName("Date and time")]
        public DateTime Date
        {
            get { return fDate; }
            set
            {
                fDate = value;
                // Raised even when the value is unchanged, because the setter makes no equality
                // check.
                OnPropertyChanged("Date");
            }
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        /// <summary>
        /// Only stores what XAF assigns through IObjectSpaceLink.
        /// </summary>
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

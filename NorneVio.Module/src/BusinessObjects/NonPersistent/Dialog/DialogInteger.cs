/*
 * Holds a single integer for a dialog that prompts for a whole number. Value starts at zero, and
 * the property carries no XafDisplayName of its own.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Dialog")]
    public class DialogInteger : INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        int fValue;
        public int Value
        {
            get { return fValue; }
            set
            {
                fValue = value;
                // Fires on every assignment, so bindings also see repeated writes of the same
                // number.
                OnPropertyChanged("Value");
            }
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

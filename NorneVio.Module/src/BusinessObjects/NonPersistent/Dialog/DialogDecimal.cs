/*
 * Holds a single decimal entered in a dialog that prompts for a number. The class implements only
 * INotifyPropertyChanged, so it gets no creation callback or object space link from XAF. Value
 * starts at zero until it is set.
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
    public class DialogDecimal : INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        decimal fValue;
        public decimal Value
        {
            get { return fValue; }
            set
            {
                fValue = value;
                // Raised on every assignment, even when the same number is written again.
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

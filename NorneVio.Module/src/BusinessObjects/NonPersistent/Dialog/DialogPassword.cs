/*
 * Holds one string typed into a dialog for changing a password. The IsPassword model default makes
 * XAF show the editor masked, and the setter raises PropertyChanged for Value on each assignment.
 * Value stays null until something is typed or assigned.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Change password")]
    public class DialogPassword : INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        string fValue;
        /// <summary>
        /// The display name and the masking come only from these attributes; the field keeps the
        /// text exactly as it was assigned.
        /// </summary>
        [XafDisplayName("Password")]
        [ModelDefault("IsPassword", "True")]
        public string Value
        {
            get { return fValue; }
            set
            {
                fValue = value;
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

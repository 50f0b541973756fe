/*
 * Holds one text value for a generic prompt dialog. XAF links the object space through
 * IObjectSpaceLink and calls the empty lifecycle hooks. Only the StringValue setter does any work,
 * and it raises PropertyChanged only when the text actually changes.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Dialog")]
    public class DialogOneString : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        public DialogOneString() { }

        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;

        string fStringValue;

        /// <summary>
        /// The XPO Size attribute sets the string's length limit to 1000 characters.
        /// </summary>
        [Size(1000)]
        public string StringValue
        {
            get { return fStringValue; }
            set
            {
                // Assigning the same text again raises no event. Null to null and equal strings
                // both skip the event, since != on strings compares by value.
                if (fStringValue != value)
                {
                    fStringValue = value;
                    OnPropertyChanged("StringValue");
                }
            }
        }

        void IXafEntityObject.OnCreated() { }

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

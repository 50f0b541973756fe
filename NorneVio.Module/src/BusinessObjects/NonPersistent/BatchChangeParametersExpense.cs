/*
 * Holds the settings for changing many expenses at once, as pairs in which a bool Active flag says
 * whether the Value declared right after it should be applied. The pairs cover currency, tax,
 * distribution, notes, payee and expense type. As a non-persistent XAF domain component, it is
 * shown in a view but never stored. The object space comes in through IObjectSpaceLink and is only
 * kept in a field, and the OnCreated, OnLoaded and OnSaving hooks do nothing.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent, XafDisplayName("Expense batch change parameters")]
    public class BatchChangeParametersExpense : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;

        public BatchChangeParametersExpense()
        {
           
        }

        /// <summary>
        /// Every pair carries the same two captions, Active and Value, so only the property names
        /// and their order tie a flag to its value.
        /// </summary>
        [XafDisplayName("Active")]
        public bool CurrencyActive { get; set; }

        [XafDisplayName("Value")]
        public Currency Currency { get; set; }

        [XafDisplayName("Active")]
        public bool TaxActive { get; set; }

        [XafDisplayName("Value")]
        public Tax Tax { get; set; }

        [XafDisplayName("Active")]
        public bool DistributionActive { get; set; }

        /// <summary>
        /// Distribution is a plain int with no validation rule here, so zero, negative and very
        /// large values are all accepted.
        /// </summary>
        [XafDisplayName("Value")]
        public int Distribution { get; set; }

        [XafDisplayName("Active")]
        public bool NotesActive { get; set; }

        [XafDisplayName("Value")]
        public string Notes { get; set; }

        [XafDisplayName("Active")]
        public bool PayeeActive { get; set; }

        [XafDisplayName("Value")]
        public string Payee { get; set; }

        [XafDisplayName("Active")]
        public bool ExpenseTypeActive { get; set; }

        [XafDisplayName("Value")]
        public ExpenseType ExpenseType { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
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

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

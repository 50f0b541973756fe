/*
 * One row of a balance listing for dashboards: a client name, an amount in its own currency, and
 * the same amount in the base currency. The values are auto-properties with no change events, so a
 * row is a plain snapshot. This class does no currency conversion; AmountBase holds whatever value
 * it is given.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Balance for dashboards")]
    public class DashboardBalance : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public DashboardBalance() : base()
        {
        }
        /// <summary>
        /// Client is a display string, not a reference to a customer record.
        /// </summary>
        public string Client { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Set separately from Amount, and nothing here keeps the two in step.
        /// </summary>
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase { get; set; }

        #region IXafEntityObject Members
        void IXafEntityObject.OnCreated()
        {
        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

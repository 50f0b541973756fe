/*
 * One point of an earnings chart: a date, an amount and an average, with Year and Month derived
 * from the date for grouping. Date, Amount and Average raise PropertyChanged when set. Year and
 * Month have no setters and are computed from Date on each read.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;


namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Earnings chart general")]
    [ImageName("Chart")]
    [VisibleInDashboards(false)]
    [VisibleInReports(false)]
    public class NPDashboardEarning : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private DateTime fDate;
        private decimal fAmount;
        private decimal fAverage;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public DateTime Date
        {
            get
            { return fDate; }
            set
            {
                fDate = value;
                OnPropertyChanged("Date");
            }
        }
        /// <summary>
        /// Read from Date each time, so a default DateTime gives year 1.
        /// </summary>
        public int Year
        {
            get
            { return Date.Year; }
        }
        /// <summary>
        /// The "MM MMM" format puts the month number before the abbreviated name. For example, a
        /// date in March gives "03 Mar" under an English culture, so sorting the strings keeps
        /// calendar order. The name follows the current culture.
        /// </summary>
        public string Month
        {
            get
            { return Date.ToString("MM MMM"); }
        }
        public decimal Amount
        {
            get
            { return fAmount; }
            set
            {
                fAmount = value;
                OnPropertyChanged("Amount");
            }
        }
        /// <summary>
        /// Stored as given. Nothing in this class computes it from Amount.
        /// </summary>
        public decimal Average
        {
            get { return fAverage; }
            set
            {
                fAverage = value;
                OnPropertyChanged("Average");
            }
        }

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

/*
 * Supplies one monthly ledger total as a non-persistent row that dashboards can show and reports
 * cannot. It receives its object space through IObjectSpaceLink and leaves the IXafEntityObject
 * lifecycle hooks empty, so it has no creation, load or save behaviour of its own.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [VisibleInReports(false), VisibleInDashboards(true), XafDisplayName("Ledger (by months)")]
    public class NPLedgerByMonths : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;
        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NPLedgerByMonths()
        {
        }

        /// <summary>
        /// This integer key tells the monthly rows apart and is hidden from views.
        /// </summary>
        [Browsable(false)]
        [Key]
        public int ID { get; set; }
        /// <summary>
        /// Date and Amount are plain auto-properties, so changing them raises no PropertyChanged.
        /// </summary>
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }

        void IXafEntityObject.OnCreated() { }
        void IXafEntityObject.OnLoaded() { }
        void IXafEntityObject.OnSaving() { }

        /// <summary>
        /// XAF assigns the owning object space here, and the field only stores it.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }
    }
}

/*
 * Holds one card of the workload planner board as a non-persistent XAF domain component. Every
 * member is a plain auto-property filled by whoever builds the card, with no logic and no change
 * notification.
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
    [XafDisplayName("Workload planner")]
    public class NPJobKanban
    {
        public NPJobKanban()
        {
        }

        /// <summary>
        /// Hidden from views, this Guid is the key XAF uses to tell cards apart.
        /// </summary>
        [Browsable(false)]
        [Key]
        public Guid Id { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Null when the card has no deadline.
        /// </summary>
        public DateTime? Deadline { get; set; }
        public string Customer { get; set; }
        public byte[] CustomerImage { get; set; }
        public string DateStr { get; set; }
        public decimal TotalVolume { get; set; }
        public decimal DayVolume { get; set; }
    }
}

/*
 * Persists a single capacity exception as a date paired with a decimal volume, both written
 * through SetPropertyValue so changes are tracked for saving.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects
{
    [XafDisplayName("Workload planner exception")]
    [ImageName("other.unavailable")]
    
    public class PlannerException : EntityBase
    {
        private DateTime fDate;
        private decimal fVolume;

        /// <summary>
        /// The full DateTime is stored as assigned; no time-of-day truncation happens here.
        /// </summary>
        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue(nameof(Date), ref fDate, value); }
        }
        public decimal Volume
        {
            get { return fVolume; }
            set { SetPropertyValue(nameof(Volume), ref fVolume, value); }
        }

        public PlannerException(Session session) : base(session) { }
    }
}

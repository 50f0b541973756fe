/*
 * Records one period during which a contractor is unavailable, with a reason. It is linked to the
 * Contractor through an association, so each contractor can have many such periods.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [XafDisplayName("Days of unavailability")]
    [ImageName("other.unavailable")]
    public class ContractorUnavailability : EntityBase
    {
        public ContractorUnavailability(Session session) : base(session) { }

        /// <summary>
        /// The single-object end of an unnamed association, which XPO pairs with a collection on
        /// Contractor.
        /// </summary>
        Contractor fContractor;
        [Association]
        [XafDisplayName("Contractor")]
        public Contractor Contractor {
            get { return fContractor; }
            set { SetPropertyValue<Contractor>(nameof(Contractor), ref fContractor, value); }
        }

        /// <summary>
        /// Start and end are unchecked DateTime values. Nothing enforces that DateEnd is on or
        /// after DateStart, and an unset date keeps DateTime.MinValue.
        /// </summary>
        private DateTime fDateStart;
        [XafDisplayName("Start date")]
        public DateTime DateStart
        {
            get { return fDateStart; }
            set { SetPropertyValue<DateTime>(nameof(DateStart), ref fDateStart, value); }
        }
        private DateTime fDateEnd;
        [XafDisplayName("End date")]
        public DateTime DateEnd
        {
            get { return fDateEnd; }
            set { SetPropertyValue<DateTime>(nameof(DateEnd), ref fDateEnd, value); }
        }

        /// <summary>
        /// Free text, with the column sized to 300 characters.
        /// </summary>
        private string fReason;
        [XafDisplayName("Reason of absence, comments")]
        [Size(300)]
        public string Reason
        {
            get
            { return fReason; }
            set
            { SetPropertyValue<string>(nameof(Reason), ref fReason, value); }
        }
    }
}

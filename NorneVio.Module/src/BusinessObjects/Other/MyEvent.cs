/*
 * Extends the library Event with a job id, a scheduler id, the id of a matching online calendar
 * entry and a flag that marks the event as protected from automatic correction. Deleting the event
 * also removes its online calendar entry, and saving after StartOn or EndOn were changed sets the
 * flag.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using System.ComponentModel;
using System;

namespace NorneVio.Module.BusinessObjects.Other
{
    [DefaultClassOptions]
    [NavigationItem("Default")]
    [ImageName("other.calendar")]
    public partial class MyEvent : Event, IEvent
    {
        public MyEvent(Session session) : base(session) { }

        private Guid? fJobId;
        [VisibleInDetailView(false)]
        public Guid? JobId
        {
            get { return fJobId; }
            set { SetPropertyValue("JobId", ref fJobId, value); }
        }

        private Guid? fSchedulerId;
        [Browsable(false)]
        public Guid? SchedulerId
        {
            get { return fSchedulerId; }
            set { SetPropertyValue("SchedulerId", ref fSchedulerId, value); }
        }

        private string fGoogleId;
        [Size(300)]
        public string GoogleId
        {
            get { return fGoogleId; }
            set { SetPropertyValue("GoogleId", ref fGoogleId, value); }
        }

        private bool fManualEditFlag;
        [XafDisplayName("Prevent from auto-correction")]
        public bool ManualEditFlag
        {
            get { return fManualEditFlag; }
            set { SetPropertyValue("ManualEditFlag", ref fManualEditFlag, value); }
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();
            // The calendar helper is called only when the IsNullOrWhiteSpace check finds a stored
            // id; without one the event is removed locally only.
            if (!fGoogleId.IsNullOrWhiteSpace())
                HelpersCalendar.DeleteCalendarEntry(fGoogleId);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // A deleted event is never flagged.
            if (IsDeleted) return;
            // Only a change to StartOn or EndOn reported by Customized, made while
            // RecreatingTransactions is false, sets the flag. The field is assigned directly, so
            // no property-change notification is raised for ManualEditFlag.
            if (Customized("StartOn", "EndOn") && SessionParameters.RecreatingTransactions == false)
            {
                fManualEditFlag = true;
            }
        }
    }
}

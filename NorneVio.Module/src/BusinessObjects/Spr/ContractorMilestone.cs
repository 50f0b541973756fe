/*
 * A dated contractor milestone with subject, comments and results. It implements
 * ISupportNotifications so the XAF notifications feature can raise a reminder for it. AlarmTime
 * drives the reminder. UniqueId and NotificationMessage identify the milestone and describe it in
 * the popup. IsPostponed holds the postponed state that the interface reads and writes.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Contractor milestone")]
    [ImageName("other.milestones")]
    [VisibleInDashboards(true), VisibleInReports(true)]
    public class ContractorMilestone : EntityBase, ISupportNotifications
    {
        public ContractorMilestone(Session session) : base(session) { }

        /// <summary>
        /// AfterConstruction runs only when a new object is created, not when one is loaded, so
        /// saved milestones keep their stored dates and only new ones default to the current date
        /// and time.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            MDate = DateTime.Now;
        }

        /// <summary>
        /// The single-object end of an unnamed association, which XPO pairs with a collection on
        /// Contractor. The milestone can be saved without a contractor.
        /// </summary>
        private Contractor fContractor;
        [Association]
        public Contractor Contractor
        {
            get { return fContractor; }
            set { SetPropertyValue<Contractor>(nameof(Contractor), ref fContractor, value); }
        }

        private DateTime fMDate;
        [RuleRequiredField]
        [XafDisplayName("Date")]
        public DateTime MDate
        {
            get { return fMDate; }
            set { SetPropertyValue<DateTime>(nameof(MDate), ref fMDate, value); }
        }

        /// <summary>
        /// Subject and Comments get 4000-character columns, and Results gets a 2000-character
        /// column.
        /// </summary>
        private string fSubject;
        [Size(4000)]
        public string Subject
        {
            get { return fSubject; }
            set { SetPropertyValue<string>(nameof(Subject), ref fSubject, value); }
        }

        private string fComments;
        [Size(4000)]
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue<string>(nameof(Comments), ref fComments, value); }
        }
        private string fResults;
        [Size(2000)]
        [XafDisplayName("Results")]
        public string Results
        {
            get { return fResults; }
            set { SetPropertyValue<string>(nameof(Results), ref fResults, value); }
        }

        #region ISupportNotifications
        /// <summary>
        /// A nullable value, so clearing it removes the reminder instead of storing a default date.
        /// </summary>
        DateTime? fAlarmTime;
        [XafDisplayName("Reminder time")]
        [ToolTip("Leave empty to turn reminder off")]
        public DateTime? AlarmTime
        {
            get { return fAlarmTime; }
            set { SetPropertyValue("AlarmTime", ref fAlarmTime, value); }
        }
        /// <summary>
        /// Passes the entity Id through as the object identity the notifications interface asks
        /// for.
        /// </summary>
        [Browsable(false)]
        public object UniqueId
        {
            get { return Id; }
        }

        [Browsable(false)]
        public string NotificationMessage
        {
            // Built on each read. With no contractor the parentheses are empty, giving
            // "(...milestone ()" instead of a null reference error.
            get
            {
                string c = string.Empty;
                if (Contractor != null)
                {
                    c = Contractor.FullName;
                }
                return "You have set reminder for a contractor's milestone (" + c + ")";
            }
        }
        /// <summary>
        /// Hidden from views, because it is set through the notifications interface rather than by
        /// the user.
        /// </summary>
        bool fIsPostponed;
        [Browsable(false)]
        public bool IsPostponed
        {
            get { return fIsPostponed; }
            set { SetPropertyValue("IsPostponed", ref fIsPostponed, value); }
        }
        #endregion
    }
}

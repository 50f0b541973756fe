/*
 * Records a dated event in a customer's history: a subject, free-text comments, an employee as
 * contact person and the results. It also takes part in XAF reminders through
 * ISupportNotifications. The notifications module reads AlarmTime, IsPostponed,
 * NotificationMessage and UniqueId, and a null AlarmTime turns the reminder off. The contact
 * person lookup is filtered by the milestone's own Customer, so it only offers a useful list once
 * Customer is set. New objects start with the current date and time.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;

using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [VisibleInDashboards(true), VisibleInReports(true), DefaultListViewOptions(true, NewItemRowPosition.Bottom), XafDisplayName("Customer milestone"), ImageName("other.milestones")]
    public class CustomerMilestone : EntityBase, ISupportNotifications {
        /// <summary>
        /// Paired with a collection on Customer. ContactPerson's lookup filter reads this value.
        /// </summary>
        private Customer fCustomer;
        private System.DateTime fMDate;
        private String fSubject;
        private String fComments;
        private Employee fContactPerson;
        private String fResults;
        private DateTime? fAlarmTime = null;
        [Association]
        public Customer Customer {
            get { return fCustomer; }
            set { SetPropertyValue<Customer>("Customer", ref fCustomer, value); }
        }
        /// <summary>
        /// MDate must have a value before saving. AfterConstruction fills it for new objects, so
        /// this check mainly catches a date that is cleared later.
        /// </summary>
        [RuleRequiredField()]
        [XafDisplayName("Date")]
        public System.DateTime MDate {
            get { return fMDate; }
            set { SetPropertyValue<System.DateTime>("MDate", ref fMDate, value); }
        }
        /// <summary>
        /// Subject and Comments are stored in columns of up to 4000 characters.
        /// </summary>
        [Size(4000)]
        public String Subject {
            get { return fSubject; }
            set { SetPropertyValue<String>("Subject", ref fSubject, value); }
        }
        [Size(4000)]
        public String Comments {
            get { return fComments; }
            set { SetPropertyValue<String>("Comments", ref fComments, value); }
        }
        [Association]
        [XafDisplayName("Contact person"), DataSourceCriteria("Customer = '@This.Customer'")]
        public Employee ContactPerson {
            get { return fContactPerson; }
            set { SetPropertyValue<Employee>("ContactPerson", ref fContactPerson, value); }
        }
        /// <summary>
        /// Results is limited to 2000 characters, half the size of Subject and Comments.
        /// </summary>
        [XafDisplayName("Results"), Size(2000)]
        public String Results {
            get { return fResults; }
            set { SetPropertyValue<String>("Results", ref fResults, value); }
        }
        [XafDisplayName("Reminder time"), ToolTip("Leave empty to turn reminder off")]
        public DateTime? AlarmTime {
            get { return fAlarmTime; }
            set { SetPropertyValue<DateTime?>(nameof(AlarmTime), ref fAlarmTime, value); }
        }
        [Browsable(false)]
        public object UniqueId { get { return this.Id; } }
        [Browsable(false)]
        public String NotificationMessage {
            // Builds the reminder text from the customer's Name. With no customer the name stays
            // empty, which gives "You have set reminder for customer's milestone ()".
            get {
                String szCustomerName = String.Empty;
                if (Customer != null) { szCustomerName = Customer.Name; }
                return "You have set reminder for customer's milestone (" + szCustomerName + ")";
                    } }
        private bool fIsPostponed;
        [Browsable(false)]
        public bool IsPostponed {
            get { return fIsPostponed; }
            set { SetPropertyValue<bool>(nameof(IsPostponed), ref fIsPostponed, value); }
        }

        public CustomerMilestone(Session session) : base(session) { }

        public override void AfterConstruction() {
            // Runs only for newly created objects, not when existing ones are loaded, so stored
            // milestones keep their date. Now includes the time of day.
            base.AfterConstruction();
            this.MDate = System.DateTime.Now;
        }
    }
}

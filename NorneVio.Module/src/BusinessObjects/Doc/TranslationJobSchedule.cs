/*
 * Stores one scheduled slot of a translation job as a persisted XPO object. Each instance listens
 * to its own Changed event: edits to Date, TimeStart or TimeEnd set a flag on the linked job,
 * while Volume edits set nothing. Newly created slots get a new Guid and take their start and end
 * times from a User's productivity-day values.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using NorneVio.Module.Controllers;
using DevExpress.Xpo.Helpers;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Workload planner")]
    [ImageName("doc.planner")]
    public class TranslationJobSchedule : EntityBase
    {
        TranslationJob fTranslationProject;
        [Association]
        [XafDisplayName("Job")]
        public TranslationJob TranslationProject
        {
            get
            {
                return fTranslationProject;
            }
            set
            {
                SetPropertyValue("TranslationProject", ref fTranslationProject, value);
            }
        }
        DateTime fDate;
        public DateTime Date
        {
            get
            {
                return fDate;
            }
            set
            {
                // SetPropertyValue raises Changed only when the value actually differs, and that
                // event drives the handler below.
                SetPropertyValue("Date", ref fDate, value);
            }
        }
        TimeSpan fTimeStart;
        [XafDisplayName("Start time")]
        [ToolTip("Hours:Minutes")]
        [EditorAlias("TimeSpanEditor")]
        public TimeSpan TimeStart
        {
            get
            {
                return fTimeStart;
            }
            set
            {
                SetPropertyValue("TimeStart", ref fTimeStart, value);
            }
        }
        TimeSpan fTimeEnd;
        [XafDisplayName("End time")]
        [ToolTip("Hours:Minutes")]
        [EditorAlias("TimeSpanEditor")]
        public TimeSpan TimeEnd
        {
            get
            {
                return fTimeEnd;
            }
            set
            {
                SetPropertyValue("TimeEnd", ref fTimeEnd, value);
            }
        }
        decimal fVolume;
        public decimal Volume
        {
            get
            {
                return fVolume;
            }
            set
            {
                // Volume changes also reach the handler but match no branch, so the job's flag
                // stays as it is.
                SetPropertyValue("Volume", ref fVolume, value);
            }
        }
        public TranslationJobSchedule(Session session) : base(session)
        {
            // Subscribing in the constructor covers both new and loaded instances.
            Changed += TranslationJobSchedule_Changed;
        }
        private void TranslationJobSchedule_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Leaves early when isRestrictedForEditing is set, when the change carries no property
            // name, or when the object is deleted.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted)
            {
                return;
            }

            if (e.PropertyName == "Date")
            {
                // A slot with no job yet has nothing to flag.
                if (TranslationProject != null)
                {
                    TranslationProject.flagUpdatePlanner = true;
                }
            }
            else if (e.PropertyName == "TimeStart" || e.PropertyName == "TimeEnd")
            {
                if (TranslationProject != null)
                {
                    TranslationProject.flagUpdatePlanner = true;
                }
            }
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Id = Guid.NewGuid();
            // Takes whichever User the query returns first. With no users, both times stay at
            // their zero default.
            var user = Session.Query<User>().FirstOrDefault();
            
            if(user != null)
            {
                // Subtracting the date part leaves only the time of day, so 09:30 on any date
                // becomes 09:30:00.
                var productivityDayStart = user.ProductivityDayStart - user.ProductivityDayStart.Date;
                var productivityDayEnd = user.ProductivityDayEnd - user.ProductivityDayEnd.Date;
                // Rebuilds the span from its total seconds, so 09:30 gives 34200 seconds and comes
                // back as 09:30.
                TimeStart = TimeSpan.FromSeconds(productivityDayStart.TotalSeconds);
                TimeEnd = TimeSpan.FromSeconds(productivityDayEnd.TotalSeconds);
            }
        }
    }
}

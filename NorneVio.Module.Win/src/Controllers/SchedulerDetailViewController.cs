/*
 * Pushes a scheduler event to the online calendar each time its detail view saves. The commit
 * handler is attached on activation and detached on deactivation, and it reads the event from the
 * view's current object. It then picks a calendar mode from whether the event carries a job and
 * from the user's session settings.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controllers
{
    public class SchedulerDetailViewController : ViewController<DetailView>
    {
        private IContainer components;
        public SchedulerDetailViewController()
        {
            InitializeComponent();
            TargetObjectType = typeof(MyEvent);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            this.ObjectSpace.Committed += ObjectSpace_Committed;
        }

        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            var myevent = (MyEvent)View.CurrentObject;
            if (myevent == null)
                return;
            // An event with a job uses mode 1 when UseGoogleCalendar is on; an event with no job,
            // or with a job while that setting is off, falls through to mode 2 when
            // UseGoogleCalendarInvoice is on, and otherwise nothing is synced.
            if (myevent.JobId != null && myevent.JobId != Guid.Empty && SessionParametersUser.UseGoogleCalendar)
            {
                HelpersCalendar.CheckCalendar(myevent, 1);
            }
            else if (SessionParametersUser.UseGoogleCalendarInvoice)
            {
                HelpersCalendar.CheckCalendar(myevent, 2);
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            this.ObjectSpace.Committed -= ObjectSpace_Committed;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

/*
 * Blocks saving a notification in its detail view when the alarm time is set and is earlier than
 * the current local time.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Notifications
{
    public class MyNotificationController : ObjectViewController<DetailView, MyNotification>
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            ObjectSpace.Committing += ObjectSpace_Committing;
        }

        protected override void OnDeactivated()
        {
            ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }

        /// <summary>
        /// Checks the current object each time the object space commits. Setting e.Cancel stops the
        /// whole save after the error message is shown. A notification with no alarm time always
        /// passes.
        /// </summary>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            MyNotification obj = (MyNotification)View.CurrentObject;
            if (obj != null)
            {
                if (!(obj.AlarmTime == null))
                {
                    if (obj.AlarmTime < DateTime.Now)
                    {
                        Helpers.Helpers.ShowMessage(Application, "Alarm time can't be less than current time.", InformationType.Error, null, null, true);
                        e.Cancel = true;
                    }
                }
            }
        }
    }
}

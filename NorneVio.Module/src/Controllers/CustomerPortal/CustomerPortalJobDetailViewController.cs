/*
 * Handles translation jobs that a portal customer creates in the limited job detail view. When the
 * view's controls are created, it records whether the current job is new. For a new job, it sets
 * the status to Received and links the job to the signed-in user's customer. After the object
 * space commits, the Committed handler sends one notification about the new job. The isNew flag
 * connects these two steps, and it has to be read before the commit, because after saving the job
 * is no longer new in the XPO session.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public partial class CustomerPortalJobDetailViewController : ViewController
    {
        /// <summary>
        /// True from opening an unsaved job until the first commit that sends the notification;
        /// later saves see false.
        /// </summary>
        private bool isNew;

        public CustomerPortalJobDetailViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(TranslationJob);
            TargetViewId = "TranslationJob_DetailView_Limited";
        }
        /// <summary>
        /// Subscribes to the object space's Committed event, which OnDeactivated removes again; the
        /// notification is sent from that handler.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.

            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            TranslationJob curJob = (TranslationJob) View.CurrentObject;

            // Send notification if record is new
            if (curJob != null && ObjectSpace is XPObjectSpace && isNew)
            {
                // The flag is cleared first, so saving the same job again in this view sends no
                // second notification.
                isNew = false;

                // For job number 17 that has a deadline, the text reads: A customer has created a
                // new job. Job number: 17, date: and a short date, deadline: and a short date,
                // then a period, a new line and the instruction line. Dates follow the current
                // culture's short date pattern.
                string message = "A customer has created a new job. Job number: " + curJob.Number + ", date: " +
                                 curJob.Date.ToString("d");

                // Term is optional, and when it has no value the deadline part is left out of the
                // message.
                if (curJob.Term != null)
                {
                    message += ", deadline: " + ((DateTime)curJob.Term).ToString("d");
                }

                message += "." + Environment.NewLine +
                           "Please open a job to view/download attached files, create tasks and calculate amount";

                HelpersNotifications.SendNotification(ObjectSpace, curJob, message, false);
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

            TranslationJob curJob = (TranslationJob)View.CurrentObject;

            if (curJob != null && ObjectSpace is XPObjectSpace)
            {
                // The check happens here, before any save, because after the commit the session
                // would no longer report the job as new.
                isNew = ((XPObjectSpace)ObjectSpace).Session.IsNewObject(curJob);

                if (isNew)
                {
                    curJob.Status = ProjectStatus.Received;

                    PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;

                    if (curUser != null)
                    {
                        if (curUser.Customer != null)
                        {
                            // GetObject brings the user's customer into this view's object space
                            // so that it can be assigned to the job; a user with no linked
                            // customer leaves the field as it is.
                            curJob.Customer = ObjectSpace.GetObject(curUser.Customer);
                        }
                    }
                }

            }
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            ObjectSpace.Committed -= ObjectSpace_Committed;

            base.OnDeactivated();
        }
    }
}

/*
 * Handles translation projects that a portal customer creates in the limited project detail view.
 * When the view's controls are created, it records whether the current project is new. For a new
 * project, it sets the status to Received and links the project to the signed-in user's customer.
 * After the object space commits, the Committed handler sends one notification about the new
 * project. The isNew flag carries the answer from before the save to after it, because a committed
 * object no longer counts as new in the XPO session.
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
    public partial class CustomerPortalProjectDetailViewController : ViewController
    {
        /// <summary>
        /// True from opening an unsaved project until the first commit that sends the notification,
        /// and false for every later save.
        /// </summary>
        private bool isNew;

        public CustomerPortalProjectDetailViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(TranslationProject);
            TargetViewId = "TranslationProject_DetailView_Limited";
        }
        /// <summary>
        /// Subscribes to the object space's Committed event, and OnDeactivated removes the handler
        /// again, so only the current view is watched.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.

            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            TranslationProject curProject = (TranslationProject)View.CurrentObject;

            // Send notification if record is new
            if (curProject != null && ObjectSpace is XPObjectSpace && isNew)
            {
                // The flag is cleared before the message is built, so a repeated save in the same
                // view does not notify again.
                isNew = false;

                // The {1:d} format prints the date in the current culture's short date pattern.
                // For DocNum 42 the text begins: A customer has created a new project. Project
                // number: 42, date: and a short date.
                string message = string.Format("A customer has created a new project. Project number: {0}, date: {1:d}", curProject.DocNum, curProject.Date);

                // Term is optional; without a value, the deadline clause is left out and the
                // sentence ends right after the date.
                if (curProject.Term != null)
                {
                    message += string.Format(", deadline: {0:d}", curProject.Term.Value);
                }

                message += "." + Environment.NewLine +
                           "Please open a project to view/download attached files, create jobs and calculate amounts";

                HelpersNotifications.SendNotification(ObjectSpace, curProject, message, false);
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

            TranslationProject curProject = (TranslationProject)View.CurrentObject;

            if (curProject != null && ObjectSpace is XPObjectSpace)
            {
                // This is read before any save, because after the commit the session would no
                // longer report the project as new.
                isNew = ((XPObjectSpace) ObjectSpace).Session.IsNewObject(curProject);

                if (isNew)
                {
                    curProject.Status = ProjectBigStatus.Received;

                    PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo) SecuritySystem.CurrentUser;

                    if (curUser != null)
                    {
                        if (curUser.Customer != null)
                        {
                            // GetObject brings the user's customer into this view's object space
                            // before it is assigned; a user with no linked customer leaves the
                            // field unchanged.
                            curProject.Customer = ObjectSpace.GetObject(curUser.Customer);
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

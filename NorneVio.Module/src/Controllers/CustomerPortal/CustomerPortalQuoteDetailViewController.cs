/*
 * Handles quotes that a portal customer creates in the limited quote detail view. When the view's
 * controls are created, it records whether the current quote is new. For a new quote, it sets the
 * status to Prepare and links the quote to the signed-in user's customer. After the object space
 * commits, the Committed handler sends one notification about the new quote. The isNew flag links
 * the two steps and must be read before saving, because a committed object no longer counts as new
 * in the XPO session.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public partial class CustomerPortalQuoteDetailViewController : ViewController
    {
        /// <summary>
        /// True from opening an unsaved quote until the first commit that sends the notification.
        /// </summary>
        private bool isNew;

        public CustomerPortalQuoteDetailViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(Quote);
            TargetViewId = "Quote_DetailView_Limited";
        }
        /// <summary>
        /// Subscribes to the object space's Committed event, and OnDeactivated removes the handler
        /// again.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            Quote curQuote = (Quote) View.CurrentObject;

            // Send notification if record is new
            if (curQuote != null && ObjectSpace is XPObjectSpace && isNew)
            {
                // The flag is cleared first, so saving the same quote again in this view sends
                // nothing more.
                isNew = false;

                // For quote number 5, the text reads: A customer has created a new quote. Quote
                // number: 5, date: and a short date in the current culture's pattern, followed by
                // a period, a new line and the instruction sentence. Unlike jobs and projects, the
                // message has no deadline part.
                string message = "A customer has created a new quote. Quote number: " + curQuote.Number + ", date: " +
                                 curQuote.Date.ToString("d") + ".";

                message += Environment.NewLine +
                           "Please open a quote to view/download attached files, create tasks and prepare estimation for a client.";

                HelpersNotifications.SendNotification(ObjectSpace, curQuote, message, false);
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            Quote curQuote = (Quote) View.CurrentObject;

            if (curQuote != null && ObjectSpace is XPObjectSpace)
            {
                // This is read before any save, because after the commit the session would no
                // longer report the quote as new.
                isNew = ((XPObjectSpace) ObjectSpace).Session.IsNewObject(curQuote);

                if (isNew)
                {
                    curQuote.Status = QuoteStatus.Prepare;

                    PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;

                    if (curUser != null)
                    {
                        if (curUser.Customer != null)
                        {
                            // GetObject brings the user's customer into this view's object space
                            // before it is assigned; a user with no linked customer leaves the
                            // field unchanged.
                            curQuote.Customer = ObjectSpace.GetObject(curUser.Customer);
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

/*
 * Runs on the limited customer detail view used by the portal. It leaves only the plain save
 * action available. After every completed save, it sends a notification that the customer changed
 * their profile. The handler is attached to the frame's ModificationsController in OnActivated and
 * removed in OnDeactivated, so it fires only while this view is shown and is never attached twice.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public partial class CustomerPortalCustomerDetailViewController : ViewController
    {
        public CustomerPortalCustomerDetailViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewId = "Customer_DetailView_Limited";
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            var controller = Frame.GetController<ModificationsController>();
            if (controller != null)
            {
                controller.SaveAction.ExecuteCompleted += SaveAction_ExecuteCompleted;

                // The Security key keeps these two actions off while the view is open, so a
                // customer can only save and stay on the profile.
                controller.SaveAndCloseAction.Active["Security"] = false;
                controller.SaveAndNewAction.Active["Security"] = false;
            }
        }

        private void SaveAction_ExecuteCompleted(object sender, ActionBaseEventArgs e)
        {
            // Send notification if Customer change it's profile.
            Customer curCustomer = (Customer)View.CurrentObject;
            // Without a current object, no profile was saved, so there is nothing to report.
            if (curCustomer == null)
            {
                return;
            }

            // The notification uses its own object space, and os.GetObject brings the customer
            // into that space. The using block disposes the space once the notification has been
            // sent.
            using (IObjectSpace os = Application.CreateObjectSpace())
            {
                string message =
                    "Customer " + curCustomer.Name + " changed own profile. To view all changes, you can open customer's profile and use Audit trail feature.";

                HelpersNotifications.SendNotification(os, os.GetObject<Customer>(curCustomer), message, false);
            }
            
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated()
        {
            // This must match the subscription in OnActivated; otherwise each new activation would
            // add the handler again and one save would send duplicate notifications.
            var controller = Frame.GetController<ModificationsController>();
            if (controller != null)
            {
                controller.SaveAction.ExecuteCompleted -= SaveAction_ExecuteCompleted;
                controller.SaveAndCloseAction.Active["Security"] = true;
                controller.SaveAndNewAction.Active["Security"] = true;
            }
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }
    }
}

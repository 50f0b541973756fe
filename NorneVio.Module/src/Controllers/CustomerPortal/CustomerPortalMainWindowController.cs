/*
 * A window-level controller that gives users in the Customer role an action to edit their own
 * customer record. OnActivated turns the controller off for every other user. Execute loads the
 * customer linked to the current user into a new object space and passes that customer's detail
 * view to the framework to show.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public partial class CustomerPortalMainWindowController : WindowController
    {
        public CustomerPortalMainWindowController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            
            // Show self-service actions only for Customer role
            if (!(SecuritySystem.CurrentUser is PermissionPolicyUserEvvavo)) { Active["Unneed"] = false; return; }

            PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo) SecuritySystem.CurrentUser;

            // The role is matched by the name Customer; a user without that role keeps the
            // controller inactive for the whole window.
            if (!curUser.IsUserInRole("Customer")) { Active["Unneed"] = false; }
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void CustomerPortalEditMyInfoAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // These checks repeat those in OnActivated and also cover a user who has no linked
            // customer; each one ends the action without showing anything.
            if (!(SecuritySystem.CurrentUser is PermissionPolicyUserEvvavo)) { return; }
            
            PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;

            if (curUser == null) { return; }

            if (curUser.Customer == null) { return; }

            IObjectSpace os = Application.CreateObjectSpace();

            // The record is loaded again by its key, so the view edits an instance that belongs to
            // the new object space and not to the user's session.
            Customer curCustomer = os.GetObjectByKey<Customer>(curUser.Customer.Id);

            if (curCustomer == null) { return; }

            DetailView dv = Application.CreateDetailView(os, curCustomer);

            // Setting CreatedView lets the framework open the view after this handler returns,
            // instead of the handler showing it directly.
            e.ShowViewParameters.CreatedView = dv;
        }
    }
}

/*
 * Gives users in the Vendor role a window-level action that opens their own contractor record for
 * editing. For any other user, including one who is not a PermissionPolicyUserEvvavo, the whole
 * controller is deactivated as soon as it activates. The action loads the contractor linked to the
 * user into a new object space and shows it as a detail view in edit mode.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Templates;
using System.ComponentModel;

namespace NorneVio.Module.Controllers.VendorPortal {
    public class VendorPortalMainWindowController : WindowController {
        private IContainer components;
        private SimpleAction VendorPortalEditMyInfoAction;

        public VendorPortalMainWindowController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();

            var user = SecuritySystem.CurrentUser;
            if (user is PermissionPolicyUserEvvavo && ((PermissionPolicyUserEvvavo)user).IsUserInRole("Vendor")) {
                return;
            }
            // Keeps the controller, and with it the action, inactive for non-vendors.
            Active["Unneed"] = false;
            
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void VendorPortalEditMyInfoAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if (!(SecuritySystem.CurrentUser is PermissionPolicyUserEvvavo)) {
                return;
            }
            var user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (user == null || user.Contractor == null) {
                return;
            }
            // A separate object space keeps the vendor's edits apart from the current view's
            // space. The contractor is loaded by the Id of the user's linked contractor, and
            // missing data at any step ends without showing a view.
            IObjectSpace os = Application.CreateObjectSpace();
            Contractor contractor = os.GetObjectByKey<Contractor>(user.Contractor.Id);
            if (contractor == null) {
                return;
            }
            DetailView detailView = Application.CreateDetailView(os, contractor);
            detailView.ViewEditMode = ViewEditMode.Edit;
            e.ShowViewParameters.CreatedView = detailView;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            VendorPortalEditMyInfoAction = new SimpleAction(components);
            VendorPortalEditMyInfoAction.Caption = "My professional info";
            VendorPortalEditMyInfoAction.Category = "Notifications";
            VendorPortalEditMyInfoAction.ConfirmationMessage = null;
            VendorPortalEditMyInfoAction.Id = "VendorPortalEditMyInfoAction";
            VendorPortalEditMyInfoAction.ImageName = "spr.cat_contractor";
            VendorPortalEditMyInfoAction.PaintStyle = ActionItemPaintStyle.Image;
            VendorPortalEditMyInfoAction.TargetViewType = ViewType.ListView;
            VendorPortalEditMyInfoAction.ToolTip = null;
            VendorPortalEditMyInfoAction.TypeOfView = typeof(ListView);
            VendorPortalEditMyInfoAction.Execute += VendorPortalEditMyInfoAction_Execute;
            Actions.Add(VendorPortalEditMyInfoAction);
        }
    }
}

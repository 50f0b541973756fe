/*
 * Adds one action to the users list view that opens a root list of all stored UI customizations
 * (ModelDifference objects), where they can be viewed, edited and copied across users.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;

namespace NorneVio.Module.Controllers.Security {
    public class SecurityUserListController : ViewController {
        private System.ComponentModel.IContainer components;
        private SimpleAction SecurityManageUserSettingsAction;
        public SecurityUserListController() {
            InitializeComponent();
            // Both the object type and the view id must match, so the action appears only in the
            // PermissionPolicyUserEvvavo_ListView list and not in other user lists.
            this.TargetObjectType = typeof(BusinessObjects.PermissionPolicyUserEvvavo);
            this.TargetViewId = "PermissionPolicyUserEvvavo_ListView";
        }
        protected override void OnActivated() {
            base.OnActivated();

        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void SecurityManageUserSettingsAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {
            // The list is created as a root view and opened through ShowViewParameters. It covers
            // every user's records, because the action ignores the current selection.
            var dv = Application.CreateListView(typeof(DevExpress.Persistent.BaseImpl.ModelDifference), true);
            e.ShowViewParameters.CreatedView = dv;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.SecurityManageUserSettingsAction = new SimpleAction(this.components);
            // 
            // SecurityManageUserSettingsAction
            // 
            this.SecurityManageUserSettingsAction.Caption = "Manage user UI customizations";
            this.SecurityManageUserSettingsAction.Category = "Edit";
            this.SecurityManageUserSettingsAction.ConfirmationMessage = null;
            this.SecurityManageUserSettingsAction.Id = "SecurityManageUserSettingsAction";
            this.SecurityManageUserSettingsAction.ImageName = "ModelEditor_Action_Modules";
            this.SecurityManageUserSettingsAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.SecurityManageUserSettingsAction.TargetViewType = ViewType.ListView;
            this.SecurityManageUserSettingsAction.ToolTip = "Allows to view, edit and copy UI customizations for all users";
            this.SecurityManageUserSettingsAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.SecurityManageUserSettingsAction.Execute += new SimpleActionExecuteEventHandler(this.SecurityManageUserSettingsAction_Execute);
            // 
            // SecurityUserListController
            // 
            this.Actions.Add(this.SecurityManageUserSettingsAction);
        }
    }
}

/*
 * Adds a "pre-fill" action to the detail view of a permission policy role. The action appends a
 * type permission for every persistent business type the role does not already cover. Types are
 * skipped when they have no full name, when their short name contains "Proz", when they are
 * AppSetting or BlueBoard, or when their full name matches none of the listed fragments. Existing
 * entries are never removed or changed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Other
{
    public class RoleController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction PerimissionPolicyRoleFillNavigationListAction;

        public RoleController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Runs only when the current object is a PermissionPolicyRole. New entries are created in
        /// the view's object space, so they are stored only when the role is saved.
        /// </summary>
        private void PerimissionPolicyRoleFillNavigationListAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            PermissionPolicyRole obj = View.CurrentObject as PermissionPolicyRole;
            if (obj == null)
            {
                return;
            }
            
            // Types are visited in order of short name, so new entries are added alphabetically.
            foreach (ITypeInfo persistentType in XafTypesInfo.Instance.PersistentTypes.OrderBy(x => x.Name))
            {
                // The empty branches are exclusions; a type that hits any of them gets no entry.
                if (Helpers.Helpers.IsNullOrWhiteSpace(persistentType.FullName))
                {

                }
                else if (persistentType.Name.Contains("Proz"))
                {

                }
                else if (persistentType.Type == typeof(AppSetting))
                {

                }
                else if (persistentType.Type == typeof(BlueBoard))
                {

                }
                else if (obj.TypePermissions.FirstOrDefault(x => x.TargetType == persistentType.Type) == null)
                {                   
                    // Matching is a plain substring test on the full name; for example, any type
                    // whose namespace or name contains "User" qualifies.
                    if (persistentType.FullName.Contains(".Spr") || persistentType.FullName.Contains(".Spr") || persistentType.FullName.Contains("User") || persistentType.FullName.Contains(".CV") || persistentType.FullName.Contains(".Reg") || persistentType.FullName.Contains(".Other"))
                    {
                        // The new permission object has only its TargetType set; all of its access
                        // rights keep their defaults.
                        PermissionPolicyTypePermissionObject permissionPolicyTypePermissionObject = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
                        permissionPolicyTypePermissionObject.TargetType = persistentType.Type;
                        obj.TypePermissions.Add(permissionPolicyTypePermissionObject);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PerimissionPolicyRoleFillNavigationListAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // PerimissionPolicyRoleFillNavigationListAction
            // 
            this.PerimissionPolicyRoleFillNavigationListAction.Caption = "Pre-fill list of object types";
            this.PerimissionPolicyRoleFillNavigationListAction.Category = "Edit";
            this.PerimissionPolicyRoleFillNavigationListAction.ConfirmationMessage = "Current list of object types will not be erased, and all objects types avialable" +
    " in EvvaVo, which do not exist in this list, will be added. Continue?";
            this.PerimissionPolicyRoleFillNavigationListAction.Id = "PerimissionPolicyRoleFillNavigationListAction";
            this.PerimissionPolicyRoleFillNavigationListAction.ImageName = "other.fill_list";
            this.PerimissionPolicyRoleFillNavigationListAction.ToolTip = "Fill this list with all default objects";
            this.PerimissionPolicyRoleFillNavigationListAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.PerimissionPolicyRoleFillNavigationListAction_Execute);
            // 
            // PerimissionPolicyRole
            // 
            this.Actions.Add(this.PerimissionPolicyRoleFillNavigationListAction);
            this.TargetObjectType = typeof(DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }
    }
}

/*
 * Adds an "Add role(s)" popup action to NPTradosRole lists nested inside another view. The popup
 * shows a separate NPTradosRole list. On accept, every selected role is added to the Roles
 * collection of the parent view's current object, which is treated as an NPTradosUser.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.PivotGrid;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Validation.ValidationResultsWindow;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.ClientServer;
using DevExpress.Utils;
using System.Linq;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.AuditTrail;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosRoleNestedListController : ViewController
    {
        private System.ComponentModel.IContainer components;
        PopupWindowShowAction NPTradosUserAddRole;

        public NPTradosRoleNestedListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosRole);
            // Only nested lists get the action, because Execute finds the owner through the
            // NestedFrame's view item.
            TargetViewNesting = Nesting.Nested;            
        }     
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void NPTradosUserAddRole_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // This overload creates its own object space for NPTradosRole, so the popup does not
            // share objects with the nested list.
            e.View = Application.CreateListView(typeof(NPTradosRole), true);
        }

        private void NPTradosUserAddRole_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Outside a nested frame there is no owner to add roles to, so nothing happens.
            if (Frame is NestedFrame)
            {
                // The parent's current object must be an NPTradosUser for the cast; when it is
                // null the step ends.
                var user = (NPTradosUser)((NestedFrame)Frame).ViewItem.View.CurrentObject;

                if (user == null) return;

                foreach (NPTradosRole item in e.PopupWindowViewSelectedObjects)
                {                    
                    if (item != null)
                    {
                        // Each selected role is added as it comes, with no check for roles the
                        // user already has; whether duplicates are kept depends on the Roles
                        // collection.
                        user.Roles.Add(item);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the single popup action: CustomizePopupWindowParams supplies the popup's list
        /// before it opens, and Execute runs when it is accepted.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            NPTradosUserAddRole = new PopupWindowShowAction(components);
            // 
            // NPTradosUserAddRole
            // 
            NPTradosUserAddRole.AcceptButtonCaption = null;
            NPTradosUserAddRole.CancelButtonCaption = null;
            NPTradosUserAddRole.Caption = "Add role(s)";
            NPTradosUserAddRole.Category = "Edit";
            NPTradosUserAddRole.ConfirmationMessage = null;
            NPTradosUserAddRole.Id = "NPTradosUserAddRole";
            NPTradosUserAddRole.ImageName = "Actions_AddCircled";
            NPTradosUserAddRole.ToolTip = null;
            NPTradosUserAddRole.CustomizePopupWindowParams += NPTradosUserAddRole_CustomizePopupWindowParams;
            NPTradosUserAddRole.Execute += NPTradosUserAddRole_Execute;
            // 
            // NPTradosRoleNestedListController
            // 
            Actions.Add(NPTradosUserAddRole);
        }
    }
}

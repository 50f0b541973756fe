/*
 * Puts an "Add user" button on list views of NPTradosUser. Pressing it opens a second NPTradosUser
 * list in a popup window with its own object space. The accept callback acts only when this list
 * is nested in another view. It returns early when that parent view's current object, taken as an
 * NPTradosProjectAssign, is null.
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
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.AuditTrail;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
	public class NPTradosProjectAssignUserController : ViewController<ListView>
	{
		public NPTradosProjectAssignUserController()
		{
			// Only the object type is restricted, so root and nested NPTradosUser lists both get
			// the action.
			TargetObjectType = typeof(NPTradosUser);
			SimpleAction addUser = new SimpleAction();
			addUser.Id = "NPTradosProjectAssignUserAddAction";
			addUser.Caption = "Add user";
			addUser.Category = "Edit";
			addUser.ImageName = "BO_User";
			addUser.PaintStyle = ActionItemPaintStyle.Image;

			Actions.Add(addUser);

			addUser.Execute += AddUser_Execute;
		}

		private void AddUser_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
            // A fresh object space keeps the popup's objects apart from those of the list that
            // opened it.
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPTradosUser));
            ListView view = Application.CreateListView(os, typeof(NPTradosUser), true);

            // The delegate runs when the popup is accepted, not when it is shown.
            Application.ShowViewStrategy.ShowViewInPopupWindow(view, delegate ()
            {
                // In a root frame there is no parent view, so the callback does nothing.
                if (Frame is NestedFrame)
                {
                    // The cast requires the parent's current object to be an NPTradosProjectAssign
                    // or null.
                    if (((NPTradosProjectAssign)((NestedFrame)Frame).ViewItem.View.CurrentObject) == null)
                    {
                        return;
                    }

                    foreach (NPTradosUser t in view.SelectedObjects)
                    {
                    }
                }
            });
		}
	}
}

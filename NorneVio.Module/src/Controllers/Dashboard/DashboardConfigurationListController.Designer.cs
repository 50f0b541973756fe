namespace NorneVio.Module.Controllers.Dashboard
{
	partial class DashboardConfigurationListController
	{
		private System.ComponentModel.IContainer components = null;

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
			this.ManageDashboardToggleVisibility = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardDelete = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardIncreaseRow = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardDecreaseRow = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardApplyChanges = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardNew = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardNewGroup = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.ManageDashboardMoveToGroup = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			// 
			// ManageDashboardToggleVisibility
			// 
			this.ManageDashboardToggleVisibility.Caption = "Toggle visibility";
			this.ManageDashboardToggleVisibility.Category = "Edit";
			this.ManageDashboardToggleVisibility.ConfirmationMessage = null;
			this.ManageDashboardToggleVisibility.Id = "ManageDashboardToggleVisibility";
			this.ManageDashboardToggleVisibility.ImageName = "Security_Visibility";
			this.ManageDashboardToggleVisibility.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
			this.ManageDashboardToggleVisibility.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
			this.ManageDashboardToggleVisibility.ToolTip = null;
			this.ManageDashboardToggleVisibility.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardToggleVisibility_Execute);
			// 
			// ManageDashboardDelete
			// 
			this.ManageDashboardDelete.Caption = "Delete";
			this.ManageDashboardDelete.Category = "Edit";
			this.ManageDashboardDelete.ConfirmationMessage = null;
			this.ManageDashboardDelete.Id = "ManageDashboardDelete";
			this.ManageDashboardDelete.ImageName = "Action_Delete";
			this.ManageDashboardDelete.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
			this.ManageDashboardDelete.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
			this.ManageDashboardDelete.ToolTip = null;
			this.ManageDashboardDelete.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardMarkForDeletion_Execute);
			// 
			// ManageDashboardIncreaseRow
			// 
			this.ManageDashboardIncreaseRow.Caption = "Increase row index";
			this.ManageDashboardIncreaseRow.Category = "Edit";
			this.ManageDashboardIncreaseRow.ConfirmationMessage = null;
			this.ManageDashboardIncreaseRow.Id = "ManageDashboardIncreaseRow";
			this.ManageDashboardIncreaseRow.ImageName = "Actions_Arrow3Up";
			this.ManageDashboardIncreaseRow.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
			this.ManageDashboardIncreaseRow.ToolTip = null;
			this.ManageDashboardIncreaseRow.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardIncreaseRow_Execute);
			// 
			// ManageDashboardDecreaseRow
			// 
			this.ManageDashboardDecreaseRow.Caption = "Decrease row index";
			this.ManageDashboardDecreaseRow.Category = "Edit";
			this.ManageDashboardDecreaseRow.ConfirmationMessage = null;
			this.ManageDashboardDecreaseRow.Id = "ManageDashboardDecreaseRow";
			this.ManageDashboardDecreaseRow.ImageName = "Actions_Arrow3Down";
			this.ManageDashboardDecreaseRow.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
			this.ManageDashboardDecreaseRow.ToolTip = null;
			this.ManageDashboardDecreaseRow.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardDecreaseRow_Execute);
			// 
			// ManageDashboardApplyChanges
			// 
			this.ManageDashboardApplyChanges.Caption = "Apply changes";
			this.ManageDashboardApplyChanges.Category = "Save";
			this.ManageDashboardApplyChanges.ConfirmationMessage = null;
			this.ManageDashboardApplyChanges.Id = "ManageDashboardApplyChanges";
			this.ManageDashboardApplyChanges.ImageName = "Action_SaveScript";
			this.ManageDashboardApplyChanges.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
			this.ManageDashboardApplyChanges.ToolTip = null;
			this.ManageDashboardApplyChanges.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardApplyChanges_Execute);
			// 
			// ManageDashboardNew
			// 
			this.ManageDashboardNew.Caption = "New widget";
			this.ManageDashboardNew.Category = "ObjectsCreation";
			this.ManageDashboardNew.ConfirmationMessage = null;
			this.ManageDashboardNew.Id = "ManageDashboardNew";
			this.ManageDashboardNew.ImageName = "NewProduct";
			this.ManageDashboardNew.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
			this.ManageDashboardNew.ToolTip = null;
			this.ManageDashboardNew.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardNew_Execute);
			// 
			// ManageDashboardNewGroup
			// 
			this.ManageDashboardNewGroup.Caption = "Create new group";
			this.ManageDashboardNewGroup.Category = "ObjectsCreation";
			this.ManageDashboardNewGroup.ConfirmationMessage = null;
			this.ManageDashboardNewGroup.Id = "ManageDashboardNewGroup";
			this.ManageDashboardNewGroup.ImageName = "AddColumn";
			this.ManageDashboardNewGroup.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
			this.ManageDashboardNewGroup.ToolTip = "Create new group. After creation, it can be moved to another group.";
			this.ManageDashboardNewGroup.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardNewGroup_Execute);
			// 
			// ManageDashboardMoveToGroup
			// 
			this.ManageDashboardMoveToGroup.Caption = "Move to another group";
			this.ManageDashboardMoveToGroup.Category = "Edit";
			this.ManageDashboardMoveToGroup.ConfirmationMessage = null;
			this.ManageDashboardMoveToGroup.Id = "ManageDashboardMoveToGroup";
			this.ManageDashboardMoveToGroup.ImageName = "MovePivotTable";
			this.ManageDashboardMoveToGroup.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
			this.ManageDashboardMoveToGroup.ToolTip = "Move selected widget or group to another group";
			this.ManageDashboardMoveToGroup.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ManageDashboardMoveToGroup_Execute);
			// 
			// DashboardConfigurationListController
			// 
			this.Actions.Add(this.ManageDashboardToggleVisibility);
			this.Actions.Add(this.ManageDashboardDelete);
			this.Actions.Add(this.ManageDashboardIncreaseRow);
			this.Actions.Add(this.ManageDashboardDecreaseRow);
			this.Actions.Add(this.ManageDashboardApplyChanges);
			this.Actions.Add(this.ManageDashboardNew);
			this.Actions.Add(this.ManageDashboardNewGroup);
			this.Actions.Add(this.ManageDashboardMoveToGroup);
		}

		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardToggleVisibility;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardDelete;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardIncreaseRow;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardDecreaseRow;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardApplyChanges;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardNew;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardNewGroup;
		private DevExpress.ExpressApp.Actions.SimpleAction ManageDashboardMoveToGroup;
	}
}

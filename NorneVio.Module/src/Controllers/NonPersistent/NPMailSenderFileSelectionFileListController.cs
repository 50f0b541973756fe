/*
 * Adds a "Clear items" button to the nested list of NPMailSenderFileSelectionFile rows.
 * InitializeComponent builds the action and registers it in Actions. The controller targets only
 * nested list views of that type, so the button appears inside a parent detail view's file list.
 * Executing the action reaches the parent object through the nested frame, empties its Files
 * collection and calls RefreshFiles on it. Both NPMailSenderFileSelection and
 * NPMailSenderFileSelectionAuto parents are handled.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public class NPMailSenderFileSelectionFileListController : ViewController
    {
        private IContainer components;
        private SimpleAction NPMailSenderFileSelectionFileClear;

        public NPMailSenderFileSelectionFileListController()
        {
            InitializeComponent();
            TargetViewType =ViewType.ListView; 
            TargetObjectType = typeof(NPMailSenderFileSelectionFile);
            // Nested only: the action needs a NestedFrame to find the object that owns the list,
            // and outside one it does nothing.
            TargetViewNesting = Nesting.Nested; 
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
        private void NPMailSenderFileSelectionFileClear_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame frame)
            {
                // The nested frame's ViewItem is the parent's property editor, and its View is the
                // parent detail view, so CurrentObject is the owning selection. With no current
                // object there is nothing to clear.
                if (frame.ViewItem?.View?.CurrentObject == null)
                    return;
                // Two parent types share this list, and each has its own Files and RefreshFiles,
                // so each branch casts separately. A parent of any other type is ignored.
                if (frame.ViewItem.View.CurrentObject is NPMailSenderFileSelection selection)
                {
                    NPMailSenderFileSelection obj =
                        (NPMailSenderFileSelection) frame.ViewItem.View.CurrentObject;
                    if (obj == null)
                        return;
                    // Files is emptied first, and RefreshFiles then runs on the same object.
                    obj.Files.Clear();
                    obj.RefreshFiles();
                }
                else if (frame.ViewItem.View.CurrentObject is NPMailSenderFileSelectionAuto selectionAuto)
                {
                    NPMailSenderFileSelectionAuto obj =
                        (NPMailSenderFileSelectionAuto)frame.ViewItem.View.CurrentObject;
                    if (obj == null)
                        return;
                    obj.Files.Clear();
                    obj.RefreshFiles();

                }

            }
        }

        /// <summary>
        /// The SimpleAction was created inside components, so disposing the container here also
        /// disposes the action.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Id is how the action is identified among the application's actions. PaintStyle Image
        /// shows the RemoveDataItems icon, and Category places the button in the Export group.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            NPMailSenderFileSelectionFileClear = new SimpleAction(components);
            NPMailSenderFileSelectionFileClear.Caption = "Clear items";
            NPMailSenderFileSelectionFileClear.Category = "Export";
            NPMailSenderFileSelectionFileClear.ConfirmationMessage = null;
            NPMailSenderFileSelectionFileClear.Id = "NPMailSenderFileSelectionFileClear";
            NPMailSenderFileSelectionFileClear.ImageName = "RemoveDataItems";
            NPMailSenderFileSelectionFileClear.PaintStyle = ActionItemPaintStyle.Image;
            NPMailSenderFileSelectionFileClear.ToolTip = null;
            NPMailSenderFileSelectionFileClear.Execute += NPMailSenderFileSelectionFileClear_Execute;
            Actions.Add(NPMailSenderFileSelectionFileClear);
        }
    }
}

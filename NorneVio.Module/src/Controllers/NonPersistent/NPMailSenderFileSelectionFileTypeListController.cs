/*
 * Adds a "Clear items" button to the nested FileType list that shows the Filetypes of an
 * NPMailSenderFileSelectionAuto. The controller is narrowed by object type, nesting, view kind and
 * view id, so other FileType lists don't get the button. Executing the action takes the parent
 * object from the nested frame, empties its Filetypes collection and then calls RefreshFileTypes
 * on it. The action is created in InitializeComponent, owned by the components container and added
 * to Actions.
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
    public class NPMailSenderFileSelectionFileTypeListController : ViewController
    {
        private IContainer components;
        private SimpleAction NPMailSenderFileSelectionFileTypeClear;

        public NPMailSenderFileSelectionFileTypeListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(FileType);
            TargetViewNesting = Nesting.Nested;
            TargetViewType = ViewType.ListView;
            // Without this id every nested FileType list would get the button, yet only
            // NPMailSenderFileSelectionAuto parents are handled below.
            TargetViewId = "NPMailSenderFileSelectionAuto_Filetypes_ListView";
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
        private void NPMailSenderFileSelectionFileTypeClear_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame frame)
            {
                // The CurrentObject of the parent detail view is the object that owns this list;
                // when there is none, the action does nothing.
                if (frame.ViewItem?.View?.CurrentObject == null)
                    return;
 
                // A parent of any other type falls through, and the action has no effect.
                if (frame.ViewItem.View.CurrentObject is NPMailSenderFileSelectionAuto selectionAuto)
                {
                    NPMailSenderFileSelectionAuto obj =
                        (NPMailSenderFileSelectionAuto)frame.ViewItem.View.CurrentObject;
                    if (obj == null)
                        return;
                    obj.Filetypes.Clear();
                    obj.RefreshFileTypes();

                }

            }
        }

        /// <summary>
        /// Disposing components also disposes the SimpleAction created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            NPMailSenderFileSelectionFileTypeClear = new SimpleAction(components);
            NPMailSenderFileSelectionFileTypeClear.Caption = "Clear items";
            NPMailSenderFileSelectionFileTypeClear.Category = "Export";
            NPMailSenderFileSelectionFileTypeClear.ConfirmationMessage = null;
            NPMailSenderFileSelectionFileTypeClear.Id = "NPMailSenderFileSelectionFileTypeClear";
            NPMailSenderFileSelectionFileTypeClear.ImageName = "RemoveDataItems";
            NPMailSenderFileSelectionFileTypeClear.PaintStyle = ActionItemPaintStyle.Image;
            NPMailSenderFileSelectionFileTypeClear.ToolTip = null;
            NPMailSenderFileSelectionFileTypeClear.Execute += NPMailSenderFileSelectionFileTypeClear_Execute;
            Actions.Add(NPMailSenderFileSelectionFileTypeClear);
        }
    }
}

/*
 * Works on checklist item lists, mainly the one nested inside a job, project or assignment detail
 * view. The load command shows a popup list of predefined checklists and copies the chosen
 * checklist's items into the parent record. The two marking commands set Completed on every
 * selected item and then refresh the parent's "ChecklistItems" view item so it shows the new
 * state. All three reach the parent through the NestedFrame, so in a top-level list loading does
 * nothing and the parent refresh is skipped.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Doc
{
    public class DocumentChecklistItemController : ViewController
    {
        private IContainer components;
        private PopupWindowShowAction DocumentChecklistLoad;
        private SimpleAction DocumentChecklistDone;
        private SimpleAction DocumentChecklistUndone;

        public DocumentChecklistItemController()
        {
            InitializeComponent();
            TargetObjectType = typeof(DocumentChecklistItem);
            TargetViewType = ViewType.ListView;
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

        private void DocumentChecklistLoad_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Passing true builds the popup list as a root view with its own object space, so the
            // chosen checklist is read through e.PopupWindowView.ObjectSpace rather than this
            // controller's ObjectSpace.
            e.View = Application.CreateListView(typeof(Checklist), true);
        }
        private void DocumentChecklistLoad_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            Checklist selectedChecklist = Helpers.Helpers.GetSelectedObjectByType<Checklist>(e.PopupWindowViewCurrentObject, e.PopupWindowView.ObjectSpace);
            if(selectedChecklist == null)
            {
                return;
            }

            if(Frame is NestedFrame)
            {
                NestedFrame nestedFrame = (NestedFrame)Frame;
                object targetObject = nestedFrame.ViewItem.View.CurrentObject;
                // New items are created in the parent detail view's object space so they are saved
                // together with the job, project or assignment. Only Priority and Contents are
                // copied, and existing items stay, so loading the same checklist twice gives two
                // sets of those entries.
                foreach(ChecklistItem checklistItem in selectedChecklist.ChecklistItemCollection)
                {
                    DocumentChecklistItem documentChecklistItem = nestedFrame.ViewItem.View.ObjectSpace.CreateObject<DocumentChecklistItem>();
                    documentChecklistItem.Priority = checklistItem.Priority;
                    documentChecklistItem.Contents = checklistItem.Contents;
                    if (targetObject is TranslationJob)
                    {
                        ((TranslationJob)targetObject).ChecklistItemCollection.Add(documentChecklistItem);
                    }
                    else if (targetObject is TranslationProject)
                    {
                        ((TranslationProject)targetObject).ChecklistItemCollection.Add(documentChecklistItem);
                    }
                    else if (targetObject is TranslationAssignment)
                    {
                        ((TranslationAssignment)targetObject).ChecklistItemCollection.Add(documentChecklistItem);
                    }
                }

            }
        }

        /// <summary>
        /// The new state depends only on the action, so repeating it on items that are already
        /// completed changes nothing.
        /// </summary>
        private void DocumentChecklistDone_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach(object selectedObject in View.SelectedObjects)
            {
                DocumentChecklistItem documentChecklistItem = Helpers.Helpers.GetSelectedObjectByType<DocumentChecklistItem>(selectedObject, ObjectSpace);
                if(documentChecklistItem != null)
                {
                    documentChecklistItem.Completed = true;
                    // A read-only list offers the user no save, so the change is committed at
                    // once, item by item; in an editable list it stays pending until the parent is
                    // saved.
                    if (!View.AllowEdit.ResultValue)
                    {
                        ObjectSpace.CommitChanges();
                    }
                }
            }

            View.Refresh();

            if (Frame is NestedFrame)
            {
                NestedFrame nestedFrame = (NestedFrame)Frame;
                if(nestedFrame.ViewItem.View is DetailView)
                {
                    // The nested list is looked up by its item id in the parent detail view; if
                    // the layout has no item with that id, the refresh is skipped.
                    ViewItem viewItem = ((DetailView)nestedFrame.ViewItem.View).FindItem("ChecklistItems");
                    if (viewItem != null)
                    {
                        viewItem.Refresh(true);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors the done handler with Completed set to false and the same commit rule for
        /// read-only lists.
        /// </summary>
        private void DocumentChecklistUndone_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (object selectedObject in View.SelectedObjects)
            {
                DocumentChecklistItem documentChecklistItem = Helpers.Helpers.GetSelectedObjectByType<DocumentChecklistItem>(selectedObject, ObjectSpace);
                if (documentChecklistItem != null)
                {
                    documentChecklistItem.Completed = false;
                    if (!View.AllowEdit.ResultValue)
                    {
                        ObjectSpace.CommitChanges();
                    }
                }
            }
            if (Frame is NestedFrame)
            {
                NestedFrame nestedFrame = (NestedFrame)Frame;
                if (nestedFrame.ViewItem.View is DetailView)
                {
                    ViewItem viewItem = ((DetailView)nestedFrame.ViewItem.View).FindItem("ChecklistItems");
                    if (viewItem != null)
                    {
                        viewItem.Refresh(true);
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

        private void InitializeComponent()
        {
            components = new Container();
            DocumentChecklistLoad = new PopupWindowShowAction(components);
            DocumentChecklistDone = new SimpleAction(components);
            DocumentChecklistUndone = new SimpleAction(components);

            DocumentChecklistLoad.AcceptButtonCaption = null;
            DocumentChecklistLoad.CancelButtonCaption = null;
            DocumentChecklistLoad.Caption = "Load default checklist";
            DocumentChecklistLoad.Category = "Edit";
            DocumentChecklistLoad.ConfirmationMessage = null;
            DocumentChecklistLoad.Id = "DocumentChecklistLoad";
            DocumentChecklistLoad.ImageName = "Import";
            DocumentChecklistLoad.ToolTip = "Allows to load contents from predefined checklists";
            DocumentChecklistLoad.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(DocumentChecklistLoad_CustomizePopupWindowParams);
            DocumentChecklistLoad.Execute += new PopupWindowShowActionExecuteEventHandler(DocumentChecklistLoad_Execute);

            DocumentChecklistDone.Caption = "Mark as completed";
            DocumentChecklistDone.Category = "Edit";
            DocumentChecklistDone.ConfirmationMessage = null;
            DocumentChecklistDone.Id = "DocumentChecklistDone";
            DocumentChecklistDone.ImageName = "other.Action_Grant";
            DocumentChecklistDone.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            DocumentChecklistDone.ToolTip = null;
            DocumentChecklistDone.Execute += new SimpleActionExecuteEventHandler(DocumentChecklistDone_Execute);

            DocumentChecklistUndone.Caption = "Mark as not completed";
            DocumentChecklistUndone.Category = "Edit";
            DocumentChecklistUndone.ConfirmationMessage = null;
            DocumentChecklistUndone.Id = "DocumentChecklistUndone";
            DocumentChecklistUndone.ImageName = "other.Action_Deny";
            DocumentChecklistUndone.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            DocumentChecklistUndone.ToolTip = null;
            DocumentChecklistUndone.Execute += new SimpleActionExecuteEventHandler(DocumentChecklistUndone_Execute);

            Actions.Add(DocumentChecklistLoad);
            Actions.Add(DocumentChecklistDone);
            Actions.Add(DocumentChecklistUndone);
        }
    }
}

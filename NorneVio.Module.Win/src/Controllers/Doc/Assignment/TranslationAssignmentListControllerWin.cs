/*
 * Extends the assignment list view in two ways. It adds a follow-up to the Create PO action that
 * can save the purchase-order PDFs of the selected assignments into a chosen folder. It also makes
 * the Status column filter by display text. The action handler is attached to the
 * AssignmentController in the same frame on activation and detached on deactivation. The column
 * setting waits for the list's ControlsCreated event, because the grid does not yet exist when the
 * controller activates.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace NorneVio.Module.Win.Controllers.Doc.Assignment
{
    public class TranslationAssignmentListControllerWin : ViewController
    {
        private System.ComponentModel.IContainer components;
        private System.EventHandler controlsCreatedHandler;

        public TranslationAssignmentListControllerWin()
        { 
            InitializeComponent();
            TargetObjectType = typeof(TranslationAssignment);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            var assignmentController = Frame.GetController<NorneVio.Module.Controllers.Doc.AssignmentController>();
            if (assignmentController != null)
            {
                assignmentController.AssignmentCreatePOAction.Execute += AssignmentCreatePOAction_Execute;
            }

            var list = (DevExpress.ExpressApp.ListView)View;
            controlsCreatedHandler = (s, e) =>
            {
                if (list.Control is GridControl)
                {
                    var statusColumn = ((DevExpress.XtraGrid.Views.Grid.GridView)((GridControl)list.Control).FocusedView).Columns["Status"];
                    if (statusColumn != null)
                    {
                        // DisplayText mode makes the column's filter list and filter conditions
                        // use the status text shown in the grid instead of the stored value.
                        statusColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
                    }
                }
            };
            list.ControlsCreated += controlsCreatedHandler;
        }

        /// <summary>
        /// Runs as an extra handler of the Create PO action and first asks whether the PDFs should
        /// also be saved to disk. Answering No, or cancelling the folder dialog, ends it without
        /// writing anything.
        /// </summary>
        void AssignmentCreatePOAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if(XtraMessageBox.Show("Would you like to save PDF files to your hard drive as well?", "Question", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                var fbd = new DevExpress.XtraEditors.XtraFolderBrowserDialog();
                if(fbd.ShowDialog() == DialogResult.OK)
                {
                    var counter = 0;
                    foreach (var selectedObject in View.SelectedObjects)
                    {
                        TranslationAssignment item = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                        if (item != null)
                        {
                            // Only the first attachment whose file type Id equals
                            // PredefinedData.IdFileTypePO is saved. Assignments without such an
                            // attachment are skipped but still count toward the total in the final
                            // message.
                            var fileAttach = item.InternalFileAttachmentCollection.FirstOrDefault(x => x.FileType != null && x.FileType.Id == PredefinedData.IdFileTypePO);
                            if(fileAttach != null)
                            {
                                try
                                {
                                    // File.Create overwrites an existing file of that name, so
                                    // when two attachments share a FileName only the last one
                                    // remains in the folder.
                                    using (FileStream fs = File.Create(Path.Combine(fbd.SelectedPath, fileAttach.FileName)))
                                    {
                                        fileAttach.File.SaveToStream(fs);
                                    }
                                    // A failed write is swallowed and simply leaves the counter
                                    // unchanged. For example, the message reports 2/3 when one of
                                    // three files could not be written.
                                    counter++;
                                }
                                catch { }
                            }
                        }
                    }
                    XtraMessageBox.Show($"Successfully saved {counter}/{View.SelectedObjects.Count} files.");
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            var assignmentController = Frame.GetController<NorneVio.Module.Controllers.Doc.AssignmentController>();
            if (assignmentController != null)
            {
                assignmentController.AssignmentCreatePOAction.Execute -= AssignmentCreatePOAction_Execute;
            }
            // Unsubscribe from previously subscribed events and release other references and resources.
            View.ControlsCreated -= controlsCreatedHandler;
            base.OnDeactivated();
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
            components = new System.ComponentModel.Container();
        }

    }
}

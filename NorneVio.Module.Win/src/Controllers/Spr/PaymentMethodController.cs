/*
 * Shows the Details column of payment method grids as read-only, word-wrapped text, with rows that
 * grow to fit it. The setup runs when the list editor reports that its controls exist, because the
 * grid is not there yet at activation.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.Spr
{
    public class PaymentMethodController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private System.EventHandler controlsCreatedHandler;

        public PaymentMethodController()
        {
            InitializeComponent();
            TargetObjectType = typeof(PaymentMethod);
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            if (View is ListView)
            {
                var list = ((ListView)View).Editor;
                // The handler casts the editor's control to GridControl and its focused view to
                // GridView, so it requires a grid-based list editor. RowAutoHeight lets the memo
                // editor's wrapped lines make rows taller.
                controlsCreatedHandler = (s, e) =>
                {
                    var gv = (GridView)((DevExpress.XtraGrid.GridControl)list.Control).FocusedView;

                    gv.OptionsView.RowAutoHeight = true;

                    RepositoryItemMemoEdit re = new RepositoryItemMemoEdit();
                    re.ReadOnly = true;
                    re.AutoHeight = true;
                    re.WordWrap = true;

                    GridColumn col = gv.Columns["Details"];
                    if (col != null)
                    {
                        col.ColumnEdit = re;
                    }
                };
                list.ControlsCreated += controlsCreatedHandler;
            }
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated() {
            if (View is ListView)
                ((ListView)View).Editor.ControlsCreated -= controlsCreatedHandler;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Shows the AssignedUsersNewStr column of NPTradosProjectAssignFile lists as read-only wrapped
 * text, so a value holding several user names is broken over lines instead of being cut off. When
 * the grid exists, a memo repository item is created and set as that column's editor; nothing else
 * in the grid changes.
 */
using System.ComponentModel;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.XtraPrinting;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraCharts;

using DevExpress.XtraTreeList;

using Newtonsoft.Json;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;

// For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
namespace NorneVio.Module.Win.Controllers.NonPersistent.Trados {
    public partial class NPTradosProjectAssignFileControllerWin : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components = null;
        public NPTradosProjectAssignFileControllerWin()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(NPTradosProjectAssignFile);
        }
        protected override void OnActivated() {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            if (View.Editor.Control is GridControl)
            {
                GridControl grid = (GridControl)View.Editor.Control;
                if (grid.FocusedView is GridView)
                {
                    GridView gv = (GridView)grid.FocusedView;

                    // for multi user string column
                    RepositoryItemMemoEdit memoEdit = new RepositoryItemMemoEdit();
                    // Read-only so the wrapped text cannot be edited in place; AutoHeight and
                    // WordWrap let it run over several lines, centred vertically.
                    memoEdit.ReadOnly = true;
                    memoEdit.AutoHeight = true;
                    memoEdit.WordWrap = true;
                    memoEdit.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;

                    // Columns are looked up by field name; when AssignedUsersNewStr is not in the
                    // view, the memo editor goes unused.
                    GridColumn col = gv.Columns["AssignedUsersNewStr"];
                    if (col != null)
                    {
                        col.ColumnEdit = memoEdit;
                    }
                }
            }
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        /// <summary>
        /// Releases the designer components container when disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
        }

        #endregion
    }
}

/*
 * Makes rows of a WIWOEntry grid taller when they carry an image. Once the list editor has created
 * its control, a row-height handler is attached to the grid's focused view. Every row whose entry
 * has a non-blank image_url is drawn 250 pixels high, while other rows keep their default height.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;




using DevExpress.XtraGrid;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.Persistent.Validation;
using DevExpress.XtraCharts;

using DevExpress.XtraTreeList;

using Newtonsoft.Json;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

// For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
namespace NorneVio.Module.Win.Controllers.NonPersistent {
    public partial class WIWOListViewController : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components = null;
        private EventHandler controlsCreatedHandler;
        public WIWOListViewController()
        {
            InitializeComponent();
            // Activates for list views of WIWOEntry only.
            TargetObjectType = typeof(WIWOEntry);
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }

        protected override void OnActivated() {
            base.OnActivated();

            DevExpress.ExpressApp.Editors.ListEditor list = View.Editor;
            // The grid does not exist yet at activation, so the handler is attached once the list
            // editor reports its controls created.
            controlsCreatedHandler = delegate (object s, EventArgs e)
            {
                GridControl grid = (GridControl)list.Control;
                // The control is taken as a GridControl and its focused view as a GridView; the
                // row-height handler is tied to that view.
                var gridView = (GridView)grid.FocusedView;
                gridView.CalcRowHeight += delegate (object sender, RowHeightEventArgs args)
                {
                    if (gridView == null)
                        return;

                    // Only data rows, with handle 0 or above, are measured; group and other
                    // special rows keep their height.
                    if (args.RowHandle >= 0)
                    {
                        var obj = gridView.GetRow(args.RowHandle);
                        // Rows without an image_url are left at the height the grid computed.
                        if (obj is WIWOEntry && !((WIWOEntry)obj).image_url.IsNullOrWhiteSpace())
                        {
                            args.RowHeight = 250;
                        }
                    }
                };
            };
            list.ControlsCreated += controlsCreatedHandler;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated() {
            View.Editor.ControlsCreated -= controlsCreatedHandler;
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

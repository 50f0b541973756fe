/*
 * Makes every grid inside a detail view behave like a data-entry sheet, except the
 * TranslationAssignmentCollection grid: Enter moves to the next editable cell, and Shift+Enter
 * past the last column adds a row. Hooking happens in three stages because each control appears
 * later than the one before. On activation the controller hooks each list property editor's
 * ControlCreated, that handler hooks the nested list view's ControlsCreated, and only then is the
 * GridControl there to configure and attach the key handler to.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.Model.DomainLogics;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Win.Editors;
using System.Reflection;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Xpo;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Controllers
{
    public class DetailViewAllGridsController : ViewController<DetailView>
    {
        /// <summary>
        /// Reassigned each time a nested list view creates its grid, so with several list
        /// properties it refers to the last one configured.
        /// </summary>
        GridControl grid;
        private System.ComponentModel.IContainer components;

        public DetailViewAllGridsController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            foreach (ListPropertyEditor pe in View.GetItems<ListPropertyEditor>())
            {
                // This collection's grid keeps its default behaviour because its editor is never
                // hooked.
                if (pe.PropertyName == "TranslationAssignmentCollection") continue;
                pe.ControlCreated += Item_ControlCreated;
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

        }
        void Item_ControlCreated(object sender, EventArgs e)
        {
            if(sender is ListPropertyEditor)
            {
                ListPropertyEditor item = (ListPropertyEditor)sender;
                // An editor without a nested list view gets no grid hooks at all.
                if (item.ListView == null) return;
                item.ListView.ControlsCreated += ListView_ControlsCreated;
            }
        }

        void ListView_ControlsCreated(object sender, EventArgs e)
        {

            grid = ((DevExpress.ExpressApp.ListView)sender).Control as GridControl;
            if (grid == null) return;
            // The cast assumes the grid's focused view is a GridView.
            var view = (GridView)grid.FocusedView;

            // A RowHeight of -1 lets each row size to its content. The options below keep editor
            // buttons visible, open the editor on the first mouse press, select its text on entry,
            // shade even rows and outline the focused cell.
            view.RowHeight = -1;
            view.KeyDown += Grid_EditorKeyDown;
            view.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            view.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            view.OptionsBehavior.AutoSelectAllInEditor = true;
            view.OptionsView.EnableAppearanceEvenRow = true;
            view.Appearance.FocusedCell.BorderColor = Color.DarkRed;



        }

        void Grid_EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return || sender == null) return;
            var view = (XafGridView)sender;

            // Enter is swallowed when there is no active editor or its value is null or blank, so
            // an empty cell cannot be left with Enter. A MemoExEdit editor is exempt from this
            // check.
            if ((view.ActiveEditor == null || view.ActiveEditor.EditValue == null || NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(view.ActiveEditor.EditValue.ToString())) && !(view.ActiveEditor is MemoExEdit))
            {
                e.Handled = true;
                return;
            }
            // Only Shift+Enter may append a row past the last column. Plain Enter never adds one.
            bool allowCreateNewRow = e.Shift;
            MoveNextColumn(view, allowCreateNewRow);
            // SuppressKeyPress keeps the Enter from also raising KeyPress and reaching the grid's
            // default handling.
            e.SuppressKeyPress = true;
            e.Handled = true;
        }

        /// <summary>
        /// Moves focus one visible column to the right and recurses past read-only columns until it
        /// lands on an editable one, then opens its editor. Example: with visible columns A
        /// (editable), B (read-only) and C (editable) and focus on A, it steps to B, recurses
        /// because B is read-only, steps to C and shows C's editor.
        /// </summary>
        private void MoveNextColumn(GridView view, bool allowCreateNewRow)
        {
            int rowHandle = view.FocusedRowHandle;

            // With no focused column it picks the first editable visible column and returns
            // without opening an editor, so another Enter is needed to start typing.
            if (view.FocusedColumn == null)
            {
                view.FocusedColumn = view.VisibleColumns.FirstOrDefault(x => !x.ReadOnly); //start focus with the first editable column
                return;
            }

            if (view.FocusedColumn.VisibleIndex == view.VisibleColumns.Count - 1 && allowCreateNewRow)
            {

                // On the last row, raising the handle by one leaves it unchanged, which is how the
                // code detects that row. For example, if handle 4 is last, setting 5 leaves 4, and
                // a new row is appended. If the row did change, execution falls through to the
                // column step below.
                view.FocusedRowHandle = view.FocusedRowHandle + 1;
                if (rowHandle == view.FocusedRowHandle)
                {
                    view.AddNewRow();
                    view.FocusedColumn = view.VisibleColumns[0];


                    //skip selector colum--> after press txt press "Return" so create new row
                    if (view.VisibleColumns[0].Name.Contains("Selector") && view.VisibleColumns.Count > 1)
                    {
                        view.FocusedColumn = view.VisibleColumns[1];
                    }

                    view.ShowEditor();
                    return;
                }
            }



            view.FocusedColumn = view.VisibleColumns[view.FocusedColumn.VisibleIndex + 1];
            // If the step lands on a null column, the recursive call enters the first branch and
            // focuses the first editable column. A read-only column triggers another step.
            if (view.FocusedColumn == null || view.FocusedColumn.ReadOnly)
            {
                MoveNextColumn(view, allowCreateNewRow);
                return;
            }
            view.ShowEditor();

        }
        protected override void OnDeactivated()
        {
            if (grid != null)
            {
                grid.EditorKeyDown -= new KeyEventHandler(Grid_EditorKeyDown);
            }

            foreach (ListPropertyEditor pe in View.GetItems<ListPropertyEditor>())
            {
                pe.ControlCreated -= Item_ControlCreated;
                if (pe.ListView != null)
                {
                    pe.ListView.ControlsCreated -= new EventHandler(ListView_ControlsCreated);
                }
            }

            base.OnDeactivated();


        }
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
        }
    }
}

/*
 * Gives the Languages column of the TranslationProject list grid a checked-combo editor that lists
 * every LanguageCombination, shown by Name and stored by Id. The editor is built once the grid
 * exists. Its list is reloaded from the object space whenever the list view's collection reloads,
 * so combinations added later can be picked as well.
 */
using System;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors.Repository;

namespace NorneVio.Module.Win.Controllers.Doc.Project
{
    public class TranslationProjectListController : ViewController
    {
        /// <summary>
        /// Stays null until a Languages column is found, which is why the reload handler checks it
        /// before refreshing.
        /// </summary>
        RepositoryItemCheckedComboBoxEdit languagesEditor;
        private System.ComponentModel.IContainer components;

        public TranslationProjectListController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ((ListView)View).CollectionSource.CollectionReloading += CollectionSource_CollectionReloading;
        }



        void CollectionSource_CollectionReloading(object sender, EventArgs e)
        {
            if(languagesEditor != null)
            {
                languagesEditor.DataSource = ObjectSpace.GetObjects<LanguageCombination>();
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (View is ListView && ((ListView)View).Editor.Control is DevExpress.XtraGrid.GridControl)
            {
                var gridControl = (DevExpress.XtraGrid.GridControl)((ListView)View).Editor.Control;
                var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.FocusedView;
                var gridColumn = gridView.Columns["Languages"];
                // Columns returns null when the grid has no column named Languages, and the grid
                // then keeps its default editor.
                if (gridColumn != null)
                {
                    languagesEditor = new RepositoryItemCheckedComboBoxEdit();
                    languagesEditor.DataSource = ObjectSpace.GetObjects<LanguageCombination>().ToList();
                    languagesEditor.DisplayMember = "Name";
                    // With ValueMember set to Id, checked items are tied to combination Ids rather
                    // than to the objects, so the cell value is matched against those Ids.
                    languagesEditor.ValueMember = "Id";
                    gridColumn.ColumnEdit = languagesEditor;
                }
            }
        }


        protected override void OnDeactivated()
        {
            ((ListView)View).CollectionSource.CollectionReloading -= CollectionSource_CollectionReloading;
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

        /// <summary>
        /// Restricts the controller to list views of TranslationProject. The constructor relies on
        /// this method for all of its targeting.
        /// </summary>
        private void InitializeComponent()
        {
            TargetObjectType = typeof(TranslationProject);
            TargetViewType = ViewType.ListView;
            TypeOfView = typeof(ListView);
        }

    }
}

/*
 * For list views of TranslationJobDetail, adds a positive/negative arrows icon-set format rule to
 * a grid column named DiscountMarkup once the grid exists. Nothing is added when the focused view
 * is not a GridView or the column is absent.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;

namespace NorneVio.Module.Win.Controllers.Doc.Job
{
    public partial class JobDetailControllerWin : ViewController<ListView>
    {
        public JobDetailControllerWin()
        {
            TargetObjectType = typeof(TranslationJobDetail);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            GridControl gridControl = (GridControl)View.Editor.Control;

            if (gridControl.FocusedView is GridView)
            {
                GridView gridView = (GridView)gridControl.FocusedView;
                // The column is looked up by its Name, not its FieldName.
                GridColumn col = gridView.Columns.FirstOrDefault(x => x.Name == "DiscountMarkup");
                if (col != null)
                {
                    // Skipping columns that already have a rule keeps repeated control creation
                    // from stacking duplicate icon sets.
                    if (gridView.FormatRules.FirstOrDefault(x => x.ColumnName == "DiscountMarkup") == null)
                    {
                        gridView.FormatRules.AddIconSetRule(col, new DevExpress.XtraEditors.FormatConditionIconSetPositiveNegativeArrows());
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
    }
}

/*
 * For list views of TranslationJobReceivable, adds a positive/negative arrows icon-set format rule
 * to a grid column named DiscountMarkup after the grid is built. Nothing is added when the focused
 * view is not a GridView or no such column exists.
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
    public partial class JobReceivableControllerWin : ViewController<ListView>
    {
        public JobReceivableControllerWin()
        {
            TargetObjectType = typeof(TranslationJobReceivable);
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
                // The column is matched by its Name rather than its FieldName.
                GridColumn col = gridView.Columns.FirstOrDefault(x => x.Name == "DiscountMarkup");
                if (col != null)
                {
                    // An existing rule on that column prevents a second icon set from being added
                    // when controls are created again.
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

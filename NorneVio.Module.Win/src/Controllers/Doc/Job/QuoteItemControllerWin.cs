/*
 * Adds a positive/negative arrow icon set to the DiscountPercent column of grid list views that
 * show TranslationJobReceivable objects. The rule is attached once the grid control exists. It is
 * added only when the focused view is a GridView and no format rule already targets that column.
 */
using System.Linq;
using DevExpress.Data;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;

namespace NorneVio.Module.Win.Controllers.Doc.Job
{
    public class QuoteItemControllerWin : ViewController<ListView>
    {
        public QuoteItemControllerWin()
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

            var gridControl = (DevExpress.XtraGrid.GridControl)View.Editor.Control;
            if (gridControl.FocusedView is GridView)
            {
                var gridView = (GridView)gridControl.FocusedView;

                //apply conditional icon rule to discount percent
                var discountColumn = gridView.Columns.FirstOrDefault(x => x.Name == "DiscountPercent");
                // The column is matched by its Name, not its FieldName. When no column carries
                // that name, the grid is left unchanged.
                if (discountColumn != null)
                {
                    // Controls can be created again for the same view, so the code first checks
                    // for an existing rule on the column. Without this check, another icon rule
                    // would be added each time.
                    var existingIconSetFormat = gridView.FormatRules.FirstOrDefault(x => x.ColumnName == "DiscountPercent");
                    if (existingIconSetFormat == null)
                    {
                        gridView.FormatRules.AddIconSetRule(discountColumn, new DevExpress.XtraEditors.FormatConditionIconSetPositiveNegativeArrows());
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

/*
 * Makes a list view controller read and clear its filter on the grid itself when the list shows a
 * grid view. Reading returns the grid's active filter string. Clearing first runs the inherited
 * clearing and then switches the grid's active filter off. Lists without a grid view fall back to
 * the inherited behaviour.
 */
using DevExpress.ExpressApp;
using NorneVio.Module.Controllers;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace NorneVio.Module.Win.Controllers
{
    public class AllListViewsControllerNestedWin : AllListViewsController
    {
        public override void ClearCurrentFilterString()
        {
            base.ClearCurrentFilterString();

            ListView lv = (ListView)View;
            if(lv.Editor.Control is GridControl)
            {
                GridControl control = (GridControl)lv.Editor.Control;

                if(control.FocusedView is GridView)
                {
                    ((GridView)control.FocusedView).ActiveFilterEnabled = false;
                }
            }

        }

        public override string GetCurrentFilterString()
        {
            ListView lv = (ListView)View;
            if (lv.Editor.Control is GridControl)
            {
                GridControl control = (GridControl)lv.Editor.Control;

                if (control.FocusedView is GridView)
                {
                    return ((GridView)control.FocusedView).ActiveFilterString;
                }
            }

            return base.GetCurrentFilterString();
        }
    }


}

/*
 * Applies job list filters straight to the grid's focused view, and does nothing unless the list
 * editor shows a GridControl whose focused view is a GridView. A customer takes precedence over
 * the filter string.
 */
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controllers.Doc.Job
{
    public class TranslationJobListControllerWin : TranslationJobController
    {
        public override void ApplyFilter(string filter, Customer customer)
        {
            if (((DevExpress.ExpressApp.ListView)View).Editor.Control is GridControl)
            {
                GridControl gridControl = (GridControl)((DevExpress.ExpressApp.ListView)View).Editor.Control;

                if (gridControl.FocusedView is GridView)
                {
                    GridView gv = (GridView)gridControl.FocusedView;
                    // With a customer given, the filter string is ignored and only rows whose
                    // Customer equals that object remain.
                    if (customer != null)
                    {
                        gv.ActiveFilterCriteria = new BinaryOperator("Customer", customer);
                    }
                    else
                    {
                        // Replaces any filter the user had set in the grid with the given string
                        // as is.
                        gv.ActiveFilterString = filter;
                    }
                }
            }
        }
    }
}

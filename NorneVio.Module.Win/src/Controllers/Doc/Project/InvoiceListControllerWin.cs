/*
 * Carries the quick filter passed to the invoice controller's ApplyFilter over to the Windows
 * grid. After the base handling runs, the same filter string becomes the active filter of the
 * grid's focused view.
 */
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Controllers.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Updating;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.Win.Editors;


namespace NorneVio.Module.Win.Controllers.Doc.Project
{
    public class InvoiceListControllerWin : InvoiceController
    {
        public override void ApplyFilter(string filter)
        {
            base.ApplyFilter(filter);

            // Only a GridControl editor whose focused view is a GridView gets the filter. Other
            // list editors keep only what the base call did.
            if (((DevExpress.ExpressApp.ListView)View).Editor.Control is DevExpress.XtraGrid.GridControl)
            {
                var gridControl = (DevExpress.XtraGrid.GridControl)((DevExpress.ExpressApp.ListView)View).Editor.Control;
                if (gridControl.FocusedView is DevExpress.XtraGrid.Views.Grid.GridView)
                {
                    var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.FocusedView;
                    // ActiveFilterString is parsed as criteria-language text, so the filter must
                    // use that syntax. Setting it replaces any filter the user built in the grid.
                    gridView.ActiveFilterString = filter;
                }
            }
        }


    }
}

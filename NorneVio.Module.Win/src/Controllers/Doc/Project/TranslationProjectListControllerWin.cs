/*
 * Carries the filter passed to the translation-project controller's ApplyFilter over to the
 * Windows grid. Once the base handling has run, the same string is set as the active filter of the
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
    public class TranslationProjectListControllerWin : TranslationProjectController
    {
        public override void ApplyFilter(string filter)
        {
            // The base call runs first, so the grid filter is set after the base handling has
            // dealt with the same string.
            base.ApplyFilter(filter);

            if (((DevExpress.ExpressApp.ListView)View).Editor.Control is DevExpress.XtraGrid.GridControl)
            {
                var gridControl = (DevExpress.XtraGrid.GridControl)((DevExpress.ExpressApp.ListView)View).Editor.Control;
                if (gridControl.FocusedView is DevExpress.XtraGrid.Views.Grid.GridView)
                {
                    var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.FocusedView;
                    // The string is used unchanged as criteria-language text. It replaces any
                    // filter the user had built in the grid, and it must be written in that syntax
                    // to be parsed.
                    gridView.ActiveFilterString = filter;
                }
            }
        }
    }
}

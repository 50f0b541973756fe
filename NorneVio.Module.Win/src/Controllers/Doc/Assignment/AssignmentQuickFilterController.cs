/*
 * Carries a quick filter passed to AssignmentController's ApplyFilter over to the Windows grid.
 * After the base call, the same string is set as the focused GridView's active filter, replacing
 * any filter the user set there.
 */
using NorneVio.Module.Controllers.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Windows.Forms;


namespace NorneVio.Module.Win.Controllers.Doc.Assignment
{
    public class AssignmentQuickFilterController : AssignmentController
    {
        public override void ApplyFilter(string filter)
        {
            base.ApplyFilter(filter);

            // List editors other than a GridControl with a GridView get only the base handling.
            if(((DevExpress.ExpressApp.ListView)View).Editor.Control is DevExpress.XtraGrid.GridControl)
            {
                var gridControl = (DevExpress.XtraGrid.GridControl)((DevExpress.ExpressApp.ListView)View).Editor.Control;
                if(gridControl.FocusedView is DevExpress.XtraGrid.Views.Grid.GridView)
                {
                    var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.FocusedView;
                    gridView.ActiveFilterString = filter;
                }   
            }
        }
    }
}

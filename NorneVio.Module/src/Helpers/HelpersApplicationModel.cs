/*
 * Edits the in-memory application model so that a hidden column of a named list view becomes
 * visible at a chosen position.
 */
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System;
using System.Linq;
using DevExpress.ExpressApp.Model; 

namespace NorneVio.Module.Helpers
{
    public static class HelpersApplicationModel
    {
        public static void ListViewForceColumnVisible(XafApplication application, string viewName, string columnName, int targetIndex)
        {
            var applicationModel = application.Model;
            var lvm = applicationModel.Views.FirstOrDefault(x => x.Id == viewName) as IModelListView;
            if (lvm == null)
            {
                return;
            }

            var cm = lvm.Columns[columnName];
            // A negative Index marks a hidden column. Visible columns at or after targetIndex
            // shift right by one, so with a target of 2 the columns at 2 and 3 move to 3 and 4. An
            // unknown view or column leaves the model unchanged.
            if (cm != null && cm.Index < 0)
            {
                foreach (var ccm in lvm.Columns.GetVisibleColumns().Where(x => x.Index >= targetIndex))
                    ccm.Index += 1;

                cm.Index = targetIndex;
            }
        }
    }
}

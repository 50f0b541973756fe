/*
 * Runs a paged BlueBoard search from an NPBlueBoardSearch detail view. Three designer-made actions
 * change CurrentPage: Search resets it to 1, Previous steps back and Next steps forward. Each
 * action then calls DoSearch, which fetches that page for SearchString through
 * ProzIntegration.GetBlueBoardData and replaces BlueBoardSummaryCollection.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;

namespace NorneVio.Module.Controllers.NonPersistent.BlueBoard
{
    public partial class NPBlueBoardSearchController : ViewController
    {
        public NPBlueBoardSearchController()
        {
            InitializeComponent();
            TargetObjectType = typeof(BusinessObjects.NonPersistent.NPBlueBoardSearch);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void BlueBoardSearchPreviousPageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NPBlueBoardSearch bsearch = (NPBlueBoardSearch)View.CurrentObject;
            if (bsearch == null) return;

            bsearch.CurrentPage--;
            // Page 1 is the floor: Previous on page 1 goes to 0, is set back to 1 and reloads page
            // 1.
            if (bsearch.CurrentPage < 1)
                bsearch.CurrentPage = 1;

            DoSearch();
        }

        private void BlueBoardSearchDoSearchAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NPBlueBoardSearch bsearch = (NPBlueBoardSearch)View.CurrentObject;
            if (bsearch == null) return;

            bsearch.CurrentPage = 1;
            DoSearch();
        }

        private void DoSearch()
        {
            NPBlueBoardSearch bsearch = (NPBlueBoardSearch)View.CurrentObject;
            if (bsearch == null) return;

            var items = Helpers.ProzIntegration.GetBlueBoardData(bsearch.SearchString, bsearch.CurrentPage);

            // A null response or null data gives an empty collection rather than null, which the
            // Any check in Next relies on.
            if (items?.data == null)
                bsearch.BlueBoardSummaryCollection = new System.Collections.Generic.List<BlueBoardSummary>();
            else
                bsearch.BlueBoardSummaryCollection =
            new System.Collections.Generic.List<BlueBoardSummary>
            (items.data);
            // Refreshes the view so that the replaced collection is displayed.
            View.Refresh();
        }

        private void BlueBoardSearchNextPageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NPBlueBoardSearch bsearch = (NPBlueBoardSearch)View.CurrentObject;
            if (bsearch == null) return;

            // Next advances only while the current page has results, so an empty page stops
            // further paging; for example, if page 4 comes back empty, Next leaves CurrentPage at
            // 4.
            if (!bsearch.BlueBoardSummaryCollection.Any()) return;

            bsearch.CurrentPage++;

            DoSearch();
        }
    }
}

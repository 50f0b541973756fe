/*
 * Computes the ShowDetailView default: true unless the parent node defines a list-view default,
 * which then decides.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.Controllers
{
    [DomainLogic(typeof(IModelShowDetailView))]
    public static class ModelShowDetailViewLogic
    {
        public static bool Get_ShowDetailView(IModelShowDetailView showDetailView)
        {
            return !(showDetailView.Parent is IModelDefaultShowDetailView ptv) || ptv.DefaultShowDetailViewFromListView;
        }
    }
}

/*
 * Model values deciding whether a detail view is shown: ShowDetailView on a node (computed by
 * ModelShowDetailViewLogic) and the default its parent node may give for views opened from a
 * list view.
 */
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.Controllers
{
    public interface IModelShowDetailView : IModelNode
    {
        bool ShowDetailView { get; }
    }

    public interface IModelDefaultShowDetailView : IModelNode
    {
        bool DefaultShowDetailViewFromListView { get; set; }
    }
}

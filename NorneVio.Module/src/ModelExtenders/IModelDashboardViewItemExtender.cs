/*
 * Adds a border color and a default relative size to a dashboard view item in the model. The
 * dashboard configuration list reads and writes both as the item's Color and Size.
 */
using System.ComponentModel;
using System.Drawing;

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelDashboardViewItemExtender
    {
        [Category("Extenders")]
        Color Color { get; set; }

        [Category("Extenders")]
        double DefaultRelativeSize { get; set; }
    }
}

/*
 * Adds a border color and a default relative size to a control detail item (a custom control
 * placed on a dashboard) in the model, the same pair as on dashboard view items.
 */
using System.ComponentModel;
using System.Drawing;

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelControlDetailItemExtender
    {
        [Category("Extenders")]
        Color Color { get; set; }

        [Category("Extenders")]
        double DefaultRelativeSize { get; set; }
    }
}

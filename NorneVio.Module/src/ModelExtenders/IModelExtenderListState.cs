/*
 * Adds list-state keeping to a list view's model node: a switch that turns it on and the saved
 * state itself, a comma-joined list of row handles (the focused row first, then the expanded
 * group rows).
 */
using System.ComponentModel;

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelExtenderListState
    {
        [Category("Extenders")]
        bool SaveListState { get; set; }

        [Category("Extenders")]
        [Browsable(false)]
        string ListState { get; set; }
    }
}

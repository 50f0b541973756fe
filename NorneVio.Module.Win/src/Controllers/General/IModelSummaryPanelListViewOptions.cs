/*
 * Adds a list-view model switch, off unless set, for offering a summary panel menu item.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.General {
    public interface IModelSummaryPanelListViewOptions : IModelNode {
        [DefaultValue(false), Category("Extenders")]
        bool AllowSummaryPanelMenuItem { get; set; }
    }
}

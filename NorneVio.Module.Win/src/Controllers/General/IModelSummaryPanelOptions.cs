/*
 * Declares a summary panel menu item switch, off by default, with the same shape as the list-view
 * version but as a separate interface.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Win;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.General {
    public interface IModelSummaryPanelOptions : IModelNode {
        [DefaultValue(false), Category("Extenders")]
        bool AllowSummaryPanelMenuItem { get; set; }
    }
}

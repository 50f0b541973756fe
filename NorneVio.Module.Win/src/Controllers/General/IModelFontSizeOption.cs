/*
 * Describes one font-size choice in the application model: a double point size, plus the caption
 * by which the node is listed.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
        
namespace NorneVio.Module.Win.Controllers.General {
    [DisplayProperty("Caption")]
    public interface IModelFontSizeOption : IModelNode {
        string Caption { get; set; }
        double FontSize { get; set; }
    }
}

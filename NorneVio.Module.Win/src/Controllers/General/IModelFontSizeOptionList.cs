/*
 * Holds the font-size choices that FontSizeOptionsNodesGenerator creates, plus a selected size.
 * The model editor offers only items from this same list for the selection.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
        
namespace NorneVio.Module.Win.Controllers.General {
    [DevExpress.ExpressApp.Model.ModelNodesGenerator(typeof(FontSizeOptionsNodesGenerator))]
    public interface IModelFontSizeOptionList : IModelNode, IModelList<IModelFontSizeOption> {
        [Category("Extenders")]
        [DevExpress.Persistent.Base.DataSourceProperty("this")]
        [DefaultValue("Segoe UI Semilight")]
        IModelFontSizeOption SelectedFontSize { get; set; }
    }
}

/*
 * Declares the model-editor list of font-family choices, filled by
 * FontFamilyOptionsNodesGenerator, along with a selected entry. Each entry holds only a font name.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Utils.Menu;
        
namespace NorneVio.Module.Win.Controllers.General {
    [DevExpress.ExpressApp.Model.ModelNodesGenerator(typeof(FontFamilyOptionsNodesGenerator))]
    public interface IModelFontFamilyOptionList : IModelNode, IModelList<IModelFontFamilyOption> {
        /// <summary>
        /// DataSourceProperty("this") makes the editor offer only this list's own child nodes as
        /// values for SelectedFontFamily.
        /// </summary>
        [Category("Extenders")]
        [DevExpress.Persistent.Base.DataSourceProperty("this")]
        IModelFontFamilyOption SelectedFontFamily { get; set; }
    }
    public interface IModelFontFamilyOption : IModelNode {
        string FontName { get; set; }
    }
}

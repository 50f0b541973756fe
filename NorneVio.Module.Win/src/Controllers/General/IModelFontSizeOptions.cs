/*
 * Groups the font settings under one model node: a switch for allowing size selection, and two
 * child lists that are get-only, so the model creates them rather than callers.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
        
namespace NorneVio.Module.Win.Controllers.General {
    public interface IModelFontSizeOptions: IModelNode {
        [Category("Extenders")]
        bool AllowFontSizeSelection { get; set; }

        [Category("Extenders")]
        IModelFontSizeOptionList FontSizes { get; }

        [Category("Extenders")]
        IModelFontFamilyOptionList FontFamilies { get; } 
 
    }
}

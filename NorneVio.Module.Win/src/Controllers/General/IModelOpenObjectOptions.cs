/*
 * Adds a model switch that decides whether a type's name is shown when a record is opened.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using System.ComponentModel;
using DevExpress.ExpressApp.Model.Core;

namespace NorneVio.Module.Win.Controllers.General {    
    public interface IModelOpenObjectOptions: IModelNode{
        [Category("Extenders")]
        bool ShowTypeNameInOpenObject { get; set; }
    }
}

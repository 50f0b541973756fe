/*
 * Marks conditional appearance rules in the model that the program itself created, so the rule
 * editor can tell them from rules the user added.
 */
using System.ComponentModel;

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelExtenderAppearanceRule
    {
        [Category("Extenders")]
        bool IsPredefined { get; set; }
    }
}

/*
 * Adds application-wide values to the model's application node: the culture the user chose for
 * formatting, and the program version the user's model was last brought up to (read and written
 * by name as "UIVersion").
 */
using System.ComponentModel;

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelExtenderApplication
    {
        [Category("Extenders")]
        string PreferredCulture { get; set; }

        [Category("Extenders")]
        [Browsable(false)]
        int UIVersion { get; set; }
    }
}

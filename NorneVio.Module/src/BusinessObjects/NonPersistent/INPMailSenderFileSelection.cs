/*
 * Declares what the file helpers need from a file-selection object, manual or automatic: the list
 * of chosen files to fill or clear, and the Trados project path that Trados files are looked up
 * under.
 */
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    public interface INPMailSenderFileSelection
    {
        BindingList<NPMailSenderFileSelectionFile> Files { get; set; }

        string TradosProjectFilePath { get; set; }
    }
}

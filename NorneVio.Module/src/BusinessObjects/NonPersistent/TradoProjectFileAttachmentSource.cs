/*
 * Which Trados Studio project files the file-selection dialog attaches: the packages only, the
 * target files only, or both. The number is the mode HelpersFileSender.AttachTradosFiles takes
 * (0 packages, 1 files, 2 both).
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    public enum TradoProjectFileAttachmentSource
    {
        [XafDisplayName("Packages")]
        Packages = 0,
        [XafDisplayName("Project files")]
        Files = 1,
        [XafDisplayName("Packages and project files")]
        Both = 2
    }
}

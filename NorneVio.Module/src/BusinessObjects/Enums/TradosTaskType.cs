/*
 * Task a file is given to in a Trados Studio package: translation or proofreading.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum TradosTaskType
    {
        [XafDisplayName("Translation")]
        Translation = 0,
        [XafDisplayName("Proofreading")]
        Proofreading = 1
    }
}

/*
 * The base unit that analysis volumes are converted from: characters or words.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum UnitTypeForConversion
    {
        [XafDisplayName("Characters")]
        Characters = 0,
        [XafDisplayName("Words")]
        Words = 1
    }
}

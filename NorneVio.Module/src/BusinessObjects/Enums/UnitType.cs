/*
 * The unit in which CAT-tool analysis volumes are counted: words or characters. Words at zero is
 * the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum UnitType
    {
        [XafDisplayName("Words")]
        Words = 0,
        [XafDisplayName("Characters")]
        Characters = 1
    }
}

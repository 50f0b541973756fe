/*
 * Value kind of a custom field. The name clashes with System.ValueType, so users import it with an
 * alias. The numbers are what the custom-field definition file stores.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ValueType
    {
        [XafDisplayName("Text")]
        String = 0,
        [XafDisplayName("Date")]
        Date = 1,
        [XafDisplayName("Decimal")]
        Decimal = 2,
        [XafDisplayName("Integer")]
        Integer = 3,
        [XafDisplayName("Yes/No")]
        Bool = 4
    }
}

/*
 * How a user is notified: in the application, by e-mail, or both. Both at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum NotificationMethod
    {
        [XafDisplayName("In application and by e-mail")]
        Both = 0,
        [XafDisplayName("In application")]
        InApp = 1,
        [XafDisplayName("By e-mail")]
        Email = 2
    }
}

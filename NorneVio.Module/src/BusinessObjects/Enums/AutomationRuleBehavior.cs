/*
 * Says whether an assignment is sent automatically or by hand. The explicit values 0 and 1 keep
 * stored numbers stable if the members are reordered.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum AutomationRuleBehavior
    {
        [XafDisplayName("Send assignment automatically")]
        Standard = 0,
        [XafDisplayName("Send assignment manually")]
        SendManually = 1
    }
}

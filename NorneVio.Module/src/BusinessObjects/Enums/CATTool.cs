/*
 * Enumerates the translation tools known by name, each with a display label. The numbers 0 to 5
 * are fixed explicitly, so stored values keep their meaning if the list is reordered or extended.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum CATTool
    {
        [XafDisplayName("Trados Studio")]
        Trados=0,
        [XafDisplayName("MemoQ")]
        MemoQ=1,
        [XafDisplayName("Deja Vu X3")]
        DejaVu=2,
        [XafDisplayName("Lionbridge Translation Workspace")]
        LionbridgeTWS = 3,
        [XafDisplayName("Memsource")]
        Memsource = 4,
        [XafDisplayName("Trados GroupShare")]
        GroupShare = 5
    }

}

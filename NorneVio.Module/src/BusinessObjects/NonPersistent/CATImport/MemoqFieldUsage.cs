/*
 * How the Subject and Domain fields of a memoQ project are used when its analysis is imported.
 * The choice is saved as its number in AppSetting. Nothing reads it yet, so only the default
 * member exists.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    public enum MemoqSubjectFieldUsage
    {
        [XafDisplayName("Not used")]
        NotUsed = 0
    }

    public enum MemoqDomainFieldUsage
    {
        [XafDisplayName("Not used")]
        NotUsed = 0
    }
}

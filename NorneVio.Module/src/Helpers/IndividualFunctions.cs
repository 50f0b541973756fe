/*
 * Holds one application-wide static flag, SeparatedNumeration, which other code sets and reads.
 * Nothing in this class sets or reads it itself.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.Xpo;

namespace NorneVio.Module.Helpers
{
    public static class IndividualFunctions
    {

        /// <summary>
        /// Flag indicates that document numbering has suffixes.
        /// </summary>
        public static bool SeparatedNumeration { get; set; }

    }
}

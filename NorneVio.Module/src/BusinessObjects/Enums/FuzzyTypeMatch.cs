/*
 * Match categories for translated segments, from new and fuzzy through repetitions to in-context,
 * exact and perfect matches. Values 0 to 8 are fixed, and New at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum FuzzyTypeMatch
    {
        New = 0,
        Fuzzy = 1,
        Repetitions = 2,
        [XafDisplayName("Cross-file repetitions")]
        CrossRepetitions = 3,
        [XafDisplayName("In-context match")]
        InContext = 4,
        [XafDisplayName("Exact match")]
        Exact = 5,
        [XafDisplayName("Perfect match")]
        Perfect = 6,
        [XafDisplayName("New/AT")]
        NewAt = 7,
        [XafDisplayName("Fuzzy internal")]
        FuzzyInternal = 8,
    }
}

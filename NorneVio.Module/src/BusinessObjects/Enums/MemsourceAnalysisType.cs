/*
 * Analysis kinds: pre-analysis, post-analysis, pre-analysis of target, and comparison.
 */
namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum MemsourceAnalysisType
    {
        PreAnalyse = 0,
        PostAnalyse = 1,
        PreAnalyseTarget = 2,
        Compare = 3
    }
}

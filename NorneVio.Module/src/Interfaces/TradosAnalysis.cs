/*
 * The analysis of one language pair of a Studio project as the plugin sends it (GetAnalysis, a
 * JSON list of these): word and character counts per match category, and one band per fuzzy
 * range with its inclusive limits in percent.
 */
using System.Collections.Generic;

namespace NorneVio.Module.Interfaces
{
    public class TradosAnalysis
    {
        public TradosPluginLanguageDomain SourceLanguage { get; set; }
        public TradosPluginLanguageDomain TargetLanguage { get; set; }

        public decimal ContextWords { get; set; }
        public decimal ContextChars { get; set; }
        public decimal ExactWords { get; set; }
        public decimal ExactChars { get; set; }
        public decimal RepetitionsWords { get; set; }
        public decimal RepetitionsChars { get; set; }
        public decimal NewWords { get; set; }
        public decimal NewChars { get; set; }

        public List<TradosAnalysisFuzzy> Fuzzies { get; set; }
    }

    public class TradosAnalysisFuzzy
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public decimal Words { get; set; }
        public decimal Chars { get; set; }
    }
}

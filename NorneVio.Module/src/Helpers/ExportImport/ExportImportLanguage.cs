/*
 * Records for languages, language pairs, planner exceptions, and predefined task sets with their
 * detail rows, each a plain property bag keyed by a Guid Id.
 */
namespace NorneVio.Module.Helpers.ExportImport
{
    using System;

    public class ExportImportLanguage
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public string Iso2 { get; set; }
        public string Iso3 { get; set; }
    }

    public class ExportImportLanguageCombination
    {
        public Guid Id { get; set; }
        public Guid? LanguageSourceId { get; set; }
        /// <summary>
        /// Source and target are both optional. Nothing here stops both from being null or from
        /// holding the same language id.
        /// </summary>
        public Guid? LanguageTargetId { get; set; }
    }

    public class ExportImportPlannerException
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public decimal Volume { get; set; }
    }

    public class ExportImportPredefinedTaskSet
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class ExportImportPredefinedTaskSetDetail
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Required link to the owning ExportImportPredefinedTaskSet; the other ids are optional.
        /// </summary>
        public Guid PredefinedTaskSetId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? UnitId { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public string Notes { get; set; }
        public decimal Quantity { get; set; }
    }
}

/*
 * Attributes that steer the Excel export and import of business objects. ExportImportIgnore keeps
 * a property out of the export columns and the import mapping; ExportImportSort gives a property
 * its place among the columns that the name rules leave in the same group (0 when absent).
 */
using System;

namespace NorneVio.Module.Other.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ExportImportIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ExportImportSortAttribute : Attribute
    {
        public ExportImportSortAttribute(int sort)
        {
            Sort = sort;
        }

        /// <summary>
        /// Columns are ordered by ascending Sort; a property without the attribute counts as 0.
        /// </summary>
        public int Sort { get; }
    }
}

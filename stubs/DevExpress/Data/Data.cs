// Stand-in for DevExpress.Data (grid data enums) and the namespaces NorneVio imports from it: only what NorneVio calls.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.Data.Linq
{
    /// <summary>Namespace imported by NorneVio; none of its types are called.</summary>
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.Linq.Helpers
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.Helpers
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.DataProcessing
{
    using System.Collections.Generic;

    public static class CollectionExtensions
    {
        /// <summary>Adds every item in order (NorneVio fills BindingLists this way).</summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (T item in new List<T>(items))
            {
                collection.Add(item);
            }
        }
    }
}

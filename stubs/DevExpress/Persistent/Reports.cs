// Stand-in for DevExpress.Persistent.Base.ReportsV2 (the report data source of XAF objects): only what NorneVio calls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;

namespace DevExpress.Persistent.Base.ReportsV2
{
    /// <summary>
    /// A report data source naming a class of objects and a criteria. Whoever prints the report
    /// hands it the objects to list (SetObjects); until then it lists nothing.
    /// </summary>
    public class CollectionDataSource : Component, IListSource, ISupportInitialize
    {
        IList objects = new ArrayList();

        public string Name { get; set; }

        public string ObjectTypeName { get; set; }

        /// <summary>Criteria text; parameters are written ?Name (e.g. "[Date] >= ?DateStart").</summary>
        public string CriteriaString { get; set; }

        /// <summary>How many objects to list at most; 0 lists all.</summary>
        public int TopReturnedRecords { get; set; }

        public Type ObjectType
        {
            get
            {
                if (string.IsNullOrEmpty(ObjectTypeName)) return null;
                return Type.GetType(ObjectTypeName, false)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ObjectTypeName, false)).FirstOrDefault(t => t != null);
            }
            set { ObjectTypeName = value?.FullName; }
        }

        public CriteriaOperator Criteria
        {
            get => CriteriaOperator.Parse(CriteriaString);
            set => CriteriaString = CriteriaOperator.ToString(value);
        }

        /// <summary>Gives the objects to list, cut to TopReturnedRecords.</summary>
        public void SetObjects(IEnumerable source)
        {
            ArrayList list = new ArrayList();
            foreach (object item in source ?? new object[0])
            {
                if (TopReturnedRecords > 0 && list.Count >= TopReturnedRecords) break;
                list.Add(item);
            }
            objects = list;
        }

        /// <summary>Designer code brackets the setup of the data source with these; nothing waits on them.</summary>
        public void BeginInit() { }

        public void EndInit() { }

        public bool ContainsListCollection => false;

        public IList GetList() => objects;
    }
}

namespace DevExpress.Persistent.Base.Reports
{
    /// <summary>Namespace imported by NorneVio; none of its types are called.</summary>
    internal static class NamespaceMarker { }
}

// Stand-in for DevExpress.Xpo collections (XPBaseCollection, XPCollection, XPCollection<T>): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A list of persistent objects. It is either the many end of an [Association] (adding an
    /// item sets the item's paired reference, removing clears it), or a list loaded from a
    /// session by criteria, or a plain list of the objects it was given.
    /// </summary>
    public abstract class XPBaseCollection : IBindingList, IDisposable
    {
        readonly List<object> items = new List<object>();
        Func<IEnumerable<object>> loader;
        bool loaded;
        XPBaseObject owner;
        XPMemberInfo member;
        CriteriaOperator criteria;

        protected XPBaseCollection(Session session, Type objectType)
        {
            Session = session;
            ObjectType = objectType;
            Sorting = new SortingCollection();
        }

        public event XPCollectionChangedEventHandler CollectionChanged;

        public event ListChangedEventHandler ListChanged;

        public Session Session { get; private set; }

        public Type ObjectType { get; private set; }

        public SortingCollection Sorting { get; set; }

        /// <summary>The owner object when this is the many end of an association.</summary>
        public object Owner => owner;

        public bool IsLoaded => loaded;

        /// <summary>For a collection loaded from the session: changing it reloads the list on next use.</summary>
        public CriteriaOperator Criteria
        {
            get => criteria;
            set
            {
                criteria = value;
                if (loader != null && owner == null) Reload();
            }
        }

        /// <summary>
        /// This stub stores the behavior but nothing here reads it, so loading always uses
        /// Session.GetObjects with Criteria alone. In XPO, the behavior chooses whether the
        /// criteria are evaluated against the objects' uncommitted in-transaction state
        /// (InTransaction) or only against stored data (BeforeTransaction).
        /// </summary>
        public PersistentCriteriaEvaluationBehavior CriteriaEvaluationBehavior { get; set; }

        public int Count
        {
            get
            {
                EnsureLoaded();
                return items.Count;
            }
        }

        #region filling
        internal void InitAssociation(XPBaseObject associationOwner, XPMemberInfo associationMember)
        {
            owner = associationOwner;
            member = associationMember;
            Session = associationOwner.Session;
            ObjectType = associationMember.CollectionElementType;
        }

        /// <summary>Loads the collection from the session's objects of ObjectType matching Criteria.</summary>
        protected void SetSessionLoader()
        {
            loader = () => Session.GetObjects(ObjectType, criteria).Cast<object>();
        }

        protected void SetItems(IEnumerable source)
        {
            loaded = true;
            if (source == null) return;
            foreach (object item in source)
            {
                if (item != null && !items.Contains(item)) items.Add(item);
            }
        }

        /// <summary>
        /// Fills an association collection from the session: objects whose paired reference is
        /// the owner, or, for a many-to-many pair, whose paired collection holds the owner.
        /// </summary>
        internal void FillFromSession()
        {
            XPMemberInfo paired = member.GetAssociatedMember();
            // Asking the session first may load stored objects, which join this collection on their own.
            ICollection candidates = paired == null ? new object[0] : Session.GetObjects(ObjectType, null);
            loaded = true;
            items.Clear();
            foreach (object candidate in candidates)
            {
                XPBaseObject persistent = candidate as XPBaseObject;
                if (persistent == null || persistent.IsDeleted) continue;
                bool linked;
                if (paired.ReferenceType != null)
                {
                    linked = ReferenceEquals(paired.GetValue(persistent), owner);
                }
                else
                {
                    XPBaseCollection other = persistent.GetAssociationCollection(paired.Name, false);
                    linked = other != null && other.items.Contains(owner);
                }
                if (linked && !items.Contains(persistent)) items.Add(persistent);
            }
            ApplySorting();
        }

        void EnsureLoaded()
        {
            if (loaded) return;
            loaded = true;
            items.Clear();
            if (loader != null)
            {
                foreach (object item in loader())
                {
                    if (!items.Contains(item)) items.Add(item);
                }
            }
            ApplySorting();
        }

        void ApplySorting()
        {
            if (Sorting == null || Sorting.Count == 0) return;
            IOrderedEnumerable<object> ordered = null;
            foreach (SortProperty sort in Sorting)
            {
                ExpressionEvaluator evaluator = new ExpressionEvaluator(sort.Property);
                Func<object, object> key = item => evaluator.Evaluate(item);
                IComparer<object> comparer = Comparer<object>.Create((a, b) => ExpressionEvaluator.Compare(a, b) ?? (a == null ? (b == null ? 0 : -1) : 1));
                bool descending = sort.Direction == DevExpress.Xpo.DB.SortingDirection.Descending;
                if (ordered == null) ordered = descending ? items.OrderByDescending(key, comparer) : items.OrderBy(key, comparer);
                else ordered = descending ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer);
            }
            List<object> sorted = ordered.ToList();
            items.Clear();
            items.AddRange(sorted);
        }

        public void Load()
        {
            EnsureLoaded();
        }

        /// <summary>Drops the list so the next use reads it again (an association collection is refilled at once).</summary>
        public void Reload()
        {
            if (owner != null)
            {
                FillFromSession();
            }
            else if (loader != null)
            {
                loaded = false;
                items.Clear();
            }
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion

        #region changes
        protected int BaseAdd(object item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            EnsureLoaded();
            int index = items.IndexOf(item);
            if (index >= 0) return index;
            index = InsertItem(item);
            LinkItem(item);
            return index;
        }

        protected bool BaseRemove(object item)
        {
            EnsureLoaded();
            if (!RemoveItem(item)) return false;
            UnlinkItem(item);
            return true;
        }

        /// <summary>Adds the item; CollectionChanged is not raised when the collection only follows objects being loaded.</summary>
        int InsertItem(object item, bool loading = false)
        {
            if (!loading) CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeAdd, item, items.Count));
            items.Add(item);
            int index = items.Count - 1;
            if (!loading) CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterAdd, item, index));
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            return index;
        }

        bool RemoveItem(object item, bool loading = false)
        {
            int index = items.IndexOf(item);
            if (index < 0) return false;
            if (!loading) CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeRemove, item, index));
            items.RemoveAt(index);
            if (!loading) CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterRemove, item, index));
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            return true;
        }

        /// <summary>The other end follows: the item's reference is set to the owner, or the owner joins the item's collection.</summary>
        void LinkItem(object item)
        {
            if (member == null) return;
            XPMemberInfo paired = member.GetAssociatedMember();
            XPBaseObject persistent = item as XPBaseObject;
            if (paired == null || persistent == null) return;
            if (paired.ReferenceType != null)
            {
                if (!ReferenceEquals(paired.GetValue(persistent), owner)) paired.SetValue(persistent, owner);
            }
            else if (paired.IsAssociationList)
            {
                persistent.GetAssociationCollection(paired.Name, true).AddFromAssociation(owner);
                MarkLinkChanged(persistent);
            }
        }

        void UnlinkItem(object item)
        {
            if (member == null) return;
            XPMemberInfo paired = member.GetAssociatedMember();
            XPBaseObject persistent = item as XPBaseObject;
            if (paired == null || persistent == null) return;
            if (paired.ReferenceType != null)
            {
                if (ReferenceEquals(paired.GetValue(persistent), owner)) paired.SetValue(persistent, null);
            }
            else if (paired.IsAssociationList)
            {
                XPBaseCollection other = persistent.GetAssociationCollection(paired.Name, false);
                if (other != null) other.RemoveFromAssociation(owner);
                MarkLinkChanged(persistent);
            }
        }

        /// <summary>Stored values are being put back into the owner or the item: the collection is filled, not changed.</summary>
        bool IsLoading(object item)
        {
            return (owner != null && owner.IsLoading) || (item as XPBaseObject)?.IsLoading == true;
        }

        void MarkLinkChanged(XPBaseObject other)
        {
            if (!owner.IsLoading) Session.MarkModified(owner, member.Name, null);
            if (!other.IsLoading) Session.MarkModified(other, member.GetAssociatedMember().Name, null);
        }

        /// <summary>The other end changed: add without touching it back.</summary>
        internal void AddFromAssociation(object item)
        {
            if (!loaded || items.Contains(item)) return;
            InsertItem(item, IsLoading(item));
        }

        internal void RemoveFromAssociation(object item)
        {
            if (!loaded) return;
            RemoveItem(item, IsLoading(item));
        }

        public void BaseClear()
        {
            EnsureLoaded();
            foreach (object item in items.ToList())
            {
                BaseRemove(item);
            }
        }
        #endregion

        #region list
        protected object BaseIndexer(int index)
        {
            EnsureLoaded();
            return items[index];
        }

        public int BaseIndexOf(object item)
        {
            EnsureLoaded();
            return items.IndexOf(item);
        }

        protected IEnumerator BaseGetEnumerator()
        {
            EnsureLoaded();
            return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => BaseGetEnumerator();

        object IList.this[int index]
        {
            get => BaseIndexer(index);
            set => throw new NotSupportedException("XPCollection items can't be replaced by index.");
        }

        int IList.Add(object value) => BaseAdd(value);
        bool IList.Contains(object value) => BaseIndexOf(value) >= 0;
        int IList.IndexOf(object value) => BaseIndexOf(value);
        void IList.Insert(int index, object value) => BaseAdd(value);
        void IList.Remove(object value) => BaseRemove(value);
        void IList.RemoveAt(int index) => BaseRemove(BaseIndexer(index));
        void IList.Clear() => BaseClear();
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index)
        {
            EnsureLoaded();
            ((ICollection)items).CopyTo(array, index);
        }
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        bool IBindingList.AllowNew => true;
        bool IBindingList.AllowEdit => true;
        bool IBindingList.AllowRemove => true;
        bool IBindingList.SupportsChangeNotification => true;
        bool IBindingList.SupportsSearching => false;
        bool IBindingList.SupportsSorting => false;
        bool IBindingList.IsSorted => false;
        PropertyDescriptor IBindingList.SortProperty => null;
        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;

        object IBindingList.AddNew()
        {
            object item = Activator.CreateInstance(ObjectType, Session);
            BaseAdd(item);
            return item;
        }

        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { }
        int IBindingList.Find(PropertyDescriptor property, object key) => -1;
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }
        #endregion

        public virtual void Dispose()
        {
            CollectionChanged = null;
            ListChanged = null;
        }
    }

    /// <summary>An untyped collection of objects of ObjectType.</summary>
    public class XPCollection : XPBaseCollection
    {
        public XPCollection(Session session, Type objectType) : this(session, objectType, (CriteriaOperator)null) { }

        public XPCollection(Session session, Type objectType, CriteriaOperator criteria, params SortProperty[] sortProperties)
            : base(session, objectType)
        {
            foreach (SortProperty sort in sortProperties ?? new SortProperty[0]) Sorting.Add(sort);
            SetSessionLoader();
            Criteria = criteria;
        }

        public XPCollection(Session session, Type objectType, IEnumerable originalCollection)
            : base(session, objectType)
        {
            SetItems(originalCollection);
        }

        public object this[int index] => BaseIndexer(index);

        public int Add(object newObject) => BaseAdd(newObject);

        public void Remove(object theObject) => BaseRemove(theObject);

        public int IndexOf(object theObject) => BaseIndexOf(theObject);

        public IEnumerator GetEnumerator() => BaseGetEnumerator();
    }

    public class XPCollection<T> : XPBaseCollection, IList<T> where T : class
    {
        /// <summary>An empty collection (association collections are made this way and then bound to their owner).</summary>
        public XPCollection() : base(null, typeof(T))
        {
            SetItems(null);
        }

        /// <summary>All objects of T in the session.</summary>
        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }

        public XPCollection(Session session, CriteriaOperator criteria, params SortProperty[] sortProperties)
            : base(session, typeof(T))
        {
            foreach (SortProperty sort in sortProperties ?? new SortProperty[0]) Sorting.Add(sort);
            SetSessionLoader();
            Criteria = criteria;
        }

        public XPCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, CriteriaOperator criteria, params SortProperty[] sortProperties)
            : this(session, criteria, sortProperties)
        {
            CriteriaEvaluationBehavior = behavior;
        }

        /// <summary>All objects of T in the session, or (loadingEnabled false) an empty list to fill by hand.</summary>
        public XPCollection(Session session, bool loadingEnabled) : base(session, typeof(T))
        {
            if (loadingEnabled) SetSessionLoader();
            else SetItems(null);
        }

        /// <summary>A collection holding the given objects.</summary>
        public XPCollection(Session session, IEnumerable originalCollection) : base(session, typeof(T))
        {
            SetItems(originalCollection);
        }

        /// <summary>A copy of another collection's current items.</summary>
        public XPCollection(XPBaseCollection originalCollection) : base(originalCollection?.Session, typeof(T))
        {
            SetItems(originalCollection);
        }

        public XPCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator filter) : base(session, typeof(T))
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator(filter);
            SetItems(originalCollection?.Cast<object>().Where(evaluator.Fit));
        }

        public T this[int index]
        {
            get => (T)BaseIndexer(index);
            set => throw new NotSupportedException("XPCollection items can't be replaced by index.");
        }

        public int Add(T newObject) => BaseAdd(newObject);

        void ICollection<T>.Add(T item) => BaseAdd(item);

        public void AddRange(IEnumerable<T> newObjects)
        {
            if (newObjects == null) return;
            foreach (T item in newObjects.ToList()) BaseAdd(item);
        }

        public bool Remove(T theObject) => BaseRemove(theObject);

        public int IndexOf(T theObject) => BaseIndexOf(theObject);

        public bool Contains(T theObject) => BaseIndexOf(theObject) >= 0;

        public void Insert(int index, T item) => BaseAdd(item);

        public void RemoveAt(int index) => BaseRemove(BaseIndexer(index));

        public void Clear() => BaseClear();

        public bool IsReadOnly => false;

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T item in this) array[arrayIndex++] = item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            IEnumerator enumerator = BaseGetEnumerator();
            while (enumerator.MoveNext()) yield return (T)enumerator.Current;
        }

        IEnumerator IEnumerable.GetEnumerator() => BaseGetEnumerator();
    }
}

// Stand-in for DevExpress.Xpo sessions (Session, UnitOfWork, XPQuery<T>): objects live in memory per session; a data layer can hook in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Keeps the objects created or loaded in it, which of them are new, changed or marked
    /// deleted, and the values changed objects had before, so a commit can hand the changes to
    /// the data layer and a rollback can put the old values back. Without a data layer (or
    /// before a later phase fills in its hooks) everything stays in memory.
    /// </summary>
    public class Session : Component
    {
        static Session defaultSession;
        readonly List<XPBaseObject> objects = new List<XPBaseObject>();
        readonly HashSet<XPBaseObject> newObjects = new HashSet<XPBaseObject>();
        readonly HashSet<XPBaseObject> modifiedObjects = new HashSet<XPBaseObject>();
        readonly List<XPBaseObject> deletedObjects = new List<XPBaseObject>();
        readonly Dictionary<XPBaseObject, Dictionary<string, object>> originalValues = new Dictionary<XPBaseObject, Dictionary<string, object>>();
        readonly HashSet<Type> loadedTypes = new HashSet<Type>();
        IDataLayer dataLayer;
        int loadingCount;
        bool committing;

        public Session() : this((IDataLayer)null) { }

        public Session(IDataLayer layer)
        {
            dataLayer = layer;
        }

        /// <summary>The session used by objects constructed without one.</summary>
        public static Session DefaultSession
        {
            get
            {
                if (defaultSession == null) defaultSession = new Session();
                return defaultSession;
            }
        }

        /// <summary>The data layer; when none was given, one is made from ConnectionString or taken from XpoDefault.</summary>
        public IDataLayer DataLayer
        {
            get
            {
                if (dataLayer == null && !string.IsNullOrEmpty(ConnectionString)) dataLayer = XpoDefault.GetDataLayer(ConnectionString, DevExpress.Xpo.DB.AutoCreateOption.DatabaseAndSchema);
                return dataLayer ?? XpoDefault.DataLayer;
            }
        }

        public string ConnectionString { get; set; }

        public bool TrackPropertiesModifications { get; set; } = XpoDefault.TrackPropertiesModifications;

        public bool? IsObjectModifiedOnNonPersistentPropertyChange { get; set; } = XpoDefault.IsObjectModifiedOnNonPersistentPropertyChange;

        public OptimisticLockingReadBehavior OptimisticLockingReadBehavior { get; set; }

        public LockingOption LockingOption { get; set; }

        /// <summary>True while stored objects are being constructed and filled (no AfterConstruction, no change tracking).</summary>
        public bool IsObjectsLoading => loadingCount > 0;

        public bool InTransaction { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>Commits right away on Save/Delete: a plain session outside an explicit transaction.</summary>
        protected virtual bool AutoCommit => !InTransaction;

        public XPClassInfo GetClassInfo(Type classType) => XPClassInfo.Get(classType);

        public XPClassInfo GetClassInfo(object theObject) => XPClassInfo.Get(theObject.GetType());

        public XPClassInfo GetClassInfo<T>() => XPClassInfo.Get(typeof(T));

        #region registry
        internal void RegisterObject(XPBaseObject theObject, bool isNew)
        {
            objects.Add(theObject);
            if (isNew) newObjects.Add(theObject);
        }

        /// <summary>Runs object construction as loading: the data store uses this to put stored objects into the session.</summary>
        public void BeginObjectsLoading()
        {
            loadingCount++;
        }

        public void EndObjectsLoading()
        {
            loadingCount--;
        }

        internal void MarkModified(XPBaseObject theObject, string propertyName, object oldValue)
        {
            if (theObject.IsInvalidated) return;
            XPMemberInfo member = theObject.ClassInfo.FindMember(propertyName);
            if (member != null && !member.IsPersistent && !member.IsAssociationList && IsObjectModifiedOnNonPersistentPropertyChange == false) return;
            modifiedObjects.Add(theObject);
            if (newObjects.Contains(theObject)) return;
            Dictionary<string, object> originals;
            if (!originalValues.TryGetValue(theObject, out originals))
            {
                originals = new Dictionary<string, object>();
                originalValues[theObject] = originals;
            }
            if (member != null && member.IsPersistent && !originals.ContainsKey(propertyName)) originals[propertyName] = oldValue;
        }

        internal int NextIntegerKey(Type type)
        {
            XPClassInfo info = XPClassInfo.Get(type);
            XPMemberInfo key = info.KeyProperty;
            int max = 0;
            foreach (XPBaseObject o in GetObjects(type, null))
            {
                object value = key?.GetValue(o);
                if (value is int && (int)value > max) max = (int)value;
            }
            return max + 1;
        }

        /// <summary>The live objects of the type (and its descendants) in the session, after asking the data layer to bring in stored ones.</summary>
        internal IEnumerable<XPBaseObject> LiveObjects(Type type)
        {
            EnsureTypeLoaded(type);
            return objects.Where(o => type.IsInstanceOfType(o) && !o.IsDeleted && !o.IsInvalidated).ToList();
        }

        void EnsureTypeLoaded(Type type)
        {
            IDataLayer layer = DataLayer;
            if (layer == null || committing || !loadedTypes.Add(type)) return;
            BeginObjectsLoading();
            try
            {
                layer.LoadObjects(this, type);
            }
            finally
            {
                EndObjectsLoading();
            }
        }

        /// <summary>Objects currently in the session, including new and changed ones.</summary>
        public ICollection GetLoadedObjects() => objects.Where(o => !o.IsInvalidated).ToList();

        public ICollection GetObjectsToSave() => objects.Where(o => (newObjects.Contains(o) || modifiedObjects.Contains(o)) && !o.IsDeleted && !o.IsInvalidated).ToList();

        public ICollection GetObjectsToDelete() => deletedObjects.ToList();

        public bool IsNewObject(object theObject) => theObject is XPBaseObject && newObjects.Contains((XPBaseObject)theObject);

        public bool IsObjectToSave(object theObject) => theObject is XPBaseObject && (newObjects.Contains((XPBaseObject)theObject) || modifiedObjects.Contains((XPBaseObject)theObject)) && !((XPBaseObject)theObject).IsDeleted;

        public bool IsObjectToDelete(object theObject) => theObject is XPBaseObject && deletedObjects.Contains((XPBaseObject)theObject);

        public bool IsObjectMarkedDeleted(object theObject) => theObject is XPBaseObject && ((XPBaseObject)theObject).IsDeleted;

        public bool IsModified => newObjects.Count > 0 || modifiedObjects.Count > 0 || deletedObjects.Count > 0;
        #endregion

        #region reading
        public object GetKeyValue(object theObject)
        {
            return theObject == null ? null : XPClassInfo.Get(theObject.GetType()).GetId(theObject);
        }

        public static object GetKeyValueOf(IXPSimpleObject theObject)
        {
            return theObject == null ? null : XPClassInfo.Get(theObject.GetType()).GetId(theObject);
        }

        public ICollection GetObjects(Type type, CriteriaOperator criteria)
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator(criteria);
            return LiveObjects(type).Where(o => evaluator.Fit(o)).ToList();
        }

        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria)
        {
            return GetObjects(classInfo.ClassType, criteria);
        }

        public IList<T> GetObjects<T>(CriteriaOperator criteria)
        {
            return GetObjects(typeof(T), criteria).Cast<T>().ToList();
        }

        public object GetObjectByKey(Type type, object id)
        {
            if (id == null) return null;
            XPMemberInfo key = XPClassInfo.Get(type).KeyProperty;
            if (key == null) return null;
            return LiveObjects(type).FirstOrDefault(o => ExpressionEvaluator.AreEqual(key.GetValue(o), id));
        }

        public object GetObjectByKey(Type type, object id, bool alwaysGetFromDb) => GetObjectByKey(type, id);

        public object GetObjectByKey(XPClassInfo classInfo, object id) => GetObjectByKey(classInfo.ClassType, id);

        public T GetObjectByKey<T>(object id) => (T)GetObjectByKey(typeof(T), id);

        public T GetObjectByKey<T>(object id, bool alwaysGetFromDb) => (T)GetObjectByKey(typeof(T), id);

        public object FindObject(Type type, CriteriaOperator criteria) => FindObject(PersistentCriteriaEvaluationBehavior.BeforeTransaction, type, criteria);

        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, Type type, CriteriaOperator criteria)
        {
            ExpressionEvaluator evaluator = new ExpressionEvaluator(criteria);
            return LiveObjects(type).FirstOrDefault(o => evaluator.Fit(o));
        }

        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria) => FindObject(classInfo.ClassType, criteria);

        public T FindObject<T>(CriteriaOperator criteria) => (T)FindObject(typeof(T), criteria);

        public T FindObject<T>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria) => (T)FindObject(behavior, typeof(T), criteria);

        /// <summary>LINQ over the session's objects of T.</summary>
        public XPQuery<T> Query<T>() => new XPQuery<T>(this);

        /// <summary>LINQ over the session's objects of T, including ones not yet committed.</summary>
        public XPQuery<T> QueryInTransaction<T>() => new XPQuery<T>(this, true);
        #endregion

        #region changing
        /// <summary>Marks the object for saving; a plain session outside a transaction commits it at once.</summary>
        public virtual void Save(object theObject)
        {
            XPBaseObject persistent = theObject as XPBaseObject;
            if (persistent == null || persistent.IsDeleted) return;
            modifiedObjects.Add(persistent);
            if (AutoCommit) CommitTransaction();
        }

        public void Save(ICollection objectsToSave)
        {
            foreach (object o in objectsToSave.Cast<object>().ToList()) Save(o);
        }

        /// <summary>
        /// Marks the object deleted after OnDeleting: [Aggregated] parts are deleted with it, it
        /// leaves the collections that hold it, and objects in its other collections lose their
        /// reference to it.
        /// </summary>
        public virtual void Delete(object theObject)
        {
            XPBaseObject persistent = theObject as XPBaseObject;
            if (persistent == null || persistent.IsDeleted || persistent.IsInvalidated) return;
            persistent.CallOnDeleting();
            persistent.IsDeleted = true;
            XPClassInfo info = persistent.ClassInfo;
            foreach (XPMemberInfo member in info.Members.Where(m => m.IsAssociation || m.IsAggregated).ToList())
            {
                if (member.IsAssociationList)
                {
                    XPBaseCollection collection = persistent.GetAssociationCollection(member.Name, true);
                    List<object> items = collection.Cast<object>().ToList();
                    XPMemberInfo paired = member.GetAssociatedMember();
                    foreach (object item in items)
                    {
                        if (member.IsAggregated) Delete(item);
                        else if (paired != null && paired.ReferenceType != null && ReferenceEquals(paired.GetValue(item), persistent)) paired.SetValue(item, null);
                        else if (paired != null && paired.IsAssociationList) ((XPBaseObject)item).GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(persistent);
                    }
                }
                else if (member.ReferenceType != null)
                {
                    XPBaseObject related = member.GetValue(persistent) as XPBaseObject;
                    if (related == null) continue;
                    if (member.IsAggregated) Delete(related);
                    XPMemberInfo paired = member.GetAssociatedMember();
                    if (paired != null && paired.IsAssociationList) related.GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(persistent);
                }
            }
            if (!deletedObjects.Contains(persistent)) deletedObjects.Add(persistent);
            persistent.CallOnDeleted();
            if (AutoCommit) CommitTransaction();
        }

        public void Delete(ICollection objectsToDelete)
        {
            foreach (object o in objectsToDelete.Cast<object>().ToList()) Delete(o);
        }

        /// <summary>Puts back the values the object had when it was loaded or last committed.</summary>
        public void Reload(object theObject)
        {
            XPBaseObject persistent = theObject as XPBaseObject;
            if (persistent == null) return;
            Dictionary<string, object> originals;
            if (originalValues.TryGetValue(persistent, out originals))
            {
                persistent.BeginLoading();
                try
                {
                    foreach (KeyValuePair<string, object> pair in originals)
                    {
                        persistent.ClassInfo.FindMember(pair.Key)?.SetValue(persistent, pair.Value);
                    }
                }
                finally
                {
                    persistent.EndLoading();
                }
                originalValues.Remove(persistent);
            }
            modifiedObjects.Remove(persistent);
        }

        /// <summary>Permanently removes objects marked deleted; the data layer does it in the store.</summary>
        public void PurgeDeletedObjects()
        {
            DataLayer?.PurgeDeletedObjects(this);
        }

        public int ExecuteNonQuery(string sql)
        {
            IDataLayer layer = DataLayer;
            return layer == null ? 0 : layer.ExecuteNonQuery(sql);
        }

        public void BeginTransaction()
        {
            InTransaction = true;
        }

        /// <summary>
        /// Calls OnSaving on every new or changed object (objects made during that are included),
        /// hands saved and deleted objects to the data layer, calls OnSaved and forgets the
        /// changes.
        /// </summary>
        public virtual void CommitTransaction()
        {
            if (committing) return;
            committing = true;
            List<XPBaseObject> saved = new List<XPBaseObject>();
            try
            {
                HashSet<XPBaseObject> done = new HashSet<XPBaseObject>();
                while (true)
                {
                    List<XPBaseObject> pending = GetObjectsToSave().Cast<XPBaseObject>().Where(o => !done.Contains(o)).ToList();
                    if (pending.Count == 0) break;
                    foreach (XPBaseObject o in pending)
                    {
                        done.Add(o);
                        if (o.IsDeleted) continue;
                        o.IsSaving = true;
                        o.CallOnSaving();
                        saved.Add(o);
                    }
                }
                saved.RemoveAll(o => o.IsDeleted);
                List<XPBaseObject> deleted = deletedObjects.ToList();
                DataLayer?.CommitChanges(this, saved.Cast<object>().ToList(), deleted.Cast<object>().ToList());
                foreach (XPBaseObject o in deleted)
                {
                    objects.Remove(o);
                    newObjects.Remove(o);
                    modifiedObjects.Remove(o);
                    originalValues.Remove(o);
                }
                deletedObjects.Clear();
                newObjects.Clear();
                modifiedObjects.Clear();
                originalValues.Clear();
                foreach (XPBaseObject o in saved)
                {
                    o.IsSaving = false;
                    o.CallOnSaved();
                }
            }
            finally
            {
                foreach (XPBaseObject o in saved) o.IsSaving = false;
                committing = false;
                InTransaction = false;
            }
        }

        /// <summary>Drops new objects, puts back changed values and brings deleted objects back.</summary>
        public virtual void RollbackTransaction()
        {
            foreach (XPBaseObject o in newObjects.ToList())
            {
                o.IsDeleted = true;
                DetachFromOwners(o);
                o.IsInvalidated = true;
                objects.Remove(o);
            }
            foreach (XPBaseObject o in deletedObjects.ToList())
            {
                o.IsDeleted = false;
                AttachToOwners(o);
            }
            foreach (XPBaseObject o in originalValues.Keys.ToList())
            {
                Reload(o);
            }
            newObjects.Clear();
            modifiedObjects.Clear();
            deletedObjects.Clear();
            originalValues.Clear();
            InTransaction = false;
        }

        static void DetachFromOwners(XPBaseObject theObject)
        {
            foreach (XPMemberInfo member in theObject.ClassInfo.Members.Where(m => m.IsAssociation && m.ReferenceType != null))
            {
                XPBaseObject owner = member.GetValue(theObject) as XPBaseObject;
                XPMemberInfo paired = member.GetAssociatedMember();
                if (owner != null && paired != null) owner.GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(theObject);
            }
        }

        static void AttachToOwners(XPBaseObject theObject)
        {
            foreach (XPMemberInfo member in theObject.ClassInfo.Members.Where(m => m.IsAssociation && m.ReferenceType != null))
            {
                XPBaseObject owner = member.GetValue(theObject) as XPBaseObject;
                XPMemberInfo paired = member.GetAssociatedMember();
                if (owner != null && paired != null) owner.GetAssociationCollection(paired.Name, false)?.AddFromAssociation(theObject);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                foreach (XPBaseObject o in objects) o.IsInvalidated = true;
                objects.Clear();
                newObjects.Clear();
                modifiedObjects.Clear();
                deletedObjects.Clear();
                originalValues.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A session that keeps every change until CommitChanges.</summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork() { }

        public UnitOfWork(IDataLayer layer) : base(layer) { }

        protected override bool AutoCommit => false;

        public void CommitChanges()
        {
            CommitTransaction();
        }
    }

    /// <summary>LINQ over a session's objects of T (IQueryable through LINQ to Objects).</summary>
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        static readonly IQueryProvider provider = new EnumerableQuery<T>(Enumerable.Empty<T>());
        readonly Session session;

        public XPQuery(Session session) : this(session, false) { }

        public XPQuery(Session session, bool inTransaction)
        {
            this.session = session;
            InTransaction = inTransaction;
        }

        public Session Session => session;

        public bool InTransaction { get; }

        IQueryable<T> Snapshot() => session.LiveObjects(typeof(T)).Cast<T>().ToList().AsQueryable();

        public Type ElementType => typeof(T);

        public Expression Expression => Snapshot().Expression;

        public IQueryProvider Provider => provider;

        public IEnumerator<T> GetEnumerator() => Snapshot().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

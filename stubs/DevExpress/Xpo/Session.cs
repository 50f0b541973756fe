// Stand-in for DevExpress.Xpo sessions (Session, UnitOfWork, NestedUnitOfWork): objects live in memory per session; a data layer can hook in.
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
    /// the data layer and a rollback can put the old values back. The data layer brings in the
    /// stored objects of a type the first time the session needs that type, and writes a root
    /// session's commit; without a data layer everything stays in memory. Nested units of work
    /// share their parent's objects and keep their own record of changes to commit into the
    /// parent or to roll back.
    /// </summary>
    public class Session : Component
    {
        static Session defaultSession;
        readonly ObjectRegistry registry;
        readonly ChangeSet changes = new ChangeSet();
        IDataLayer dataLayer;
        bool committing;

        public Session() : this((IDataLayer)null) { }

        public Session(IDataLayer layer)
        {
            dataLayer = layer;
            registry = new ObjectRegistry();
            registry.Sessions.Add(this);
        }

        /// <summary>A session sharing the parent's objects (for nested units of work).</summary>
        protected Session(Session parent)
        {
            ParentSession = parent;
            dataLayer = parent.dataLayer;
            registry = parent.registry;
            registry.Sessions.Add(this);
        }

        /// <summary>Raised after any object of the session (or of a session it is nested in) changed a property.</summary>
        public event ObjectChangeEventHandler ObjectChanged;

        public event SessionManipulationEventHandler AfterCommitTransaction;

        public event SessionManipulationEventHandler AfterRollbackTransaction;

        /// <summary>The session a nested unit of work was opened on; null for a root session.</summary>
        public Session ParentSession { get; }

        /// <summary>The session used by objects constructed without one.</summary>
        public static Session DefaultSession
        {
            get
            {
                if (defaultSession == null) defaultSession = new Session();
                return defaultSession;
            }
        }

        /// <summary>The data layer given to the session, else XpoDefault.DataLayer (none: objects stay in memory).</summary>
        public IDataLayer DataLayer => dataLayer ?? XpoDefault.DataLayer;

        /// <summary>The XPO connection string the program keeps here for others to build data layers from.</summary>
        public string ConnectionString { get; set; }

        public bool TrackPropertiesModifications { get; set; } = XpoDefault.TrackPropertiesModifications;

        public bool? IsObjectModifiedOnNonPersistentPropertyChange { get; set; } = XpoDefault.IsObjectModifiedOnNonPersistentPropertyChange;

        public OptimisticLockingReadBehavior OptimisticLockingReadBehavior { get; set; }

        public LockingOption LockingOption { get; set; }

        /// <summary>True while stored objects are being constructed and filled (no AfterConstruction, no change tracking).</summary>
        public bool IsObjectsLoading => registry.LoadingCount > 0;

        public bool InTransaction { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>Commits right away on Save/Delete: a plain session outside an explicit transaction.</summary>
        protected virtual bool AutoCommit => !InTransaction;

        public XPClassInfo GetClassInfo(Type classType) => XPClassInfo.Get(classType);

        public XPClassInfo GetClassInfo(object theObject) => XPClassInfo.Get(theObject.GetType());

        public XPClassInfo GetClassInfo<T>() => XPClassInfo.Get(typeof(T));

        #region registry
        /// <summary>The objects shared by a root session and the units of work nested in it.</summary>
        sealed class ObjectRegistry
        {
            public readonly ObjectList Objects = new ObjectList();
            public readonly HashSet<Type> LoadedTypes = new HashSet<Type>();
            public readonly List<Session> Sessions = new List<Session>();
            public readonly Dictionary<string, XPBaseObject> Stored = new Dictionary<string, XPBaseObject>();
            public readonly Dictionary<XPBaseObject, string> StoredIds = new Dictionary<XPBaseObject, string>();
            public readonly Dictionary<XPBaseObject, string> StoredData = new Dictionary<XPBaseObject, string>();
            public readonly List<XPBaseObject> PendingLoaded = new List<XPBaseObject>();
            public readonly List<Action> PendingReferences = new List<Action>();
            public int LoadingCount;
            public int TypeLoadDepth;
            public bool NewObjectsOnly;
        }

        /// <summary>The objects of a session grouped by class, so finding those of one type doesn't look at all others.</summary>
        sealed class ObjectList : IEnumerable<XPBaseObject>
        {
            readonly Dictionary<Type, List<XPBaseObject>> byType = new Dictionary<Type, List<XPBaseObject>>();

            public void Add(XPBaseObject theObject)
            {
                List<XPBaseObject> list;
                if (!byType.TryGetValue(theObject.GetType(), out list))
                {
                    list = new List<XPBaseObject>();
                    byType[theObject.GetType()] = list;
                }
                list.Add(theObject);
            }

            public void Remove(XPBaseObject theObject)
            {
                List<XPBaseObject> list;
                if (byType.TryGetValue(theObject.GetType(), out list)) list.Remove(theObject);
            }

            public void Clear()
            {
                byType.Clear();
            }

            /// <summary>The objects that are instances of the type (a class, base class or interface).</summary>
            public IEnumerable<XPBaseObject> Of(Type type)
            {
                return byType.Where(pair => type.IsAssignableFrom(pair.Key)).SelectMany(pair => pair.Value);
            }

            public IEnumerator<XPBaseObject> GetEnumerator() => byType.Values.SelectMany(list => list).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>What changed in one session since its last commit or rollback.</summary>
        sealed class ChangeSet
        {
            public readonly HashSet<XPBaseObject> New = new HashSet<XPBaseObject>();
            public readonly HashSet<XPBaseObject> Modified = new HashSet<XPBaseObject>();
            public readonly List<XPBaseObject> Deleted = new List<XPBaseObject>();
            public readonly Dictionary<XPBaseObject, Dictionary<string, object>> Originals = new Dictionary<XPBaseObject, Dictionary<string, object>>();

            public void Forget(XPBaseObject o)
            {
                New.Remove(o);
                Modified.Remove(o);
                Deleted.Remove(o);
                Originals.Remove(o);
            }

            public void Clear()
            {
                New.Clear();
                Modified.Clear();
                Deleted.Clear();
                Originals.Clear();
            }
        }

        internal void RegisterObject(XPBaseObject theObject, bool isNew)
        {
            registry.Objects.Add(theObject);
            if (!isNew) return;
            foreach (Session s in registry.Sessions) s.changes.New.Add(theObject);
        }

        /// <summary>Runs object construction as loading: the data store uses this to put stored objects into the session.</summary>
        public void BeginObjectsLoading()
        {
            registry.LoadingCount++;
        }

        public void EndObjectsLoading()
        {
            registry.LoadingCount--;
        }

        internal void OnObjectChanged(XPBaseObject sender, ObjectChangeEventArgs e)
        {
            foreach (Session s in registry.Sessions.ToList()) s.ObjectChanged?.Invoke(sender, e);
        }

        internal void MarkModified(XPBaseObject theObject, string propertyName, object oldValue)
        {
            if (theObject.IsInvalidated) return;
            XPMemberInfo member = theObject.ClassInfo.FindMember(propertyName);
            if (member != null && !member.IsPersistent && !member.IsAssociationList && IsObjectModifiedOnNonPersistentPropertyChange == false) return;
            foreach (Session s in registry.Sessions)
            {
                ChangeSet set = s.changes;
                set.Modified.Add(theObject);
                if (set.New.Contains(theObject)) continue;
                Dictionary<string, object> originals;
                if (!set.Originals.TryGetValue(theObject, out originals))
                {
                    originals = new Dictionary<string, object>();
                    set.Originals[theObject] = originals;
                }
                if (member != null && member.IsPersistent && !originals.ContainsKey(propertyName)) originals[propertyName] = oldValue;
            }
        }

        /// <summary>The next free integer key for the type: from the data store when there is one, else one above the session's highest.</summary>
        internal int NextIntegerKey(Type type)
        {
            int? stored = (DataLayer as SimpleDataLayer)?.NextIntegerKey(type);
            if (stored.HasValue) return stored.Value;
            XPMemberInfo key = XPClassInfo.Get(type).KeyProperty;
            int max = 0;
            foreach (XPBaseObject o in LiveObjects(type))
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
            return registry.Objects.Of(type).Where(o => !o.IsDeleted && !o.IsInvalidated).ToList();
        }

        /// <summary>
        /// Asks the data layer for the stored objects of the type each time they are read, as XPO reads
        /// the data store: the first time all of them, later only those others stored since (objects
        /// already in the session keep their state). Loading one type may load the types it refers to
        /// (not read again while a load is going on). When the outermost load is done, references to
        /// objects that were not in the session yet when their referrer was filled are set, then OnLoaded
        /// runs for all.
        /// </summary>
        internal void EnsureTypeLoaded(Type type)
        {
            IDataLayer layer = DataLayer;
            if (layer == null || committing) return;
            bool first = registry.LoadedTypes.Add(type);
            if (!first && registry.TypeLoadDepth > 0) return;
            BeginObjectsLoading();
            registry.TypeLoadDepth++;
            bool outerNewOnly = registry.NewObjectsOnly;
            registry.NewObjectsOnly = !first;
            try
            {
                layer.LoadObjects(RootSession, type);
                if (registry.TypeLoadDepth == 1)
                {
                    for (int i = 0; i < registry.PendingReferences.Count; i++) registry.PendingReferences[i]();
                    for (int i = 0; i < registry.PendingLoaded.Count; i++) registry.PendingLoaded[i].CallOnLoaded();
                }
            }
            finally
            {
                registry.NewObjectsOnly = outerNewOnly;
                if (--registry.TypeLoadDepth == 0)
                {
                    registry.PendingLoaded.Clear();
                    registry.PendingReferences.Clear();
                }
                EndObjectsLoading();
            }
        }

        /// <summary>Whether the load going on brings in only objects not yet in the session (a type read again).</summary>
        internal bool LoadsNewObjectsOnly => registry.NewObjectsOnly;

        /// <summary>The stored object with the data store's id ("Type|key") already in the session, or null.</summary>
        internal XPBaseObject FindStored(string storedId)
        {
            XPBaseObject found;
            return registry.Stored.TryGetValue(storedId, out found) ? found : null;
        }

        internal string StoredIdOf(XPBaseObject theObject)
        {
            string id;
            return registry.StoredIds.TryGetValue(theObject, out id) ? id : null;
        }

        /// <summary>The stored values the object was last loaded from or written with.</summary>
        internal string StoredDataOf(XPBaseObject theObject)
        {
            string data;
            return registry.StoredData.TryGetValue(theObject, out data) ? data : null;
        }

        /// <summary>Records that the object is the stored one with the id and values (after it was loaded or written).</summary>
        internal void SetStored(XPBaseObject theObject, string storedId, string data)
        {
            ForgetStored(theObject);
            registry.Stored[storedId] = theObject;
            registry.StoredIds[theObject] = storedId;
            registry.StoredData[theObject] = data;
        }

        internal void ForgetStored(XPBaseObject theObject)
        {
            string old;
            if (!registry.StoredIds.TryGetValue(theObject, out old)) return;
            registry.StoredIds.Remove(theObject);
            registry.StoredData.Remove(theObject);
            registry.Stored.Remove(old);
        }

        /// <summary>
        /// Brings the session's stored objects up to date with the data store (for an object space
        /// refresh, after its rollback): objects others changed get the stored values again (same
        /// instances), objects others added come in when their type is asked for, objects others
        /// deleted leave the session. Objects with uncommitted changes are left as they are.
        /// </summary>
        internal void ReloadStoredObjects()
        {
            SimpleDataLayer layer = DataLayer as SimpleDataLayer;
            if (layer == null || ParentSession != null) return;
            foreach (KeyValuePair<XPBaseObject, string> pair in registry.StoredIds.ToList())
            {
                XPBaseObject o = pair.Key;
                if (layer.IsStored(pair.Value) != false || IsObjectToSave(o) || o.IsDeleted) continue;
                o.IsDeleted = true;
                DetachFromOwners(o);
                registry.Objects.Remove(o);
                ForgetStored(o);
            }
            List<Type> types = registry.LoadedTypes.ToList();
            registry.LoadedTypes.Clear();
            foreach (Type type in types) EnsureTypeLoaded(type);
        }

        /// <summary>The data store queues each object it put into the session; OnLoaded runs once the load is complete.</summary>
        internal void QueueLoaded(XPBaseObject theObject)
        {
            registry.PendingLoaded.Add(theObject);
        }

        /// <summary>
        /// The data store queues a reference it could not resolve yet: the object it names is still
        /// being made (a constructor that reads a collection loads other types before the object is in).
        /// </summary>
        internal void QueueReference(Action resolve)
        {
            registry.PendingReferences.Add(resolve);
        }

        Session RootSession => ParentSession == null ? this : ParentSession.RootSession;

        /// <summary>Objects currently in the session, including new and changed ones.</summary>
        public ICollection GetLoadedObjects() => registry.Objects.Where(o => !o.IsInvalidated).ToList();

        public ICollection GetObjectsToSave() => registry.Objects.Where(o => (changes.New.Contains(o) || changes.Modified.Contains(o)) && !o.IsDeleted && !o.IsInvalidated).ToList();

        public ICollection GetObjectsToDelete() => changes.Deleted.ToList();

        public bool IsNewObject(object theObject) => theObject is XPBaseObject && changes.New.Contains((XPBaseObject)theObject);

        public bool IsObjectToSave(object theObject) => theObject is XPBaseObject && (changes.New.Contains((XPBaseObject)theObject) || changes.Modified.Contains((XPBaseObject)theObject)) && !((XPBaseObject)theObject).IsDeleted;

        public bool IsObjectToDelete(object theObject) => theObject is XPBaseObject && changes.Deleted.Contains((XPBaseObject)theObject);

        public bool IsObjectMarkedDeleted(object theObject) => theObject is XPBaseObject && ((XPBaseObject)theObject).IsDeleted;

        /// <summary>True when the property of a stored object was changed since it was loaded or last committed.</summary>
        public bool IsPropertyModified(object theObject, string propertyName)
        {
            XPBaseObject persistent = theObject as XPBaseObject;
            Dictionary<string, object> originals;
            return persistent != null && changes.Originals.TryGetValue(persistent, out originals) && originals.ContainsKey(propertyName);
        }

        public bool IsModified => changes.New.Count > 0 || changes.Modified.Count > 0 || changes.Deleted.Count > 0;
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
            foreach (Session s in registry.Sessions) s.changes.Modified.Add(persistent);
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
            if (!(theObject is XPBaseObject) && theObject is IEnumerable)
            {
                Delete(((IEnumerable)theObject).Cast<object>().ToList());
                return;
            }
            XPBaseObject persistent = theObject as XPBaseObject;
            if (persistent == null || persistent.IsDeleted || persistent.IsInvalidated) return;
            persistent.CallOnDeleting();
            persistent.IsDeleted = true;
            foreach (XPMemberInfo member in persistent.ClassInfo.Members.Where(m => m.IsAssociation || m.IsAggregated).ToList())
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
                        else if (paired != null && paired.IsAssociationList)
                        {
                            ((XPBaseObject)item).GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(persistent);
                            MarkModified((XPBaseObject)item, paired.Name, null);
                        }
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
            foreach (Session s in registry.Sessions)
            {
                if (!s.changes.Deleted.Contains(persistent)) s.changes.Deleted.Add(persistent);
            }
            persistent.CallOnDeleted();
            if (AutoCommit) CommitTransaction();
        }

        public void Delete(ICollection objectsToDelete)
        {
            foreach (object o in objectsToDelete.Cast<object>().ToList()) Delete(o);
        }

        /// <summary>Drops the object's unsaved changes and gives it the values stored now.</summary>
        public void Reload(object theObject)
        {
            XPBaseObject persistent = theObject as XPBaseObject;
            if (persistent == null) return;
            RevertValues(persistent, changes);
            changes.Originals.Remove(persistent);
            changes.Modified.Remove(persistent);
            // Then the values others committed since it was loaded (a root session reads the store).
            if (ParentSession == null && !IsObjectToSave(persistent)) (DataLayer as SimpleDataLayer)?.ReloadObject(this, persistent);
        }

        static void RevertValues(XPBaseObject persistent, ChangeSet set)
        {
            Dictionary<string, object> originals;
            if (!set.Originals.TryGetValue(persistent, out originals)) return;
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
        }

        /// <summary>Permanently removes objects marked deleted; the data layer does it in the store.</summary>
        public void PurgeDeletedObjects()
        {
            DataLayer?.PurgeDeletedObjects(RootSession);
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
        /// Calls OnSaving on every new or changed object (objects made during that are included).
        /// A root session then hands saved and deleted objects to the data layer; a nested unit of
        /// work leaves them to its parent. OnSaved follows and the changes are forgotten.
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
                if (ParentSession == null)
                {
                    List<XPBaseObject> deleted = changes.Deleted.ToList();
                    AssignIntegerKeys(saved);
                    DataLayer?.CommitChanges(this, saved.Cast<object>().ToList(), deleted.Cast<object>().ToList());
                    foreach (XPBaseObject o in deleted)
                    {
                        registry.Objects.Remove(o);
                        ForgetStored(o);
                    }
                    foreach (Session s in registry.Sessions) s.changes.Clear();
                }
                else
                {
                    changes.Clear();
                }
                foreach (XPBaseObject o in saved)
                {
                    o.IsSaving = false;
                    o.CallOnSaved();
                }
                AfterCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
            }
            finally
            {
                foreach (XPBaseObject o in saved) o.IsSaving = false;
                committing = false;
                InTransaction = false;
            }
        }

        /// <summary>Objects with an auto-generated key still unset get one: an empty Guid a new Guid, an integer key
        /// (0 or less, e.g. AppSetting.Id) the next free number.</summary>
        void AssignIntegerKeys(IEnumerable<XPBaseObject> objects)
        {
            foreach (XPBaseObject o in objects)
            {
                XPMemberInfo key = o.ClassInfo.KeyProperty;
                KeyAttribute keyAttribute = key?.FindAttributeInfo<KeyAttribute>();
                if (keyAttribute != null && keyAttribute.AutoGenerate && key.MemberType == typeof(Guid) && (Guid)key.GetValue(o) == Guid.Empty)
                {
                    key.SetValue(o, XpoDefault.NewGuid());
                    continue;
                }
                if (keyAttribute == null || !keyAttribute.AutoGenerate || key.MemberType != typeof(int) || (int)key.GetValue(o) > 0) continue;
                key.SetValue(o, NextIntegerKey(o.GetType()));
            }
        }

        /// <summary>Drops the objects made since the last commit, puts back changed values and brings deleted objects back.</summary>
        public virtual void RollbackTransaction()
        {
            foreach (XPBaseObject o in changes.New.ToList())
            {
                o.IsDeleted = true;
                DetachFromOwners(o);
                o.IsInvalidated = true;
                registry.Objects.Remove(o);
                foreach (Session s in registry.Sessions) s.changes.Forget(o);
            }
            foreach (XPBaseObject o in changes.Deleted.ToList())
            {
                o.IsDeleted = false;
                AttachToOwners(o);
                foreach (Session s in registry.Sessions) s.changes.Deleted.Remove(o);
            }
            foreach (XPBaseObject o in changes.Originals.Keys.ToList())
            {
                RevertValues(o, changes);
            }
            if (ParentSession == null)
            {
                foreach (Session s in registry.Sessions) s.changes.Clear();
            }
            changes.Clear();
            InTransaction = false;
            AfterRollbackTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        /// <summary>The object leaves the collections of the objects it refers to and of its many-to-many partners.</summary>
        static void DetachFromOwners(XPBaseObject theObject)
        {
            foreach (XPMemberInfo member in theObject.ClassInfo.Members.Where(m => m.IsAssociation))
            {
                XPMemberInfo paired = member.GetAssociatedMember();
                if (paired == null || !paired.IsAssociationList) continue;
                if (member.ReferenceType != null)
                {
                    XPBaseObject owner = member.GetValue(theObject) as XPBaseObject;
                    if (owner != null) owner.GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(theObject);
                }
                else if (member.IsAssociationList)
                {
                    XPBaseCollection links = theObject.GetAssociationCollection(member.Name, false);
                    if (links == null) continue;
                    foreach (XPBaseObject other in links.Cast<object>().OfType<XPBaseObject>().ToList()) other.GetAssociationCollection(paired.Name, false)?.RemoveFromAssociation(theObject);
                }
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

        /// <summary>A root session drops its objects; a nested unit of work just leaves its parent's objects alone.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                registry.Sessions.Remove(this);
                if (ParentSession == null)
                {
                    foreach (XPBaseObject o in registry.Objects.ToList()) o.IsInvalidated = true;
                    registry.Objects.Clear();
                    registry.Stored.Clear();
                    registry.StoredIds.Clear();
                    registry.StoredData.Clear();
                }
                changes.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A session that keeps every change until CommitChanges.</summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork() { }

        public UnitOfWork(IDataLayer layer) : base(layer) { }

        protected UnitOfWork(Session parent) : base(parent) { }

        protected override bool AutoCommit => false;

        public void CommitChanges()
        {
            CommitTransaction();
        }
    }

    /// <summary>
    /// A unit of work opened on another session: it sees the parent's objects (the same
    /// instances), CommitChanges leaves its changes with the parent, RollbackTransaction undoes
    /// only what was changed through it.
    /// </summary>
    public class NestedUnitOfWork : UnitOfWork
    {
        public NestedUnitOfWork(Session parent) : base(parent) { }

        public Session Parent => ParentSession;

        public T GetNestedObject<T>(T obj) => obj;

        public object GetNestedObject(object obj) => obj;

        public T GetParentObject<T>(T obj) => obj;

        public object GetParentObject(object obj) => obj;
    }
}

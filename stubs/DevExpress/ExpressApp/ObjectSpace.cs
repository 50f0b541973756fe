// Stand-in for DevExpress.ExpressApp object spaces (IObjectSpace, BaseObjectSpace, NonPersistentObjectSpace, their events): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp
{
    public interface IObjectSpace : IDisposable
    {
        bool IsModified { get; }
        bool IsDisposed { get; }
        bool IsDeleting { get; }
        bool IsCommitting { get; }
        bool NonPersistentChangesEnabled { get; set; }
        IList ModifiedObjects { get; }
        ITypesInfo TypesInfo { get; }
        IObjectSpace Owner { get; set; }

        T CreateObject<T>();
        object CreateObject(Type type);

        IList<T> GetObjects<T>();
        IList<T> GetObjects<T>(CriteriaOperator criteria);
        IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction);
        IList GetObjects(Type type);
        IList GetObjects(Type type, CriteriaOperator criteria);
        IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction);
        IQueryable<T> GetObjectsQuery<T>(bool inTransaction = false);
        int GetObjectsCount(Type objectType, CriteriaOperator criteria);

        T GetObject<T>(T obj);
        object GetObject(object obj);
        T GetObjectByKey<T>(object key);
        object GetObjectByKey(Type type, object key);
        object GetKeyValue(object obj);
        T FindObject<T>(CriteriaOperator criteria);
        T FindObject<T>(CriteriaOperator criteria, bool inTransaction);
        object FindObject(Type objectType, CriteriaOperator criteria);
        object FindObject(Type objectType, CriteriaOperator criteria, bool inTransaction);
        bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria);
        bool Contains(object obj);

        void Delete(object obj);
        void Delete(IList objects);
        void CommitChanges();
        void Rollback();
        bool Refresh();
        object ReloadObject(object obj);
        void ReloadCollection(object collection);
        IObjectSpace CreateNestedObjectSpace();

        bool IsNewObject(object obj);
        bool IsObjectToDelete(object obj);
        bool IsDeletedObject(object obj);
        bool IsObjectToSave(object obj);
        void SetModified(object obj);
        void RemoveFromModifiedObjects(object obj);

        event EventHandler<CancelEventArgs> Committing;
        event EventHandler Committed;
        event EventHandler ModifiedChanged;
        event EventHandler<CancelEventArgs> Refreshing;
        event EventHandler Reloaded;
        event EventHandler<CancelEventArgs> RollingBack;
        event EventHandler RolledBack;
        event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleting;
        event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        event EventHandler<ObjectManipulatingEventArgs> ObjectReloaded;
        event EventHandler Disposed;
    }

    public interface IObjectSpaceProvider
    {
        string ConnectionString { get; set; }
        ITypesInfo TypesInfo { get; }
        IObjectSpace CreateObjectSpace();
        IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema);
        void UpdateSchema();
    }

    /// <summary>An object that is told which object space it lives in.</summary>
    public interface IObjectSpaceLink
    {
        IObjectSpace ObjectSpace { get; set; }
    }

    /// <summary>An object that the object space notifies when it is created, loaded or saved.</summary>
    public interface IXafEntityObject
    {
        void OnCreated();
        void OnLoaded();
        void OnSaving();
    }

    public class ObjectManipulatingEventArgs : EventArgs
    {
        public ObjectManipulatingEventArgs(object obj)
        {
            Object = obj;
        }

        public object Object { get; private set; }
    }

    public class ObjectChangedEventArgs : ObjectManipulatingEventArgs
    {
        public ObjectChangedEventArgs(object obj, IMemberInfo memberInfo, object oldValue, object newValue) : base(obj)
        {
            MemberInfo = memberInfo;
            PropertyName = memberInfo?.Name;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ObjectChangedEventArgs(object obj, string propertyName, object oldValue, object newValue) : base(obj)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public IMemberInfo MemberInfo { get; private set; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class ObjectsManipulatingEventArgs : EventArgs
    {
        public ObjectsManipulatingEventArgs(ICollection objects)
        {
            Objects = objects;
        }

        public ICollection Objects { get; private set; }
    }

    public class DeletingEventArgs : CancelEventArgs
    {
        public DeletingEventArgs(IList objects)
        {
            Objects = objects;
        }

        public IList Objects { get; private set; }
    }

    public class ObjectsGettingEventArgs : EventArgs
    {
        public ObjectsGettingEventArgs(Type objectType, CriteriaOperator criteria, IList<DevExpress.Xpo.SortProperty> sorting)
        {
            ObjectType = objectType;
            Criteria = criteria;
            Sorting = sorting;
        }

        public Type ObjectType { get; private set; }
        public CriteriaOperator Criteria { get; private set; }
        public IList<DevExpress.Xpo.SortProperty> Sorting { get; private set; }
        public IEnumerable Objects { get; set; }
    }

    public class ObjectSpaceCreatedEventArgs : EventArgs
    {
        public ObjectSpaceCreatedEventArgs(IObjectSpace objectSpace)
        {
            ObjectSpace = objectSpace;
        }

        public IObjectSpace ObjectSpace { get; private set; }
    }

    /// <summary>Common bookkeeping for object spaces: modified and deleted objects, events, nesting.</summary>
    public abstract class BaseObjectSpace : IObjectSpace
    {
        private readonly List<object> modifiedObjects = new List<object>();
        private readonly List<object> deletedObjects = new List<object>();
        private readonly List<object> newObjects = new List<object>();
        private bool isModified;

        protected BaseObjectSpace(ITypesInfo typesInfo)
        {
            TypesInfo = typesInfo ?? XafTypesInfo.Instance;
        }

        public ITypesInfo TypesInfo { get; private set; }
        public IObjectSpace Owner { get; set; }
        public bool IsDisposed { get; private set; }
        public bool IsDeleting { get; protected set; }
        public bool IsCommitting { get; protected set; }
        /// <summary>
        /// This stub stores the flag but never reads it, so every reported change marks the space
        /// modified; in XAF this flag decides whether changes to non-persistent objects mark the
        /// object space as modified.
        /// </summary>
        public bool NonPersistentChangesEnabled { get; set; }

        public virtual bool IsModified
        {
            get { return isModified; }
        }

        public virtual IList ModifiedObjects
        {
            get { return modifiedObjects.Concat(deletedObjects.Where(x => !modifiedObjects.Contains(x))).ToList(); }
        }

        protected void SetIsModified(bool value)
        {
            if (isModified == value) return;
            isModified = value;
            OnModifiedChanged();
        }

        protected virtual void OnModifiedChanged()
        {
            ModifiedChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<CancelEventArgs> Committing;
        public event EventHandler Committed;
        public event EventHandler ModifiedChanged;
        public event EventHandler<CancelEventArgs> Refreshing;
        public event EventHandler Reloaded;
        public event EventHandler<CancelEventArgs> RollingBack;
        public event EventHandler RolledBack;
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        public event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleting;
        public event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        public event EventHandler<ObjectManipulatingEventArgs> ObjectReloaded;
        public event EventHandler Disposed;

        // ----- creating -----

        public T CreateObject<T>()
        {
            return (T)CreateObject(typeof(T));
        }

        public object CreateObject(Type type)
        {
            object obj = CreateObjectCore(type);
            newObjects.Add(obj);
            if (obj is IObjectSpaceLink link) link.ObjectSpace = this;
            if (obj is IXafEntityObject entity) entity.OnCreated();
            MarkModified(obj);
            return obj;
        }

        protected abstract object CreateObjectCore(Type type);

        // ----- reading -----

        public IList<T> GetObjects<T>()
        {
            return GetObjects<T>(null, false);
        }

        public IList<T> GetObjects<T>(CriteriaOperator criteria)
        {
            return GetObjects<T>(criteria, false);
        }

        public IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction)
        {
            return GetObjects(typeof(T), criteria, inTransaction).Cast<T>().ToList();
        }

        public IList GetObjects(Type type)
        {
            return GetObjects(type, null, false);
        }

        public IList GetObjects(Type type, CriteriaOperator criteria)
        {
            return GetObjects(type, criteria, false);
        }

        public IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction)
        {
            IEnumerable all = GetObjectsCore(type, criteria, inTransaction);
            var result = new ArrayList();
            foreach (object obj in all)
            {
                if (obj == null) continue;
                if (!inTransaction && IsNewObject(obj) && newObjects.Contains(obj) && !IncludesNewObjects) continue;
                if (IsObjectToDelete(obj) && inTransaction) continue;
                if (!ReferenceEquals(criteria, null) && !IsObjectFitForCriteria(obj, criteria)) continue;
                result.Add(obj);
            }
            return result;
        }

        /// <summary>Whether lists read outside a transaction still show objects created here (non-persistent spaces do).</summary>
        protected virtual bool IncludesNewObjects { get { return false; } }

        protected abstract IEnumerable GetObjectsCore(Type type, CriteriaOperator criteria, bool inTransaction);

        /// <summary>
        /// In this stub the query is built by first reading every object of the type into an
        /// in-memory list and then wrapping that list, so nothing is passed to a data store; XAF's
        /// persistent object spaces return a query that the underlying ORM translates and runs
        /// against the database.
        /// </summary>
        public IQueryable<T> GetObjectsQuery<T>(bool inTransaction = false)
        {
            return GetObjects<T>(null, inTransaction).AsQueryable();
        }

        public int GetObjectsCount(Type objectType, CriteriaOperator criteria)
        {
            return GetObjects(objectType, criteria, false).Count;
        }

        public T GetObject<T>(T obj)
        {
            return (T)GetObject((object)obj);
        }

        public abstract object GetObject(object obj);

        public T GetObjectByKey<T>(object key)
        {
            return (T)GetObjectByKey(typeof(T), key);
        }

        public virtual object GetObjectByKey(Type type, object key)
        {
            if (key == null) return null;
            IMemberInfo keyMember = TypesInfo.FindTypeInfo(type)?.KeyMember;
            if (keyMember == null) return null;
            foreach (object obj in GetObjects(type, null, true))
            {
                if (Equals(keyMember.GetValue(obj), key)) return obj;
            }
            return null;
        }

        public virtual object GetKeyValue(object obj)
        {
            if (obj == null) return null;
            IMemberInfo keyMember = TypesInfo.FindTypeInfo(obj.GetType())?.KeyMember;
            return keyMember?.GetValue(obj);
        }

        public T FindObject<T>(CriteriaOperator criteria)
        {
            return (T)FindObject(typeof(T), criteria, false);
        }

        public T FindObject<T>(CriteriaOperator criteria, bool inTransaction)
        {
            return (T)FindObject(typeof(T), criteria, inTransaction);
        }

        public object FindObject(Type objectType, CriteriaOperator criteria)
        {
            return FindObject(objectType, criteria, false);
        }

        public virtual object FindObject(Type objectType, CriteriaOperator criteria, bool inTransaction)
        {
            IList list = GetObjects(objectType, criteria, inTransaction);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>Tests an object against criteria with the XPO criteria evaluator.</summary>
        public virtual bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null)) return true;
            return new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(criteria).Fit(obj);
        }

        /// <summary>
        /// In this stub only objects created in this space or marked modified count as contained,
        /// so an object read through GetObjects and left unchanged gives false; in XAF, Contains
        /// reports whether the object belongs to the object space at all, loaded objects included.
        /// </summary>
        public virtual bool Contains(object obj)
        {
            return obj != null && (newObjects.Contains(obj) || modifiedObjects.Contains(obj));
        }

        // ----- changing -----

        public void Delete(object obj)
        {
            if (obj == null) return;
            if (obj is IList list && !(obj is string))
            {
                Delete(list);
                return;
            }
            Delete(new ArrayList { obj });
        }

        public void Delete(IList objects)
        {
            if (objects == null) return;
            var items = objects.Cast<object>().Where(x => x != null).ToList();
            if (items.Count == 0) return;
            IsDeleting = true;
            try
            {
                ObjectDeleting?.Invoke(this, new ObjectsManipulatingEventArgs(items));
                foreach (object obj in items)
                {
                    if (!deletedObjects.Contains(obj)) deletedObjects.Add(obj);
                    DeleteCore(obj);
                }
                ObjectDeleted?.Invoke(this, new ObjectsManipulatingEventArgs(items));
                SetIsModified(true);
            }
            finally
            {
                IsDeleting = false;
            }
        }

        protected virtual void DeleteCore(object obj)
        {
        }

        public virtual void SetModified(object obj)
        {
            MarkModified(obj);
        }

        private void MarkModified(object obj)
        {
            if (obj != null && !modifiedObjects.Contains(obj)) modifiedObjects.Add(obj);
            SetIsModified(true);
        }

        public void SetModified(object obj, IMemberInfo memberInfo, object oldValue, object newValue)
        {
            SetModified(obj);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(obj, memberInfo, oldValue, newValue));
        }

        /// <summary>Reports a property change of an object in this space: marks it modified and raises ObjectChanged.</summary>
        protected void OnObjectChanged(object obj, string propertyName, object oldValue, object newValue)
        {
            MarkModified(obj);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(obj, propertyName, oldValue, newValue));
        }

        public void RemoveFromModifiedObjects(object obj)
        {
            modifiedObjects.Remove(obj);
            if (modifiedObjects.Count == 0 && deletedObjects.Count == 0) SetIsModified(false);
        }

        public virtual bool IsNewObject(object obj)
        {
            return obj != null && newObjects.Contains(obj);
        }

        public virtual bool IsObjectToDelete(object obj)
        {
            return obj != null && deletedObjects.Contains(obj);
        }

        /// <summary>
        /// This stub treats an object as deleted as soon as it is marked for deletion, and because
        /// commit and rollback clear that list, the answer becomes false afterwards; in XAF,
        /// IsDeletedObject and IsObjectToDelete are separate checks, the first for objects already
        /// deleted and the second for objects scheduled for deletion.
        /// </summary>
        public virtual bool IsDeletedObject(object obj)
        {
            return IsObjectToDelete(obj);
        }

        public virtual bool IsObjectToSave(object obj)
        {
            return obj != null && modifiedObjects.Contains(obj) && !deletedObjects.Contains(obj);
        }

        protected IList<object> NewObjectsList { get { return newObjects; } }
        protected IList<object> DeletedObjectsList { get { return deletedObjects; } }
        protected IList<object> ModifiedObjectsList { get { return modifiedObjects; } }

        // ----- committing -----

        public void CommitChanges()
        {
            var args = new CancelEventArgs();
            Committing?.Invoke(this, args);
            if (args.Cancel) return;
            IsCommitting = true;
            try
            {
                foreach (object obj in modifiedObjects.ToList())
                {
                    if (obj is IXafEntityObject entity && !deletedObjects.Contains(obj)) entity.OnSaving();
                }
                DoCommit();
                ClearState();
            }
            finally
            {
                IsCommitting = false;
            }
            Committed?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void DoCommit();

        public void Rollback()
        {
            var args = new CancelEventArgs();
            RollingBack?.Invoke(this, args);
            if (args.Cancel) return;
            DoRollback();
            ClearState();
            RolledBack?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void DoRollback()
        {
        }

        private void ClearState()
        {
            newObjects.Clear();
            deletedObjects.Clear();
            modifiedObjects.Clear();
            SetIsModified(false);
        }

        public bool Refresh()
        {
            var args = new CancelEventArgs();
            Refreshing?.Invoke(this, args);
            if (args.Cancel) return false;
            DoRefresh();
            ClearState();
            Reloaded?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected virtual void DoRefresh()
        {
            DoRollback();
        }

        /// <summary>
        /// This stub only raises ObjectReloaded and returns the same instance unchanged; in XAF,
        /// ReloadObject reloads the object's state from storage and discards unsaved changes.
        /// </summary>
        public virtual object ReloadObject(object obj)
        {
            ObjectReloaded?.Invoke(this, new ObjectManipulatingEventArgs(obj));
            return obj;
        }

        /// <summary>
        /// The body is empty in this stub, so the collection keeps its current contents; in XAF
        /// this method reloads the collection's items from storage.
        /// </summary>
        public virtual void ReloadCollection(object collection)
        {
        }

        public abstract IObjectSpace CreateNestedObjectSpace();

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Dispose(true);
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// An object space for objects that are not stored: lists come from ObjectsGetting handlers,
    /// created objects stay in memory, persistent types are served by the additional object spaces.
    /// </summary>
    public class NonPersistentObjectSpace : BaseObjectSpace
    {
        private readonly Dictionary<Type, IList> loaded = new Dictionary<Type, IList>();

        public NonPersistentObjectSpace(ITypesInfo typesInfo) : base(typesInfo)
        {
            AdditionalObjectSpaces = new List<IObjectSpace>();
        }

        public NonPersistentObjectSpace(ITypesInfo typesInfo, IObjectSpace baseObjectSpace) : this(typesInfo)
        {
            if (baseObjectSpace != null) AdditionalObjectSpaces.Add(baseObjectSpace);
        }

        public IList<IObjectSpace> AdditionalObjectSpaces { get; private set; }
        public bool AutoDisposeAdditionalObjectSpaces { get; set; }
        public bool AutoRefreshAdditionalObjectSpaces { get; set; }

        public event EventHandler<ObjectsGettingEventArgs> ObjectsGetting;
        public event EventHandler<ObjectGettingEventArgs> ObjectGetting;
        public event EventHandler<ObjectByKeyGettingEventArgs> ObjectByKeyGetting;
        public event EventHandler<HandledEventArgs> CustomCommitChanges;
        public event EventHandler<HandledEventArgs> CustomRefresh;

        protected override bool IncludesNewObjects { get { return true; } }

        /// <summary>
        /// This stub returns the first additional object space for any persistent type, without
        /// asking whether that space knows the type; XAF chooses the additional object space that
        /// can handle the requested type.
        /// </summary>
        private IObjectSpace FindAdditionalObjectSpace(Type type)
        {
            if (type == null) return null;
            ITypeInfo info = TypesInfo.FindTypeInfo(type);
            if (info == null || !info.IsPersistent) return null;
            return AdditionalObjectSpaces.FirstOrDefault();
        }

        protected override object CreateObjectCore(Type type)
        {
            IObjectSpace additional = FindAdditionalObjectSpace(type);
            if (additional != null) return additional.CreateObject(type);
            object obj = Activator.CreateInstance(type);
            Remember(type, obj);
            return obj;
        }

        private void Remember(Type type, object obj)
        {
            IList list;
            if (!loaded.TryGetValue(type, out list))
            {
                list = new ArrayList();
                loaded[type] = list;
            }
            if (!list.Contains(obj)) list.Add(obj);
        }

        protected override IEnumerable GetObjectsCore(Type type, CriteriaOperator criteria, bool inTransaction)
        {
            IObjectSpace additional = FindAdditionalObjectSpace(type);
            if (additional != null) return additional.GetObjects(type, criteria, inTransaction);
            var args = new ObjectsGettingEventArgs(type, criteria, null);
            ObjectsGetting?.Invoke(this, args);
            var result = new ArrayList();
            if (args.Objects != null)
            {
                foreach (object obj in args.Objects)
                {
                    if (obj is IObjectSpaceLink link && link.ObjectSpace == null) link.ObjectSpace = this;
                    result.Add(obj);
                }
            }
            IList known;
            if (loaded.TryGetValue(type, out known))
            {
                foreach (object obj in known)
                {
                    if (!result.Contains(obj) && NewObjectsList.Contains(obj)) result.Add(obj);
                }
            }
            return result;
        }

        public override object GetObject(object obj)
        {
            if (obj == null) return null;
            IObjectSpace additional = FindAdditionalObjectSpace(obj.GetType());
            if (additional != null) return additional.GetObject(obj);
            var args = new ObjectGettingEventArgs(obj);
            ObjectGetting?.Invoke(this, args);
            object result = args.TargetObject ?? obj;
            if (result is IObjectSpaceLink link && link.ObjectSpace == null) link.ObjectSpace = this;
            Remember(result.GetType(), result);
            return result;
        }

        public override object GetObjectByKey(Type type, object key)
        {
            IObjectSpace additional = FindAdditionalObjectSpace(type);
            if (additional != null) return additional.GetObjectByKey(type, key);
            var args = new ObjectByKeyGettingEventArgs(type, key);
            ObjectByKeyGetting?.Invoke(this, args);
            if (args.Object != null) return args.Object;
            return base.GetObjectByKey(type, key);
        }

        protected override void DeleteCore(object obj)
        {
            IObjectSpace additional = FindAdditionalObjectSpace(obj.GetType());
            if (additional != null)
            {
                additional.Delete(obj);
                return;
            }
            IList list;
            if (loaded.TryGetValue(obj.GetType(), out list)) list.Remove(obj);
        }

        protected override void DoCommit()
        {
            var args = new HandledEventArgs();
            CustomCommitChanges?.Invoke(this, args);
            foreach (IObjectSpace additional in AdditionalObjectSpaces)
            {
                if (additional.IsModified) additional.CommitChanges();
            }
        }

        protected override void DoRollback()
        {
            foreach (IObjectSpace additional in AdditionalObjectSpaces) additional.Rollback();
        }

        protected override void DoRefresh()
        {
            var args = new HandledEventArgs();
            CustomRefresh?.Invoke(this, args);
            loaded.Clear();
            if (AutoRefreshAdditionalObjectSpaces)
            {
                foreach (IObjectSpace additional in AdditionalObjectSpaces) additional.Refresh();
            }
        }

        public override IObjectSpace CreateNestedObjectSpace()
        {
            var nested = new NonPersistentObjectSpace(TypesInfo);
            nested.Owner = this;
            foreach (IObjectSpace additional in AdditionalObjectSpaces) nested.AdditionalObjectSpaces.Add(additional);
            nested.ObjectsGetting += (s, e) => e.Objects = GetObjects(e.ObjectType, e.Criteria, true);
            return nested;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && AutoDisposeAdditionalObjectSpaces)
            {
                foreach (IObjectSpace additional in AdditionalObjectSpaces) additional.Dispose();
            }
        }
    }

    public class ObjectGettingEventArgs : EventArgs
    {
        public ObjectGettingEventArgs(object sourceObject)
        {
            SourceObject = sourceObject;
        }

        public object SourceObject { get; private set; }
        public object TargetObject { get; set; }
    }

    public class ObjectByKeyGettingEventArgs : EventArgs
    {
        public ObjectByKeyGettingEventArgs(Type objectType, object key)
        {
            ObjectType = objectType;
            Key = key;
        }

        public Type ObjectType { get; private set; }
        public object Key { get; private set; }
        public object Object { get; set; }
    }

    /// <summary>A row of a list view shown in data-view mode: the object's key and type.</summary>
    public class XafDataViewRecord
    {
        public XafDataViewRecord(Type objectType, object objectKeyValue)
        {
            ObjectType = objectType;
            ObjectKeyValue = objectKeyValue;
        }

        public Type ObjectType { get; private set; }
        public object ObjectKeyValue { get; private set; }
    }

    /// <summary>A row of a list view shown in instant-feedback mode: the object's key and type.</summary>
    public class XafInstantFeedbackRecord
    {
        public XafInstantFeedbackRecord(Type objectType, object objectKeyValue)
        {
            ObjectType = objectType;
            ObjectKeyValue = objectKeyValue;
        }

        public Type ObjectType { get; private set; }
        public object ObjectKeyValue { get; private set; }
    }

    /// <summary>A list of data-view rows.</summary>
    public class XafDataView : List<XafDataViewRecord>
    {
    }
}

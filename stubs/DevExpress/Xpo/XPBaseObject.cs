// Stand-in for DevExpress.Xpo persistent object bases (XPBaseObject, XPCustomObject, XPObject, XPLiteObject): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public interface IXPSimpleObject
    {
        Session Session { get; }
        XPClassInfo ClassInfo { get; }
    }

    /// <summary>
    /// An object living in a Session. Values set through SetPropertyValue raise Changed and
    /// PropertyChanged, are tracked for commit and rollback, and keep both ends of an
    /// [Association] in step.
    /// </summary>
    [NonPersistent]
    public abstract class XPBaseObject : IXPSimpleObject, INotifyPropertyChanged, IComparable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, XPBaseCollection> collections = new Dictionary<string, XPBaseCollection>();
        Session session;
        int loadingCount;

        protected XPBaseObject() : this(Session.DefaultSession) { }

        /// <summary>
        /// Registers the object with the session. Unless the session is loading stored objects,
        /// the object is new and AfterConstruction runs.
        /// </summary>
        protected XPBaseObject(Session session)
        {
            this.session = session ?? Session.DefaultSession;
            bool loading = this.session.IsObjectsLoading;
            this.session.RegisterObject(this, !loading);
            if (!loading)
            {
                AfterConstruction();
            }
        }

        public event ObjectChangeEventHandler Changed;

        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        public Session Session => session;

        [Browsable(false)]
        public XPClassInfo ClassInfo => XPClassInfo.Get(GetType());

        [Browsable(false)]
        public object This => this;

        /// <summary>True while the object's stored values are being put back (load, reload, rollback).</summary>
        [Browsable(false)]
        public bool IsLoading => loadingCount > 0 || session.IsObjectsLoading;

        [Browsable(false)]
        public bool IsSaving { get; internal set; }

        [Browsable(false)]
        public bool IsDeleted { get; internal set; }

        /// <summary>True once the object was dropped by a rollback or its session was disposed.</summary>
        [Browsable(false)]
        public bool IsInvalidated { get; internal set; }

        public virtual void AfterConstruction()
        {
        }

        protected virtual void OnSaving()
        {
        }

        protected virtual void OnSaved()
        {
        }

        protected virtual void OnDeleting()
        {
        }

        protected virtual void OnDeleted()
        {
        }

        protected virtual void OnLoading()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        public virtual void Save()
        {
            session.Save(this);
        }

        public virtual void Delete()
        {
            session.Delete(this);
        }

        public virtual void Reload()
        {
            session.Reload(this);
        }

        // The session runs the protected hooks through these.
        internal void CallOnSaving() { OnSaving(); }
        internal void CallOnSaved() { OnSaved(); }
        internal void CallOnDeleting() { OnDeleting(); }
        internal void CallOnDeleted() { OnDeleted(); }
        internal void CallOnLoading() { OnLoading(); }
        internal void CallOnLoaded() { OnLoaded(); }

        internal void BeginLoading()
        {
            loadingCount++;
        }

        internal void EndLoading()
        {
            loadingCount--;
        }

        #region property values
        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            T oldValue = propertyValueHolder;
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue)) return false;
            propertyValueHolder = newValue;
            OnChanged(propertyName, oldValue, newValue, ObjectChangeReason.SetPropertyValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            return SetPropertyValue(propertyName, (object)newValue);
        }

        /// <summary>Keeps the value in the object's own dictionary (for properties without a backing field).</summary>
        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            object oldValue;
            values.TryGetValue(propertyName, out oldValue);
            if (Equals(oldValue, newValue)) return false;
            values[propertyName] = newValue;
            OnChanged(propertyName, oldValue, newValue, ObjectChangeReason.SetPropertyValue);
            return true;
        }

        protected object GetPropertyValue(string propertyName)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? value : null;
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value = GetPropertyValue(propertyName);
            return value is T ? (T)value : default(T);
        }

        /// <summary>Reads any member by name, including dotted paths; a name with no property (a member added at run time) is read from the object's value dictionary.</summary>
        public object GetMemberValue(string propertyName)
        {
            if (propertyName != null && propertyName.IndexOf('.') < 0 && ClassInfo.FindMember(propertyName) == null) return GetPropertyValue(propertyName);
            return ExpressionEvaluator.GetPropertyValue(this, propertyName);
        }

        public void SetMemberValue(string propertyName, object newValue)
        {
            XPMemberInfo member = ClassInfo.FindMember(propertyName);
            if (member != null && !member.IsReadOnly) member.SetValue(this, newValue);
            else SetPropertyValue(propertyName, newValue);
        }

        /// <summary>Evaluates the member's [PersistentAlias] expression against this object.</summary>
        public object EvaluateAlias(string memberName)
        {
            XPMemberInfo member = ClassInfo.GetMember(memberName);
            return Evaluate(member.AliasExpression);
        }

        public object Evaluate(string expression)
        {
            return Evaluate(CriteriaOperator.Parse(expression));
        }

        public object Evaluate(CriteriaOperator expression)
        {
            return new ExpressionEvaluator(expression).Evaluate(this);
        }

        protected void OnChanged(string propertyName)
        {
            OnChanged(propertyName, null, null, ObjectChangeReason.PropertyChanged);
        }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            OnChanged(propertyName, oldValue, newValue, ObjectChangeReason.PropertyChanged);
        }

        void OnChanged(string propertyName, object oldValue, object newValue, ObjectChangeReason reason)
        {
            SyncAssociation(propertyName, oldValue, newValue);
            // Values set while the object is loaded from the store are not changes: nothing is marked
            // modified and no Changed handler runs (the program's handlers would recompute stored data).
            if (IsLoading) return;
            session.MarkModified(this, propertyName, oldValue);
            RaiseChanged(propertyName, oldValue, newValue, reason);
        }

        /// <summary>
        /// Tells listeners that a (usually computed) property changed; not while the object is loading.
        /// The object's own Changed handlers don't run: they are for stored values, and a handler that
        /// raises this for a computed property (UISettings) would call itself.
        /// </summary>
        public void RaisePropertyChangedEvent(string propertyName)
        {
            if (IsLoading) return;
            RaiseChanged(propertyName, null, null, ObjectChangeReason.PropertyChanged, false);
        }

        void RaiseChanged(string propertyName, object oldValue, object newValue, ObjectChangeReason reason, bool objectHandlers = true)
        {
            ObjectChangeEventArgs args = new ObjectChangeEventArgs(session, this, reason, propertyName, oldValue, newValue);
            if (objectHandlers) Changed?.Invoke(this, args);
            session.OnObjectChanged(this, args);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>Orders persistent objects by their key values, so lists can be sorted by a reference.</summary>
        public int CompareTo(object obj)
        {
            XPBaseObject other = obj as XPBaseObject;
            if (other == null) return obj == null ? 1 : -1;
            object key = ClassInfo.KeyProperty?.GetValue(this);
            object otherKey = other.ClassInfo.KeyProperty?.GetValue(other);
            return System.Collections.Comparer.Default.Compare(key is IComparable ? key : Convert.ToString(key), otherKey is IComparable ? otherKey : Convert.ToString(otherKey));
        }

        #region associations
        /// <summary>
        /// The collection of a many end of an [Association]. It is made on first use from the
        /// session's objects whose paired reference points to this object.
        /// </summary>
        protected XPCollection<T> GetCollection<T>([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) where T : class
        {
            return (XPCollection<T>)GetAssociationCollection(propertyName, true);
        }

        protected XPCollection GetCollection(string propertyName)
        {
            XPBaseCollection collection = GetAssociationCollection(propertyName, true);
            return collection as XPCollection ?? new XPCollection(session, collection.ObjectType, collection.Cast<object>());
        }

        internal XPBaseCollection GetAssociationCollection(string propertyName, bool create)
        {
            XPBaseCollection collection;
            if (collections.TryGetValue(propertyName, out collection) || !create) return collection;
            XPMemberInfo member = ClassInfo.FindMember(propertyName);
            Type elementType = member != null ? member.CollectionElementType : null;
            if (elementType == null)
            {
                throw new InvalidOperationException("The member " + GetType().Name + "." + propertyName + " is not an XPCollection property.");
            }
            collection = (XPBaseCollection)Activator.CreateInstance(typeof(XPCollection<>).MakeGenericType(elementType), true);
            collection.InitAssociation(this, member);
            collections[propertyName] = collection;
            collection.FillFromSession();
            return collection;
        }

        internal IEnumerable<XPBaseCollection> MaterializedCollections => collections.Values;

        /// <summary>
        /// A reference end changed: the object leaves the old owner's collection and joins the new
        /// owner's one (only collections already made; later ones find it when they are filled).
        /// </summary>
        void SyncAssociation(string propertyName, object oldValue, object newValue)
        {
            if (!(oldValue is XPBaseObject) && !(newValue is XPBaseObject)) return;
            XPMemberInfo member = ClassInfo.FindMember(propertyName);
            if (member == null || !member.IsAssociation || member.ReferenceType == null) return;
            XPMemberInfo paired = member.GetAssociatedMember();
            if (paired == null || !paired.IsAssociationList) return;
            XPBaseObject oldOwner = oldValue as XPBaseObject;
            XPBaseObject newOwner = newValue as XPBaseObject;
            if (oldOwner != null)
            {
                XPBaseCollection collection = oldOwner.GetAssociationCollection(paired.Name, false);
                if (collection != null) collection.RemoveFromAssociation(this);
            }
            if (newOwner != null && !IsDeleted)
            {
                XPBaseCollection collection = newOwner.GetAssociationCollection(paired.Name, false);
                if (collection != null) collection.AddFromAssociation(this);
            }
        }
        #endregion
    }

    /// <summary>Base with optimistic locking and deferred deletion in real XPO; here the same as XPBaseObject.</summary>
    [NonPersistent]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
    }

    /// <summary>A persistent object with an auto-numbered integer key.</summary>
    [NonPersistent]
    public abstract class XPObject : XPCustomObject
    {
        int oid = -1;

        protected XPObject() { }

        protected XPObject(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            oid = Session.NextIntegerKey(GetType());
        }

        [Key(true)]
        public int Oid
        {
            get => oid;
            set => SetPropertyValue(nameof(Oid), ref oid, value);
        }
    }

    /// <summary>A persistent object without locking or deferred-deletion columns; the key is declared by the subclass.</summary>
    [NonPersistent]
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject() { }
        protected XPLiteObject(Session session) : base(session) { }
    }
}

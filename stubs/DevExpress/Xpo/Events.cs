// Stand-in for DevExpress.Xpo change notifications and option enums: only what NorneVio calls.
using System;

namespace DevExpress.Xpo
{
    public enum ObjectChangeReason { Reset, PropertyChanged, SetPropertyValue, Delete, Restore }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(Session session, object theObject, ObjectChangeReason reason, string propertyName, object oldValue, object newValue)
        {
            Session = session;
            Object = theObject;
            Reason = reason;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Session Session { get; }
        public object Object { get; }
        public ObjectChangeReason Reason { get; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    public class SessionManipulationEventArgs : EventArgs
    {
        public SessionManipulationEventArgs(Session session) { Session = session; }
        public Session Session { get; }
    }

    public delegate void SessionManipulationEventHandler(object sender, SessionManipulationEventArgs e);

    public enum XPCollectionChangedType { BeforeAdd, AfterAdd, BeforeRemove, AfterRemove }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType collectionChangedType, object changedObject, int newIndex)
        {
            CollectionChangedType = collectionChangedType;
            ChangedObject = changedObject;
            NewIndex = newIndex;
        }

        public XPCollectionChangedType CollectionChangedType { get; }
        public object ChangedObject { get; }
        public int NewIndex { get; }
    }

    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    public enum PersistentCriteriaEvaluationBehavior { BeforeTransaction, InTransaction }

    public enum OptimisticLockingReadBehavior { Default, Ignore, ReloadObject, Mixed, ThrowException, MergeCollisionIgnore, MergeCollisionThrowException, MergeCollisionReload }

    public enum LockingOption { None, Optimistic }

    /// <summary>A sort order for collections, e.g. new SortProperty("Date", SortingDirection.Descending).</summary>
    public class SortProperty
    {
        public SortProperty() { }

        public SortProperty(string propertyName, DevExpress.Xpo.DB.SortingDirection direction)
            : this(new DevExpress.Data.Filtering.OperandProperty(propertyName), direction) { }

        public SortProperty(DevExpress.Data.Filtering.CriteriaOperator property, DevExpress.Xpo.DB.SortingDirection direction)
        {
            Property = property;
            Direction = direction;
        }

        public DevExpress.Data.Filtering.CriteriaOperator Property { get; set; }

        public string PropertyName
        {
            get
            {
                DevExpress.Data.Filtering.OperandProperty operand = Property as DevExpress.Data.Filtering.OperandProperty;
                return operand != null ? operand.PropertyName : DevExpress.Data.Filtering.CriteriaOperator.ToString(Property);
            }
            set { Property = new DevExpress.Data.Filtering.OperandProperty(value); }
        }

        public DevExpress.Xpo.DB.SortingDirection Direction { get; set; }
    }

    public class SortingCollection : System.Collections.ObjectModel.Collection<SortProperty>
    {
        public SortingCollection() { }

        public SortingCollection(params SortProperty[] sortProperties)
        {
            foreach (SortProperty property in sortProperties ?? new SortProperty[0]) Add(property);
        }
    }
}

namespace DevExpress.Xpo.Exceptions
{
    /// <summary>Raised when the security layer refuses an operation on an object.</summary>
    public class ObjectLayerSecurityException : Exception
    {
        public ObjectLayerSecurityException() : base("The operation is not permitted for the current user.") { }
        public ObjectLayerSecurityException(string message) : base(message) { }
    }

    public class KeyPropertyAbsentException : Exception
    {
        public KeyPropertyAbsentException(string className) : base("The class " + className + " has no key property.") { }
    }
}

namespace DevExpress.Xpo.Logger
{
    /// <summary>Namespace imported by NorneVio; none of its types are called.</summary>
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpo.Helpers
{
    internal static class NamespaceMarker { }
}

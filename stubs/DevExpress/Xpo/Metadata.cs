// Stand-in for DevExpress.Xpo.Metadata: per-class member information read from the attributes by reflection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Converts a member value to the form it is stored in and back.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    /// <summary>What the stand-in knows about a class: its key, its persistent members and its association ends.</summary>
    public class XPClassInfo
    {
        static readonly ConcurrentDictionary<Type, XPClassInfo> cache = new ConcurrentDictionary<Type, XPClassInfo>();
        List<XPMemberInfo> members;
        Dictionary<string, XPMemberInfo> membersByName;

        XPClassInfo(Type classType)
        {
            ClassType = classType;
        }

        /// <summary>
        /// Class info is cached here per type for the whole process and reached through this static
        /// method, whereas XPO gets it from an XPDictionary, usually through a session.
        /// </summary>
        public static XPClassInfo Get(Type classType)
        {
            return cache.GetOrAdd(classType, t => new XPClassInfo(t));
        }

        public Type ClassType { get; }

        public string FullName => ClassType.FullName;

        /// <summary>A class is persistent unless it is marked [NonPersistent] itself (a [NonPersistent] base doesn't count).</summary>
        public bool IsPersistent => typeof(XPBaseObject).IsAssignableFrom(ClassType) && !ClassType.IsAbstract && !ClassType.IsDefined(typeof(NonPersistentAttribute), false);

        public XPClassInfo BaseClass => ClassType.BaseType != null && typeof(XPBaseObject).IsAssignableFrom(ClassType.BaseType) ? Get(ClassType.BaseType) : null;

        public IList<XPMemberInfo> Members
        {
            get
            {
                if (members == null)
                {
                    List<XPMemberInfo> list = new List<XPMemberInfo>();
                    HashSet<string> seen = new HashSet<string>();
                    // Only properties are collected, walking from this class up to XPBaseObject
                    // but not including it. XPO also maps public fields and can add service
                    // members such as OptimisticLockField and GCRecord, which this list never
                    // holds.
                    for (Type t = ClassType; t != null && t != typeof(XPBaseObject) && t != typeof(object); t = t.BaseType)
                    {
                        foreach (PropertyInfo property in t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        {
                            if (property.GetIndexParameters().Length > 0 || !seen.Add(property.Name)) continue;
                            bool isPublic = property.GetGetMethod() != null;
                            if (!isPublic && !property.IsDefined(typeof(PersistentAttribute), true)) continue;
                            list.Add(new XPMemberInfo(this, property));
                        }
                    }
                    membersByName = list.ToDictionary(m => m.Name);
                    members = list;
                }
                return members;
            }
        }

        public XPMemberInfo KeyProperty
        {
            get
            {
                // With no [Key] member this falls back to a member named Oid, and otherwise gives
                // null. XPO instead reports a persistent class without a key by throwing
                // KeyPropertyAbsentException.
                return Members.FirstOrDefault(m => m.IsKey) ?? Members.FirstOrDefault(m => m.Name == "Oid");
            }
        }

        public IEnumerable<XPMemberInfo> PersistentProperties => Members.Where(m => m.IsPersistent);

        public IEnumerable<XPMemberInfo> AssociationListProperties => Members.Where(m => m.IsAssociationList);

        public IEnumerable<XPMemberInfo> ObjectProperties => Members.Where(m => m.ReferenceType != null);

        public XPMemberInfo FindMember(string memberName)
        {
            XPMemberInfo member;
            return memberName != null && Members != null && membersByName.TryGetValue(memberName, out member) ? member : null;
        }

        public XPMemberInfo GetMember(string memberName)
        {
            XPMemberInfo member = FindMember(memberName);
            if (member == null) throw new ArgumentException("The class " + ClassType.FullName + " has no member " + memberName);
            return member;
        }

        public bool IsAssignableTo(XPClassInfo other)
        {
            return other != null && other.ClassType.IsAssignableFrom(ClassType);
        }

        /// <summary>A new object of this class in the session, made through its (Session) constructor.</summary>
        public object CreateNewObject(Session session)
        {
            return Activator.CreateInstance(ClassType, session);
        }

        public object GetId(object theObject)
        {
            XPMemberInfo key = KeyProperty;
            return key == null || theObject == null ? null : key.GetValue(theObject);
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    public class XPMemberInfo
    {
        XPMemberInfo associated;
        bool associatedResolved;
        ValueConverter converter;
        bool converterResolved;

        internal XPMemberInfo(XPClassInfo owner, PropertyInfo property)
        {
            Owner = owner;
            Property = property;
            // What the attributes and the type say is read once: the session asks on every property change.
            IsKey = property.IsDefined(typeof(KeyAttribute), true);
            AssociationAttribute association = (AssociationAttribute)property.GetCustomAttributes(typeof(AssociationAttribute), true).FirstOrDefault();
            IsAssociation = association != null;
            AssociationName = association?.Name;
            IsAggregated = property.IsDefined(typeof(AggregatedAttribute), true);
            AliasExpression = ((PersistentAliasAttribute)property.GetCustomAttributes(typeof(PersistentAliasAttribute), true).FirstOrDefault())?.AliasExpression;
            IsAliased = AliasExpression != null;
            CollectionElementType = FindCollectionElementType(property.PropertyType, association);
            ReferenceType = typeof(XPBaseObject).IsAssignableFrom(property.PropertyType) ? property.PropertyType : null;
            IsPersistent = FindIsPersistent();
        }

        public XPClassInfo Owner { get; }

        public PropertyInfo Property { get; }

        public string Name => Property.Name;

        public Type MemberType => Property.PropertyType;

        public bool IsReadOnly => !Property.CanWrite || Property.GetSetMethod(true) == null;

        public bool IsKey { get; }

        public bool IsAssociation { get; }

        public bool IsAggregated { get; }

        public string AssociationName { get; }

        public bool IsAliased { get; }

        public string AliasExpression { get; }

        public int MappingFieldSize
        {
            get
            {
                object[] sizes = Property.GetCustomAttributes(typeof(SizeAttribute), true);
                return sizes.Length > 0 ? ((SizeAttribute)sizes[0]).Size : SizeAttribute.DefaultStringMappingFieldSize;
            }
        }

        public ValueConverter Converter
        {
            get
            {
                if (!converterResolved)
                {
                    object[] converters = Property.GetCustomAttributes(typeof(ValueConverterAttribute), true);
                    converter = converters.Length > 0 ? ((ValueConverterAttribute)converters[0]).Converter : null;
                    converterResolved = true;
                }
                return converter;
            }
        }

        /// <summary>The many end of an association: an XPCollection property marked [Association].</summary>
        public bool IsAssociationList => IsAssociation && CollectionElementType != null;

        public bool IsCollection => CollectionElementType != null;

        /// <summary>The element type of an XPCollection&lt;T&gt; member, or null.</summary>
        public Type CollectionElementType { get; }

        static Type FindCollectionElementType(Type memberType, AssociationAttribute association)
        {
            for (Type t = memberType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(XPCollection<>)) return t.GetGenericArguments()[0];
            }
            return typeof(XPBaseCollection).IsAssignableFrom(memberType) ? association?.ElementType : null;
        }

        /// <summary>The persistent class this member refers to, or null for a value member.</summary>
        public Type ReferenceType { get; }

        /// <summary>Stored: a writable value or reference member, or one marked [Persistent]; not [NonPersistent], not an alias, not a collection.</summary>
        public bool IsPersistent { get; }

        bool FindIsPersistent()
        {
            if (IsCollection || IsAliased || Property.IsDefined(typeof(NonPersistentAttribute), true)) return false;
            if (Property.IsDefined(typeof(PersistentAttribute), true)) return true;
            return Property.CanWrite && Property.GetSetMethod() != null && Property.GetGetMethod() != null;
        }

        /// <summary>
        /// The other end of an association: a member on the related class with an [Association] of
        /// the same name whose type points back to this member's class. Unnamed ends pair by type.
        /// </summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (associatedResolved) return associated;
            associatedResolved = true;
            if (!IsAssociation) return null;
            Type related = CollectionElementType ?? ReferenceType;
            if (related == null) return null;
            string name = AssociationName ?? string.Empty;
            List<XPMemberInfo> candidates = XPClassInfo.Get(related).Members
                .Where(m => m != this && m.IsAssociation && (m.AssociationName ?? string.Empty) == name)
                .Where(m => PointsTo(m, Owner.ClassType))
                .ToList();
            if (name.Length > 0 && candidates.Count > 1)
            {
                // A self-referencing many-to-many pair: the other end is the other collection.
                candidates = candidates.Where(m => m.Name != Name || related != Owner.ClassType).ToList();
            }
            associated = candidates.FirstOrDefault(m => (m.CollectionElementType ?? m.ReferenceType) == Owner.ClassType) ?? candidates.FirstOrDefault();
            return associated;
        }

        static bool PointsTo(XPMemberInfo member, Type ownerType)
        {
            Type target = member.CollectionElementType ?? member.ReferenceType;
            return target != null && (target.IsAssignableFrom(ownerType) || ownerType.IsAssignableFrom(target));
        }

        public object GetValue(object theObject)
        {
            return Property.GetValue(theObject, null);
        }

        public void SetValue(object theObject, object value)
        {
            MethodInfo setter = Property.GetSetMethod(true);
            if (setter != null) setter.Invoke(theObject, new[] { value });
        }

        public T FindAttributeInfo<T>() where T : Attribute
        {
            return (T)Property.GetCustomAttributes(typeof(T), true).FirstOrDefault();
        }

        public override string ToString()
        {
            return Owner.ClassType.Name + "." + Name;
        }
    }
}

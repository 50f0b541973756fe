// Stand-in for DevExpress.ExpressApp.DC (XAF type information and domain-component attributes): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DevExpress.ExpressApp.DC
{
    public interface ITypesInfo
    {
        ITypeInfo FindTypeInfo(Type type);
        ITypeInfo FindTypeInfo(string typeName);
        IEnumerable<ITypeInfo> PersistentTypes { get; }
        void RegisterEntity(Type type);
        void RefreshInfo(Type type);
    }

    public interface IBaseInfo
    {
        T FindAttribute<T>() where T : Attribute;
        T FindAttribute<T>(bool recursive) where T : Attribute;
        IEnumerable<T> FindAttributes<T>() where T : Attribute;
        IEnumerable<Attribute> Attributes { get; }
        void AddAttribute(Attribute attribute);
    }

    public interface ITypeInfo : IBaseInfo
    {
        Type Type { get; }
        string Name { get; }
        string FullName { get; }
        IEnumerable<IMemberInfo> Members { get; }
        IEnumerable<IMemberInfo> OwnMembers { get; }
        IMemberInfo FindMember(string name);
        IMemberInfo KeyMember { get; }
        IMemberInfo DefaultMember { get; }
        ITypeInfo Base { get; }
        bool IsPersistent { get; }
        bool IsInterface { get; }
        bool IsAbstract { get; }
        bool IsDomainComponent { get; }
        bool IsVisible { get; }
        bool Implements<T>();
        bool IsAssignableFrom(ITypeInfo typeInfo);
        IEnumerable<ITypeInfo> Descendants { get; }
        IMemberInfo CreateMember(string memberName, Type memberType);
    }

    public interface IMemberInfo : IBaseInfo
    {
        string Name { get; }
        string BindingName { get; }
        string DisplayName { get; }
        Type MemberType { get; }
        ITypeInfo MemberTypeInfo { get; }
        ITypeInfo Owner { get; }
        bool IsPublic { get; }
        bool IsProperty { get; }
        bool IsList { get; }
        Type ListElementType { get; }
        ITypeInfo ListElementTypeInfo { get; }
        bool IsPersistent { get; }
        bool IsVisible { get; }
        bool IsAggregated { get; }
        bool IsAssociation { get; }
        bool IsKey { get; }
        bool IsReadOnly { get; }
        bool IsCustom { get; }
        int Size { get; }
        object GetValue(object obj);
        void SetValue(object obj, object value);
    }

    /// <summary>Reflection-based type information, shared by the whole program.</summary>
    public class TypesInfo : ITypesInfo
    {
        private readonly Dictionary<Type, TypeInfo> types = new Dictionary<Type, TypeInfo>();
        private readonly Dictionary<string, TypeInfo> byName = new Dictionary<string, TypeInfo>();
        private readonly object sync = new object();

        public ITypeInfo FindTypeInfo(Type type)
        {
            if (type == null) return null;
            lock (sync)
            {
                TypeInfo info;
                if (!types.TryGetValue(type, out info))
                {
                    info = new TypeInfo(type, this);
                    types[type] = info;
                    if (type.FullName != null && !byName.ContainsKey(type.FullName)) byName[type.FullName] = info;
                }
                return info;
            }
        }

        public ITypeInfo FindTypeInfo(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            lock (sync)
            {
                TypeInfo known;
                if (byName.TryGetValue(typeName, out known)) return known;
            }
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try
                    {
                        type = assembly.GetType(typeName, false);
                    }
                    catch (Exception)
                    {
                        type = null;
                    }
                    if (type != null) break;
                }
            }
            return type == null ? null : FindTypeInfo(type);
        }

        public void RegisterEntity(Type type)
        {
            FindTypeInfo(type);
        }

        /// <summary>
        /// RefreshInfo does nothing in this stub, whereas XAF's RefreshInfo re-reads the type's
        /// metadata. Here no refresh is needed for members or attributes added at run time:
        /// OwnMembers appends the live customMembers list on every read, and FindAttribute searches
        /// the live addedAttributes list, so CreateMember and AddAttribute take effect at once.
        /// </summary>
        public void RefreshInfo(Type type)
        {
        }

        /// <summary>Registers every public class of the assembly.</summary>
        public void LoadTypes(Assembly assembly)
        {
            Type[] all;
            try
            {
                all = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                all = ex.Types.Where(x => x != null).ToArray();
            }
            foreach (Type type in all)
            {
                if (type.IsClass && !type.IsGenericTypeDefinition) FindTypeInfo(type);
            }
        }

        /// <summary>The business types: persistent classes and domain components (non-persistent ones too).</summary>
        public IEnumerable<ITypeInfo> PersistentTypes
        {
            get
            {
                lock (sync)
                {
                    return types.Values.Where(x => x.IsDomainComponent).Cast<ITypeInfo>().ToList();
                }
            }
        }

        internal IEnumerable<TypeInfo> AllTypes
        {
            get
            {
                lock (sync)
                {
                    return types.Values.ToList();
                }
            }
        }
    }

    public abstract class BaseInfo : IBaseInfo
    {
        private readonly List<Attribute> addedAttributes = new List<Attribute>();

        protected abstract IEnumerable<Attribute> GetOwnAttributes(bool recursive);

        public IEnumerable<Attribute> Attributes
        {
            get { return addedAttributes.Concat(GetOwnAttributes(true)); }
        }

        public T FindAttribute<T>() where T : Attribute
        {
            return FindAttribute<T>(true);
        }

        public T FindAttribute<T>(bool recursive) where T : Attribute
        {
            return addedAttributes.OfType<T>().LastOrDefault() ?? GetOwnAttributes(recursive).OfType<T>().FirstOrDefault();
        }

        public IEnumerable<T> FindAttributes<T>() where T : Attribute
        {
            return Attributes.OfType<T>();
        }

        public void AddAttribute(Attribute attribute)
        {
            if (attribute != null) addedAttributes.Add(attribute);
        }
    }

    public class TypeInfo : BaseInfo, ITypeInfo
    {
        private readonly TypesInfo store;
        private List<IMemberInfo> ownMembers;
        private readonly List<IMemberInfo> customMembers = new List<IMemberInfo>();

        public TypeInfo(Type type, TypesInfo store)
        {
            Type = type;
            this.store = store;
        }

        public Type Type { get; private set; }
        public string Name { get { return Type.Name; } }
        public string FullName { get { return Type.FullName; } }

        protected override IEnumerable<Attribute> GetOwnAttributes(bool recursive)
        {
            return Type.GetCustomAttributes(recursive).OfType<Attribute>();
        }

        public ITypeInfo Base
        {
            get { return Type.BaseType == null ? null : store.FindTypeInfo(Type.BaseType); }
        }

        public IEnumerable<IMemberInfo> OwnMembers
        {
            get
            {
                if (ownMembers == null)
                {
                    var list = new List<IMemberInfo>();
                    var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                    foreach (PropertyInfo property in Type.GetProperties(flags))
                    {
                        MethodInfo getter = property.GetGetMethod(true) ?? property.GetSetMethod(true);
                        if (property.GetIndexParameters().Length == 0 && getter != null && !getter.IsStatic) list.Add(new MemberInfo(this, property));
                    }
                    foreach (FieldInfo fieldInfo in Type.GetFields(flags))
                    {
                        if (fieldInfo.IsPublic && !fieldInfo.IsStatic) list.Add(new MemberInfo(this, fieldInfo));
                    }
                    ownMembers = list;
                }
                return ownMembers.Concat(customMembers);
            }
        }

        public IEnumerable<IMemberInfo> Members
        {
            get
            {
                var result = new List<IMemberInfo>();
                var names = new HashSet<string>();
                for (ITypeInfo info = this; info != null; info = info.Base)
                {
                    foreach (IMemberInfo member in info.OwnMembers)
                    {
                        if (names.Add(member.Name)) result.Add(member);
                    }
                }
                return result;
            }
        }

        public IMemberInfo FindMember(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                IMemberInfo first = FindMember(name.Substring(0, dot));
                IMemberInfo rest = first?.MemberTypeInfo?.FindMember(name.Substring(dot + 1));
                return rest == null ? null : new MemberPathInfo(this, name, first, rest);
            }
            return Members.FirstOrDefault(x => x.Name == name);
        }

        public IMemberInfo KeyMember
        {
            get { return Members.FirstOrDefault(x => x.IsKey) ?? FindMember("Oid") ?? FindMember("Id"); }
        }

        public IMemberInfo DefaultMember
        {
            get
            {
                var defaultProperty = FindAttribute<XafDefaultPropertyAttribute>();
                if (defaultProperty != null) return FindMember(defaultProperty.Name);
                var defaultPropertyAttr = FindAttribute<DefaultPropertyAttribute>();
                if (defaultPropertyAttr != null) return FindMember(defaultPropertyAttr.Name);
                // Else a member named Name (Title, Caption), else the first visible text member with "name" in its name.
                return FindMember("Name") ?? FindMember("Title") ?? FindMember("Caption")
                    ?? Members.FirstOrDefault(x => x.IsPublic && x.IsVisible && x.MemberType == typeof(string) && x.Name.IndexOf("Name", StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }

        public bool IsPersistent
        {
            get
            {
                if (!typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(Type) || Type.IsAbstract) return false;
                return Type.GetCustomAttributes(typeof(DevExpress.Xpo.NonPersistentAttribute), false).Length == 0;
            }
        }

        private bool hasPersistentDescendant;

        /// <summary>Whether a registered persistent class derives from this XPO class.</summary>
        internal bool HasPersistentDescendant
        {
            get
            {
                if (!hasPersistentDescendant && typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(Type))
                    hasPersistentDescendant = store.AllTypes.Any(x => x.IsPersistent && Type.IsAssignableFrom(x.Type));
                return hasPersistentDescendant;
            }
        }

        public bool IsInterface { get { return Type.IsInterface; } }
        public bool IsAbstract { get { return Type.IsAbstract; } }
        public bool IsDomainComponent { get { return IsPersistent || Type.IsDefined(typeof(DomainComponentAttribute), true); } }
        public bool IsVisible { get { var b = FindAttribute<BrowsableAttribute>(); return b == null || b.Browsable; } }

        public bool Implements<T>()
        {
            return typeof(T).IsAssignableFrom(Type);
        }

        public bool IsAssignableFrom(ITypeInfo typeInfo)
        {
            return typeInfo != null && Type.IsAssignableFrom(typeInfo.Type);
        }

        public IEnumerable<ITypeInfo> Descendants
        {
            get { return store.AllTypes.Where(x => x.Type != Type && Type.IsAssignableFrom(x.Type)).Cast<ITypeInfo>().ToList(); }
        }

        /// <summary>Adds a member that the class does not declare; its values are kept beside each object.</summary>
        public IMemberInfo CreateMember(string memberName, Type memberType)
        {
            IMemberInfo existing = customMembers.FirstOrDefault(x => x.Name == memberName);
            if (existing != null) return existing;
            var member = new MemberInfo(this, memberName, memberType);
            customMembers.Add(member);
            return member;
        }

        internal TypesInfo Store { get { return store; } }

        public override string ToString()
        {
            return FullName;
        }
    }

    public class MemberInfo : BaseInfo, IMemberInfo
    {
        private readonly PropertyInfo property;
        private readonly FieldInfo fieldInfo;
        private readonly ConditionalWeakTable<object, StrongBox<object>> customValues;

        internal MemberInfo(TypeInfo owner, PropertyInfo property)
        {
            OwnerInfo = owner;
            this.property = property;
            Name = property.Name;
            MemberType = property.PropertyType;
        }

        internal MemberInfo(TypeInfo owner, FieldInfo fieldInfo)
        {
            OwnerInfo = owner;
            this.fieldInfo = fieldInfo;
            Name = fieldInfo.Name;
            MemberType = fieldInfo.FieldType;
        }

        internal MemberInfo(TypeInfo owner, string name, Type memberType)
        {
            OwnerInfo = owner;
            Name = name;
            MemberType = memberType;
            customValues = new ConditionalWeakTable<object, StrongBox<object>>();
        }

        internal TypeInfo OwnerInfo { get; private set; }
        public ITypeInfo Owner { get { return OwnerInfo; } }
        public string Name { get; private set; }
        public string BindingName { get { return Name; } }
        public Type MemberType { get; private set; }

        public string DisplayName
        {
            get
            {
                var xaf = FindAttribute<XafDisplayNameAttribute>();
                if (xaf != null) return xaf.DisplayName;
                var dn = FindAttribute<DisplayNameAttribute>();
                return dn != null ? dn.DisplayName : Utils.CaptionHelper.SplitName(Name);
            }
        }

        public ITypeInfo MemberTypeInfo { get { return OwnerInfo.Store.FindTypeInfo(MemberType); } }

        protected override IEnumerable<Attribute> GetOwnAttributes(bool recursive)
        {
            if (property != null) return property.GetCustomAttributes(recursive).OfType<Attribute>();
            if (fieldInfo != null) return fieldInfo.GetCustomAttributes(recursive).OfType<Attribute>();
            return Enumerable.Empty<Attribute>();
        }

        public bool IsCustom { get { return customValues != null; } }

        public bool IsPublic
        {
            get
            {
                if (property != null) return property.GetGetMethod(false) != null;
                if (fieldInfo != null) return fieldInfo.IsPublic;
                return true;
            }
        }

        public bool IsProperty { get { return property != null || IsCustom; } }

        public bool IsList
        {
            get { return MemberType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(MemberType) && !MemberType.IsArray; }
        }

        public Type ListElementType
        {
            get
            {
                if (!IsList) return null;
                for (Type t = MemberType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericArguments().Length == 1) return t.GetGenericArguments()[0];
                }
                Type enumerable = MemberType.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
                return enumerable?.GetGenericArguments()[0];
            }
        }

        public ITypeInfo ListElementTypeInfo
        {
            get { Type t = ListElementType; return t == null ? null : OwnerInfo.Store.FindTypeInfo(t); }
        }

        public bool IsReadOnly
        {
            get
            {
                if (property != null) return !property.CanWrite || property.GetSetMethod(false) == null;
                if (fieldInfo != null) return fieldInfo.IsInitOnly;
                return false;
            }
        }

        public bool IsPersistent
        {
            get
            {
                // A [NonPersistent] XPO class is only not mapped itself: its members are stored by its persistent descendants.
                if (!OwnerInfo.IsPersistent && !OwnerInfo.HasPersistentDescendant) return false;
                if (FindAttribute<DevExpress.Xpo.NonPersistentAttribute>() != null) return false;
                if (FindAttribute<DevExpress.Xpo.PersistentAttribute>() != null) return true;
                if (IsCustom) return true;
                if (IsList) return false;
                if (property != null) return property.CanWrite && property.GetSetMethod(false) != null;
                return fieldInfo != null;
            }
        }

        public bool IsVisible
        {
            get { var b = FindAttribute<BrowsableAttribute>(); return IsPublic && (b == null || b.Browsable); }
        }

        public bool IsAggregated { get { return FindAttribute<DevExpress.Xpo.AggregatedAttribute>() != null; } }
        public bool IsAssociation { get { return FindAttribute<DevExpress.Xpo.AssociationAttribute>() != null; } }

        public bool IsKey
        {
            get { return FindAttribute<DevExpress.Xpo.KeyAttribute>() != null || FindAttribute<DevExpress.ExpressApp.Data.KeyAttribute>() != null; }
        }

        public int Size
        {
            get
            {
                var size = FindAttribute<FieldSizeAttribute>();
                return size != null ? size.Size : DevExpress.Xpo.SizeAttribute.DefaultStringMappingFieldSize;
            }
        }

        public object GetValue(object obj)
        {
            if (obj == null) return null;
            if (property != null) return property.GetValue(obj, null);
            if (fieldInfo != null) return fieldInfo.GetValue(obj);
            StrongBox<object> box;
            // A persistent object keeps the value among its own (stored and loaded with it); other objects beside them.
            object value = obj is DevExpress.Xpo.XPBaseObject xpo ? xpo.GetMemberValue(Name) : customValues.TryGetValue(obj, out box) ? box.Value : null;
            return value ?? (MemberType.IsValueType ? Activator.CreateInstance(MemberType) : null);
        }

        public void SetValue(object obj, object value)
        {
            if (obj == null) return;
            if (property != null) { property.SetValue(obj, value, null); return; }
            if (fieldInfo != null) { fieldInfo.SetValue(obj, value); return; }
            if (obj is DevExpress.Xpo.XPBaseObject xpo) { xpo.SetMemberValue(Name, value); return; }
            customValues.GetValue(obj, x => new StrongBox<object>()).Value = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A dotted member path such as "Customer.Name".</summary>
    internal class MemberPathInfo : BaseInfo, IMemberInfo
    {
        private readonly IMemberInfo first;
        private readonly IMemberInfo last;

        public MemberPathInfo(ITypeInfo owner, string name, IMemberInfo first, IMemberInfo last)
        {
            Owner = owner;
            Name = name;
            this.first = first;
            this.last = last;
        }

        protected override IEnumerable<Attribute> GetOwnAttributes(bool recursive) { return last.Attributes; }
        public string Name { get; private set; }
        public string BindingName { get { return Name; } }
        public string DisplayName { get { return last.DisplayName; } }
        public Type MemberType { get { return last.MemberType; } }
        public ITypeInfo MemberTypeInfo { get { return last.MemberTypeInfo; } }
        public ITypeInfo Owner { get; private set; }
        public bool IsPublic { get { return last.IsPublic; } }
        public bool IsProperty { get { return last.IsProperty; } }
        public bool IsList { get { return last.IsList; } }
        public Type ListElementType { get { return last.ListElementType; } }
        public ITypeInfo ListElementTypeInfo { get { return last.ListElementTypeInfo; } }
        public bool IsPersistent { get { return false; } }
        public bool IsVisible { get { return last.IsVisible; } }
        public bool IsAggregated { get { return false; } }
        public bool IsAssociation { get { return false; } }
        public bool IsKey { get { return false; } }
        public bool IsReadOnly { get { return last.IsReadOnly; } }
        public bool IsCustom { get { return false; } }
        public int Size { get { return last.Size; } }

        public object GetValue(object obj)
        {
            object middle = first.GetValue(obj);
            return middle == null ? null : last.GetValue(middle);
        }

        public void SetValue(object obj, object value)
        {
            object middle = first.GetValue(obj);
            if (middle != null) last.SetValue(middle, value);
        }
    }

    /// <summary>A store of non-persistent entities (not used by this stand-in's providers).</summary>
    public interface IEntityStore
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class XafDisplayNameAttribute : DisplayNameAttribute
    {
        public XafDisplayNameAttribute(string displayName) : base(displayName) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class XafDefaultPropertyAttribute : Attribute
    {
        public XafDefaultPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public class DomainComponentAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DomainLogicAttribute : Attribute
    {
        public DomainLogicAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }
    }

    /// <summary>Marks a member whose value must be set; validation reads it.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class FieldSizeAttribute : Attribute
    {
        public const int Unlimited = -1;

        public FieldSizeAttribute(int size)
        {
            Size = size;
        }

        public int Size { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CalculatedAttribute : Attribute
    {
        public CalculatedAttribute(string expression)
        {
            Expression = expression;
        }

        public string Expression { get; private set; }
    }
}

namespace DevExpress.ExpressApp
{
    public static class XafTypesInfo
    {
        private static DevExpress.ExpressApp.DC.TypesInfo instance = new DevExpress.ExpressApp.DC.TypesInfo();

        public static DevExpress.ExpressApp.DC.ITypesInfo Instance
        {
            get { return instance; }
        }

        public static void SetInstance(DevExpress.ExpressApp.DC.TypesInfo typesInfo)
        {
            instance = typesInfo ?? new DevExpress.ExpressApp.DC.TypesInfo();
        }
    }

}

namespace DevExpress.ExpressApp.DC.Xpo
{
    /// <summary>Marks the XPO-backed source of type information (kept for the program's using directives).</summary>
    public class XpoTypeInfoSource
    {
        /// <summary>
        /// This stub only keeps the TypesInfo it is given and never uses it. XAF's
        /// XpoTypeInfoSource instead supplies XPO-based metadata to the type information system.
        /// </summary>
        public XpoTypeInfoSource(DevExpress.ExpressApp.DC.TypesInfo typesInfo)
        {
            TypesInfo = typesInfo;
        }

        public DevExpress.ExpressApp.DC.TypesInfo TypesInfo { get; private set; }
    }
}

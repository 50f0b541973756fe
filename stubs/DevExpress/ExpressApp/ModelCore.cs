// Stand-in for DevExpress.ExpressApp.Model.Core (model nodes that implement the IModel* interfaces): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp.Model.Core
{
    /// <summary>
    /// A node of the application model. It keeps named values and child nodes, remembers the
    /// changes made to it so that Undo can revert them (and the user's differences can be
    /// written), and is the base of the classes that ModelNodeFactory builds at run time for the
    /// IModel* interfaces.
    /// </summary>
    public class ModelNode : IModelNode
    {
        private static readonly object Absent = new object();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<ModelNode> nodes = new List<ModelNode>();
        private readonly Dictionary<string, object> originalValues = new Dictionary<string, object>();
        private readonly List<KeyValuePair<int, ModelNode>> removedNodes = new List<KeyValuePair<int, ModelNode>>();
        private readonly List<ModelNode> addedNodes = new List<ModelNode>();
        private Dictionary<string, ModelNode> index;
        private string id;

        public ModelNode()
        {
        }

        /// <summary>The IModel* interface this node was created for.</summary>
        public Type NodeType { get; internal set; }

        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                if (Parent != null) Parent.index = null;
            }
        }

        /// <summary>The parent node; a removed node keeps the parent it was removed from.</summary>
        public ModelNode Parent { get; private set; }

        /// <summary>True after Remove (until Undo puts the node back).</summary>
        public bool IsRemoved { get; private set; }

        /// <summary>True for a child that stands for a node property of its parent (Views, Items, Layout...).</summary>
        internal bool IsPropertyNode { get; set; }

        IModelNode IModelNode.Parent
        {
            get { return Parent; }
        }

        public ModelApplicationBase Root
        {
            get
            {
                ModelNode node = this;
                while (node.Parent != null) node = node.Parent;
                return node as ModelApplicationBase;
            }
        }

        public IModelApplication Application
        {
            get { return Root as IModelApplication; }
        }

        public int NodeCount
        {
            get { return nodes.Count; }
        }

        public int? Index
        {
            get
            {
                object value;
                if (values.TryGetValue("Index", out value)) return ConvertValue<int?>(value);
                return Parent == null || IsRemoved ? (int?)null : Parent.nodes.IndexOf(this);
            }
            set { SetValue<int?>("Index", value); }
        }

        internal IList<ModelNode> Nodes
        {
            get { return nodes; }
        }

        private bool Tracking
        {
            get { ModelApplicationBase root = Root; return root == null || root.TrackChanges; }
        }

        // ----- child nodes -----

        public IModelNode GetNode(int index)
        {
            return index >= 0 && index < nodes.Count ? nodes[index] : null;
        }

        /// <summary>The child with the id; a node property of the node's interfaces (e.g. "Filters") is made on first use.</summary>
        public IModelNode GetNode(string id)
        {
            ModelNode node = FindChild(id);
            if (node != null || id == null) return node;
            Type propertyType = ModelNodeFactory.FindNodeProperty(GetType(), id);
            return propertyType == null ? null : GetChildNode(id, propertyType);
        }

        /// <summary>The child with the id, without making property nodes.</summary>
        public ModelNode FindChild(string id)
        {
            if (id == null) return null;
            if (index == null)
            {
                index = new Dictionary<string, ModelNode>();
                foreach (ModelNode child in nodes)
                {
                    if (child.Id != null && !index.ContainsKey(child.Id)) index[child.Id] = child;
                }
            }
            ModelNode node;
            return index.TryGetValue(id, out node) ? node : null;
        }

        public T AddNode<T>(string id) where T : IModelNode
        {
            return (T)(object)AddNode(typeof(T), id, true);
        }

        public T AddNode<T>() where T : IModelNode
        {
            return AddNode<T>(null);
        }

        public ModelNode AddNode(Type nodeType, string id)
        {
            return AddNode(nodeType, id, true);
        }

        internal ModelNode AddNode(Type nodeType, string id, bool track)
        {
            ModelApplicationBase root = Root ?? this as ModelApplicationBase;
            ModelNode node = ModelNodeFactory.CreateNode(nodeType, root);
            node.Id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;
            AttachNode(node, nodes.Count, track);
            ModelNodeFactory.RunGenerators(node);
            return node;
        }

        /// <summary>Adds a node that belongs to the generated model: Undo keeps it.</summary>
        public ModelNode AddGeneratedNode(Type nodeType, string id)
        {
            return AddNode(nodeType, id, false);
        }

        internal void AttachNode(ModelNode node, int position, bool track)
        {
            if (node.Parent != null && !node.IsRemoved)
            {
                node.Parent.nodes.Remove(node);
                node.Parent.index = null;
            }
            node.Parent = this;
            node.IsRemoved = false;
            nodes.Insert(Math.Max(0, Math.Min(position, nodes.Count)), node);
            index = null;
            if (track && Tracking) addedNodes.Add(node);
        }

        public void Remove()
        {
            if (Parent == null || IsRemoved) return;
            ModelNode parent = Parent;
            int position = parent.nodes.IndexOf(this);
            parent.nodes.Remove(this);
            parent.index = null;
            if (parent.Tracking)
            {
                if (!parent.addedNodes.Remove(this)) parent.removedNodes.Add(new KeyValuePair<int, ModelNode>(position, this));
            }
            IsRemoved = true;
        }

        public void ClearNodes()
        {
            foreach (ModelNode node in nodes.ToList()) node.Remove();
        }

        /// <summary>Returns the child node that stands for a get-only node property, creating it on first use.</summary>
        public ModelNode GetChildNode(string name, Type nodeType)
        {
            ModelNode node = FindChild(name);
            if (node == null)
            {
                node = AddNode(nodeType, name, false);
                node.IsPropertyNode = true;
            }
            return node;
        }

        // ----- values -----

        public bool HasValue(string name)
        {
            return values.ContainsKey(name);
        }

        public void ClearValue(string name)
        {
            RememberOriginal(name);
            values.Remove(name);
        }

        public T GetValue<T>(string name)
        {
            object value;
            if (values.TryGetValue(name, out value)) return ConvertValue<T>(value);
            return default(T);
        }

        public void SetValue<T>(string name, T value)
        {
            RememberOriginal(name);
            values[name] = value;
        }

        /// <summary>Sets a value that belongs to the generated model: Undo keeps it.</summary>
        public void SetGeneratedValue(string name, object value)
        {
            values[name] = value;
        }

        private void RememberOriginal(string name)
        {
            if (!Tracking || originalValues.ContainsKey(name)) return;
            object old;
            originalValues[name] = values.TryGetValue(name, out old) ? old : Absent;
        }

        /// <summary>
        /// Reads a typed model property: the stored value (an id stored for a node-typed property
        /// is looked up), else the value computed by a [DomainLogic] class (Get_Name), else
        /// [DefaultValue], else the type's default.
        /// </summary>
        public T GetPropertyValue<T>(string name, Type declaringInterface)
        {
            object value;
            if (values.TryGetValue(name, out value))
            {
                if (value is string text && typeof(IModelNode).IsAssignableFrom(typeof(T)))
                {
                    object found = ResolveReference(text, typeof(T));
                    return found is T ? (T)found : default(T);
                }
                return ConvertValue<T>(value);
            }
            object computed;
            if (ModelNodeFactory.TryComputeValue(this, name, out computed)) return ConvertValue<T>(computed);
            PropertyInfo property = declaringInterface == null ? null : declaringInterface.GetProperty(name);
            var defaultValue = property == null ? null : property.GetCustomAttributes(typeof(DefaultValueAttribute), true).OfType<DefaultValueAttribute>().FirstOrDefault();
            if (defaultValue != null) return ConvertValue<T>(defaultValue.Value);
            return default(T);
        }

        /// <summary>Finds the node a stored id stands for: a class, a view item of the enclosing view, a member, a view.</summary>
        public object ResolveReference(string text, Type nodeType)
        {
            if (string.IsNullOrEmpty(text)) return null;
            var application = Root as IModelApplication;
            if (typeof(IModelClass).IsAssignableFrom(nodeType))
            {
                return application == null ? null : ModelGenerator.FindClass(application, text);
            }
            if (typeof(IModelMember).IsAssignableFrom(nodeType))
            {
                return ModelGenerator.FindMember(ModelGenerator.FindOwner<IModelObjectView>(this)?.ModelClass, text);
            }
            if (typeof(IModelViewItem).IsAssignableFrom(nodeType))
            {
                var view = ModelGenerator.FindOwner<IModelCompositeView>(this);
                return view?.Items == null ? null : ((ModelNode)view.Items).FindChild(text);
            }
            if (typeof(IModelView).IsAssignableFrom(nodeType))
            {
                return application?.Views == null ? null : ((ModelNode)application.Views).FindChild(text);
            }
            return null;
        }

        internal static T ConvertValue<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T) return (T)value;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (value is string text)
                {
                    if (text.Length == 0 && (target.IsValueType || target == typeof(Type))) return default(T);
                    if (target.IsEnum) return (T)Enum.Parse(target, text, true);
                    if (target == typeof(Type)) return (T)(object)Utils.ReflectionHelper.FindType(text);
                    TypeConverter converter = TypeDescriptor.GetConverter(target);
                    if (converter.CanConvertFrom(typeof(string))) return (T)converter.ConvertFromInvariantString(text);
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
            return default(T);
        }

        // ----- undo and differences -----

        /// <summary>Reverts the changes made to this node and its children since the model was loaded.</summary>
        public void Undo()
        {
            foreach (ModelNode added in addedNodes.ToList())
            {
                nodes.Remove(added);
                added.IsRemoved = true;
            }
            addedNodes.Clear();
            foreach (var removed in removedNodes.AsEnumerable().Reverse().ToList())
            {
                removed.Value.Parent = this;
                removed.Value.IsRemoved = false;
                nodes.Insert(Math.Min(removed.Key, nodes.Count), removed.Value);
            }
            removedNodes.Clear();
            index = null;
            foreach (var original in originalValues)
            {
                if (original.Value == Absent) values.Remove(original.Key);
                else values[original.Key] = original.Value;
            }
            originalValues.Clear();
            foreach (ModelNode child in nodes) child.Undo();
        }

        /// <summary>Whether this node or a child was changed since the model was loaded.</summary>
        public bool IsModified
        {
            get { return addedNodes.Count > 0 || removedNodes.Count > 0 || originalValues.Count > 0 || nodes.Any(x => x.IsModified); }
        }

        /// <summary>Makes the current state the one Undo returns to.</summary>
        public void AcceptChanges()
        {
            addedNodes.Clear();
            removedNodes.Clear();
            originalValues.Clear();
            foreach (ModelNode child in nodes) child.AcceptChanges();
        }

        internal IEnumerable<KeyValuePair<string, object>> Values
        {
            get { return values; }
        }

        /// <summary>Names of the values changed since the model was loaded.</summary>
        internal IEnumerable<string> ChangedValueNames
        {
            get { return originalValues.Keys; }
        }

        internal bool IsAddedChild(ModelNode child)
        {
            return addedNodes.Contains(child);
        }

        internal IEnumerable<ModelNode> RemovedChildren
        {
            get { return removedNodes.Select(x => x.Value); }
        }

        public override string ToString()
        {
            return Id ?? base.ToString();
        }
    }

    /// <summary>A model node whose children form a typed list (IModelList&lt;T&gt;).</summary>
    public class ModelNodeList<T> : ModelNode, IModelList<T> where T : IModelNode
    {
        private IEnumerable<T> Items
        {
            get { return Nodes.OfType<T>(); }
        }

        public T this[string id]
        {
            get { return FindChild(id) is T item ? item : default(T); }
        }

        public T this[int index]
        {
            get { return Items.ElementAt(index); }
            set { Insert(index, value); }
        }

        public int Count
        {
            get { return Items.Count(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            if (item is ModelNode node) AttachNode(node, Nodes.Count, true);
        }

        public void Clear()
        {
            ClearNodes();
        }

        public bool Contains(T item)
        {
            return Items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.ToList().CopyTo(array, arrayIndex);
        }

        public int IndexOf(T item)
        {
            return Items.ToList().IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            if (item is ModelNode node) AttachNode(node, index, true);
        }

        public bool Remove(T item)
        {
            if (item is ModelNode node && node.Parent == this)
            {
                node.Remove();
                return true;
            }
            return false;
        }

        public void RemoveAt(int index)
        {
            T item = this[index];
            Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The root node of the application model.</summary>
    public class ModelApplicationBase : ModelNode
    {
        private readonly List<string> aspects = new List<string> { string.Empty };

        public ModelApplicationBase()
        {
            Extenders = new ModelInterfaceExtenders();
            TrackChanges = true;
            CurrentAspect = string.Empty;
        }

        /// <summary>Extra interfaces each model node interface gets (from the modules' ExtendModelInterfaces).</summary>
        public ModelInterfaceExtenders Extenders { get; private set; }

        /// <summary>When true, changes are recorded so that ModelNode.Undo can revert them.</summary>
        public bool TrackChanges { get; set; }

        public string CurrentAspect { get; set; }

        /// <summary>The added aspects (languages); the default aspect is not among them.</summary>
        public IEnumerable<string> GetAspectNames()
        {
            return aspects.Where(a => a.Length > 0);
        }

        public void AddAspect(string aspect)
        {
            if (!aspects.Contains(aspect)) aspects.Add(aspect);
        }

        /// <summary>Creates an application model node whose children implement the given interfaces, extended as registered.</summary>
        public static ModelApplicationBase Create(ModelInterfaceExtenders extenders)
        {
            var probe = new ModelApplicationBase();
            if (extenders != null) probe.Extenders = extenders;
            var root = (ModelApplicationBase)ModelNodeFactory.CreateNode(typeof(IModelApplication), probe);
            root.Extenders = probe.Extenders;
            root.Id = "Application";
            return root;
        }
    }

    public class ModelViewNode : ModelNode
    {
        public IModelObjectView AsObjectView
        {
            get { return this as IModelObjectView; }
        }
    }

    public class ModelColumnsNode : ModelNodeList<IModelColumn>
    {
        public IEnumerable<IModelColumn> GetVisibleColumns()
        {
            return this.Where(x => x.Index == null || x.Index >= 0).OrderBy(x => x.Index ?? 0).ToList();
        }
    }

    public class ModelBOModelNode : ModelNodeList<IModelClass>
    {
        public IModelClass GetClass(Type type)
        {
            if (type == null) return null;
            IModelClass modelClass = this[type.FullName];
            if (modelClass == null && (type.IsClass || type.IsInterface) && XafTypesInfo.Instance.FindTypeInfo(type) != null)
            {
                modelClass = (IModelClass)AddGeneratedNode(typeof(IModelClass), type.FullName);
            }
            return modelClass;
        }
    }

    public class ModelClassNode : ModelNode
    {
        public string Name
        {
            get { return Id; }
        }

        public string ShortName
        {
            get { return TypeInfo != null ? TypeInfo.Name : Id; }
        }

        private ITypeInfo typeInfo;

        public ITypeInfo TypeInfo
        {
            get
            {
                if (typeInfo == null || typeInfo.FullName != Id) typeInfo = XafTypesInfo.Instance.FindTypeInfo(Id);
                return typeInfo;
            }
        }

        public string Caption
        {
            get { return HasValue("Caption") ? GetValue<string>("Caption") : Utils.CaptionHelper.GetTypeCaption(TypeInfo?.Type); }
            set { SetValue("Caption", value); }
        }

        public IModelClass BaseClass
        {
            get
            {
                Type baseType = TypeInfo?.Type?.BaseType;
                return baseType == null ? null : (Parent as ModelBOModelNode)?.GetClass(baseType);
            }
        }

        public IModelBOModelClassMembers OwnMembers
        {
            get
            {
                var members = (IModelBOModelClassMembers)GetChildNode("OwnMembers", typeof(IModelBOModelClassMembers));
                if (((ModelNode)members).NodeCount == 0 && TypeInfo != null)
                {
                    foreach (IMemberInfo member in TypeInfo.Members.Where(x => x.IsPublic))
                    {
                        ModelNode node = ((ModelNode)members).AddGeneratedNode(typeof(IModelMember), member.Name);
                        foreach (ModelDefaultAttribute attribute in member.FindAttributes<ModelDefaultAttribute>()) node.SetGeneratedValue(attribute.PropertyName, attribute.PropertyValue);
                    }
                }
                return members;
            }
        }

        /// <summary>
        /// In this stub AllMembers returns only the OwnMembers list. In XAF, AllMembers also
        /// includes the members the class inherits from its base classes.
        /// </summary>
        public IModelList<IModelMember> AllMembers
        {
            get { return OwnMembers; }
        }

        /// <summary>
        /// In this stub FindMember searches only OwnMembers, the same list FindOwnMember uses.
        /// XAF's FindMember searches AllMembers, so it also finds members declared on base classes.
        /// </summary>
        public IModelMember FindMember(string memberName)
        {
            return OwnMembers[memberName];
        }

        public IModelMember FindOwnMember(string memberName)
        {
            return OwnMembers[memberName];
        }
    }

    public class ModelMemberNode : ModelNode
    {
        public string Name
        {
            get { return Id; }
        }

        public IModelClass ModelClass
        {
            get
            {
                for (ModelNode node = Parent; node != null; node = node.Parent)
                {
                    if (node is IModelClass modelClass) return modelClass;
                }
                return null;
            }
        }

        public IMemberInfo MemberInfo
        {
            get { return ModelClass?.TypeInfo?.FindMember(Id); }
        }

        public Type Type
        {
            get { return MemberInfo?.MemberType; }
        }

        public bool IsCalculated
        {
            get { return MemberInfo != null && MemberInfo.FindAttribute<CalculatedAttribute>() != null; }
        }

        public bool IsCustomField
        {
            get { return MemberInfo != null && MemberInfo.IsCustom; }
        }
    }

    /// <summary>Fills a model node with generated child nodes ([ModelNodesGenerator]).</summary>
    public abstract class ModelNodesGeneratorBase
    {
        public void GenerateNodes(ModelNode node)
        {
            GenerateNodesCore(node);
        }

        protected abstract void GenerateNodesCore(ModelNode node);
    }

    /// <summary>
    /// Builds, at run time, a class for each model interface (plus its registered extenders):
    /// it derives from the matching node class above and implements every interface property
    /// through the node's values or child nodes.
    /// </summary>
    public static class ModelNodeFactory
    {
        private static readonly Dictionary<string, Type> builtTypes = new Dictionary<string, Type>();
        private static readonly List<Type> domainLogics = new List<Type>();
        private static ModuleBuilder moduleBuilder;
        private static readonly object sync = new object();

        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> logicMethods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static readonly Dictionary<Tuple<Type, string>, Type> nodeProperties = new Dictionary<Tuple<Type, string>, Type>();

        /// <summary>Registers a [DomainLogic] class whose static Get_Name(node) methods compute property values.</summary>
        public static void RegisterDomainLogic(Type logicType)
        {
            lock (sync)
            {
                if (!domainLogics.Contains(logicType)) domainLogics.Insert(0, logicType);
                logicMethods.Clear();
            }
        }

        /// <summary>Computes a value nobody set: the program's [DomainLogic] classes first, then the stand-in's defaults (ModelDefaultsLogic).</summary>
        internal static bool TryComputeValue(ModelNode node, string name, out object value)
        {
            value = null;
            var key = Tuple.Create(node.GetType(), name);
            MethodInfo method;
            lock (sync)
            {
                if (!logicMethods.TryGetValue(key, out method))
                {
                    method = FindLogicMethod(node.GetType(), name);
                    logicMethods[key] = method;
                }
            }
            if (method == null) return false;
            try
            {
                value = method.Invoke(null, new object[] { node });
            }
            catch (TargetInvocationException)
            {
                value = null;
            }
            return true;
        }

        private static MethodInfo FindLogicMethod(Type nodeClass, string name)
        {
            foreach (Type logic in domainLogics.Concat(ModelDefaultsLogic.LogicTypes))
            {
                foreach (DomainLogicAttribute attribute in logic.GetCustomAttributes(typeof(DomainLogicAttribute), false))
                {
                    if (attribute.InterfaceType == null || !attribute.InterfaceType.IsAssignableFrom(nodeClass)) continue;
                    MethodInfo method = logic.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                        .FirstOrDefault(x => x.Name == "Get_" + name && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(nodeClass));
                    if (method != null) return method;
                }
            }
            return null;
        }

        /// <summary>The node type of a get-only node property with this name on the node class's interfaces (null when none).</summary>
        internal static Type FindNodeProperty(Type nodeClass, string name)
        {
            var key = Tuple.Create(nodeClass, name);
            lock (sync)
            {
                Type result;
                if (nodeProperties.TryGetValue(key, out result)) return result;
                foreach (Type iface in nodeClass.GetInterfaces())
                {
                    PropertyInfo property = iface.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (property != null && !property.CanWrite && property.PropertyType.IsInterface && typeof(IModelNode).IsAssignableFrom(property.PropertyType))
                    {
                        result = property.PropertyType;
                        break;
                    }
                }
                nodeProperties[key] = result;
                return result;
            }
        }

        public static ModelNode CreateNode(Type nodeType, ModelApplicationBase root)
        {
            if (!nodeType.IsInterface)
            {
                var plain = (ModelNode)Activator.CreateInstance(nodeType);
                plain.NodeType = nodeType;
                return plain;
            }
            var interfaces = new List<Type> { nodeType };
            if (root != null)
            {
                // An extender interface may itself be extended (IModelLayoutGroup -> IModelWinLayoutGroup -> its extenders).
                for (int i = 0; i < interfaces.Count; i++)
                {
                    foreach (Type target in new[] { interfaces[i] }.Concat(interfaces[i].GetInterfaces()))
                    {
                        foreach (Type extender in root.Extenders.GetInterfaceExtenders(target))
                        {
                            if (!interfaces.Contains(extender)) interfaces.Add(extender);
                        }
                    }
                }
            }
            Type type = GetNodeClass(interfaces);
            var node = (ModelNode)Activator.CreateInstance(type);
            node.NodeType = nodeType;
            return node;
        }

        internal static void RunGenerators(ModelNode node)
        {
            if (node.NodeType == null || !node.NodeType.IsInterface) return;
            var attribute = node.NodeType.GetCustomAttributes(typeof(ModelNodesGeneratorAttribute), true).OfType<ModelNodesGeneratorAttribute>().FirstOrDefault();
            if (attribute == null) return;
            var generator = Activator.CreateInstance(attribute.GeneratorType) as ModelNodesGeneratorBase;
            if (generator == null) return;
            ModelApplicationBase root = node.Root;
            bool tracking = root != null && root.TrackChanges;
            if (root != null) root.TrackChanges = false;
            try
            {
                generator.GenerateNodes(node);
            }
            finally
            {
                if (root != null) root.TrackChanges = tracking;
            }
        }

        private static Type ChooseBaseClass(IEnumerable<Type> interfaces)
        {
            var all = interfaces.SelectMany(x => new[] { x }.Concat(x.GetInterfaces())).Distinct().ToList();
            if (all.Contains(typeof(IModelApplication))) return typeof(ModelApplicationBase);
            if (all.Contains(typeof(IModelColumns))) return typeof(ModelColumnsNode);
            if (all.Contains(typeof(IModelBOModel))) return typeof(ModelBOModelNode);
            if (all.Contains(typeof(IModelClass))) return typeof(ModelClassNode);
            if (all.Contains(typeof(IModelMember))) return typeof(ModelMemberNode);
            if (all.Contains(typeof(IModelView))) return typeof(ModelViewNode);
            Type list = all.FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IModelList<>));
            if (list != null) return typeof(ModelNodeList<>).MakeGenericType(list.GetGenericArguments()[0]);
            return typeof(ModelNode);
        }

        private static Type GetNodeClass(IList<Type> interfaces)
        {
            string key = string.Join(";", interfaces.Select(x => x.AssemblyQualifiedName));
            lock (sync)
            {
                Type type;
                if (builtTypes.TryGetValue(key, out type)) return type;
                type = BuildType(interfaces);
                builtTypes[key] = type;
                return type;
            }
        }

        private static Type BuildType(IList<Type> interfaces)
        {
            if (moduleBuilder == null)
            {
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("DevExpress.ExpressApp.Model.Generated"), AssemblyBuilderAccess.Run);
                moduleBuilder = assembly.DefineDynamicModule("DevExpress.ExpressApp.Model.Generated");
            }
            Type baseClass = ChooseBaseClass(interfaces);
            string name = "ModelNode_" + interfaces[0].Name + "_" + builtTypes.Count;
            TypeBuilder builder = moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.Class, baseClass);
            var all = interfaces.SelectMany(x => new[] { x }.Concat(x.GetInterfaces())).Distinct().ToList();
            foreach (Type iface in all)
            {
                builder.AddInterfaceImplementation(iface);
            }
            foreach (Type iface in all)
            {
                if (iface.IsAssignableFrom(baseClass)) continue;
                ImplementInterface(builder, baseClass, iface);
            }
            return builder.CreateType();
        }

        private static void ImplementInterface(TypeBuilder builder, Type baseClass, Type iface)
        {
            foreach (MethodInfo method in iface.GetMethods())
            {
                ParameterInfo[] parameters = method.GetParameters();
                MethodBuilder impl = builder.DefineMethod(iface.FullName + "." + method.Name,
                    MethodAttributes.Private | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Virtual | MethodAttributes.Final,
                    method.ReturnType, parameters.Select(x => x.ParameterType).ToArray());
                if (method.IsGenericMethodDefinition)
                {
                    Type[] generic = method.GetGenericArguments();
                    impl.DefineGenericParameters(generic.Select(x => x.Name).ToArray());
                }
                ILGenerator il = impl.GetILGenerator();
                if (!EmitDelegateToBase(il, baseClass, method, parameters))
                {
                    if (!EmitPropertyAccess(il, iface, method, parameters))
                    {
                        EmitDefaultReturn(il, method.ReturnType);
                    }
                }
                builder.DefineMethodOverride(impl, method);
            }
        }

        private static bool EmitDelegateToBase(ILGenerator il, Type baseClass, MethodInfo method, ParameterInfo[] parameters)
        {
            if (method.IsGenericMethodDefinition) return false;
            MethodInfo target = baseClass.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method.Name && !x.IsGenericMethodDefinition
                    && x.ReturnType == method.ReturnType
                    && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters.Select(p => p.ParameterType)));
            if (target == null && method.IsSpecialName && method.Name.StartsWith("get_") && parameters.Length == 0)
            {
                // A base property with a more specific type can serve a getter (e.g. Parent).
                PropertyInfo property = baseClass.GetProperty(method.Name.Substring(4), BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetGetMethod() != null && method.ReturnType.IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                {
                    target = property.GetGetMethod();
                }
            }
            if (target == null) return false;
            il.Emit(OpCodes.Ldarg_0);
            for (int i = 0; i < parameters.Length; i++) il.Emit(OpCodes.Ldarg, i + 1);
            il.Emit(OpCodes.Call, target);
            il.Emit(OpCodes.Ret);
            return true;
        }

        private static bool EmitPropertyAccess(ILGenerator il, Type iface, MethodInfo method, ParameterInfo[] parameters)
        {
            if (!method.IsSpecialName) return false;
            if (method.Name.StartsWith("get_") && parameters.Length == 0)
            {
                string propertyName = method.Name.Substring(4);
                PropertyInfo property = iface.GetProperty(propertyName);
                Type type = method.ReturnType;
                bool childNode = typeof(IModelNode).IsAssignableFrom(type) && type.IsInterface && (property == null || !property.CanWrite);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, propertyName);
                if (childNode)
                {
                    il.Emit(OpCodes.Ldtoken, type);
                    il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
                    il.Emit(OpCodes.Call, typeof(ModelNode).GetMethod("GetChildNode"));
                    il.Emit(OpCodes.Castclass, type);
                }
                else
                {
                    il.Emit(OpCodes.Ldtoken, iface);
                    il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
                    il.Emit(OpCodes.Call, typeof(ModelNode).GetMethod("GetPropertyValue").MakeGenericMethod(type));
                }
                il.Emit(OpCodes.Ret);
                return true;
            }
            if (method.Name.StartsWith("set_") && parameters.Length == 1)
            {
                string propertyName = method.Name.Substring(4);
                Type type = parameters[0].ParameterType;
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, propertyName);
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Call, typeof(ModelNode).GetMethod("SetValue").MakeGenericMethod(type));
                il.Emit(OpCodes.Ret);
                return true;
            }
            return false;
        }

        private static void EmitDefaultReturn(ILGenerator il, Type returnType)
        {
            if (returnType != typeof(void))
            {
                LocalBuilder local = il.DeclareLocal(returnType);
                il.Emit(OpCodes.Ldloca, local);
                il.Emit(OpCodes.Initobj, returnType);
                il.Emit(OpCodes.Ldloc, local);
            }
            il.Emit(OpCodes.Ret);
        }
    }
}

// Stand-in for the XAF model generators and model differences (default views from business classes, .xafml reading and writing): only what NorneVio needs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Model.Core
{
    /// <summary>
    /// Builds the generated part of the application model from type information: a class node
    /// per business class with its default list, detail and lookup list views (columns, items
    /// and layout from the visible members), nested list views for collections, and navigation
    /// items for [NavigationItem]/[DefaultClassOptions] classes (and My Details, with security).
    /// </summary>
    public static class ModelGenerator
    {
        /// <summary>Whether the class gets a class node and default views.</summary>
        public static bool IsBusinessClass(ITypeInfo typeInfo)
        {
            Type type = typeInfo?.Type;
            if (type == null || !type.IsClass || type.ContainsGenericParameters || !type.IsPublic && !type.IsNestedPublic) return false;
            return typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(type)
                || type.IsDefined(typeof(DomainComponentAttribute), false)
                || type.IsDefined(typeof(DefaultClassOptionsAttribute), true)
                || typeInfo.FindAttribute<NavigationItemAttribute>() != null;
        }

        /// <summary>Members shown in views: public, browsable instance properties, base class members first.</summary>
        public static IList<IMemberInfo> GetVisibleMembers(ITypeInfo typeInfo)
        {
            var chain = new List<ITypeInfo>();
            for (ITypeInfo t = typeInfo; t != null; t = t.Base) chain.Add(t);
            return typeInfo.Members
                .Where(x => x.IsProperty && x.IsVisible && !IsServiceType(x.MemberType))
                .OrderByDescending(x => chain.IndexOf(x.Owner))
                .ToList();
        }

        private static bool IsServiceType(Type type)
        {
            return typeof(IObjectSpace).IsAssignableFrom(type) || typeof(DevExpress.Xpo.Session).IsAssignableFrom(type)
                || typeof(XafApplication).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>True for a collection of objects shown as a nested list.</summary>
        public static bool IsCollection(IMemberInfo member)
        {
            Type element = member.IsList ? member.ListElementType : null;
            return element != null && element.IsClass && element != typeof(string);
        }

        public static void Generate(ModelApplicationBase root, IEnumerable<ITypeInfo> classes)
        {
            bool tracking = root.TrackChanges;
            root.TrackChanges = false;
            try
            {
                var application = (IModelApplication)root;
                var boModel = (ModelNode)application.BOModel;
                var list = classes.Where(IsBusinessClass).Distinct().ToList();
                foreach (ITypeInfo typeInfo in list)
                {
                    ModelNode modelClass = boModel.FindChild(typeInfo.FullName) ?? boModel.AddGeneratedNode(typeof(IModelClass), typeInfo.FullName);
                    ApplyModelDefaults(modelClass, typeInfo.FindAttributes<ModelDefaultAttribute>());
                }
                foreach (ITypeInfo typeInfo in list)
                {
                    AddDefaultViews(application, typeInfo);
                }
                AddNavigationItems(root, list);
            }
            finally
            {
                root.TrackChanges = tracking;
            }
        }

        private static void AddDefaultViews(IModelApplication application, ITypeInfo typeInfo)
        {
            var modelClass = (ModelNode)application.BOModel.GetClass(typeInfo.Type);
            foreach (var kind in new[] { "_ListView", "_LookupListView", "_DetailView" })
            {
                string id = typeInfo.Name + kind;
                IModelView existing = application.Views[id];
                if (existing is IModelObjectView objectView && objectView.ModelClass?.TypeInfo?.Type != typeInfo.Type)
                {
                    id = typeInfo.FullName + kind;
                    modelClass.SetGeneratedValue(kind == "_ListView" ? "DefaultListView" : kind == "_DetailView" ? "DefaultDetailView" : "DefaultLookupListView", id);
                }
                AddView(application, id, kind == "_DetailView" ? typeof(IModelDetailView) : typeof(IModelListView), typeInfo);
            }
            foreach (IMemberInfo member in GetVisibleMembers(typeInfo).Where(IsCollection))
            {
                if (member.Owner != typeInfo) continue;
                ITypeInfo elementInfo = member.ListElementTypeInfo;
                AddView(application, typeInfo.Name + "_" + member.Name + "_ListView", typeof(IModelListView), elementInfo);
            }
        }

        /// <summary>Adds a view node (list, lookup list or detail view of the class) unless the id exists; returns the view with that id.</summary>
        public static IModelView AddView(IModelApplication application, string viewId, Type viewModelType, ITypeInfo typeInfo)
        {
            var views = (ModelNode)application.Views;
            var view = views.FindChild(viewId);
            if (view != null) return view as IModelView;
            ModelApplicationBase root = views.Root;
            bool tracking = root == null || root.TrackChanges;
            if (root != null) root.TrackChanges = false;
            try
            {
                view = views.AddGeneratedNode(viewModelType, viewId);
                if (typeInfo == null) return (IModelView)view;
                if (IsBusinessClass(typeInfo) || application.BOModel[typeInfo.FullName] != null)
                {
                    view.SetGeneratedValue("ModelClass", application.BOModel.GetClass(typeInfo.Type));
                }
                ApplyModelDefaults(view, typeInfo.FindAttributes<ModelDefaultAttribute>().Where(x => x.PropertyName != "Caption"));
                if (view is IModelDetailView) FillDetailView(view, typeInfo);
                else if (view is IModelListView) FillListView(view, typeInfo, viewId.EndsWith("_LookupListView"));
                return (IModelView)view;
            }
            finally
            {
                if (root != null) root.TrackChanges = tracking;
            }
        }

        /// <summary>Fills a view node the model differences added (e.g. a ListView with only Id and ClassName) with the default columns or items of its class.</summary>
        public static void FillView(ModelNode view, ITypeInfo typeInfo)
        {
            ModelApplicationBase root = view.Root;
            bool tracking = root == null || root.TrackChanges;
            if (root != null) root.TrackChanges = false;
            try
            {
                if (view is IModelDetailView) FillDetailView(view, typeInfo);
                else if (view is IModelListView) FillListView(view, typeInfo, view.Id.Contains("_LookupListView"));
            }
            finally
            {
                if (root != null) root.TrackChanges = tracking;
            }
        }

        private static void FillListView(ModelNode view, ITypeInfo typeInfo, bool lookup)
        {
            var options = typeInfo.FindAttribute<DefaultListViewOptionsAttribute>();
            if (options != null && !lookup)
            {
                view.SetGeneratedValue("AllowEdit", options.AllowEdit);
                view.SetGeneratedValue("NewItemRowPosition", options.NewItemRowPosition);
                view.SetGeneratedValue("MasterDetailMode", options.MasterDetailMode);
            }
            ModelNode columns = view.GetChildNode("Columns", typeof(IModelColumns));
            string defaultMember = typeInfo.DefaultMember?.Name;
            int index = 0;
            foreach (IMemberInfo member in GetVisibleMembers(typeInfo))
            {
                if (IsCollection(member)) continue;
                bool visible;
                if (lookup)
                {
                    var inLookup = member.FindAttribute<VisibleInLookupListViewAttribute>();
                    if (member.Name != defaultMember && (inLookup == null || !inLookup.Value)) continue;
                    visible = true;
                }
                else
                {
                    var inList = member.FindAttribute<VisibleInListViewAttribute>();
                    visible = (inList == null || inList.Value) && !member.IsKey;
                }
                ModelNode column = columns.AddGeneratedNode(typeof(IModelColumn), member.Name);
                column.SetGeneratedValue("PropertyName", member.Name);
                column.SetGeneratedValue("Index", visible ? index++ : -1);
                ApplyModelDefaults(column, member.FindAttributes<ModelDefaultAttribute>());
            }
        }

        /// <summary>
        /// A dashboard view whose layout nobody wrote gets the generated root group "Main" holding its
        /// items in item order (as the framework generates a composite view's layout).
        /// </summary>
        public static void GenerateDashboardLayouts(ModelApplicationBase root)
        {
            bool tracking = root.TrackChanges;
            root.TrackChanges = false;
            try
            {
                foreach (IModelDashboardView view in ((IModelApplication)root).Views.OfType<IModelDashboardView>().ToList())
                {
                    ModelNode layout = ((ModelNode)view).GetChildNode("Layout", typeof(IModelViewLayout));
                    if (layout.NodeCount > 0) continue;
                    ModelNode main = layout.AddGeneratedNode(typeof(IModelLayoutGroup), "Main");
                    int index = 0;
                    foreach (IModelViewItem item in view.Items)
                    {
                        main.AddGeneratedNode(typeof(IModelLayoutViewItem), item.Id).SetGeneratedValue("Index", index++);
                    }
                }
            }
            finally
            {
                root.TrackChanges = tracking;
            }
        }

        private static void FillDetailView(ModelNode view, ITypeInfo typeInfo)
        {
            ModelNode items = view.GetChildNode("Items", typeof(IModelViewItems));
            ModelNode layout = view.GetChildNode("Layout", typeof(IModelViewLayout));
            ModelNode main = layout.AddGeneratedNode(typeof(IModelLayoutGroup), "Main");
            ModelNode tabs = null;
            int index = 0;
            foreach (IMemberInfo member in GetVisibleMembers(typeInfo))
            {
                ModelNode item = items.AddGeneratedNode(typeof(IModelPropertyEditor), member.Name);
                item.SetGeneratedValue("PropertyName", member.Name);
                ApplyModelDefaults(item, member.FindAttributes<ModelDefaultAttribute>());
                bool collection = IsCollection(member);
                if (collection) item.SetGeneratedValue("View", member.Owner.Name + "_" + member.Name + "_ListView");
                var inDetail = member.FindAttribute<VisibleInDetailViewAttribute>();
                if (inDetail != null && !inDetail.Value || member.IsKey) continue;
                if (collection)
                {
                    if (tabs == null) tabs = main.AddGeneratedNode(typeof(IModelTabbedGroup), "Tabs");
                    ModelNode group = tabs.AddGeneratedNode(typeof(IModelLayoutGroup), member.Name);
                    group.SetGeneratedValue("Index", tabs.NodeCount - 1);
                    group.SetGeneratedValue("Caption", CaptionHelper.GetMemberCaption(member));
                    group.AddGeneratedNode(typeof(IModelLayoutViewItem), member.Name).SetGeneratedValue("Index", 0);
                }
                else
                {
                    main.AddGeneratedNode(typeof(IModelLayoutViewItem), member.Name).SetGeneratedValue("Index", index++);
                }
            }
            if (tabs != null) tabs.SetGeneratedValue("Index", index);
        }

        /// <summary>An ActionDesign/Actions node per action of the controllers (the first action of an id), holding the action's own settings.</summary>
        public static void GenerateActions(ModelApplicationBase root, IEnumerable<Controller> controllers)
        {
            bool tracking = root.TrackChanges;
            root.TrackChanges = false;
            try
            {
                var actions = (ModelNode)((IModelApplication)root).ActionDesign.Actions;
                foreach (DevExpress.ExpressApp.Actions.ActionBase action in controllers.SelectMany(x => x.Actions))
                {
                    if (string.IsNullOrEmpty(action.Id) || actions.FindChild(action.Id) != null) continue;
                    ModelNode node = actions.AddGeneratedNode(typeof(IModelAction), action.Id);
                    node.SetGeneratedValue("Caption", action.Caption);
                    if (action.ImageName != null) node.SetGeneratedValue("ImageName", action.ImageName);
                    if (action.ToolTip != null) node.SetGeneratedValue("ToolTip", action.ToolTip);
                    if (action.Category != null) node.SetGeneratedValue("Category", action.Category);
                    if (action.Shortcut != null) node.SetGeneratedValue("Shortcut", action.Shortcut);
                    if (action.ConfirmationMessage != null) node.SetGeneratedValue("ConfirmationMessage", action.ConfirmationMessage);
                    if (action.TargetObjectsCriteria != null) node.SetGeneratedValue("TargetObjectsCriteria", action.TargetObjectsCriteria);
                }
            }
            finally
            {
                root.TrackChanges = tracking;
            }
        }

        private static void AddNavigationItems(ModelApplicationBase root, IEnumerable<ITypeInfo> classes)
        {
            var navigation = (root.GetNode("NavigationItems") as ModelNode) ?? root.GetChildNode("NavigationItems", typeof(IModelRootNavigationItems));
            var application = (IModelApplication)root;
            ModelNode groups = navigation.GetChildNode("Items", typeof(IModelNavigationItems));
            foreach (ITypeInfo typeInfo in classes)
            {
                var attribute = typeInfo.FindAttribute<NavigationItemAttribute>();
                if (attribute != null && !attribute.IsNavigationItem) continue;
                if (attribute == null && typeInfo.FindAttribute<DefaultClassOptionsAttribute>() == null) continue;
                string groupName = attribute?.GroupName ?? "Default";
                ModelNode group = groups.FindChild(groupName) ?? groups.AddGeneratedNode(typeof(IModelNavigationItem), groupName);
                if (!group.HasValue("Caption")) group.SetGeneratedValue("Caption", groupName);
                ModelNode items = group.GetChildNode("Items", typeof(IModelNavigationItems));
                IModelListView listView = application.BOModel.GetClass(typeInfo.Type)?.DefaultListView;
                if (listView == null || items.FindChild(listView.Id) != null) continue;
                items.AddGeneratedNode(typeof(IModelNavigationItem), listView.Id).SetGeneratedValue("View", listView);
            }
            // With security (its user list is in the Default group), "My Details" opens the logged-on user's detail view.
            ModelNode defaultItems = SecuritySystem.UserType != null ? groups.FindChild("Default")?.GetChildNode("Items", typeof(IModelNavigationItems)) : null;
            if (defaultItems == null) return;
            ModelNode myDetails = defaultItems.AddGeneratedNode(typeof(IModelNavigationItem), "MyDetails");
            myDetails.SetGeneratedValue("View", application.BOModel.GetClass(SecuritySystem.UserType).DefaultDetailView);
            myDetails.SetGeneratedValue("ObjectKey", "@CurrentUserID");
            myDetails.SetGeneratedValue("Caption", "My Details");
        }

        private static void ApplyModelDefaults(ModelNode node, IEnumerable<ModelDefaultAttribute> defaults)
        {
            foreach (ModelDefaultAttribute attribute in defaults)
            {
                node.SetGeneratedValue(attribute.PropertyName, attribute.PropertyValue);
            }
        }

        // ----- lookups used by the model nodes -----

        /// <summary>A class node by full name, else by short name.</summary>
        public static IModelClass FindClass(IModelApplication application, string name)
        {
            var boModel = (ModelNode)application.BOModel;
            if (boModel.FindChild(name) is IModelClass found) return found;
            Type type = ReflectionHelper.FindType(name);
            if (type != null) return application.BOModel.GetClass(type);
            return application.BOModel.FirstOrDefault(x => x.TypeInfo != null && x.TypeInfo.Name == name);
        }

        /// <summary>A member node of the class; a dotted path goes through reference members.</summary>
        public static IModelMember FindMember(IModelClass modelClass, string path)
        {
            if (modelClass == null || string.IsNullOrEmpty(path)) return null;
            IModelMember member = null;
            foreach (string part in path.Split('.'))
            {
                if (modelClass == null) return null;
                member = modelClass.FindMember(part);
                if (member == null) return null;
                Type next = member.Type;
                modelClass = next == null ? null : modelClass.Application?.BOModel?.GetClass(next);
            }
            return member;
        }

        /// <summary>The nearest node of the type from the node up (a removed node still knows its parent).</summary>
        public static T FindOwner<T>(IModelNode node) where T : class
        {
            for (IModelNode current = node; current != null; current = current.Parent)
            {
                if (current is T found) return found;
            }
            return null;
        }
    }

    /// <summary>The computed defaults of model properties nobody set (DomainLogic-style, consulted after the program's own).</summary>
    public static class ModelDefaultsLogic
    {
        internal static readonly Type[] LogicTypes =
        {
            typeof(ClassLogic), typeof(MemberLogic), typeof(ListViewLogic), typeof(ObjectViewLogic), typeof(ViewLogic),
            typeof(MemberViewItemLogic), typeof(ColumnLogic), typeof(DashboardViewItemLogic), typeof(ViewItemLogic),
            typeof(LayoutViewItemLogic), typeof(LayoutElementLogic), typeof(NavigationItemLogic), typeof(ChoiceItemLogic), typeof(NameLogic)
        };

        [DomainLogic(typeof(IModelClass))]
        internal static class ClassLogic
        {
            public static IModelListView Get_DefaultListView(IModelClass c) { return FindView(c, "_ListView") as IModelListView; }
            public static IModelDetailView Get_DefaultDetailView(IModelClass c) { return FindView(c, "_DetailView") as IModelDetailView; }
            public static IModelListView Get_DefaultLookupListView(IModelClass c) { return FindView(c, "_LookupListView") as IModelListView; }
            public static string Get_ImageName(IModelClass c) { return c.TypeInfo?.FindAttribute<ImageNameAttribute>()?.ImageName; }
            public static string Get_DefaultProperty(IModelClass c) { return c.TypeInfo?.DefaultMember?.Name; }
            public static bool? Get_DefaultListViewAllowEdit(IModelClass c) { return c.TypeInfo?.FindAttribute<DefaultListViewOptionsAttribute>()?.AllowEdit; }

            private static IModelView FindView(IModelClass c, string suffix)
            {
                if (c.TypeInfo == null || c.Application == null) return null;
                var view = c.Application.Views[c.TypeInfo.Name + suffix] as IModelObjectView;
                return view != null && view.ModelClass == c ? view : c.Application.Views[c.TypeInfo.FullName + suffix];
            }
        }

        [DomainLogic(typeof(IModelMember))]
        internal static class MemberLogic
        {
            public static string Get_Caption(IModelMember m) { return m.MemberInfo != null ? CaptionHelper.GetMemberCaption(m.MemberInfo) : CaptionHelper.SplitName(m.Name); }
            public static bool Get_AllowEdit(IModelMember m) { return m.MemberInfo == null || !m.MemberInfo.IsReadOnly || m.MemberInfo.IsList; }
            public static int Get_Size(IModelMember m) { return m.MemberInfo?.Size ?? DevExpress.Xpo.SizeAttribute.DefaultStringMappingFieldSize; }
        }

        [DomainLogic(typeof(IModelListView))]
        internal static class ListViewLogic
        {
            public static IModelDetailView Get_DetailView(IModelListView v) { return v.ModelClass?.DefaultDetailView; }
            public static bool Get_AllowEdit(IModelListView v) { return v.ModelClass?.DefaultListViewAllowEdit ?? false; }
        }

        [DomainLogic(typeof(IModelObjectView))]
        internal static class ObjectViewLogic
        {
            public static string Get_Caption(IModelObjectView v) { return v.ModelClass?.Caption ?? CaptionHelper.SplitName(v.Id); }
            public static string Get_ImageName(IModelObjectView v) { return v.ModelClass?.ImageName; }
        }

        [DomainLogic(typeof(IModelView))]
        internal static class ViewLogic
        {
            public static string Get_Caption(IModelView v) { return CaptionHelper.SplitName(v.Id); }
        }

        [DomainLogic(typeof(IModelMemberViewItem))]
        internal static class MemberViewItemLogic
        {
            public static string Get_PropertyName(IModelMemberViewItem i) { return i.Id; }
            public static IModelMember Get_ModelMember(IModelMemberViewItem i) { return ModelGenerator.FindMember(ModelGenerator.FindOwner<IModelObjectView>(i)?.ModelClass, i.PropertyName); }
            public static string Get_Caption(IModelMemberViewItem i) { return i.ModelMember?.Caption ?? CaptionHelper.SplitName(i.Id); }
            public static bool Get_AllowEdit(IModelMemberViewItem i) { return i.ModelMember?.AllowEdit ?? true; }
            public static string Get_DisplayFormat(IModelMemberViewItem i) { return i.ModelMember?.DisplayFormat; }
            public static string Get_EditMask(IModelMemberViewItem i) { return i.ModelMember?.EditMask; }
            public static string Get_ToolTip(IModelMemberViewItem i) { return i.ModelMember?.ToolTip; }
            /// <summary>
            /// This stub takes the editor only from the member node's PropertyEditorType, looked up
            /// by type name. In XAF, the default editor type comes from the property editors
            /// registered for the member's type.
            /// </summary>
            public static Type Get_PropertyEditorType(IModelMemberViewItem i) { return ReflectionHelper.FindType(i.ModelMember?.PropertyEditorType); }
            public static string Get_DataSourceProperty(IModelMemberViewItem i) { return i.ModelMember?.MemberInfo?.FindAttribute<DataSourcePropertyAttribute>()?.DataSourceProperty; }
            public static bool Get_IsPassword(IModelMemberViewItem i) { return i.ModelMember?.MemberInfo?.FindAttribute<PasswordPropertyTextAttribute>()?.Password ?? false; }
            public static string Get_DataSourceCriteria(IModelMemberViewItem i) { return i.ModelMember?.MemberInfo?.FindAttribute<DataSourceCriteriaAttribute>()?.DataSourceCriteria; }
        }

        [DomainLogic(typeof(IModelColumn))]
        internal static class ColumnLogic
        {
            public static int Get_SortIndex(IModelColumn c) { return -1; }
            public static int Get_GroupIndex(IModelColumn c) { return -1; }
        }

        [DomainLogic(typeof(IModelDashboardViewItem))]
        internal static class DashboardViewItemLogic
        {
            public static string Get_Caption(IModelDashboardViewItem i) { return i.View?.Caption ?? CaptionHelper.SplitName(i.Id); }
        }

        [DomainLogic(typeof(IModelViewItem))]
        internal static class ViewItemLogic
        {
            public static string Get_Caption(IModelViewItem i) { return CaptionHelper.SplitName(i.Id); }
        }

        [DomainLogic(typeof(IModelLayoutViewItem))]
        internal static class LayoutViewItemLogic
        {
            public static IModelViewItem Get_ViewItem(IModelLayoutViewItem l) { return ModelGenerator.FindOwner<IModelCompositeView>(l)?.Items?[l.Id]; }
            public static string Get_Caption(IModelLayoutViewItem l) { return l.ViewItem?.Caption ?? CaptionHelper.SplitName(l.Id); }
        }

        [DomainLogic(typeof(IModelLayoutElementWithCaption))]
        internal static class LayoutElementLogic
        {
            public static string Get_Caption(IModelLayoutElementWithCaption l) { return CaptionHelper.SplitName(l.Id); }
        }

        [DomainLogic(typeof(IModelRootNavigationItems))]
        internal static class RootNavigationItemsLogic
        {
            /// <summary>Not set in the model: the first item of the first group that has one (XAF's default).</summary>
            public static string Get_StartupNavigationItem(IModelRootNavigationItems r)
            {
                return r.Items?.SelectMany(g => g.View != null ? new[] { g } : g.Items.Where(i => i.View != null)).FirstOrDefault()?.Id;
            }
        }

        [DomainLogic(typeof(IModelNavigationItem))]
        internal static class NavigationItemLogic
        {
            public static string Get_Caption(IModelNavigationItem n) { return n.View?.Caption ?? CaptionHelper.SplitName(n.Id); }
            public static string Get_ImageName(IModelNavigationItem n) { return n.View?.ImageName; }
            public static bool Get_Visible(IModelNavigationItem n) { return true; }
        }

        [DomainLogic(typeof(IModelBaseChoiceActionItem))]
        internal static class ChoiceItemLogic
        {
            public static string Get_Caption(IModelBaseChoiceActionItem n) { return CaptionHelper.SplitName(n.Id); }
        }

        [DomainLogic(typeof(IModelLocalizationGroup))]
        [DomainLogic(typeof(IModelLocalizationItemBase))]
        internal static class NameLogic
        {
            public static string Get_Name(IModelNode n) { return ((ModelNode)n).Id; }
        }
    }

    /// <summary>
    /// Reads model differences (.xafml) into the model and writes the changed part back. An
    /// element whose name is a node property of its parent (Views, Items, Layout, Localization...)
    /// is that child; any other element is a list item found or added by its Id (or Name);
    /// Removed="True" removes it. Attributes are values; ClassName is the ModelClass reference,
    /// a navigation item's ViewId its View.
    /// </summary>
    public static class ModelXml
    {
        private static Dictionary<string, Type> tagTypes;
        private static readonly Dictionary<string, Type> aliases = new Dictionary<string, Type>
        {
            { "ColumnInfo", typeof(IModelColumn) },
            { "LayoutItem", typeof(IModelLayoutViewItem) },
            { "Class", typeof(IModelClass) },
            { "Member", typeof(IModelMember) },
            { "PropertyEditor", typeof(IModelPropertyEditor) },
        };

        /// <summary>Merges every embedded *.xafml resource of the assembly (Model.DesignedDiffs.xafml) into the model.</summary>
        public static void MergeResources(ModelApplicationBase root, Assembly assembly)
        {
            string[] names;
            try
            {
                names = assembly.GetManifestResourceNames();
            }
            catch (Exception)
            {
                return;
            }
            foreach (string name in names.Where(x => x.EndsWith(".xafml", StringComparison.OrdinalIgnoreCase)).OrderBy(x => x))
            {
                using (Stream stream = assembly.GetManifestResourceStream(name))
                {
                    if (stream != null) Merge(root, XDocument.Load(stream).Root);
                }
            }
        }

        public static void MergeFile(ModelApplicationBase root, string fileName)
        {
            if (File.Exists(fileName)) Merge(root, XDocument.Load(fileName).Root);
        }

        public static void Merge(ModelNode target, XElement element)
        {
            Merge(target, element, false);
        }

        private static void Merge(ModelNode target, XElement element, bool added)
        {
            if (element == null) return;
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (name == "Id" || name == "Removed" || name == "IsNewNode" || attribute.IsNamespaceDeclaration) continue;
                target.SetValue<string>(name == "ClassName" ? "ModelClass" : name == "ViewId" && target is IModelNavigationItem ? "View" : name, attribute.Value);
            }
            if (added && target is IModelObjectView view && view.ModelClass?.TypeInfo != null) ModelGenerator.FillView(target, view.ModelClass.TypeInfo);
            foreach (XElement child in element.Elements())
            {
                string tag = child.Name.LocalName;
                string id = (string)child.Attribute("Id") ?? (string)child.Attribute("Name");
                ModelNode node;
                bool isNew = false;
                Type propertyType = ModelNodeFactory.FindNodeProperty(target.GetType(), tag);
                if (propertyType != null && id == null)
                {
                    node = target.GetChildNode(tag, propertyType);
                }
                else
                {
                    if (id == null) continue;
                    node = target.FindChild(id);
                    if ((string)child.Attribute("Removed") == "True")
                    {
                        node?.Remove();
                        continue;
                    }
                    if (node == null)
                    {
                        Type nodeType = ResolveNodeType(tag, target);
                        if (nodeType == null) continue;
                        node = target.AddNode(nodeType, id);
                        isNew = true;
                    }
                }
                Merge(node, child, isNew);
            }
        }

        private static Type ResolveNodeType(string tag, ModelNode parent)
        {
            Type elementType = null;
            for (Type t = parent.GetType(); t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ModelNodeList<>)) elementType = t.GetGenericArguments()[0];
            }
            Type type;
            if (!aliases.TryGetValue(tag, out type)) TagTypes.TryGetValue(tag, out type);
            if (type != null && (elementType == null || elementType.IsAssignableFrom(type))) return type;
            return elementType;
        }

        private static Dictionary<string, Type> TagTypes
        {
            get
            {
                if (tagTypes != null) return tagTypes;
                var result = new Dictionary<string, Type>();
                string dx = typeof(IModelNode).Assembly.GetName().Name;
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic) continue;
                    try
                    {
                        if (assembly.GetName().Name != dx && !assembly.GetReferencedAssemblies().Any(x => x.Name == dx)) continue;
                        foreach (Type type in assembly.GetTypes())
                        {
                            if (type.IsInterface && type.Name.StartsWith("IModel") && typeof(IModelNode).IsAssignableFrom(type) && !result.ContainsKey(type.Name.Substring(6)))
                            {
                                result[type.Name.Substring(6)] = type;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                tagTypes = result;
                return result;
            }
        }

        private static string GetTag(ModelNode node)
        {
            if (node.IsPropertyNode) return node.Id;
            Type type = node.NodeType;
            if (type == null) return "Node";
            string alias = aliases.FirstOrDefault(x => x.Value == type).Key;
            return alias ?? (type.Name.StartsWith("IModel") ? type.Name.Substring(6) : type.Name);
        }

        /// <summary>The changes made since the model was loaded (AcceptChanges), as an .xafml document; null when nothing changed.</summary>
        public static XDocument WriteDifferences(ModelApplicationBase root)
        {
            XElement element = Diff(root, false) ?? new XElement("Application");
            element.Name = "Application";
            element.Attribute("Id")?.Remove();
            return new XDocument(new XDeclaration("1.0", "utf-8", null), element);
        }

        private static XElement Diff(ModelNode node, bool whole)
        {
            var element = new XElement(XmlConvert(GetTag(node)));
            if (!node.IsPropertyNode) element.Add(new XAttribute("Id", node.Id ?? string.Empty));
            bool any = whole;
            var stored = node.Values.ToDictionary(x => x.Key, x => x.Value);
            foreach (string name in (whole ? stored.Keys : node.ChangedValueNames).ToList())
            {
                object value;
                if (!stored.TryGetValue(name, out value)) continue;
                string text = Format(value);
                if (text == null) continue;
                element.SetAttributeValue(XmlConvert(name == "ModelClass" ? "ClassName" : name == "View" && node is IModelNavigationItem ? "ViewId" : name), text);
                any = true;
            }
            foreach (ModelNode child in node.Nodes)
            {
                XElement childElement = Diff(child, whole || node.IsAddedChild(child));
                if (childElement == null) continue;
                element.Add(childElement);
                any = true;
            }
            foreach (ModelNode removed in node.RemovedChildren)
            {
                element.Add(new XElement(XmlConvert(GetTag(removed)), new XAttribute("Id", removed.Id ?? string.Empty), new XAttribute("Removed", "True")));
                any = true;
            }
            return any ? element : null;
        }

        private static string XmlConvert(string name)
        {
            return System.Xml.XmlConvert.EncodeLocalName(name);
        }

        private static string Format(object value)
        {
            if (value == null) return null;
            if (value is string text) return text;
            if (value is ModelNode node) return node.Id;
            if (value is Type type) return type.FullName;
            if (value is bool flag) return flag ? "True" : "False";
            if (value is Enum) return value.ToString();
            if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            return converter.CanConvertTo(typeof(string)) ? converter.ConvertToInvariantString(value) : value.ToString();
        }
    }
}

// Stand-in for DevExpress.ExpressApp.Model (the application model interfaces and their attributes): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;

namespace DevExpress.ExpressApp.Model
{
    /// <summary>A node of the application model: named values and child nodes.</summary>
    public interface IModelNode
    {
        IModelApplication Application { get; }
        IModelNode Parent { get; }
        int NodeCount { get; }
        int? Index { get; set; }
        IModelNode GetNode(int index);
        IModelNode GetNode(string id);
        T GetValue<T>(string name);
        void SetValue<T>(string name, T value);
        bool HasValue(string name);
        void ClearValue(string name);
        T AddNode<T>(string id) where T : IModelNode;
        T AddNode<T>() where T : IModelNode;
        void Remove();
    }

    public interface IModelList<T> : IList<T> where T : IModelNode
    {
        T this[string id] { get; }
        void ClearNodes();
    }

    public interface IModelApplication : IModelNode
    {
        string Title { get; set; }
        string Subtitle { get; set; }
        string Description { get; set; }
        string Company { get; set; }
        string Copyright { get; set; }
        string VersionFormat { get; set; }
        string Logo { get; set; }
        string AboutInfoString { get; set; }
        string PreferredLanguage { get; set; }
        string ProtectedContentText { get; set; }
        IModelViews Views { get; }
        IModelBOModel BOModel { get; }
        IModelOptions Options { get; }
        IModelLocalization Localization { get; }
        IModelActionDesign ActionDesign { get; }
    }

    public interface IModelOptions : IModelNode
    {
        /// <summary>
        /// A bool in this stub, unlike XAF, where this option is an int: the largest number of
        /// objects that a lookup editor still shows as a plain drop-down list.
        /// </summary>
        bool LookupSmallCollectionItemCount { get; set; }
        int LayoutStyle { get; set; }
        /// <summary>
        /// A string in this stub, while XAF types the window UI style as the UIType enum, with
        /// values such as TabbedMDI and SingleWindowSDI.
        /// </summary>
        string UIType { get; set; }
        int DataAccessMode { get; set; }
    }

    public interface IModelLocalization : IModelNode, IModelList<IModelLocalizationGroup>
    {
    }

    public interface IModelLocalizationGroup : IModelNode, IModelList<IModelLocalizationItemBase>
    {
        string Name { get; set; }
    }

    public interface IModelLocalizationItemBase : IModelNode
    {
        string Name { get; set; }
    }

    public interface IModelLocalizationItem : IModelLocalizationItemBase
    {
        string Value { get; set; }
    }

    public interface IModelActionDesign : IModelNode
    {
        IModelActions Actions { get; }
    }

    public interface IModelActions : IModelNode, IModelList<IModelAction>
    {
    }

    public interface IModelAction : IModelBaseChoiceActionItem
    {
        string ToolTip { get; set; }
        string ConfirmationMessage { get; set; }
        string Category { get; set; }
        string Shortcut { get; set; }
        string TargetObjectsCriteria { get; set; }
        IModelChoiceActionItems ChoiceActionItems { get; }
    }

    public interface IModelBaseChoiceActionItem : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
        string ImageName { get; set; }
    }

    public interface IModelChoiceActionItem : IModelBaseChoiceActionItem
    {
        string ToolTip { get; set; }
        string Shortcut { get; set; }
        IModelChoiceActionItems ChoiceActionItems { get; }
    }

    public interface IModelChoiceActionItems : IModelNode, IModelList<IModelChoiceActionItem>
    {
    }

    public interface IModelBOModel : IModelNode, IModelList<IModelClass>
    {
        IModelClass GetClass(Type type);
    }

    public interface IModelClass : IModelNode
    {
        string Name { get; }
        string Caption { get; set; }
        string ImageName { get; set; }
        string ShortName { get; }
        string DefaultProperty { get; set; }
        string FriendlyKeyProperty { get; set; }
        string ObjectCaptionFormat { get; set; }
        bool? DefaultListViewAllowEdit { get; set; }
        ITypeInfo TypeInfo { get; }
        IModelClass BaseClass { get; }
        IModelListView DefaultListView { get; set; }
        IModelDetailView DefaultDetailView { get; set; }
        IModelListView DefaultLookupListView { get; set; }
        IModelBOModelClassMembers OwnMembers { get; }
        IModelList<IModelMember> AllMembers { get; }
        IModelMember FindMember(string memberName);
        IModelMember FindOwnMember(string memberName);
    }

    public interface IModelBOModelClassMembers : IModelNode, IModelList<IModelMember>
    {
    }

    public interface IModelMember : IModelNode
    {
        string Name { get; }
        string Caption { get; set; }
        string DisplayFormat { get; set; }
        string EditMask { get; set; }
        string PropertyEditorType { get; set; }
        Type Type { get; }
        bool IsCalculated { get; }
        bool IsCustomField { get; }
        [DefaultValue(true)]
        bool AllowEdit { get; set; }
        int Size { get; set; }
        string ToolTip { get; set; }
        IModelClass ModelClass { get; }
        IMemberInfo MemberInfo { get; }
    }

    public interface IModelViews : IModelNode, IModelList<IModelView>
    {
    }

    public interface IModelView : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
        string ImageName { get; set; }
        IModelObjectView AsObjectView { get; }
    }

    public interface IModelObjectView : IModelView
    {
        IModelClass ModelClass { get; set; }
        [DefaultValue(true)]
        bool AllowEdit { get; set; }
        [DefaultValue(true)]
        bool AllowNew { get; set; }
        [DefaultValue(true)]
        bool AllowDelete { get; set; }
    }

    public interface IModelCompositeView : IModelView
    {
        IModelViewItems Items { get; }
        IModelViewLayout Layout { get; }
    }

    public interface IModelListView : IModelObjectView
    {
        IModelColumns Columns { get; }
        string Criteria { get; set; }
        string Filter { get; set; }
        [DefaultValue(true)]
        bool FilterEnabled { get; set; }
        string EditorTypeName { get; set; }
        Type EditorType { get; set; }
        IModelDetailView DetailView { get; set; }
        bool IsGroupPanelVisible { get; set; }
        bool IsFooterVisible { get; set; }
        bool AutoExpandAllGroups { get; set; }
        bool ShowAutoFilterRow { get; set; }
        bool ShowFindPanel { get; set; }
        NewItemRowPosition NewItemRowPosition { get; set; }
        MasterDetailMode MasterDetailMode { get; set; }
        string MasterDetailView { get; set; }
        int TopReturnedObjects { get; set; }
    }

    public interface IModelDetailView : IModelObjectView, IModelCompositeView
    {
        new string Id { get; set; }
        new string Caption { get; set; }
        new string ImageName { get; set; }
        new IModelObjectView AsObjectView { get; }
        string DefaultFocusedItem { get; set; }
    }

    public interface IModelDashboardView : IModelCompositeView
    {
    }

    public interface IModelColumns : IModelNode, IModelList<IModelColumn>
    {
        IEnumerable<IModelColumn> GetVisibleColumns();
    }

    public interface IModelColumn : IModelMemberViewItem
    {
        int SortIndex { get; set; }
        DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        int GroupIndex { get; set; }
        int Width { get; set; }
    }

    public interface IModelViewItems : IModelNode, IModelList<IModelViewItem>
    {
    }

    public interface IModelViewItem : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
        string ToolTip { get; set; }
    }

    public interface IModelMemberViewItem : IModelViewItem
    {
        string PropertyName { get; set; }
        string DisplayFormat { get; set; }
        string EditMask { get; set; }
        string PropertyEditorTypeName { get; set; }
        Type PropertyEditorType { get; set; }
        [DefaultValue(true)]
        bool AllowEdit { get; set; }
        [DefaultValue(true)]
        bool AllowClear { get; set; }
        string ImmediatePostData { get; set; }
        IModelMember ModelMember { get; set; }
        IModelListView View { get; set; }
        int MaxLength { get; set; }
        bool IsPassword { get; set; }
        string LookupProperty { get; set; }
        string DataSourceProperty { get; set; }
        string DataSourceCriteria { get; set; }
        string DataSourceCriteriaProperty { get; set; }
    }

    public interface IModelPropertyEditor : IModelMemberViewItem
    {
    }

    public interface IModelDashboardViewItem : IModelViewItem
    {
        IModelView View { get; set; }
        string Criteria { get; set; }
        ActionsToolbarVisibility ActionsToolbarVisibility { get; set; }
    }

    public interface IModelControlDetailItem : IModelViewItem
    {
        string ControlTypeName { get; set; }
    }

    public interface IModelStaticText : IModelViewItem
    {
        string Text { get; set; }
    }

    public interface IModelViewLayout : IModelNode, IModelList<IModelViewLayoutElement>
    {
    }

    public interface IModelViewLayoutElement : IModelNode
    {
        string Id { get; set; }
        double RelativeSize { get; set; }
    }

    public interface IModelLayoutElementWithCaption : IModelViewLayoutElement
    {
        string Caption { get; set; }
        bool? ShowCaption { get; set; }
    }

    public interface IModelLayoutGroup : IModelLayoutElementWithCaption, IModelList<IModelViewLayoutElement>
    {
        FlowDirection Direction { get; set; }
        string ImageName { get; set; }
    }

    public interface IModelTabbedGroup : IModelViewLayoutElement, IModelList<IModelLayoutGroup>
    {
        bool MultiLine { get; set; }
    }

    public interface IModelLayoutItem : IModelViewLayoutElement
    {
    }

    public interface IModelLayoutViewItem : IModelLayoutItem, IModelLayoutElementWithCaption
    {
        IModelViewItem ViewItem { get; set; }
        int MaxSize { get; set; }
        int MinSize { get; set; }
    }

    public interface IModelSplitter : IModelViewLayoutElement
    {
    }

    public enum MasterDetailMode
    {
        ListViewOnly,
        ListViewAndDetailView
    }

    public enum ActionsToolbarVisibility
    {
        Default,
        Show,
        Hide
    }

    /// <summary>A class that adds interfaces to model nodes (ExtendModelInterfaces).</summary>
    public interface IModelExtender
    {
        void ExtendModelInterfaces(ModelInterfaceExtenders extenders);
    }

    /// <summary>Records which extra interfaces each model node interface gets.</summary>
    public class ModelInterfaceExtenders
    {
        private readonly Dictionary<Type, List<Type>> extenders = new Dictionary<Type, List<Type>>();

        public void Add<TTarget, TExtender>()
        {
            Add(typeof(TTarget), typeof(TExtender));
        }

        public void Add(Type targetInterface, Type extenderInterface)
        {
            List<Type> list;
            if (!extenders.TryGetValue(targetInterface, out list))
            {
                list = new List<Type>();
                extenders[targetInterface] = list;
            }
            if (!list.Contains(extenderInterface)) list.Add(extenderInterface);
        }

        public IList<Type> GetInterfaceExtenders(Type targetInterface)
        {
            List<Type> list;
            return extenders.TryGetValue(targetInterface, out list) ? list.AsReadOnly() : (IList<Type>)new Type[0];
        }

        public IEnumerable<Type> ExtendedInterfaces
        {
            get { return extenders.Keys; }
        }
    }

    /// <summary>Sets a model property's default for a business class member: ModelDefault("AllowEdit", "False").</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ModelDefaultAttribute : Attribute
    {
        public ModelDefaultAttribute(string propertyName, string propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        public string PropertyName { get; private set; }
        public string PropertyValue { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Property)]
    public class ModelNodesGeneratorAttribute : Attribute
    {
        public ModelNodesGeneratorAttribute(Type generatorType)
        {
            GeneratorType = generatorType;
        }

        public Type GeneratorType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public class DisplayPropertyAttribute : Attribute
    {
        public DisplayPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Property)]
    public class ModelBrowsableAttribute : Attribute
    {
        public ModelBrowsableAttribute(Type visibilityCalculatorType)
        {
            VisibilityCalculatorType = visibilityCalculatorType;
        }

        public Type VisibilityCalculatorType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Property)]
    public class ModelReadOnlyAttribute : Attribute
    {
        public ModelReadOnlyAttribute(Type readOnlyCalculatorType)
        {
            ReadOnlyCalculatorType = readOnlyCalculatorType;
        }

        public Type ReadOnlyCalculatorType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ModelPersistentNameAttribute : Attribute
    {
        public ModelPersistentNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Model.NodeGenerators
{
    /// <summary>Names of the views XAF generates for a class.</summary>
    public static class ModelNodeIdHelper
    {
        public static string GetListViewId(Type objectType)
        {
            return objectType.Name + "_ListView";
        }

        public static string GetDetailViewId(Type objectType)
        {
            return objectType.Name + "_DetailView";
        }

        public static string GetLookupListViewId(Type objectType)
        {
            return objectType.Name + "_LookupListView";
        }

        public static string GetNestedListViewId(Type objectType, string propertyName)
        {
            return objectType.Name + "_" + propertyName + "_ListView";
        }
    }
}

namespace DevExpress.ExpressApp.Model.DomainLogics
{
    /// <summary>Computed defaults of the standard model nodes.</summary>
    public static class ModelListViewLogic
    {
        public static string Get_Caption(IModelListView modelListView)
        {
            return modelListView.ModelClass != null ? modelListView.ModelClass.Caption : modelListView.Id;
        }
    }
}

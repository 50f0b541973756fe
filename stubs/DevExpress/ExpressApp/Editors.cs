// Stand-in for DevExpress.ExpressApp.Editors (view items, property editors, list editors and their attributes): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Editors
{
    public enum ViewEditMode
    {
        Edit,
        View
    }

    public enum ViewItemVisibility
    {
        Show,
        Hide,
        ShowEmptySpace
    }

    /// <summary>A view item that needs the object space and the application (called before its control is created).</summary>
    public interface IComplexViewItem
    {
        void Setup(IObjectSpace objectSpace, XafApplication application);
    }

    /// <summary>A part of a composite view that shows one thing: a property, a nested list, a control.</summary>
    public abstract class ViewItem : IDisposable
    {
        private object control;
        private object currentObject;

        protected ViewItem(Type objectType, string id)
        {
            ObjectType = objectType;
            Id = id;
        }

        public string Id { get; private set; }
        public virtual string Caption { get; set; }
        public Type ObjectType { get; private set; }
        public CompositeView View { get; private set; }
        public bool IsDisposed { get; private set; }

        public ITypeInfo ObjectTypeInfo
        {
            get { return ObjectType == null ? null : XafTypesInfo.Instance.FindTypeInfo(ObjectType); }
        }

        public object Control
        {
            get { return control; }
        }

        public bool IsControlCreated
        {
            get { return control != null; }
        }

        public virtual object CurrentObject
        {
            get { return currentObject; }
            set
            {
                if (ReferenceEquals(currentObject, value)) return;
                OnCurrentObjectChanging();
                currentObject = value;
                OnCurrentObjectChanged();
                CurrentObjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ControlCreating;
        public event EventHandler ControlCreated;
        public event EventHandler CurrentObjectChanged;
        public event EventHandler Disposing;

        public void SetView(CompositeView view)
        {
            View = view;
            if (view != null && currentObject == null) currentObject = view.CurrentObject;
        }

        public void CreateControl()
        {
            if (control != null) return;
            ControlCreating?.Invoke(this, EventArgs.Empty);
            control = CreateControlCore();
            OnControlCreated();
            ControlCreated?.Invoke(this, EventArgs.Empty);
        }

        protected abstract object CreateControlCore();

        protected virtual void OnControlCreated()
        {
        }

        protected virtual void OnCurrentObjectChanging()
        {
        }

        protected virtual void OnCurrentObjectChanged()
        {
        }

        public virtual void Refresh()
        {
        }

        public void Refresh(bool forceRefresh)
        {
            Refresh();
        }

        public virtual void BreakLinksToControl(bool unwireEventsOnly)
        {
            if (!unwireEventsOnly) control = null;
        }

        public virtual void SaveModel()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            Disposing?.Invoke(this, EventArgs.Empty);
            IsDisposed = true;
            Dispose(true);
            control = null;
        }

        public override string ToString()
        {
            return Id;
        }
    }

    /// <summary>A view item that shows a control given by the program.</summary>
    public class ControlViewItem : ViewItem
    {
        private readonly object externalControl;

        public ControlViewItem(string id, object control) : base(null, id)
        {
            externalControl = control;
        }

        public ControlViewItem(IModelControlDetailItem model, Type objectType) : base(objectType, model?.Id)
        {
            Model = model;
            Caption = model?.Caption;
        }

        public IModelControlDetailItem Model { get; private set; }

        protected override object CreateControlCore()
        {
            if (externalControl != null) return externalControl;
            Type controlType = Utils.ReflectionHelper.FindType(Model?.ControlTypeName);
            return controlType == null ? null : Activator.CreateInstance(controlType);
        }
    }

    public class StaticText : ViewItem
    {
        public StaticText(IModelStaticText model, Type objectType) : base(objectType, model?.Id)
        {
            Model = model;
            Text = model?.Text;
        }

        public IModelStaticText Model { get; private set; }
        public string Text { get; set; }

        protected override object CreateControlCore()
        {
            return Text;
        }
    }

    /// <summary>A view item that shows another view (a dashboard cell): its frame and root view (in an own object space, the item's Criteria applied) are made on first use.</summary>
    public class DashboardViewItem : ViewItem, IComplexViewItem
    {
        private Frame frame;

        public DashboardViewItem(IModelDashboardViewItem model, Type objectType) : base(objectType, model?.Id)
        {
            Model = model;
            Caption = model?.Caption;
        }

        public IModelDashboardViewItem Model { get; private set; }
        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }

        public Frame Frame
        {
            get
            {
                EnsureFrame();
                return frame;
            }
        }

        public View InnerView
        {
            get { return Frame?.View; }
        }

        public event EventHandler ControlCreatedInnerView;

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            ObjectSpace = objectSpace;
            Application = application;
        }

        public void SetFrame(Frame frame)
        {
            this.frame = frame;
        }

        private void EnsureFrame()
        {
            if (frame != null || Application == null || Model?.View == null) return;
            frame = Application.CreateNestedFrame(this, TemplateContext.View);
            View view = Application.CreateView(Model.View);
            if (view is ListView listView && !string.IsNullOrEmpty(Model.Criteria) && listView.CollectionSource != null)
            {
                listView.CollectionSource.Criteria["DashboardViewItem"] = DevExpress.Data.Filtering.CriteriaOperator.Parse(Model.Criteria);
            }
            frame.SetView(view);
        }

        protected override object CreateControlCore()
        {
            View view = InnerView;
            if (view == null) return null;
            view.CreateControls();
            ControlCreatedInnerView?.Invoke(this, EventArgs.Empty);
            return view.Control;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && frame != null)
            {
                View view = frame.View;
                IObjectSpace objectSpace = view?.ObjectSpace;
                frame.Dispose();
                view?.Dispose();
                objectSpace?.Dispose();
                frame = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A view item that shows and edits one property of the current object.</summary>
    public abstract class PropertyEditor : ViewItem
    {
        private object propertyValue;

        protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model?.Id)
        {
            Model = model;
            Caption = model?.Caption;
            PropertyName = model?.PropertyName ?? model?.Id;
            AllowEdit = new BoolList(true);
            if (model != null && !model.AllowEdit) AllowEdit["ModelAllowEdit"] = false;
            DisplayFormat = model?.DisplayFormat;
            EditMask = model?.EditMask;
            IsPassword = model != null && model.IsPassword;
            // This stub sets ImmediatePostData only from the member's ImmediatePostDataAttribute
            // and never reads it from the model item. In XAF, the editor takes it from the model,
            // so a model setting of it has no effect here.
            ImmediatePostData = MemberInfo?.FindAttribute<DevExpress.Persistent.Base.ImmediatePostDataAttribute>()?.Value ?? false;
        }

        public IModelMemberViewItem Model { get; private set; }
        public string PropertyName { get; private set; }
        public BoolList AllowEdit { get; private set; }
        public string DisplayFormat { get; set; }
        public string EditMask { get; set; }
        public bool ImmediatePostData { get; set; }
        public string NullText { get; set; }
        public int MaxLength { get; set; }
        public bool IsPassword { get; set; }

        public IMemberInfo MemberInfo
        {
            get { return ObjectTypeInfo?.FindMember(PropertyName); }
        }

        public Type MemberType
        {
            get { return MemberInfo?.MemberType; }
        }

        public event EventHandler ValueRead;
        public event EventHandler ValueStoring;
        public event EventHandler ValueStored;
        public event EventHandler ControlValueChanged;

        /// <summary>The value of the property on the current object.</summary>
        public object PropertyValue
        {
            get
            {
                if (CurrentObject != null && MemberInfo != null) return MemberInfo.GetValue(CurrentObject);
                return propertyValue;
            }
            set
            {
                propertyValue = value;
                if (CurrentObject != null && MemberInfo != null && !MemberInfo.IsReadOnly) MemberInfo.SetValue(CurrentObject, value);
            }
        }

        /// <summary>The value the control shows.</summary>
        public object ControlValue
        {
            get { return GetControlValueCore(); }
        }

        public void ReadValue()
        {
            ReadValueCore();
            ValueRead?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void ReadValueCore()
        {
        }

        public void WriteValue()
        {
            ValueStoring?.Invoke(this, EventArgs.Empty);
            object oldValue = PropertyValue;
            WriteValueCore();
            ValueStored?.Invoke(this, EventArgs.Empty);
            // A stored change marks the object modified in the view's object space (persistent
            // members are tracked by their session already).
            object newValue = PropertyValue;
            if (CurrentObject != null && MemberInfo != null && View?.ObjectSpace != null && !Equals(oldValue, newValue)
                && !MemberInfo.IsPersistent)
            {
                if (View.ObjectSpace is BaseObjectSpace baseObjectSpace) baseObjectSpace.SetModified(CurrentObject, MemberInfo, oldValue, newValue);
                else View.ObjectSpace.SetModified(CurrentObject);
            }
        }

        protected virtual void WriteValueCore()
        {
            PropertyValue = GetControlValueCore();
        }

        protected virtual object GetControlValueCore()
        {
            return PropertyValue;
        }

        protected virtual void OnControlValueChanged()
        {
            ControlValueChanged?.Invoke(this, EventArgs.Empty);
            if (ImmediatePostData) WriteValue();
        }

        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            if (IsControlCreated) ReadValue();
        }

        public override void Refresh()
        {
            if (IsControlCreated) ReadValue();
        }
    }

    /// <summary>A property editor with no control of its own: it reads and writes the value (used when the platform registers no editor for a member).</summary>
    public class DefaultPropertyEditor : PropertyEditor
    {
        public DefaultPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return null;
        }
    }

    /// <summary>A property editor that shows a collection property as a nested list view in a nested frame (both made on first use).</summary>
    public class ListPropertyEditor : PropertyEditor, IComplexViewItem
    {
        private NestedFrame frame;

        public ListPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }

        public NestedFrame Frame
        {
            get
            {
                EnsureFrame();
                return frame;
            }
        }

        public ListView ListView
        {
            get { return Frame?.View as ListView; }
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            ObjectSpace = objectSpace;
            Application = application;
        }

        public void SetFrame(NestedFrame frame)
        {
            this.frame = frame;
        }

        private void EnsureFrame()
        {
            if (frame != null || Application == null || MemberInfo == null) return;
            frame = Application.CreateNestedFrame(this, TemplateContext.NestedFrame);
            string viewId = Model?.View?.Id ?? ObjectType?.Name + "_" + PropertyName + "_ListView";
            PropertyCollectionSource source = Application.CreatePropertyCollectionSource(ObjectSpace, ObjectType, CurrentObject, MemberInfo, viewId);
            frame.SetView(Application.CreateListView(viewId, source, false));
        }

        protected override object CreateControlCore()
        {
            ListView view = ListView;
            if (view == null) return null;
            if (view.IsControlCreated) return view.Control;
            // As in XAF, the list view's ControlsCreated comes after this editor's ControlCreated (whose handlers hook it).
            view.CreateControlsDeferred();
            EventHandler raise = null;
            raise = (s, e) =>
            {
                ControlCreated -= raise;
                view.RaiseDeferredControlsCreated();
            };
            ControlCreated += raise;
            // The grid reads the rows when it is first shown: a plain list (no change notifications) filled after the
            // controls were made (in a controller's OnViewControlsCreated) is read again then.
            var control = view.Control as System.Windows.Forms.Control;
            if (control != null && view.CollectionSource is PropertyCollectionSource source)
            {
                EventHandler shown = null;
                shown = (s, e) =>
                {
                    control.HandleCreated -= shown;
                    if (source.MasterObject != null && !(MemberInfo.GetValue(source.MasterObject) is IBindingList)) source.Reload();
                };
                control.HandleCreated += shown;
            }
            return view.Control;
        }

        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            if (frame?.View is ListView view && view.CollectionSource is PropertyCollectionSource source)
            {
                source.SetMasterObject(CurrentObject);
                view.RefreshDataSource();
            }
        }

        /// <summary>Reads the collection property again (a computed collection gives a new list on each read).</summary>
        public override void Refresh()
        {
            base.Refresh();
            if (frame?.View is ListView view && view.CollectionSource is PropertyCollectionSource source) source.Reload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && frame != null)
            {
                View view = frame.View;
                frame.Dispose();
                view?.Dispose();
                frame = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Shows the objects of a list view (the Windows Forms layer supplies the grid).</summary>
    public abstract class ListEditor : IDisposable
    {
        private object control;
        private object dataSource;
        private object focusedObject;

        protected ListEditor(IModelListView model)
        {
            Model = model;
            AllowEdit = true;
        }

        protected ListEditor()
        {
            AllowEdit = true;
        }

        public IModelListView Model { get; private set; }
        public string Name { get; set; }
        public bool AllowEdit { get; set; }
        public bool IsDisposed { get; private set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public XafApplication Application { get; set; }

        public object Control
        {
            get { return control; }
        }

        public bool IsControlCreated
        {
            get { return control != null; }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                AssignDataSourceToControl(value);
            }
        }

        /// <summary>The objects shown.</summary>
        public IList List
        {
            get { return dataSource as IList ?? (dataSource as IListSource)?.GetList() ?? new object[0]; }
        }

        public virtual object FocusedObject
        {
            get { return focusedObject; }
            set
            {
                if (ReferenceEquals(focusedObject, value)) return;
                focusedObject = value;
                OnFocusedObjectChanged();
            }
        }

        public virtual SelectionType SelectionType
        {
            get { return SelectionType.Full; }
        }

        public virtual IList GetSelectedObjects()
        {
            return focusedObject == null ? new object[0] : new[] { focusedObject };
        }

        public event EventHandler ControlsCreated;
        public event EventHandler SelectionChanged;
        public event EventHandler FocusedObjectChanged;
        public event EventHandler ProcessSelectedItem;
        public event EventHandler<CancelEventArgs> FocusedObjectChanging;

        /// <summary>A new row is wanted: the list view makes its object (AddedObject; null when it may not).</summary>
        public event EventHandler<NewObjectAddingEventArgs> NewObjectAdding;

        protected object OnNewObjectAdding()
        {
            var args = new NewObjectAddingEventArgs();
            NewObjectAdding?.Invoke(this, args);
            return args.AddedObject;
        }

        public void CreateControls()
        {
            if (control != null) return;
            control = CreateControlsCore();
            if (dataSource != null) AssignDataSourceToControl(dataSource);
            OnControlsCreated();
            ControlsCreated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual object CreateControlsCore()
        {
            return null;
        }

        protected virtual void OnControlsCreated()
        {
        }

        protected virtual void AssignDataSourceToControl(object dataSource)
        {
        }

        protected void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnFocusedObjectChanged()
        {
            FocusedObjectChanged?.Invoke(this, EventArgs.Empty);
        }

        protected bool OnFocusedObjectChanging()
        {
            var args = new CancelEventArgs();
            FocusedObjectChanging?.Invoke(this, args);
            return !args.Cancel;
        }

        protected void OnProcessSelectedItem()
        {
            ProcessSelectedItem?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Refresh()
        {
        }

        public virtual void ApplyModel()
        {
        }

        public virtual void SaveModel()
        {
        }

        public virtual void BreakLinksToControls()
        {
            control = null;
        }

        public virtual void Dispose()
        {
            IsDisposed = true;
            control = null;
        }
    }

    public class NewObjectAddingEventArgs : EventArgs
    {
        public object AddedObject { get; set; }
    }

    /// <summary>A list editor that shows columns from the list view model.</summary>
    public abstract class ColumnsListEditor : ListEditor
    {
        protected ColumnsListEditor(IModelListView model) : base(model)
        {
        }
    }

    /// <summary>
    /// Chooses and creates the view items of detail and dashboard views and the list editors of
    /// list views. At Setup the [PropertyEditor], [ListEditor] and [ViewItem] classes of the
    /// module assemblies are registered; the platform layer registers its editors (by member
    /// type, by alias, the defaults below) in its override of XafApplication.CreateEditorsFactory.
    /// A property editor is chosen by: the model's PropertyEditorType, the member's [EditorAlias] (the
    /// alias's editor for the member's type, else its default editor),
    /// the default editor of the member type (nullable unwrapped, enums under typeof(Enum), base
    /// types), LookupPropertyEditorType for business object references, ListPropertyEditorType
    /// for collections, else DefaultPropertyEditorType. Later registrations win.
    /// </summary>
    public class EditorsFactory
    {
        private class Registration
        {
            public Type PropertyType;
            public Type EditorType;
            public bool IsDefault;
            public string Alias;
        }

        private readonly List<Registration> propertyEditors = new List<Registration>();
        private readonly List<KeyValuePair<Type, Type>> viewItems = new List<KeyValuePair<Type, Type>>();
        private readonly List<Registration> listEditors = new List<Registration>();

        public EditorsFactory()
        {
            DefaultPropertyEditorType = typeof(DefaultPropertyEditor);
            ListPropertyEditorType = typeof(ListPropertyEditor);
            RegisterViewItem(typeof(IModelControlDetailItem), typeof(ControlViewItem));
            RegisterViewItem(typeof(IModelStaticText), typeof(StaticText));
            RegisterViewItem(typeof(IModelDashboardViewItem), typeof(DashboardViewItem));
        }

        /// <summary>The editor of a member no registration serves.</summary>
        public Type DefaultPropertyEditorType { get; set; }

        /// <summary>The editor of a reference to a business object (null: the default editor).</summary>
        public Type LookupPropertyEditorType { get; set; }

        /// <summary>The editor of a collection member (a nested list view).</summary>
        public Type ListPropertyEditorType { get; set; }

        /// <summary>The list editor of list views no [ListEditor] registration serves (null: list views have no editor).</summary>
        public Type DefaultListEditorType { get; set; }

        public void RegisterPropertyEditor(Type propertyType, Type editorType, bool isDefaultEditor, string alias = null)
        {
            propertyEditors.Add(new Registration { PropertyType = propertyType, EditorType = editorType, IsDefault = isDefaultEditor, Alias = alias });
        }

        public void RegisterViewItem(Type modelInterface, Type viewItemType)
        {
            viewItems.Add(new KeyValuePair<Type, Type>(modelInterface, viewItemType));
        }

        public void RegisterListEditor(Type listElementType, Type editorType, bool isDefault)
        {
            listEditors.Add(new Registration { PropertyType = listElementType, EditorType = editorType, IsDefault = isDefault });
        }

        /// <summary>Registers the [PropertyEditor], [ListEditor] and [ViewItem] classes of the assembly.</summary>
        public void RegisterEditors(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(x => x != null).ToArray();
            }
            foreach (Type type in types.Where(x => x.IsClass && !x.IsAbstract))
            {
                foreach (PropertyEditorAttribute attribute in type.GetCustomAttributes(typeof(PropertyEditorAttribute), false))
                {
                    RegisterPropertyEditor(attribute.PropertyType, type, attribute.IsDefaultEditor, attribute.Alias);
                }
                foreach (ListEditorAttribute attribute in type.GetCustomAttributes(typeof(ListEditorAttribute), false))
                {
                    RegisterListEditor(attribute.ListElementType, type, attribute.IsDefault);
                }
                foreach (ViewItemAttribute attribute in type.GetCustomAttributes(typeof(ViewItemAttribute), false))
                {
                    RegisterViewItem(attribute.ModelType, type);
                }
            }
        }

        /// <summary>The property editor class for a member item of a view of the object type.</summary>
        public virtual Type FindPropertyEditorType(IModelMemberViewItem model, Type objectType)
        {
            Type fromModel = model?.PropertyEditorType;
            if (fromModel != null && typeof(PropertyEditor).IsAssignableFrom(fromModel)) return fromModel;
            IMemberInfo member = objectType == null ? null : XafTypesInfo.Instance.FindTypeInfo(objectType)?.FindMember(model?.PropertyName ?? model?.Id);
            if (member == null) return DefaultPropertyEditorType;
            string alias = member.FindAttribute<DevExpress.Persistent.Base.EditorAliasAttribute>()?.Alias;
            Type memberType = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            if (alias != null)
            {
                // Several editors may share an alias, one per property type: the one registered for the
                // member's type (or a type it derives from) serves; else the alias's default editor.
                Registration byAlias = propertyEditors.LastOrDefault(x => x.Alias == alias && (x.PropertyType == member.MemberType || x.PropertyType == memberType))
                    ?? propertyEditors.LastOrDefault(x => x.Alias == alias && x.PropertyType != null && (x.PropertyType.IsAssignableFrom(memberType) || (x.PropertyType == typeof(Enum) && memberType.IsEnum)))
                    ?? propertyEditors.LastOrDefault(x => x.Alias == alias && x.IsDefault);
                if (byAlias != null) return byAlias.EditorType;
            }
            Registration exact = propertyEditors.LastOrDefault(x => x.IsDefault && x.PropertyType == memberType)
                ?? (memberType.IsEnum ? propertyEditors.LastOrDefault(x => x.IsDefault && x.PropertyType == typeof(Enum)) : null);
            if (exact != null) return exact.EditorType;
            // An interface registration (IFileData) serves its implementers before the lookup of business classes.
            Registration byInterface = propertyEditors.LastOrDefault(x => x.IsDefault && x.PropertyType.IsInterface && x.PropertyType.IsAssignableFrom(memberType));
            if (byInterface != null) return byInterface.EditorType;
            if (ModelGenerator.IsCollection(member)) return ListPropertyEditorType ?? DefaultPropertyEditorType;
            if (LookupPropertyEditorType != null && memberType.IsClass && memberType != typeof(string) && ModelGenerator.IsBusinessClass(XafTypesInfo.Instance.FindTypeInfo(memberType)))
            {
                return LookupPropertyEditorType;
            }
            for (Type type = memberType.BaseType; type != null && type != typeof(object); type = type.BaseType)
            {
                Registration inherited = propertyEditors.LastOrDefault(x => x.IsDefault && x.PropertyType == type);
                if (inherited != null) return inherited.EditorType;
            }
            return DefaultPropertyEditorType;
        }

        /// <summary>The view item for a model item: a property editor for member items, the registered view item class for the others.</summary>
        public virtual ViewItem CreateDetailViewEditor(IModelViewItem model, Type objectType, XafApplication application, IObjectSpace objectSpace)
        {
            if (model is IModelMemberViewItem memberModel)
            {
                Type editorType = FindPropertyEditorType(memberModel, objectType);
                try
                {
                    return (ViewItem)Activator.CreateInstance(editorType, objectType, memberModel);
                }
                catch (Exception ex)
                {
                    if (editorType == DefaultPropertyEditorType) throw;
                    System.Diagnostics.Trace.WriteLine("Property editor " + editorType.FullName + " for " + model.Id + ": " + ex.GetBaseException().Message);
                    return (ViewItem)Activator.CreateInstance(DefaultPropertyEditorType, objectType, memberModel);
                }
            }
            Type itemType = viewItems.LastOrDefault(x => x.Key.IsInstanceOfType(model)).Value;
            return itemType == null ? null : (ViewItem)Activator.CreateInstance(itemType, model, objectType);
        }

        /// <summary>The list editor of a list view: the model's EditorType, else the [ListEditor] default for the object type, else DefaultListEditorType.</summary>
        public virtual ListEditor CreateListEditor(IModelListView model, XafApplication application, CollectionSourceBase collectionSource)
        {
            Type objectType = collectionSource?.ObjectTypeInfo?.Type ?? model?.ModelClass?.TypeInfo?.Type;
            Type editorType = model?.EditorType;
            if (editorType == null || !typeof(ListEditor).IsAssignableFrom(editorType))
            {
                editorType = listEditors.LastOrDefault(x => x.IsDefault && objectType != null && x.PropertyType.IsAssignableFrom(objectType))?.EditorType ?? DefaultListEditorType;
            }
            if (editorType == null) return null;
            var editor = (ListEditor)Activator.CreateInstance(editorType, model);
            editor.Application = application;
            return editor;
        }
    }

    /// <summary>Registers a property editor class for a property type (or as an alias when isDefaultEditor is false).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PropertyEditorAttribute : Attribute
    {
        public PropertyEditorAttribute(Type propertyType, bool isDefaultEditor)
        {
            PropertyType = propertyType;
            IsDefaultEditor = isDefaultEditor;
        }

        public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor) : this(propertyType, isDefaultEditor)
        {
            Alias = alias;
        }

        public PropertyEditorAttribute(Type propertyType) : this(propertyType, true)
        {
        }

        public Type PropertyType { get; private set; }
        public string Alias { get; private set; }
        public bool IsDefaultEditor { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ListEditorAttribute : Attribute
    {
        public ListEditorAttribute(Type listElementType, bool isDefault)
        {
            ListElementType = listElementType;
            IsDefault = isDefault;
        }

        public ListEditorAttribute(Type listElementType) : this(listElementType, true)
        {
        }

        public Type ListElementType { get; private set; }
        public bool IsDefault { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ViewItemAttribute : Attribute
    {
        public ViewItemAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; private set; }
    }
}

// Stand-in for DevExpress.ExpressApp.Editors (view items, property editors, list editors and their attributes): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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

    /// <summary>A view item that shows another view (a dashboard cell).</summary>
    public class DashboardViewItem : ViewItem, IComplexViewItem
    {
        public DashboardViewItem(IModelDashboardViewItem model, Type objectType) : base(objectType, model?.Id)
        {
            Model = model;
            Caption = model?.Caption;
        }

        public IModelDashboardViewItem Model { get; private set; }
        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public Frame Frame { get; private set; }

        public View InnerView
        {
            get { return Frame?.View; }
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            ObjectSpace = objectSpace;
            Application = application;
        }

        public void SetFrame(Frame frame)
        {
            Frame = frame;
        }

        protected override object CreateControlCore()
        {
            return InnerView?.Control;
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
            DisplayFormat = model?.DisplayFormat;
            EditMask = model?.EditMask;
            ImmediatePostData = false;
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
            WriteValueCore();
            ValueStored?.Invoke(this, EventArgs.Empty);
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

    /// <summary>A property editor that shows a collection property as a nested list view.</summary>
    public class ListPropertyEditor : PropertyEditor, IComplexViewItem
    {
        public ListPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public NestedFrame Frame { get; private set; }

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
            Frame = frame;
        }

        protected override object CreateControlCore()
        {
            return ListView?.Control;
        }

        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            if (ListView?.CollectionSource is PropertyCollectionSource source) source.SetMasterObject(CurrentObject);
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

    /// <summary>A list editor that shows columns from the list view model.</summary>
    public abstract class ColumnsListEditor : ListEditor
    {
        protected ColumnsListEditor(IModelListView model) : base(model)
        {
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

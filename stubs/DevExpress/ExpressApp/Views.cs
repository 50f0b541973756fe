// Stand-in for DevExpress.ExpressApp views (View, ObjectView, ListView, DetailView, DashboardView) and collection sources: only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
    public enum ViewType
    {
        Any,
        ListView,
        DetailView,
        DashboardView
    }

    public enum Nesting
    {
        Any,
        Root,
        Nested
    }

    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public enum SelectionType
    {
        None = 0,
        FocusedObject = 1,
        MultipleSelection = 2,
        TemporarySelection = 4,
        Full = 3
    }

    /// <summary>The part of the user interface that shows objects; the base of list, detail and dashboard views.</summary>
    public abstract class View : ISelectionContext, IDisposable
    {
        private object control;
        private string caption;

        protected View(bool isRoot)
        {
            IsRoot = isRoot;
            AllowEdit = new BoolList(true);
            AllowNew = new BoolList(true);
            AllowDelete = new BoolList(true);
        }

        public string Id { get; set; }
        public object Tag { get; set; }
        public bool IsRoot { get; private set; }
        public bool IsDisposed { get; private set; }
        public bool IsClosing { get; private set; }
        public IObjectSpace ObjectSpace { get; protected set; }
        public ITypeInfo ObjectTypeInfo { get; protected set; }
        public XafApplication Application { get; protected set; }
        public IModelView Model { get; protected set; }
        public BoolList AllowEdit { get; private set; }
        public BoolList AllowNew { get; private set; }
        public BoolList AllowDelete { get; private set; }
        public ErrorMessages ErrorMessages { get; } = new ErrorMessages();

        string ISelectionContext.Name
        {
            get { return Id; }
        }

        public virtual string Caption
        {
            get { return caption ?? Model?.Caption ?? Id; }
            set { caption = value; CaptionChanged?.Invoke(this, EventArgs.Empty); }
        }

        public object Control
        {
            get { return control; }
        }

        public bool IsControlCreated
        {
            get { return control != null; }
        }

        public abstract object CurrentObject { get; set; }
        public abstract IList SelectedObjects { get; }

        public virtual SelectionType SelectionType
        {
            get { return SelectionType.FocusedObject; }
        }

        public event EventHandler ControlsCreating;
        public event EventHandler ControlsCreated;
        public event EventHandler CurrentObjectChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler SelectionTypeChanged;
        public event EventHandler Activated;
        public event CancelEventHandler Closing;
        public event EventHandler Closed;
        public event EventHandler Disposing;
        public event EventHandler CaptionChanged;
        public event EventHandler<HandledEventArgs> CustomModelSaving;
        public event EventHandler ModelSaved;
        public event EventHandler ModelLoading;
        public event EventHandler ModelChanged;
        public event EventHandler AllowEditChanged;
        public event EventHandler<CancelEventArgs> QueryCanClose;

        /// <summary>Creates the control that shows the view (the Windows Forms layer supplies it through CreateControlsCore).</summary>
        public void CreateControls()
        {
            if (control != null) return;
            ControlsCreating?.Invoke(this, EventArgs.Empty);
            control = CreateControlsCore();
            if (control == null) control = new object();
            if (deferControlsCreated) return;
            OnControlsCreated();
            ControlsCreated?.Invoke(this, EventArgs.Empty);
        }

        private bool deferControlsCreated;

        /// <summary>
        /// Makes the controls but tells of it (ControlsCreated) only at RaiseDeferredControlsCreated: a nested list's
        /// editor does so after its own ControlCreated handlers ran, which hook the list view's ControlsCreated.
        /// </summary>
        internal void CreateControlsDeferred()
        {
            deferControlsCreated = true;
            try
            {
                CreateControls();
            }
            finally
            {
                deferControlsCreated = false;
            }
        }

        internal void RaiseDeferredControlsCreated()
        {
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

        public void BreakLinksToControls()
        {
            control = null;
        }

        protected void OnCurrentObjectChanged()
        {
            CurrentObjectChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnSelectionTypeChanged()
        {
            SelectionTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseActivated()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        public void Refresh()
        {
            Refresh(false);
        }

        public virtual void Refresh(bool refreshDataSource)
        {
            if (refreshDataSource) RefreshDataSource();
            RefreshCore();
        }

        protected virtual void RefreshCore()
        {
        }

        public virtual void RefreshDataSource()
        {
        }

        public void LoadModel()
        {
            LoadModel(true);
        }

        public virtual void LoadModel(bool refresh)
        {
            ModelLoading?.Invoke(this, EventArgs.Empty);
            if (refresh) Refresh();
        }

        public void SaveModel()
        {
            var args = new HandledEventArgs();
            CustomModelSaving?.Invoke(this, args);
            if (!args.Handled) SaveModelCore();
            ModelSaved?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void SaveModelCore()
        {
        }

        public virtual ViewShortcut CreateShortcut()
        {
            string key = null;
            if (CurrentObject != null && ObjectSpace != null)
            {
                object keyValue = ObjectSpace.GetKeyValue(CurrentObject);
                key = keyValue?.ToString();
            }
            return new ViewShortcut(Id, key);
        }

        public bool CanClose()
        {
            var args = new CancelEventArgs();
            QueryCanClose?.Invoke(this, args);
            return !args.Cancel;
        }

        public bool Close()
        {
            return Close(true);
        }

        public bool Close(bool needDispose)
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return false;
            IsClosing = true;
            SaveModel();
            Closed?.Invoke(this, EventArgs.Empty);
            if (needDispose) Dispose();
            return true;
        }

        public void SetModel(IModelView model)
        {
            Model = model;
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            Disposing?.Invoke(this, EventArgs.Empty);
            IsDisposed = true;
            control = null;
        }

        public override string ToString()
        {
            return Id ?? base.ToString();
        }
    }

    /// <summary>Messages of failed checks shown in a view.</summary>
    public class ErrorMessages
    {
        private readonly List<string> messages = new List<string>();

        public void Add(string message)
        {
            messages.Add(message);
        }

        public void Clear()
        {
            messages.Clear();
        }

        public int Count
        {
            get { return messages.Count; }
        }

        public string GetMessages()
        {
            return string.Join(Environment.NewLine, messages);
        }
    }

    /// <summary>A view that shows objects of one type from an object space.</summary>
    public abstract class ObjectView : View
    {
        protected ObjectView(IObjectSpace objectSpace, ITypeInfo objectTypeInfo, bool isRoot) : base(isRoot)
        {
            ObjectSpace = objectSpace;
            ObjectTypeInfo = objectTypeInfo;
        }

        public new IModelObjectView Model
        {
            get { return base.Model as IModelObjectView; }
        }

        public virtual IEnumerable<ViewItem> GetItems()
        {
            return Enumerable.Empty<ViewItem>();
        }
    }

    /// <summary>A view made of view items (property editors, nested lists, controls) placed by a layout manager.</summary>
    public abstract class CompositeView : ObjectView
    {
        private readonly List<ViewItem> items = new List<ViewItem>();

        protected CompositeView(IObjectSpace objectSpace, ITypeInfo objectTypeInfo, bool isRoot) : base(objectSpace, objectTypeInfo, isRoot)
        {
        }

        public IList<ViewItem> Items
        {
            get { return items.AsReadOnly(); }
        }

        public LayoutManager LayoutManager { get; set; }

        public void AddItem(ViewItem item)
        {
            if (item == null || items.Contains(item)) return;
            items.Add(item);
            item.SetView(this);
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveItem(string id)
        {
            ViewItem item = FindItem(id);
            if (item != null)
            {
                items.Remove(item);
                ItemsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ItemsChanged;

        public ViewItem FindItem(string id)
        {
            return items.FirstOrDefault(x => x.Id == id);
        }

        public override IEnumerable<ViewItem> GetItems()
        {
            return items.AsReadOnly();
        }

        public IList<T> GetItems<T>()
        {
            return items.OfType<T>().ToList();
        }

        /// <summary>
        /// Reads the view's model again: the items are made anew from the model's items, and the
        /// controls (the layout too) are made anew when the view is shown next.
        /// </summary>
        public override void LoadModel(bool refresh)
        {
            IModelCompositeView model = ((View)this).Model as IModelCompositeView;
            if (Application != null && model != null)
            {
                foreach (ViewItem item in items.ToList()) item.Dispose();
                items.Clear();
                LayoutManager?.BreakLinksToControls();
                BreakLinksToControls();
                Application.AddViewItems(this, model, ObjectTypeInfo?.Type, ObjectSpace);
                ItemsChanged?.Invoke(this, EventArgs.Empty);
            }
            base.LoadModel(refresh);
        }

        /// <summary>Creates the items' controls; the layout manager (if any) lays them out, and its control is the view's.</summary>
        protected override object CreateControlsCore()
        {
            foreach (ViewItem item in items.ToList()) item.CreateControl();
            if (LayoutManager != null) return LayoutManager.LayoutControls((((View)this).Model as IModelCompositeView)?.Layout, items.ToList());
            return base.CreateControlsCore();
        }

        protected override void RefreshCore()
        {
            foreach (ViewItem item in items.ToList()) item.Refresh();
        }

        public override void Dispose()
        {
            foreach (ViewItem item in items.ToList()) item.Dispose();
            base.Dispose();
        }
    }

    public class DetailView : CompositeView
    {
        private object currentObject;
        private ViewEditMode viewEditMode = ViewEditMode.Edit;

        public DetailView(IModelDetailView model, IObjectSpace objectSpace, object obj, XafApplication application, bool isRoot)
            : base(objectSpace, ResolveTypeInfo(model, obj), isRoot)
        {
            Application = application;
            Model = model;
            Id = model?.Id;
            currentObject = obj;
            if (objectSpace != null) objectSpace.Reloaded += ObjectSpace_Reloaded;
            UpdateWriteGranted();
        }

        /// <summary>The view edits its object only when the user may write it (a new object: when it could be created).</summary>
        private void UpdateWriteGranted()
        {
            object obj = currentObject;
            AllowEdit["Security"] = obj == null || SecuritySystem.IsGranted(ObjectSpace, obj.GetType(), ObjectSpace != null && ObjectSpace.IsNewObject(obj) ? "Create" : "Write", obj);
        }

        /// <summary>After the object space re-read its objects, the view shows the fresh copy of its object.</summary>
        private void ObjectSpace_Reloaded(object sender, EventArgs e)
        {
            if (currentObject != null) CurrentObject = ObjectSpace.GetObject(currentObject);
        }

        public override void Dispose()
        {
            if (ObjectSpace != null) ObjectSpace.Reloaded -= ObjectSpace_Reloaded;
            base.Dispose();
        }

        public DetailView(IObjectSpace objectSpace, object obj, XafApplication application, bool isRoot)
            : this(null, objectSpace, obj, application, isRoot)
        {
        }

        private static ITypeInfo ResolveTypeInfo(IModelDetailView model, object obj)
        {
            ITypeInfo info = model?.ModelClass?.TypeInfo;
            if (info == null && obj != null) info = XafTypesInfo.Instance.FindTypeInfo(obj.GetType());
            return info;
        }

        public new IModelDetailView Model
        {
            get { return base.Model as IModelDetailView; }
            private set { SetModel(value); }
        }

        public override object CurrentObject
        {
            get { return currentObject; }
            set
            {
                if (ReferenceEquals(currentObject, value)) return;
                currentObject = value;
                UpdateWriteGranted();
                foreach (ViewItem item in Items) item.CurrentObject = value;
                OnCurrentObjectChanged();
                OnSelectionChanged();
            }
        }

        public override IList SelectedObjects
        {
            get { return currentObject == null ? new object[0] : new[] { currentObject }; }
        }

        public ViewEditMode ViewEditMode
        {
            get { return viewEditMode; }
            set
            {
                viewEditMode = value;
                AllowEdit["ViewEditMode"] = value == ViewEditMode.Edit;
                ViewEditModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ViewEditModeChanged;
    }

    public class ListView : ObjectView
    {
        private ListEditor editor;
        private object currentObject;

        public ListView(IModelListView model, CollectionSourceBase collectionSource, XafApplication application, bool isRoot)
            : base(collectionSource?.ObjectSpace, collectionSource?.ObjectTypeInfo ?? model?.ModelClass?.TypeInfo, isRoot)
        {
            Application = application;
            SetModel(model);
            Id = model?.Id;
            CollectionSource = collectionSource;
            if (ObjectSpace != null) ObjectSpace.Reloaded += ObjectSpace_Reloaded;
            if (collectionSource != null) collectionSource.CollectionChanged += CollectionSource_CollectionChanged;
        }

        private void ObjectSpace_Reloaded(object sender, EventArgs e)
        {
            RefreshDataSource();
        }

        /// <summary>The list editor shows the collection source's list again after it changed (new criteria, objects deleted or added).</summary>
        private void CollectionSource_CollectionChanged(object sender, EventArgs e)
        {
            if (editor != null && !IsDisposed) editor.DataSource = CollectionSource.Collection;
        }

        public ListView(CollectionSourceBase collectionSource, ListEditor listEditor, bool isRoot)
            : this(listEditor?.Model, collectionSource, null, isRoot)
        {
            SetEditor(listEditor);
        }

        public ListView(CollectionSourceBase collectionSource, ListEditor listEditor, bool isRoot, XafApplication application)
            : this(listEditor?.Model, collectionSource, application, isRoot)
        {
            SetEditor(listEditor);
        }

        public new IModelListView Model
        {
            get { return base.Model as IModelListView; }
        }

        public CollectionSourceBase CollectionSource { get; private set; }

        public ListEditor Editor
        {
            get { return editor; }
        }

        public event EventHandler ProcessSelectedItem;
        public event EventHandler EditorChanged;

        public void SetEditor(ListEditor listEditor)
        {
            if (editor != null)
            {
                editor.SelectionChanged -= Editor_SelectionChanged;
                editor.FocusedObjectChanged -= Editor_FocusedObjectChanged;
                editor.ProcessSelectedItem -= Editor_ProcessSelectedItem;
                editor.NewObjectAdding -= Editor_NewObjectAdding;
            }
            editor = listEditor;
            if (editor is IComplexViewItem complex) complex.Setup(ObjectSpace, Application);
            if (editor != null)
            {
                editor.SelectionChanged += Editor_SelectionChanged;
                editor.FocusedObjectChanged += Editor_FocusedObjectChanged;
                editor.ProcessSelectedItem += Editor_ProcessSelectedItem;
                editor.NewObjectAdding += Editor_NewObjectAdding;
                editor.DataSource = CollectionSource?.Collection;
            }
            EditorChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Editor_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        private void Editor_FocusedObjectChanged(object sender, EventArgs e)
        {
            OnCurrentObjectChanged();
            OnSelectionChanged();
        }

        private void Editor_ProcessSelectedItem(object sender, EventArgs e)
        {
            OnProcessSelectedItem();
        }

        /// <summary>A row added in the editor (its new item row) is a new object of the view's object space in the view's collection (linked to the master in a nested list).</summary>
        private void Editor_NewObjectAdding(object sender, NewObjectAddingEventArgs e)
        {
            if (ObjectSpace == null || ObjectTypeInfo == null || CollectionSource == null || !AllowNew || (Model != null && !Model.AllowNew)) return;
            e.AddedObject = ObjectSpace.CreateObject(ObjectTypeInfo.Type);
            CollectionSource.Add(e.AddedObject);
        }

        /// <summary>Raised when the user opens the current object (double click, Enter).</summary>
        public void OnProcessSelectedItem()
        {
            ProcessSelectedItem?.Invoke(this, EventArgs.Empty);
        }

        public override object CurrentObject
        {
            get { return editor != null ? editor.FocusedObject : currentObject; }
            set
            {
                if (editor != null) editor.FocusedObject = value;
                else currentObject = value;
                OnCurrentObjectChanged();
                OnSelectionChanged();
            }
        }

        public override IList SelectedObjects
        {
            get
            {
                if (editor != null) return editor.GetSelectedObjects();
                return currentObject == null ? new object[0] : new[] { currentObject };
            }
        }

        public override SelectionType SelectionType
        {
            get { return editor != null ? editor.SelectionType : SelectionType.Full; }
        }

        protected override object CreateControlsCore()
        {
            if (editor == null) return null;
            editor.CreateControls();
            return editor.Control;
        }

        public override void RefreshDataSource()
        {
            if (CollectionSource != null) CollectionSource.Reload();
            else if (editor != null) editor.DataSource = null;
        }

        protected override void RefreshCore()
        {
            editor?.Refresh();
        }

        protected override void SaveModelCore()
        {
            editor?.SaveModel();
        }

        public override void Dispose()
        {
            if (ObjectSpace != null) ObjectSpace.Reloaded -= ObjectSpace_Reloaded;
            if (CollectionSource != null) CollectionSource.CollectionChanged -= CollectionSource_CollectionChanged;
            editor?.Dispose();
            base.Dispose();
        }
    }

    public class DashboardView : CompositeView
    {
        public DashboardView(IModelDashboardView model, IObjectSpace objectSpace, XafApplication application, bool isRoot)
            : base(objectSpace, null, isRoot)
        {
            Application = application;
            SetModel(model);
            Id = model?.Id;
        }

        public new IModelDashboardView Model
        {
            get { return ((View)this).Model as IModelDashboardView; }
        }

        public override object CurrentObject
        {
            get { return null; }
            set { }
        }

        public override IList SelectedObjects
        {
            get { return new object[0]; }
        }
    }

    /// <summary>Where a view was asked to open from: a view id and the key of its object.</summary>
    public class ViewShortcut
    {
        public ViewShortcut(string viewId, string objectKey)
        {
            ViewId = viewId;
            ObjectKey = objectKey;
        }

        public ViewShortcut(Type objectClass, string objectKey, string viewId) : this(viewId, objectKey)
        {
            ObjectClassName = objectClass?.FullName;
        }

        public string ViewId { get; set; }
        public string ObjectKey { get; set; }
        public string ObjectClassName { get; set; }

        public override string ToString()
        {
            return ViewId + (string.IsNullOrEmpty(ObjectKey) ? string.Empty : ":" + ObjectKey);
        }
    }

    /// <summary>Named criteria of a collection source; enumerating it yields the criteria.</summary>
    public class CriteriaDictionary : IEnumerable<CriteriaOperator>
    {
        private readonly Dictionary<string, CriteriaOperator> items = new Dictionary<string, CriteriaOperator>();

        public event EventHandler Changed;

        public CriteriaOperator this[string key]
        {
            get { CriteriaOperator value; return items.TryGetValue(key, out value) ? value : null; }
            set { items[key] = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public void Add(string key, CriteriaOperator criteria)
        {
            items[key] = criteria;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool Remove(string key)
        {
            bool removed = items.Remove(key);
            if (removed) Changed?.Invoke(this, EventArgs.Empty);
            return removed;
        }

        public bool ContainsKey(string key)
        {
            return items.ContainsKey(key);
        }

        public void Clear()
        {
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ICollection<string> Keys
        {
            get { return items.Keys; }
        }

        public IEnumerator<CriteriaOperator> GetEnumerator()
        {
            return items.Values.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The list a list view shows: objects of a type from an object space, filtered by named criteria.</summary>
    public abstract class CollectionSourceBase : IDisposable
    {
        private IList collection;

        protected CollectionSourceBase(IObjectSpace objectSpace)
        {
            ObjectSpace = objectSpace;
            Criteria = new CriteriaDictionary();
            Criteria.Changed += (s, e) => Reload();
            Sorting = new List<DevExpress.Xpo.SortProperty>();
            if (objectSpace != null) objectSpace.ObjectDeleted += ObjectSpace_ObjectDeleted;
        }

        /// <summary>Objects deleted in the object space leave the list at once.</summary>
        private void ObjectSpace_ObjectDeleted(object sender, ObjectsManipulatingEventArgs e)
        {
            if (collection == null) return;
            bool removed = false;
            foreach (object obj in e.Objects)
            {
                if (collection.Contains(obj))
                {
                    collection.Remove(obj);
                    removed = true;
                }
            }
            if (removed) CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public IObjectSpace ObjectSpace { get; private set; }
        public abstract ITypeInfo ObjectTypeInfo { get; }
        public CriteriaDictionary Criteria { get; private set; }
        /// <summary>
        /// The sort properties are kept but never read by CreateCollection, so the list keeps the
        /// order the object space returns. In XAF, these properties order the loaded collection.
        /// </summary>
        public IList<DevExpress.Xpo.SortProperty> Sorting { get; set; }
        /// <summary>
        /// The value is stored but never applied, so the whole fitting list is loaded. In XAF, a
        /// positive value limits how many objects the collection loads.
        /// </summary>
        public int TopReturnedObjects { get; set; }
        public bool IsLoaded { get { return collection != null; } }

        public event EventHandler CollectionReloading;
        public event EventHandler CollectionReloaded;
        public event EventHandler CollectionChanged;

        /// <summary>The objects of the list, loaded on first use.</summary>
        public IList List
        {
            get
            {
                if (collection == null)
                {
                    CollectionReloading?.Invoke(this, EventArgs.Empty);
                    collection = CreateCollection();
                    CollectionReloaded?.Invoke(this, EventArgs.Empty);
                }
                return collection;
            }
        }

        public object Collection
        {
            get { return List; }
        }

        protected abstract IList CreateCollection();

        protected bool Fits(object obj)
        {
            foreach (CriteriaOperator criteria in Criteria)
            {
                if (!ReferenceEquals(criteria, null) && ObjectSpace != null && !ObjectSpace.IsObjectFitForCriteria(obj, criteria)) return false;
            }
            return true;
        }

        public int GetCount()
        {
            return List.Count;
        }

        public virtual void Add(object obj)
        {
            if (obj != null && !List.Contains(obj))
            {
                List.Add(obj);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Remove(object obj)
        {
            if (List.Contains(obj))
            {
                List.Remove(obj);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Reload()
        {
            collection = null;
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            if (ObjectSpace != null) ObjectSpace.ObjectDeleted -= ObjectSpace_ObjectDeleted;
            collection = null;
        }
    }

    public enum CollectionSourceMode
    {
        Normal,
        Proxy
    }

    public enum CollectionSourceDataAccessMode
    {
        Client,
        Server,
        DataView,
        InstantFeedback,
        ServerView,
        InstantFeedbackView,
        Queryable
    }

    public class CollectionSource : CollectionSourceBase
    {
        private readonly ITypeInfo objectTypeInfo;

        public CollectionSource(IObjectSpace objectSpace, Type objectType) : base(objectSpace)
        {
            ObjectType = objectType;
            objectTypeInfo = XafTypesInfo.Instance.FindTypeInfo(objectType);
        }

        public CollectionSource(IObjectSpace objectSpace, Type objectType, CollectionSourceDataAccessMode dataAccessMode) : this(objectSpace, objectType)
        {
            DataAccessMode = dataAccessMode;
        }

        /// <summary>
        /// This stub ignores isServerMode, so DataAccessMode stays Client. In XAF, true selects
        /// server mode.
        /// </summary>
        public CollectionSource(IObjectSpace objectSpace, Type objectType, bool isServerMode) : this(objectSpace, objectType)
        {
        }

        public Type ObjectType { get; private set; }
        /// <summary>
        /// Only stored: CreateCollection always builds an in-memory ArrayList, whatever the mode.
        /// In XAF, modes such as Server or InstantFeedback give collections that load their data on
        /// demand.
        /// </summary>
        public CollectionSourceDataAccessMode DataAccessMode { get; set; }

        public override ITypeInfo ObjectTypeInfo
        {
            get { return objectTypeInfo; }
        }

        /// <summary>
        /// The objects of the type that fit the criteria and that the logged-on user may read: the
        /// security filters what the list shows, while code reading the object space sees every object.
        /// </summary>
        protected override IList CreateCollection()
        {
            var result = new ArrayList();
            if (ObjectSpace == null) return result;
            foreach (object obj in ObjectSpace.GetObjects(ObjectType))
            {
                if (Fits(obj) && SecuritySystem.IsGranted(ObjectSpace, obj.GetType(), "Read", obj)) result.Add(obj);
            }
            return result;
        }
    }

    /// <summary>The objects of a collection property of a master object (a nested list).</summary>
    public class PropertyCollectionSource : CollectionSourceBase
    {
        public PropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo) : base(objectSpace)
        {
            MasterObjectType = masterObjectType;
            MasterObject = masterObject;
            MemberInfo = memberInfo;
        }

        public Type MasterObjectType { get; private set; }
        public object MasterObject { get; private set; }
        public IMemberInfo MemberInfo { get; private set; }

        public override ITypeInfo ObjectTypeInfo
        {
            get { return MemberInfo?.ListElementTypeInfo; }
        }

        public void SetMasterObject(object masterObject)
        {
            MasterObject = masterObject;
            Reload();
        }

        /// <summary>Adds the object to the master object's collection (which links it to the master), then to the list.</summary>
        public override void Add(object obj)
        {
            if (obj != null && MasterObject != null && MemberInfo?.GetValue(MasterObject) is IList items && !items.Contains(obj)) items.Add(obj);
            base.Add(obj);
        }

        /// <summary>Takes the object out of the master object's collection, then out of the list.</summary>
        public override void Remove(object obj)
        {
            if (obj != null && MasterObject != null && MemberInfo?.GetValue(MasterObject) is IList items && items.Contains(obj)) items.Remove(obj);
            base.Remove(obj);
        }

        /// <summary>The master object's collection as it is now; the list follows its changes (objects linked or unlinked in code show at once).</summary>
        protected override IList CreateCollection()
        {
            var result = new ArrayList();
            IEnumerable items = MasterObject == null || MemberInfo == null ? null : MemberInfo.GetValue(MasterObject) as IEnumerable;
            Follow(items as IBindingList);
            if (items != null)
            {
                foreach (object obj in items)
                {
                    if (Fits(obj)) result.Add(obj);
                }
            }
            return result;
        }

        private IBindingList followed;

        private void Follow(IBindingList masterCollection)
        {
            if (followed == masterCollection) return;
            if (followed != null) followed.ListChanged -= MasterCollection_ListChanged;
            followed = masterCollection;
            if (followed != null) followed.ListChanged += MasterCollection_ListChanged;
        }

        private void MasterCollection_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (IsLoaded && e.ListChangedType != ListChangedType.ItemChanged) Reload();
        }

        public override void Dispose()
        {
            Follow(null);
            base.Dispose();
        }
    }
}

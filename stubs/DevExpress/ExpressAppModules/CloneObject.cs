// Stand-in for DevExpress.ExpressApp.CloneObject (the Clone action and its customization event): only what NorneVio calls.
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.ExpressApp.CloneObject
{
    public class CustomCloneObjectEventArgs : EventArgs
    {
        private readonly Func<IObjectSpace> createTargetObjectSpace;

        public CustomCloneObjectEventArgs(object sourceObject, Type targetType, Func<IObjectSpace> createTargetObjectSpace)
        {
            SourceObject = sourceObject;
            TargetType = targetType;
            this.createTargetObjectSpace = createTargetObjectSpace;
        }

        public object SourceObject { get; private set; }
        public Type TargetType { get; private set; }
        public IObjectSpace TargetObjectSpace { get; set; }
        public object ClonedObject { get; set; }

        public IObjectSpace CreateDefaultTargetObjectSpace()
        {
            return createTargetObjectSpace != null ? createTargetObjectSpace() : null;
        }
    }

    /// <summary>
    /// Offers the Clone action for stored (XPO) objects; its item is the view's class. Executing
    /// it copies the current object: CustomCloneObject handlers may make the copy themselves,
    /// otherwise a Cloner copies it into the default target object space (a new one for a root
    /// view, the view's own for a nested list). The copy opens in a detail view. While the view
    /// has unsaved changes the action is disabled unless AllowCloneWhenModified is set.
    /// </summary>
    public class CloneObjectViewController : DevExpress.ExpressApp.ViewController
    {
        private bool allowCloneWhenModified;

        public CloneObjectViewController()
        {
            CloneObjectAction = new SingleChoiceAction(this, "CloneObject", "RecordEdit");
            CloneObjectAction.Caption = "Clone...";
            CloneObjectAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            CloneObjectAction.Execute += CloneObjectAction_Execute;
        }

        public SingleChoiceAction CloneObjectAction { get; private set; }

        public bool AllowCloneWhenModified
        {
            get { return allowCloneWhenModified; }
            set
            {
                allowCloneWhenModified = value;
                UpdateModifiedState();
            }
        }

        public event EventHandler<CustomCloneObjectEventArgs> CustomCloneObject;

        /// <summary>Raises CustomCloneObject and returns the copy a handler made (null when none did).</summary>
        protected virtual object OnCustomCloneObject(CustomCloneObjectEventArgs args)
        {
            EventHandler<CustomCloneObjectEventArgs> handler = CustomCloneObject;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.ClonedObject;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            CloneObjectAction.Items.Clear();
            Type type = View != null && View.ObjectTypeInfo != null ? View.ObjectTypeInfo.Type : null;
            // This stub treats any non-abstract XPO class as cloneable, unlike the XAF Clone
            // Object module, which offers the action only for classes whose IsCloneable setting in
            // the application model is true.
            bool cloneable = type != null && typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(type) && !type.IsAbstract;
            CloneObjectAction.Active["Cloneable"] = cloneable;
            if (cloneable)
            {
                CloneObjectAction.Items.Add(new ChoiceActionItem(type.FullName, CaptionOf(type), type));
            }
            if (ObjectSpace != null)
            {
                ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
            }
            UpdateModifiedState();
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace != null)
            {
                ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            }
            base.OnDeactivated();
        }

        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            UpdateModifiedState();
        }

        private void UpdateModifiedState()
        {
            CloneObjectAction.Enabled["ObjectSpaceModified"] = AllowCloneWhenModified || View == null || !View.IsRoot || ObjectSpace == null || !ObjectSpace.IsModified;
        }

        private string CaptionOf(Type type)
        {
            DevExpress.ExpressApp.Model.IModelClass modelClass = Application != null && Application.Model != null && Application.Model.BOModel != null ? Application.Model.BOModel.GetClass(type) : null;
            return modelClass != null && !string.IsNullOrEmpty(modelClass.Caption) ? modelClass.Caption : type.Name;
        }

        private void CloneObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            object source = e.CurrentObject ?? (View != null ? View.CurrentObject : null);
            if (source == null)
            {
                return;
            }
            Type targetType = (e.SelectedChoiceActionItem != null ? e.SelectedChoiceActionItem.Data as Type : null) ?? source.GetType();
            bool nested = View != null && !View.IsRoot;
            IObjectSpace viewObjectSpace = ObjectSpace;
            Func<IObjectSpace> createTarget = () => nested ? viewObjectSpace : Application.CreateObjectSpace(targetType);
            CustomCloneObjectEventArgs args = new CustomCloneObjectEventArgs(source, targetType, createTarget);
            object clone = OnCustomCloneObject(args);
            IObjectSpace targetObjectSpace = args.TargetObjectSpace;
            if (clone == null)
            {
                targetObjectSpace = targetObjectSpace ?? args.CreateDefaultTargetObjectSpace();
                object sourceInTarget = targetObjectSpace.GetObject(source);
                clone = new DevExpress.Persistent.Base.Cloner().CloneTo(sourceInTarget, targetType);
            }
            if (clone == null)
            {
                return;
            }
            if (targetObjectSpace == null)
            {
                targetObjectSpace = viewObjectSpace;
            }
            targetObjectSpace.SetModified(clone);
            if (ReferenceEquals(targetObjectSpace, viewObjectSpace) && nested)
            {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(targetObjectSpace, clone, View);
            }
            else
            {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(targetObjectSpace, clone, true);
            }
        }
    }

    public sealed class CloneObjectModule : DevExpress.ExpressApp.ModuleBase
    {
        public CloneObjectModule()
        {
        }
    }
}

// Stand-in for DevExpress.ExpressApp.CloneObject (the Clone action and its customization event): only what NorneVio calls.
using System;
using DevExpress.ExpressApp;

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

    /// <summary>Offers the Clone action; CustomCloneObject lets handlers make the copy themselves.</summary>
    public class CloneObjectViewController : DevExpress.ExpressApp.ViewController
    {
        public CloneObjectViewController()
        {
            CloneObjectAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this, "CloneObject", "RecordEdit");
            CloneObjectAction.Caption = "Clone...";
        }

        public DevExpress.ExpressApp.Actions.SingleChoiceAction CloneObjectAction { get; private set; }

        public bool AllowCloneWhenModified { get; set; }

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
    }

    public sealed class CloneObjectModule : DevExpress.ExpressApp.ModuleBase
    {
        public CloneObjectModule()
        {
        }
    }
}

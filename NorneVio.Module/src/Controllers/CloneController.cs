/*
 * Replaces the framework's clone step with a cloner that flags new EntityBase objects while their
 * members are copied and calls AfterClone once copying is done. The hook is attached to
 * CloneObjectViewController in OnActivated and detached in OnDeactivated.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Controllers
{
    public class CloneController : ViewController
    {
        private IContainer components;
        public CloneController()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The source is first reloaded into the default target object space, so the copy is made
        /// inside that space. The resulting clone becomes the object the framework goes on to show.
        /// </summary>
        void Cc_CustomCloneObject(object sender, CustomCloneObjectEventArgs e)
        {
            MyCloner cloner = new MyCloner();
            e.TargetObjectSpace = e.CreateDefaultTargetObjectSpace();
            object targetObject = e.TargetObjectSpace.GetObject(e.SourceObject);
            e.ClonedObject = cloner.CloneTo(targetObject, e.TargetType);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (Frame != null)
            {
                CloneObjectViewController cc = Frame.GetController<CloneObjectViewController>();
                if (cc != null)
                {
                    cc.CustomCloneObject += new EventHandler<CustomCloneObjectEventArgs>(Cc_CustomCloneObject);
                }
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            if (Frame != null)
            {
                CloneObjectViewController cc = Frame.GetController<CloneObjectViewController>();
                if (cc != null)
                {
                    // Removing with a new delegate works because delegates for the same method and
                    // target compare equal.
                    cc.CustomCloneObject -= new EventHandler<CustomCloneObjectEventArgs>(Cc_CustomCloneObject);
                }
            }
            base.OnDeactivated();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
    /// <summary>
    /// The isCloning flag brackets the copy. CreateObject sets it on the fresh object before
    /// DefaultCloneTo fills its members, and InternalCloneTo clears it afterwards, just before
    /// AfterClone runs.
    /// </summary>
    public class MyCloner : DevExpress.Persistent.Base.Cloner
    {
        public override DevExpress.Xpo.IXPSimpleObject CreateObject(DevExpress.Xpo.Session session, Type type)
        {
            DevExpress.Xpo.IXPSimpleObject o = base.CreateObject(session, type);
            if (o is EntityBase)
            {
                ((EntityBase)o).isCloning = true;
            }
            return o;
        }
        protected override DevExpress.Xpo.IXPSimpleObject InternalCloneTo(
                   DevExpress.Xpo.IXPSimpleObject sourceObject, Type targetType)
        {
            DevExpress.Xpo.IXPSimpleObject resultObject = null;
            // A null source yields null, and no object is created.
            if (sourceObject != null)
            {
                resultObject = this.DefaultCloneTo(sourceObject, targetType);
                if (resultObject is EntityBase)
                {
                    ((EntityBase)resultObject).isCloning = false;
                    ((EntityBase)resultObject).AfterClone();
                }
            }
            return resultObject;
        }
    }
}

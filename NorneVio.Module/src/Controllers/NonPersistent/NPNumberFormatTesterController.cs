/*
 * Keeps the result in the NPNumberFormatTester detail view current while the user edits the format
 * text. Once the view's controls exist, the controller subscribes to the current object's
 * PropertyChanged event. Each change of FormatString calls GetResultString on that object, and
 * changes to other properties are ignored. OnDeactivated unsubscribes from whatever object is
 * current at that point, so the object no longer holds a reference to this controller.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.NonPersistent
{
    /// <summary>
    /// The generic DetailView base limits activation to detail views, and TargetObjectType narrows
    /// that to NPNumberFormatTester.
    /// </summary>
    public class NPNumberFormatTesterController : ViewController<DevExpress.ExpressApp.DetailView>
    {
        private IContainer components;

        public NPNumberFormatTesterController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPNumberFormatTester); 
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The hook is made once the controls are created. With no current object nothing is
            // hooked, and edits then never refresh the result.
            NPNumberFormatTester currentObject = (NPNumberFormatTester)View.CurrentObject;
            if (currentObject != null)
            {
                currentObject.PropertyChanged += Entity_PropertyChanged;
            }
        }

        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads the view's current object rather than the sender, so the refresh always
            // targets what the view shows.
            NPNumberFormatTester currentObject = (NPNumberFormatTester)View.CurrentObject;
            if (currentObject == null)
                return;
            // Only FormatString triggers a refresh. If GetResultString sets other properties, the
            // events they raise come back here but don't start another refresh.
            if (e.PropertyName == nameof(NPNumberFormatTester.FormatString))
            {
                currentObject.GetResultString();
            }
        }

        protected override void OnDeactivated()
        {
            // The object is unhooked from the same view it was hooked from, before the base
            // deactivation runs.
            NPNumberFormatTester currentObject = (NPNumberFormatTester)View.CurrentObject;
            if (currentObject != null)
            {
                currentObject.PropertyChanged -= Entity_PropertyChanged;
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// components holds no actions here, so disposing it only releases the empty container.
        /// </summary>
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
}

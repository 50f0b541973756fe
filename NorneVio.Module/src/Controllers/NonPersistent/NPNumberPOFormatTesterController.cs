/*
 * Keeps the result in the NPNumberPOFormatTester detail view current as its format text changes.
 * When the view's controls are created, the controller subscribes to the PropertyChanged event of
 * the view's current object. A change of FormatString calls GetResultString on that object, and
 * other property changes pass through unused. OnDeactivated unsubscribes from the object that is
 * current then, so the object no longer references this controller.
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
    /// Active only in detail views, because of the generic base, and only for
    /// NPNumberPOFormatTester, because of TargetObjectType.
    /// </summary>
    public class NPNumberPOFormatTesterController : ViewController<DevExpress.ExpressApp.DetailView>
    {
        private IContainer components;

        public NPNumberPOFormatTesterController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPNumberPOFormatTester); 
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // A null current object leaves nothing subscribed, so later edits in that view don't
            // refresh the result.
            NPNumberPOFormatTester currentObject = (NPNumberPOFormatTester)View.CurrentObject;
            if (currentObject != null)
            {
                currentObject.PropertyChanged += Entity_PropertyChanged;
            }
        }

        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The view's current object is used instead of the sender, so the refresh applies to
            // the object on screen.
            NPNumberPOFormatTester currentObject = (NPNumberPOFormatTester)View.CurrentObject;
            if (currentObject == null)
                return;
            // Compared through nameof, so the check follows the property if it is renamed. Changes
            // raised while GetResultString runs are filtered out unless they are FormatString
            // itself.
            if (e.PropertyName == nameof(NPNumberPOFormatTester.FormatString))
            {
                currentObject.GetResultString();
            }
        }

        protected override void OnDeactivated()
        {
            // Unsubscribing before the base deactivation keeps the handler from running on a
            // deactivated controller.
            NPNumberPOFormatTester currentObject = (NPNumberPOFormatTester)View.CurrentObject;
            if (currentObject != null)
            {
                currentObject.PropertyChanged -= Entity_PropertyChanged;
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// The container owns nothing but itself in this controller, so disposing it has no further
        /// effect.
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

/*
 * Removes the Cancel action from the dialog that shows a simple message detail view, so the dialog
 * offers only its accept action.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using System.Net.Http;
using NorneVio.Module.BusinessObjects.Spr;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.ServiceModel;
using DevExpress.ExpressApp.Security;
using RestSharp;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public class NPSimpleMessageController : ViewController<DetailView>
    {
        /// <summary>
        /// Holds designer components. It is created by InitializeComponent in the constructor and
        /// released only when Dispose runs with disposing set to true.
        /// </summary>
        private IContainer components;

        public NPSimpleMessageController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPSimpleMessage);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                // Active is a keyed set of reasons, and setting the "Unneed" key to false
                // deactivates the action. The action stays hidden until that key is set back to
                // true or removed.
                dc.CancelAction.Active["Unneed"] = false;
            }

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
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
}

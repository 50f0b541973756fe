/*
 * Supplies the rows for NPInvoicePrintRow lists, which live in non-persistent object spaces. Once
 * activated, the controller watches the application for new object spaces and hooks ObjectsGetting
 * on each non-persistent one. When NPInvoicePrintRow objects are requested, it answers with rows
 * that HelpersInvoice.GetRowsToPrint builds from the requesting space each time; every hooked
 * space is unhooked on deactivation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public class NPInvoiceRowsToPrintController : ViewController
    {
        private readonly List<NonPersistentObjectSpace> hookedSpaces = new List<NonPersistentObjectSpace>();
        private IContainer components;

        public NPInvoiceRowsToPrintController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Only object spaces created after activation are seen here, and OnDeactivated removes
            // this handler again, so the application stops calling into the controller.
            Application.ObjectSpaceCreated += ApplicationOnObjectSpaceCreated;
        }

        private void ApplicationOnObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            if (e.ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                if (objectSpace != null)
                {
                    objectSpace.ObjectsGetting += NPInvoiceRowsToPrintController_ObjectsGetting;
                    hookedSpaces.Add(objectSpace);
                }
            }
        }

        private void NPInvoiceRowsToPrintController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Requests for any other object type are left untouched.
            if (e.ObjectType != typeof(NPInvoicePrintRow))
                return;

            // Built on every request from the space that asks, so the rows are current and point to
            // objects of that space.
            e.Objects = HelpersInvoice.GetRowsToPrint((IObjectSpace)sender, null);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            Application.ObjectSpaceCreated -= ApplicationOnObjectSpaceCreated;
            foreach (NonPersistentObjectSpace hookedSpace in hookedSpaces)
            {
                hookedSpace.ObjectsGetting -= NPInvoiceRowsToPrintController_ObjectsGetting;
            }
            hookedSpaces.Clear();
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

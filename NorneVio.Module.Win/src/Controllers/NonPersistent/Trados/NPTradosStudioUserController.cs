/*
 * Supplies a non-persistent list view of NPTradosStudioUser objects by answering the object
 * space's ObjectsGetting request with whatever TradosPackageHelper.GetStudioUsers returns. The
 * handler is attached on activation and detached on deactivation, and the refresh after the view's
 * controls are created makes the list load once the view is ready.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Win.Helpers;
using DevExpress.ExpressApp;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.NonPersistent.Trados
{
    public class NPTradosStudioUserController : ViewController
    {
        private IContainer components;

        public NPTradosStudioUserController()
        {
            InitializeComponent();
            // The controller activates only for NPTradosStudioUser list views, so the cast to
            // NonPersistentObjectSpace in OnActivated assumes these views use a non-persistent
            // object space.
            TargetObjectType = typeof(NPTradosStudioUser);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPTradosStudioUserController_ObjectsGetting;
        }

        private void NPTradosStudioUserController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Each fetch replaces the whole collection with the helper's result.
            e.Objects = TradosPackageHelper.GetStudioUsers(ObjectSpace);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Refresh raises ObjectsGetting again, so the list is filled through the handler
            // attached in OnActivated.
            ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPTradosStudioUserController_ObjectsGetting;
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}

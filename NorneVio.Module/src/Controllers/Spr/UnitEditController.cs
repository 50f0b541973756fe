/*
 * In Unit detail views, refuses to save a unit that has a base unit and also has weights. It hooks
 * the object space's Committing event on activation, and unhooks it on deactivation. On a rejected
 * save it shows an error message and cancels the commit.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Spr
{
    /// <summary>
    /// Controller menaging unit editing special situations
    /// </summary>
    public class UnitEditController : ViewController
    {
        private IContainer components;

        /// <summary>
        /// COnstructor
        /// </summary>
        public UnitEditController()
        {
            InitializeComponent();

            this.TargetObjectType = typeof(Unit);

            this.TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            ObjectSpace.Committing += ObjectSpace_Committing;
        }

        /// <summary>
        /// Handle object space committing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            // Only the view's current unit is checked, not other units changed in the same object
            // space.
            Unit unit = (Unit)View.CurrentObject;
            if (unit == null)
            {
                return;
            }

            // Example: a unit with BaseUnit set and two weights is rejected. A unit with no base
            // unit commits whatever its weight count.
            if (unit.BaseUnit != null && unit.UnitWeightCollection.Count > 0)
            {
                Helpers.Helpers.ShowMessage(Application, string.Empty, InformationType.Error, "Messages\\Unit", "BaseUnitWeights", true);
                // Cancelling stops the whole commit, so nothing is written and the user's edits
                // stay in the view.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Activate
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }


        /// <summary>
        /// Deactivate
        /// </summary>
        protected override void OnDeactivated()
        {
            // The handler is removed before the base deactivation, while ObjectSpace is still
            // available.
            ObjectSpace.Committing -= ObjectSpace_Committing;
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

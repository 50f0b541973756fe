/*
 * Opens the payment behind a RegAccount row when the user opens that row in a list view. The
 * handler is attached once the view's controls exist and detached on deactivation, and it shows
 * the linked incoming or outgoing payment in a new detail view.
 */
using System;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Reg
{
    public class RegAccountController :ViewController<ListView>
    {
        public RegAccountController()
        {
            this.TargetObjectType = typeof(RegAccount);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            View.ProcessSelectedItem += ViewOnProcessSelectedItem;
        }

        private void ViewOnProcessSelectedItem(object sender, EventArgs eventArgs)
        {
            var regAccount = Helpers.Helpers.GetSelectedObjectByType<RegAccount>(View.CurrentObject, ObjectSpace);

            if (regAccount == null)
            {
                return;
            }

            // A separate object space gives the detail view its own unit of work, and GetObject
            // brings the linked payment into it, since an object loaded in the list's ObjectSpace
            // can't be used directly in another one.
            var newObjectSpace = Application.CreateObjectSpace();

            // Payment takes precedence: a row with both Payment and PaymentOut set opens only
            // Payment, and a row with neither opens nothing.
            if (regAccount.Payment != null)
            {
                var detailView1 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regAccount.Payment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView1),
                            new ShowViewSource(Frame, null));
            }
            else if (regAccount.PaymentOut != null)
            {
                var detailView2 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regAccount.PaymentOut));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView2),
                            new ShowViewSource(Frame, null));
            }
            else
            {
                newObjectSpace.Dispose();
            }
        }

        protected override void OnDeactivated()
        {
            View.ProcessSelectedItem -= ViewOnProcessSelectedItem;
            base.OnDeactivated();
        }
    }
}

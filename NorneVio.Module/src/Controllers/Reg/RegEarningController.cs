/*
 * Opens the source document of a RegEarning row when the user opens that row in a list view. After
 * resolving the row with the helper, the handler creates a fresh object space. In a detail view
 * shown from this frame, it opens the first link that is set, in the order translation job,
 * translation assignment, credit note, expense, other income, invoice, incoming invoice, payment,
 * outgoing payment. The handler is attached from OnViewControlsCreated until OnDeactivated.
 */
using System;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Reg
{
    public class RegEarningController :ViewController<ListView>
    {
        public RegEarningController()
        {
            // With the ListView type parameter, the controller activates only in RegEarning list
            // views.
            this.TargetObjectType = typeof(RegEarning);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Attached after the view's controls are created; the matching removal is in
            // OnDeactivated, and the two must stay paired so the handler isn't left attached to
            // the view.
            View.ProcessSelectedItem += ViewOnProcessSelectedItem;
        }

        private void ViewOnProcessSelectedItem(object sender, EventArgs eventArgs)
        {
            // When the helper returns null for the current row, the method returns before any
            // object space is created.
            var regEarning = Helpers.Helpers.GetSelectedObjectByType<RegEarning>(View.CurrentObject, ObjectSpace);

            if (regEarning == null)
            {
                return;
            }

            // Each branch passes its linked object through GetObject, so the detail view works on
            // an instance loaded in this new space and its edits stay separate from the list's
            // ObjectSpace.
            var newObjectSpace = Application.CreateObjectSpace();

            // Order matters: an Expense row that also links a CreditNote opens the credit note,
            // because CreditNote is checked first. With no link set, nothing opens.
            if (regEarning.TranslationJob != null)
            {
                var detailView1 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.TranslationJob));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView1),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.TranslationAssignment != null)
            {
                var detailView2 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.TranslationAssignment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView2),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.CreditNote != null)
            {
                var detailView3 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.CreditNote));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView3),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.Expense != null)
            {
                var detailView4 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.Expense));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView4),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.IncomeOther != null)
            {
                var detailView5 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.IncomeOther));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView5),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.Invoice != null)
            {
                var detailView6 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.Invoice));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView6),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.InvoiceIn != null)
            {
                var detailView7 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.InvoiceIn));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView7),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.Payment != null)
            {
                var detailView8 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.Payment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView8),
                            new ShowViewSource(Frame, null));
            }
            else if (regEarning.PaymentOut != null)
            {
                // PaymentOut is the last link tried, so it opens only when every earlier link is
                // null.
                var detailView9 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regEarning.PaymentOut));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView9),
                            new ShowViewSource(Frame, null));
            }
            else
            {
                newObjectSpace.Dispose();
            }

        }

        protected override void OnDeactivated()
        {
            // Undoes the subscription from OnViewControlsCreated before base deactivation runs.
            View.ProcessSelectedItem -= ViewOnProcessSelectedItem;
            base.OnDeactivated();
        }
    }
}

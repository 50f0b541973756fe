/*
 * Opens the document that produced a RegMutualExchange row when the user opens that row in a list
 * view. The handler resolves the row with the helper and gives the detail view its own new object
 * space. It opens the first linked document found in the order translation job, translation
 * assignment, credit note, invoice, incoming invoice, payment, outgoing payment. It is attached
 * once the view's controls are created and detached on deactivation.
 */
using System;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Reg
{
    public class RegMutualController :ViewController<ListView>
    {
        public RegMutualController()
        {
            this.TargetObjectType = typeof(RegMutualExchange);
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
            // The helper's result is the only guard: when it is null for the current row, nothing
            // opens and no object space is created.
            var regMutual = Helpers.Helpers.GetSelectedObjectByType<RegMutualExchange>(View.CurrentObject, ObjectSpace);

            if (regMutual == null)
            {
                return;
            }

            // GetObject in each branch reloads the linked document into this new space, so edits
            // in the opened view are committed or discarded apart from the list's ObjectSpace.
            var newObjectSpace = Application.CreateObjectSpace();

            // The links are tested in sequence and only the first non-null one opens, so a row
            // carrying both TranslationJob and Invoice opens the job. This register checks no
            // project, expense, other-income or quote links.
            if (regMutual.TranslationJob != null)
            {
                var detailView1 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.TranslationJob));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView1),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.TranslationAssignment != null)
            {
                var detailView2 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.TranslationAssignment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView2),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.CreditNote != null)
            {
                var detailView3 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.CreditNote));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView3),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.Invoice != null)
            {
                var detailView4 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.Invoice));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView4),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.InvoiceIn != null)
            {
                var detailView5 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.InvoiceIn));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView5),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.Payment != null)
            {
                var detailView6 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.Payment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView6),
                            new ShowViewSource(Frame, null));
            }
            else if (regMutual.PaymentOut != null)
            {
                var detailView7 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regMutual.PaymentOut));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView7),
                            new ShowViewSource(Frame, null));
            }
            else
            {
                newObjectSpace.Dispose();
            }

        }

        protected override void OnDeactivated()
        {
            // Removes the handler attached in OnViewControlsCreated so it stops firing once the
            // controller deactivates.
            View.ProcessSelectedItem -= ViewOnProcessSelectedItem;
            base.OnDeactivated();
        }
    }
}

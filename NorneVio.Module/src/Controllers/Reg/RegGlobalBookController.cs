/*
 * Lets the user open the source document behind a row of the NPGlobalBook list. When a row is
 * processed, the handler resolves it through the helper and creates a fresh object space. It then
 * opens the first linked document found in a fixed order (translation job, project, assignment,
 * credit note, expense, other income, invoice, incoming invoice, payment, outgoing payment, quote)
 * in a detail view shown from this frame. The handler is attached in OnViewControlsCreated and
 * removed in OnDeactivated, so it only runs while the controller is active on a list view.
 */
using System;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Reg
{
    public class RegGlobalBookController :ViewController<ListView>
    {
        public RegGlobalBookController()
        {
            // Combined with ViewController<ListView>, this limits the controller to list views of
            // NPGlobalBook rows.
            this.TargetObjectType = typeof(NPGlobalBook);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Paired with the removal in OnDeactivated; the handler reacts to the user opening a
            // row, for example by double-click or Enter.
            View.ProcessSelectedItem += ViewOnProcessSelectedItem;
        }

        private void ViewOnProcessSelectedItem(object sender, EventArgs eventArgs)
        {
            // Returns early when there is no current row, before the helper is called with a null
            // object.
            if (View?.CurrentObject == null) return;

            var regGlobalBook = Helpers.Helpers.GetSelectedObjectByType<NPGlobalBook>(View.CurrentObject, ObjectSpace);

            if (regGlobalBook == null)
            {
                return;
            }

            // A new object space keeps the opened document's edits apart from this list's
            // ObjectSpace, and each branch uses GetObject to load the linked document into it.
            var newObjectSpace = Application.CreateObjectSpace();

            // Only the first non-null link in this chain is opened. For a row that links both an
            // invoice and its payment, Invoice is checked before Payment, so the invoice opens. A
            // row with no link opens nothing.
            if (regGlobalBook.TranslationJob != null)
            {
                var detailView1 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.TranslationJob));
                // ShowViewSource(Frame, null) shows the view from this controller's frame with no
                // action as its source, leaving the show-view strategy to decide where the detail
                // view appears.
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView1),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.TranslationProject != null)
            {
                var detailView2 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.TranslationProject));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView2),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.TranslationAssignment != null)
            {
                var detailView3 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.TranslationAssignment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView3),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.CreditNote != null)
            {
                var detailView4 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.CreditNote));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView4),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.Expense != null)
            {
                var detailView5 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.Expense));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView5),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.IncomeOther != null)
            {
                var detailView6 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.IncomeOther));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView6),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.Invoice != null)
            {
                var detailView7 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.Invoice));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView7),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.InvoiceIn != null)
            {
                var detailView8 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.InvoiceIn));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView8),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.Payment != null)
            {
                var detailView9 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.Payment));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView9),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.PaymentOut != null)
            {
                var detailView10 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.PaymentOut));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView10),
                            new ShowViewSource(Frame, null));
            }
            else if (regGlobalBook.Quote != null)
            {
                var detailView11 = Application.CreateDetailView(newObjectSpace,
                            newObjectSpace.GetObject(regGlobalBook.Quote));
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView11),
                            new ShowViewSource(Frame, null));
            }
            else
            {
                newObjectSpace.Dispose();
            }

        }

        /// <summary>
        /// Detaching here matches the subscription in OnViewControlsCreated, so the handler no
        /// longer fires for this view once the controller is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            View.ProcessSelectedItem -= ViewOnProcessSelectedItem;
            base.OnDeactivated();
        }
    }
}

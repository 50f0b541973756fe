/*
 * Posts a BlueBoard feedback entry when the user accepts the dialog that shows its detail view.
 * Activation hooks the Accepting event of the frame's DialogController, if the frame has one. The
 * handler sends the entry through ProzIntegration.BlueboardPost with the customer's BlueBoardId
 * and treats a non-null return as success. On success the customer is flagged as having left
 * feedback and a localized message is shown. On failure an error is shown and the dialog is kept
 * open.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.NonPersistent.BlueBoard
{
    public class BlueBoardEntryEditController : ViewController
    {
        private System.ComponentModel.IContainer components;

        public BlueBoardEntryEditController()
        {
            InitializeComponent();
            TargetObjectType = typeof(BusinessObjects.NonPersistent.BlueBoardEntry);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            DialogController dc = Frame.GetController<DialogController>();
            // Outside a dialog frame there is no DialogController, so nothing is posted from this
            // view.
            if (dc != null)
            {
                dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(Controller_Accepting);
            }
        }

        private void Controller_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            BlueBoardEntry bbe = (BlueBoardEntry)View.CurrentObject;
            if (bbe == null) return;

            var id = Helpers.ProzIntegration.BlueboardPost(bbe, bbe.Customer.BlueBoardId);
            if (id != null)
            {
                // Only the flag on the customer object is set here; this controller does not
                // commit it.
                bbe.Customer.BlueBoardFeedbackLeft = true;
                string txt = CaptionHelper.GetLocalizedText(@"Captions\bb\add", "Created1");
                txt = txt + System.Environment.NewLine + System.Environment.NewLine + CaptionHelper.GetLocalizedText(@"Captions\bb\add", "Created2");

                Helpers.Helpers.ShowMessage(Application, txt, InformationType.Success);
            }
            else
            {
                string title = CaptionHelper.GetLocalizedText(@"Captions\bb\add", "There_was_an_error_during_creating_editing_Blueboard_entry");
                // An extra reason left in SessionParameters.CantCloseReason is appended and then
                // cleared, so it is not repeated on a later failure.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(SessionParameters.CantCloseReason))
                {
                    title = title + System.Environment.NewLine + SessionParameters.CantCloseReason;
                    SessionParameters.CantCloseReason = string.Empty;
                }
                Helpers.Helpers.ShowMessage(Application, title, InformationType.Error);

                // Cancelling the accept keeps the dialog open, so the user can correct the entry
                // and try again.
                e.Cancel = true;
            }
        }

        

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                dc.Accepting -= new EventHandler<DialogControllerAcceptingEventArgs>(Controller_Accepting);
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

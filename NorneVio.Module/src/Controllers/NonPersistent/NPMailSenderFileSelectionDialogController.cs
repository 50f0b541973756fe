/*
 * Checks the selection in the NPMailSenderFileSelection dialog before it is accepted. On
 * activation the controller hooks the Accepting event of the frame's DialogController, so it only
 * acts when this detail view is shown with that controller; it unhooks on deactivation. On accept
 * it checks the selected rows of the Files list editor in two ways. Every selected object must be
 * an NPMailSenderFileSelectionFile. If the view's Tag holds an int above zero, the number of
 * selected rows must not exceed it. Either failure cancels the accept and keeps the dialog open.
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
    public class NPMailSenderFileSelectionDialogController : ViewController
    {
        private IContainer components;

        public NPMailSenderFileSelectionDialogController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPMailSenderFileSelection);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // With no DialogController on the frame nothing is hooked, and the view accepts
            // without these checks.
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                dc.Accepting += Dc_Accepting;
            }
        }

        private void Dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // The view item is found by its id "Files". If it is missing or isn't a list property
            // editor, both the type check and the count check are skipped.
            ViewItem vi = ((DetailView)View).FindItem("Files");
            if (vi != null && vi is ListPropertyEditor listPropertyEditor)
            {
                bool valid = true;
                foreach (object obj in listPropertyEditor.ListView.SelectedObjects)
                {
                    // One object of another type is enough to refuse; the loop keeps going, but
                    // valid can only turn false.
                    if (!(obj is NPMailSenderFileSelectionFile))
                        valid = false;
                }
                if (!valid)
                {
                    // Cancelled without any message, unlike the count check below.
                    e.Cancel = true;
                    return;
                }
            }

            // A Tag that is not a boxed int leaves the count unchecked.
            int maxObjects = 0;
            if (View.Tag is int)
            {
                maxObjects = (int)View.Tag;
                // Zero also means no limit, and the accept goes ahead.
                if (maxObjects == 0)
                    return;
                if(vi != null && vi is ListPropertyEditor editor)
                {
                    // Example: with Tag 3 and 5 rows selected, the error names 3 and 5 and the
                    // accept is cancelled; with 3 rows selected it passes.
                    if(editor.ListView.SelectedObjects.Count > maxObjects)
                    {
                        Helpers.Helpers.ShowMessage(Application, $"Maximum number of selected files is {maxObjects}. Number of actually selected files: {editor.ListView.SelectedObjects.Count}", InformationType.Error);
                        e.Cancel = true;
                    }
                }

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
                dc.Accepting -= Dc_Accepting;
            }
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

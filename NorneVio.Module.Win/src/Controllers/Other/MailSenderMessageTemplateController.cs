/*
 * Inserts the chosen menu item's Id, wrapped in braces, at the caret of the rich-text "Text"
 * editor in two detail views. Activation captures the editor control in a field once it is
 * created, and the Execute handler uses that field, doing nothing until the control exists.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Office.Win;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace NorneVio.Module.Win.Controllers.Other {
    public partial class MailSenderMessageTemplateController : ViewController {
        public MailSenderMessageTemplateController() {
            InitializeComponent();
            // Either view id, separated by the semicolon, activates this controller.
            TargetViewId = "MailSenderMessage_DetailView;MessageTemplate_DetailView";
        }

        RichEditControl richEdit;
        ViewItem textViewItem;
        protected override void OnActivated() {
            base.OnActivated();
            textViewItem = ((DetailView)this.View).FindItem("Text");
            textViewItem.ControlCreated += TextViewItem_ControlCreated;
        }
        private void TextViewItem_ControlCreated(object sender, EventArgs e) {
            var container = (RichEditorContainer)textViewItem.Control;
            // The control exists only after ControlCreated, so richEdit stays null until then.
            richEdit = container.RichEditControl;
        }
        protected override void OnDeactivated() {
            textViewItem.ControlCreated -= TextViewItem_ControlCreated;
            textViewItem = null;
            base.OnDeactivated();
        }
        private void MailSenderInsertVariable_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            if (richEdit?.Document == null)
                return;
            // For example, the Id "InvoiceNumber" is inserted as "{InvoiceNumber}".
            string variable = e.SelectedChoiceActionItem.Id;

            DocumentPosition caret = richEdit.Document.CaretPosition;
            // Every Begin call is paired with the EndUpdateDocument call below.
            SubDocument subDocument = caret.BeginUpdateDocument();

            subDocument.InsertText(caret, "{" + variable + "}");
            caret.EndUpdateDocument(subDocument);

        }
    }
}

/*
 * Adds two behaviours for employee contacts. When a new employee is created in a list nested
 * inside a translation job, the employee takes that job's customer. A list-view action drafts an
 * e-mail to the selected contact, filled from the payment message template and, when the list sits
 * inside an invoice, carrying that invoice and its file. The creation hook is attached to
 * NewObjectViewController on activation and removed on deactivation, so it fires only while this
 * controller's view is active.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Doc;
using System.Linq;
using DevExpress.ExpressApp.Web;

namespace NorneVio.Module.Web.Controllers.Employee
{
    public class EmployeeCreationController : ViewController
    {
        /// <summary>
        /// Kept in a field so OnDeactivated detaches from the same controller instance it
        /// subscribed to.
        /// </summary>
        NewObjectViewController controller;
        private IContainer components;
        private SimpleAction ContactWriteMessageAction;
        public EmployeeCreationController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Spr.Employee);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            controller = Frame.GetController<NewObjectViewController>();
            if (controller != null)
            {
                controller.ObjectCreated += Controller_ObjectCreated;
            }
        }
        /// <summary>
        /// Acts only in a nested frame, where the hosting view item's current object is the parent.
        /// When that parent is a TranslationJob with a customer, the customer is reloaded by Id in
        /// the employee's own session, because XPO does not allow a reference to an object from
        /// another session.
        /// </summary>
        void Controller_ObjectCreated(object sender, ObjectCreatedEventArgs e)
        {
            if (this.Frame is NestedFrame)
            {
                var employee = e.CreatedObject as NorneVio.Module.BusinessObjects.Spr.Employee;
                if (employee != null)
                {
                    var tj = (this.Frame as NestedFrame).ViewItem.CurrentObject as TranslationJob;
                    if (tj != null)
                    {
                        if (tj.Customer != null)
                        {
                            employee.Customer = employee.Session.GetObjectByKey<BusinessObjects.Spr.Customer>(tj.Customer.Id);
                        }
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
            if (controller != null)
            {
                controller.ObjectCreated -= Controller_ObjectCreated;
            }
            base.OnDeactivated();
        }
        /// <summary>
        /// Builds an unsaved message in a fresh object space. It has one recipient taken from the
        /// selected contact. Text and subject come from the first template whose default type is
        /// Payment and stay empty when there is none. When the list sits inside an invoice, that
        /// invoice and its file are added after being reloaded into the same space. The result
        /// opens as a detail view.
        /// </summary>
        private void ContactWriteMessageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NorneVio.Module.BusinessObjects.Spr.Employee contact = (NorneVio.Module.BusinessObjects.Spr.Employee)View.CurrentObject;
            if (contact == null) return ;
            IObjectSpace os = Application.CreateObjectSpace();
            MailSenderMessage message = os.CreateObject<MailSenderMessage>();
            MailMessageRecipient mailRecipient = os.CreateObject<MailMessageRecipient>();
            mailRecipient.MailMessage = message;
            mailRecipient.Email = contact.Email;
            // The alternative address goes into CC only when it contains non-whitespace text.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(contact.EmailAlternative))
            { mailRecipient.CC = contact.EmailAlternative; }
            mailRecipient.Name = contact.FirstName;
            mailRecipient.LastName = contact.LastName;
            mailRecipient.Title = contact.Title;
            message.MailMessageRecipientCollection.Add(mailRecipient);
            MessageTemplate msgTemplate = os.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == BusinessObjects.Enums.MessageType.Payment);
            if (msgTemplate != null)
            {
                message.Text = msgTemplate.Text;
                message.Subject = msgTemplate.Subject;
                message.NotificationRead = msgTemplate.IncludeReadNotificationRequest;
            }
            if (this.Frame is NestedFrame)
            {
                NestedFrame nf = (NestedFrame)this.Frame;
                if (nf.ViewItem.View.CurrentObject is Invoice)
                {
                    Invoice inv = (Invoice)nf.ViewItem.View.CurrentObject;
                    if (inv.InvoiceFile != null)
                    {
                        InternalFileAttachment attachment = os.GetObject<InternalFileAttachment>(inv.InvoiceFile);
                        if (attachment != null)
                        { message.InternalFileAttachmentCollection.Add(attachment); }
                    }

                    // The parent view's invoice belongs to another object space, so it is fetched
                    // into os first; this keeps the message and all its collections in one space.
                    Invoice invoice = os.GetObject<Invoice>(inv);
                    message.InvoiceCollection.Add(invoice);
                }
            }
            DetailView dv = Application.CreateDetailView(os, message);
            e.ShowViewParameters.CreatedView = dv;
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
            ContactWriteMessageAction = new SimpleAction();
            ContactWriteMessageAction.Caption = "Write e-mail message";
            ContactWriteMessageAction.Category = "ObjectsCreation";
            ContactWriteMessageAction.ConfirmationMessage = null;
            ContactWriteMessageAction.Id = "ContactWriteMessageAction";
            ContactWriteMessageAction.ImageName = "other.mailadd";
            ContactWriteMessageAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            ContactWriteMessageAction.TargetViewType = ViewType.ListView;
            ContactWriteMessageAction.ToolTip = null;
            ContactWriteMessageAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            ContactWriteMessageAction.Execute += new SimpleActionExecuteEventHandler(ContactWriteMessageAction_Execute);
            Actions.Add(ContactWriteMessageAction);
        }
    }
}

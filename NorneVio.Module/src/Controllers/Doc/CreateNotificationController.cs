/*
 * Adds a command that opens a new follow-up reminder linked to the one record selected in a job,
 * assignment, invoice, project, payment or incoming invoice view. OnActivated decides whether the
 * command is offered at all. It switches the controller off for views without an object type, for
 * vendor or customer users, when the UI settings turn notifications off, and for record types
 * outside the supported set. The Execute handler builds the reminder in its own object space,
 * fills in the owner, alarm time and link, and hands it to the framework as a new root detail
 * view.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using System;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.Doc
{
    public class CreateNotificationController : ViewController
    {
        private IContainer components;
        private SimpleAction CreateNotificationAction;

        public CreateNotificationController()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Every exit below writes false under the same "Security" key, and a single false entry in
        /// Active hides the command, so each check can only narrow availability.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View.ObjectTypeInfo == null)
            {
                Active["Security"] = false;
                return;
            }

            Type type = View.ObjectTypeInfo.Type;
            if (type == null)
            {
                Active["Security"] = false;
                return;
            }
            // The cast assumes the signed-in user is of this type; a null user is treated like a
            // vendor or customer and turns the command off.
            PermissionPolicyUserEvvavo user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;

            if (user == null || user.IsUserInRole("Vendor") || user.IsUserInRole("Customer"))
            {
                Active["Security"] = false;
                return;
            }
            // Only the first UISettings record is read; when none exists the command stays on, and
            // only an existing record with Notifications false switches it off.
            UISettings uISettings = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            if(uISettings != null && !uISettings.Notifications)
            {
                Active["Security"] = false;
                return;
            }

            // Types are compared exactly, so a view whose object type derives from one of these
            // classes still deactivates the controller.
            if (type != typeof(TranslationJob) &&
                type != typeof(TranslationAssignment) &&
                type != typeof(Invoice) &&
                type != typeof(TranslationProject) &&
                type != typeof(CreditNote) &&
                type != typeof(Payment) &&
                type != typeof(PaymentOut) &&
                type != typeof(InvoiceIn))
            {
                Active["Security"] = false;
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void CreateNotificationAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // A separate object space keeps the new reminder apart from the current view's unsaved
            // edits, so closing the reminder without saving discards only the reminder.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(MyNotification));

            MyNotification myNotification = objectSpace.CreateObject<MyNotification>();
            // The default alarm is exactly one day ahead, to the second; a reminder created at
            // 09:30 rings at 09:30 the next day.
            myNotification.AlarmTime = DateTime.Now.AddDays(1);

            PermissionPolicyUserEvvavo user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (user != null)
            {
                // GetObject brings the user into the reminder's object space, so the reference
                // does not mix objects from two object spaces.
                myNotification.User = objectSpace.GetObject<PermissionPolicyUserEvvavo>(user);
            }

            // Each branch sets the link kind and the matching reference together; the record is
            // read through the view's object space and then re-fetched into the reminder's space,
            // and the single-object requirement makes View.CurrentObject that record.
            Type type = View.ObjectTypeInfo.Type;
            if (type == typeof(TranslationJob))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationJob;
                TranslationJob translationJob = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(View.CurrentObject, ObjectSpace);
                myNotification.TranslationJob = objectSpace.GetObject<TranslationJob>(translationJob);
            }
            else if (type == typeof(TranslationAssignment))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationAssignment;
                TranslationAssignment translationAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
                myNotification.TranslationAssignment = objectSpace.GetObject<TranslationAssignment>(translationAssignment);
            }
            else if (type == typeof(Invoice))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.Invoice;
                Invoice invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(View.CurrentObject, ObjectSpace);
                myNotification.Invoice = objectSpace.GetObject<Invoice>(invoice);
            }
            else if (type == typeof(TranslationProject))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationProject;
                TranslationProject translationProject = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(View.CurrentObject, ObjectSpace);
                myNotification.TranslationProject = objectSpace.GetObject<TranslationProject>(translationProject);
            }
            else if (type == typeof(Payment))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.Payment;
                Payment payment = Helpers.Helpers.GetSelectedObjectByType<Payment>(View.CurrentObject, ObjectSpace);
                myNotification.Payment = objectSpace.GetObject<Payment>(payment);
            }
            else if (type == typeof(PaymentOut))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.PaymentOut;
                PaymentOut paymentOut = Helpers.Helpers.GetSelectedObjectByType<PaymentOut>(View.CurrentObject, ObjectSpace);
                myNotification.PaymentOut = objectSpace.GetObject<PaymentOut>(paymentOut);
            }
            else if (type == typeof(InvoiceIn))
            {
                myNotification.LinkedObjectType = NotificationLinkedObjectType.InvoiceIn;
                InvoiceIn invoiceIn = Helpers.Helpers.GetSelectedObjectByType<InvoiceIn>(View.CurrentObject, ObjectSpace);
                myNotification.InvoiceIn = objectSpace.GetObject<InvoiceIn>(invoiceIn);
            }
            // Passing true makes the detail view the root of the new object space, so saving it
            // commits the reminder and its links apart from the source view.
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, myNotification, true);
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
            CreateNotificationAction = new SimpleAction(components);
            CreateNotificationAction.Caption = "Create notification";
            CreateNotificationAction.Category = "ObjectsCreation";
            CreateNotificationAction.ConfirmationMessage = null;
            CreateNotificationAction.Id = "CreateNotificationAction";
            CreateNotificationAction.ImageName = "other.BO_Notifications";
            CreateNotificationAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            CreateNotificationAction.ToolTip = null;
            CreateNotificationAction.Execute += new SimpleActionExecuteEventHandler(CreateNotificationAction_Execute);
            Actions.Add(CreateNotificationAction);
        }
    }
}

/*
 * Lets a user post a message on the quote, job or project shown in the parent view, and notifies
 * the other party. The handler takes the parent view's current object and object space, saves
 * pending edits there, and opens a one-line text dialog. Only the dialog's accept callback creates
 * the message. It builds the message in the parent object space, attaches it to the document's
 * message collection, uses the document to choose who is notified, and commits that space.
 */
using System;
using System.Linq.Expressions;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.Base;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using Newtonsoft.Json;
using DevExpress.Office.History;
using DevExpress.XtraPrinting.Export.Pdf;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Office.Utils;

#pragma warning disable 612, 618
namespace NorneVio.Module.Controllers.Doc {
    public partial class DocumentMessageController : DevExpress.ExpressApp.ViewController {
        public DocumentMessageController() {
            InitializeComponent();
            TargetObjectType = typeof(DocumentMessage);
            // The messages are shown as the nested list of a quote's, job's or project's collection.
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void DocumentMessageAddAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            object currentObject = null;
            Customer customer = null;
            IObjectSpace parentos = null;
            // Outside a nested frame both stay null and the early return below ends the handler,
            // so parentos is only used when it was set.
            if (Frame is NestedFrame) {
                currentObject = ((DevExpress.ExpressApp.NestedFrame)Frame).ViewItem.View.CurrentObject;
                parentos = ((DevExpress.ExpressApp.NestedFrame)Frame).ViewItem.View.ObjectSpace;
            }
            if (currentObject == null) { return; }
            // Saving the parent's pending edits first means the commit at the end of the callback
            // carries only what the callback adds.
            if (parentos.IsModified) {
                parentos.CommitChanges();
            }
            string caption = CaptionHelper.GetLocalizedText(@"Messages", "AddMessage");
            // The dialog object lives in its own object space, which is never committed here.
            IObjectSpace os1 = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dlg = os1.CreateObject<DialogOneString>();
            DetailView dv = Application.CreateDetailView(os1, dlg, true);
            dv.Caption = caption;
            // The first delegate runs on accept. The cancel delegate and both button captions are
            // null, so cancelling only closes the popup and the default captions are shown.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv,
             () => {
                 var text = dlg.StringValue;
                 DocumentMessage newMsg = parentos.CreateObject<DocumentMessage>();
                 newMsg.Date = DateTime.Now;
                 newMsg.Message = dlg.StringValue;
                 var currentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
                 // The current user is fetched through parentos so that Author refers to an object
                 // from the same space as the message.
                 newMsg.Author = parentos.GetObject((PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser);
                 // Each document type keeps its own message collection and customer. The prefix
                 // names the document kind, followed by a line break and the typed text.
                 if (currentObject is Quote) {
                     var doc = (Quote)currentObject;
                     doc.QuoteMessageCollection.Add(newMsg);
                     customer = doc.Customer; ;
                     text = "You've got a new message for a quote. Message contents:" + Environment.NewLine + text;
                 } else if (currentObject is TranslationJob) {
                     var job = (TranslationJob)currentObject;
                     job.DocumentMessageCollection.Add(newMsg);
                     customer = job.Customer;
                     text = "You've got a new message for a job. Message contents:" + Environment.NewLine + text;
                 } else if (currentObject is TranslationProject) {
                     var pro = (TranslationProject)currentObject;
                     pro.DocumentMessageCollection.Add(newMsg);
                     customer = pro.Customer;
                     text = "You've got a new message for a project. Message contents:" + Environment.NewLine + text;
                 }
                 // Vendors and customers trigger the general notification for the document, while
                 // other users notify the document's customer directly.
                 if (Helpers.Helpers.IsVendorOrCustomer(currentUser)) {
                     HelpersNotifications.SendNotification(parentos, currentObject, text, false);
                 } else {
                     HelpersNotifications.SendNotificationToCustomer(parentos, customer, currentObject, text);
                 }
                 // This commit saves the new message and its link to the document, together with
                 // whatever else is pending in parentos at that point.
                 if (parentos.IsModified) {
                     parentos.CommitChanges();
                 }
             },
             null, null, null);
        }
    }
}

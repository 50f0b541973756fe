/*
 * Adds three actions to the detail view of a PermissionPolicyUserEvvavo user and checks the user
 * before each save. Sending login details builds an unsaved mail message addressed to the user's
 * contractor and opens it in its own object space. Setting a password edits a copy in a popup and
 * writes it back to the user only on accept. Creating an account prepares a non-persistent user
 * record in a popup and commits the view's object space on accept. OnActivated and OnDeactivated
 * pair the subscription to the view's Committing event, where the role, contractor/customer and
 * e-mail rules can cancel the save.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Security;
using NorneVio.Module.Helpers;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;

namespace NorneVio.Module.Controllers.Security {
    public class SecurityUserDetailController : ViewController {

        private System.ComponentModel.IContainer components;
        private SimpleAction SecurityUserSendDetailsAction;
        private SimpleAction SecurityUserSetGroupSharePassword;
        private PopupWindowShowAction SecurityUserCreateGroupShareAccount;

        public SecurityUserDetailController() {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            this.TargetObjectType = typeof(PermissionPolicyUserEvvavo);
            this.TargetViewType = ViewType.DetailView;
        }

        /// <summary>
        /// Resolves the user from whichever record shape the view holds: the object itself, an
        /// instant-feedback record looked up by its key, or a data-view record converted through
        /// the object space. Any other shape leaves user null, and the action then does nothing.
        /// </summary>
        private void SendDetailsAction_Execute(System.Object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {
            PermissionPolicyUserEvvavo user = null;

            if (View.CurrentObject is PermissionPolicyUserEvvavo) {
                user = (PermissionPolicyUserEvvavo) View.CurrentObject;
            }
            else if (View.CurrentObject is XafInstantFeedbackRecord) {
                user = ObjectSpace.GetObjectByKey<PermissionPolicyUserEvvavo>(((XafInstantFeedbackRecord) View.CurrentObject).ObjectKeyValue);
            }
            else if (View.CurrentObject is XafDataViewRecord) {
                user = (PermissionPolicyUserEvvavo) ObjectSpace.GetObject(View.CurrentObject);
            }

            if (user == null) {
                return;
            }

            // The contractor supplies the recipient's name and address, so without one there is
            // nobody to send the mail to.
            if (user.Contractor == null) {
                Helpers.Helpers.ShowMessage(Application, "You did not select a contractor for this user. To send login details, please link this user with a contractor.", InformationType.Warning);
                return;
            }

            // The message lives in a fresh object space, so it is edited and saved apart from the
            // user being shown, and discarding it leaves the user's view untouched.
            var os = Application.CreateObjectSpace();
            var mail = os.CreateObject<MailSenderMessage>();

            // The first template whose default target type is Login fills the subject, the text
            // and the read-notification flag. When there is no such template, only the fallback
            // subject is set.
            var tpl = os.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == MessageType.Login);
            if (tpl != null)
            {
                mail.Subject = tpl.Subject;
                mail.Text = tpl.Text;
                mail.NotificationRead = tpl.IncludeReadNotificationRequest;
            }
            else
            {
                mail.Subject = "Login details - {UserCompany} portal";
            }
            
            // The contractor is loaded again through os because an object from the view's object
            // space can't be assigned to an object created in another one.
            mail.Contractor = os.GetObject(user.Contractor);

            var mail_receiver = os.CreateObject<MailMessageRecipient>();
            mail_receiver.Name = user.Contractor.Name;
            mail_receiver.LastName = user.Contractor.LastName;
            mail_receiver.Email = user.Contractor.Email;
            
            mail.MailMessageRecipientCollection.Add(mail_receiver);

            var dv = Application.CreateDetailView(os, mail);
            e.ShowViewParameters.CreatedView = dv;
        }
        
        protected override void OnActivated() {
            base.OnActivated();
            this.ObjectSpace.Committing += ObjectSpace_Committing;

            // When no user is logged in, or the user has the Vendor or Customer role, the send
            // action is switched off under the Security key, and this controller never turns it
            // back on.
            var user = (PermissionPolicyUserEvvavo) SecuritySystem.CurrentUser;
            
            if (user == null || user.IsUserInRole("Vendor") || user.IsUserInRole("Customer"))
            {
                //Vendors or Customers can't see this ever. :D :D
                this.SecurityUserSendDetailsAction.Active["Security"] = false;
            }
        }

        /// <summary>
        /// Runs before every commit of the view's object space. Each rule that fails shows its own
        /// message and sets Cancel, so one save attempt can report several errors and nothing is
        /// written. For example, roles Admin and Vendor give a count of 2 with a Vendor match, so
        /// the save is cancelled, while Vendor alone passes.
        /// </summary>
        private void ObjectSpace_Committing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            if (View.CurrentObject is PermissionPolicyUserEvvavo)
            {
                var user = (PermissionPolicyUserEvvavo) View.CurrentObject;

                //Role rules
                if (user.Roles != null)
                {
                    if (user.Roles.Count > 1 && user.Roles.FirstOrDefault(x => x.Name == "Vendor" || x.Name == "Customer") != null)
                    {
                        Helpers.Helpers.ShowMessage(Application, "If you assign 'Vendor' or 'Customer' role to a user, this role must be the only role assigned to that user. Please remove other roles to save this user.", InformationType.Error);
                        e.Cancel = true;
                    }
                }

                //Contractor and customer can't be set at the same time
                if (user.Contractor != null && user.Customer != null)
                {
                    Helpers.Helpers.ShowMessage(Application, "Can't select both associated contractor and customer. Please select value in ONE of these fields.", InformationType.Error);
                    e.Cancel = true;
                }

                //Email notification rule
                if (user.NotificationMethod == NotificationMethod.Both || user.NotificationMethod == NotificationMethod.Email)
                {
                    var ok = Helpers.Helpers.IsValidEmailAddress(user.Email);
                    if (!ok)
                    {
                        Helpers.Helpers.ShowMessage(Application, "When you use e-mail as notification channel, it is necessary to provide valid e-mail address for a user.", InformationType.Error);
                        e.Cancel = true;
                    }
                }
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated() {
            // Detaching here keeps the handler from running on commits after the controller has
            // left the view.
            this.ObjectSpace.Committing -= ObjectSpace_Committing;
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void SecurityUserSetGroupSharePassword_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {

            // The dialog object sits in its own object space and is seeded with the current
            // password, so the user sees that value and edits it.
            var user = (PermissionPolicyUserEvvavo)View.CurrentObject;
            var os = Application.CreateObjectSpace(typeof(DialogPassword));

            var vm = os.CreateObject<DialogPassword>();
            vm.ID = 1;
            vm.Value = user.GroupSharePassword;

            var dv = Application.CreateDetailView(os, vm);
            dv.Caption = "Please enter a new password";

            // The callback runs only on accept and writes into the user in the view's object
            // space, so the new password is stored only when that view is saved. Cancelling the
            // popup changes nothing.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                user.GroupSharePassword = vm.Value;
            });
        }

        /// <summary>
        /// Builds the popup's content: a non-persistent record named after the user's login name,
        /// with a newly generated GUID as its UserId. The user itself is kept in the view's Tag.
        /// </summary>
        private void SecurityUserCreateGroupShareAccount_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            var user = (PermissionPolicyUserEvvavo)View.CurrentObject;
            if (user == null) return;

            var os = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.Trados.NPTradosUser));
            var obj = os.CreateObject<BusinessObjects.NonPersistent.Trados.NPTradosUser>();
            obj.Name = user.UserName;
            obj.DisplayName = user.UserName;

            obj.UserId = System.Guid.NewGuid().ToString();

            e.View = Application.CreateDetailView(os, obj, true);
            e.View.Tag = user;
        }

        private void SecurityUserCreateGroupShareAccount_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Accepting the popup commits the view's object space, so the Committing rules above
            // run here too and can cancel the commit.
            ObjectSpace.CommitChanges();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three actions and registers them with the controller; the send action needs
        /// exactly one selected object.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.SecurityUserSendDetailsAction = new SimpleAction(this.components);
            this.SecurityUserSetGroupSharePassword = new SimpleAction(this.components);
            this.SecurityUserCreateGroupShareAccount = new PopupWindowShowAction(this.components);
            // 
            // SecurityUserSendDetailsAction
            // 
            this.SecurityUserSendDetailsAction.Caption = "Send login details to user";
            this.SecurityUserSendDetailsAction.Category = "Edit";
            this.SecurityUserSendDetailsAction.ConfirmationMessage = null;
            this.SecurityUserSendDetailsAction.Id = "SecurityUserSendDetailsAction";
            this.SecurityUserSendDetailsAction.ImageName = "Security_Unlock";
            this.SecurityUserSendDetailsAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.SecurityUserSendDetailsAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.SecurityUserSendDetailsAction.ToolTip = null;
            this.SecurityUserSendDetailsAction.Execute += new SimpleActionExecuteEventHandler(this.SendDetailsAction_Execute);
            // 
            // SecurityUserSetGroupSharePassword
            // 
            this.SecurityUserSetGroupSharePassword.Caption = "Set password";
            this.SecurityUserSetGroupSharePassword.Category = "MyActions";
            this.SecurityUserSetGroupSharePassword.ConfirmationMessage = null;
            this.SecurityUserSetGroupSharePassword.Id = "SecurityUserSetGroupSharePassword";
            this.SecurityUserSetGroupSharePassword.ImageName = "Action_Security_ChangePassword";
            this.SecurityUserSetGroupSharePassword.ToolTip = null;
            this.SecurityUserSetGroupSharePassword.Execute += new SimpleActionExecuteEventHandler(this.SecurityUserSetGroupSharePassword_Execute);
            // 
            // SecurityUserCreateGroupShareAccount
            // 
            this.SecurityUserCreateGroupShareAccount.AcceptButtonCaption = null;
            this.SecurityUserCreateGroupShareAccount.CancelButtonCaption = null;
            this.SecurityUserCreateGroupShareAccount.Caption = "Create GroupShare account";
            this.SecurityUserCreateGroupShareAccount.Category = "MyActions";
            this.SecurityUserCreateGroupShareAccount.ConfirmationMessage = null;
            this.SecurityUserCreateGroupShareAccount.Id = "SecurityUserCreateGroupShareAccount";
            this.SecurityUserCreateGroupShareAccount.ImageName = "other.useradd";
            this.SecurityUserCreateGroupShareAccount.ToolTip = null;
            this.SecurityUserCreateGroupShareAccount.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.SecurityUserCreateGroupShareAccount_CustomizePopupWindowParams);
            this.SecurityUserCreateGroupShareAccount.Execute += new PopupWindowShowActionExecuteEventHandler(this.SecurityUserCreateGroupShareAccount_Execute);
            // 
            // SecurityUserDetailController
            // 
            this.Actions.Add(this.SecurityUserSendDetailsAction);
            this.Actions.Add(this.SecurityUserSetGroupSharePassword);
            this.Actions.Add(this.SecurityUserCreateGroupShareAccount);
        }
    }
}

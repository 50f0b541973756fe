/*
 * A sign-in-screen controller that lets a visitor who is not signed in open a registration form,
 * submit it, or leave. The register action puts a new editable RegisterUserParameters detail view
 * into the current window. OnViewChanging then shows Register! and Cancel and hides the register
 * action and the dialog's accept action. Confirming processes the parameters, locks the form and
 * reports the outcome through an exception. The controller switches itself off in the Windows
 * client, after authentication, and when self-registration or a default EmailAccount is missing.
 */
using System;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.SystemModule;
using System.Security.Cryptography;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.BusinessObjects.NonPersistent.Auth;
using NorneVio.Module.BusinessObjects;
using System.Linq;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Controllers.Security
{
    public class ManageUsersOnLogonController : ViewController<DetailView>
    {
        public const string EmailPattern = "^[_a-z0-9-]+(\\.[_a-z0-9-]+)*@[a-z0-9-]+(\\.[a-z0-9-]+)*(\\.[a-z]{2,4})$";
        private SimpleAction saRestorePassword;
        private SimpleAction saRegisterUser;
        private SimpleAction saCancel;
        private SimpleAction saConfirmRegistration;
        private SimpleAction saConfirmResetPassword;

        /*SimpleAction for Vendors self register*/
        public ManageUsersOnLogonController()
        {
            saRegisterUser = new SimpleAction(this, "saRegisterUser", "PopupActions");
            saRegisterUser.Caption = "Register as a new vendor";
            saRegisterUser.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            saRegisterUser.ImageName = "BO_User";
            saRegisterUser.Execute += new SimpleActionExecuteEventHandler(SaRegisterUser_Execute);

            saCancel = new SimpleAction(this, "saCancel", "PopupActions");
            saCancel.Caption = "Cancel";
            // Cancel and Register! start hidden under the "Reg" key; OnViewChanging reveals them
            // only for the registration form.
            saCancel.Active["Reg"] = false;
            saCancel.Execute += new SimpleActionExecuteEventHandler(SaCancel_Execute);

            saConfirmRegistration = new SimpleAction(this, "saConfirmRegistration", "PopupActions");
            saConfirmRegistration.Caption = "Register!";
            saConfirmRegistration.Active["Reg"] = false;
            saConfirmRegistration.Execute += new SimpleActionExecuteEventHandler(SaConfirmRegistration_Execute);
        }
        protected override void OnActivated()
        {
            if (Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                // Deactivating the whole controller here limits every action in this class to
                // non-Windows clients.
                Active["Win"] = false;
            }
        }
        private void SaConfirmRegistration_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            RegisterUserParameters parameters = (RegisterUserParameters)View.CurrentObject;
            if (parameters == null)
            {
                return;
            }
            // Processing runs in a fresh object space, separate from the one that holds the form's
            // object.
            parameters.Process(Application.CreateObjectSpace());
            View.ViewEditMode = ViewEditMode.View;
            View.AllowEdit["Reg"] = false;
            saConfirmRegistration.Active["Reg"] = false;
            saCancel.Caption = "OK";
            // The exception is how the confirmation text reaches the user. The form is locked and
            // Cancel is relabelled OK before the throw, so leaving afterwards goes through
            // SaCancel_Execute.
            throw new UserFriendlyException("A new user has been created. You will now get a message with initial password. After first login, you will be able to set a new password and edit your personal information.");
        }
        private void SaCancel_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Both Cancel and the post-registration OK end the anonymous session through LogOff.
            Application.LogOff();
        }
        private void SaRegisterUser_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The parameters object lives only in this object space, created for its type.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(RegisterUserParameters));
            RegisterUserParameters parameters = objectSpace.CreateObject < RegisterUserParameters>();
            DetailView dv = Application.CreateDetailView(objectSpace, parameters);
            dv.ViewEditMode = ViewEditMode.Edit;
            // TargetWindow.Current swaps the form into the sign-in window instead of opening a new
            // one.
            e.ShowViewParameters.TargetWindow = TargetWindow.Current;
            e.ShowViewParameters.CreatedView = dv;
            dv.Refresh();
        }

        protected override void OnViewChanging(View view)
        {
            base.OnViewChanging(view);
            // Activity is recomputed on every view change, so the controller runs only while
            // nobody is authenticated.
            Active["Controller active"] = !SecuritySystem.IsAuthenticated;
            // Both actions are reset to hidden on each change so they never carry over to views
            // other than the registration form.
            saConfirmRegistration.Active["Reg"] = false;
            saCancel.Active["Reg"] = false;
            DialogController dialogController = Frame.GetController<DialogController>();
            if (view != null && view.ObjectTypeInfo != null && view.ObjectTypeInfo.Type == typeof(RegisterUserParameters))
            {
                saConfirmRegistration.Active["Reg"] = true;
                saCancel.Active["Reg"] = true;
                saRegisterUser.Active["Reg"] = false;
                if (dialogController != null)
                {
                    // Hiding the dialog's own accept action leaves Register! as the only way to
                    // submit the form.
                    dialogController.AcceptAction.Active["Reg"] = false;
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            using (IObjectSpace objectSpace = Application.CreateObjectSpace())
            {
            User admin = objectSpace.GetObjects<User>().FirstOrDefault();
            
            // If no User exists, or the first one returned has AllowVendorSelfRegister false, the
            // controller is disabled and the mail account check is skipped.
            if (admin == null || (admin != null && admin.AllowVendorSelfRegister == false))
            {
                Active["Disabled"] = false;
                return;
            }
            // Self-registration also needs an EmailAccount marked Default; without one, the
            // controller is disabled as well.
            EmailAccount account = objectSpace.GetObjects<EmailAccount>().FirstOrDefault(x => x.Default == true);
            if (account == null)
            {
                Active["Disabled"] = false;
            }
            }
        }
    }
}

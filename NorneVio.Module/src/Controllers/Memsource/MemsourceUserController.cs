/*
 * Links the current User to the translation-management service and unlinks it, through two toolbar
 * actions shown on User views. Connect reads the stored login and password from the user. It skips
 * the call when the "MemsourceToken" setting still holds a valid token; otherwise it calls
 * HelpersMemsource.Connect, commits the object space and reports the outcome. Disconnect clears
 * the credentials and resets the "MemsourceToken" and "MemsourceTokenDue" settings, so the next
 * Connect no longer finds a valid token.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.Memsource
{
    public class MemsourceUserController : ViewController
    {
        private IContainer components;
        private SimpleAction UserMemsourceConnectAction;
        private SimpleAction UserMemsourceDisconnectAction;

        public MemsourceUserController()
	    {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.

            TargetObjectType = typeof(Module.BusinessObjects.User);
	    }

        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }


        //Connect button
        private void UserMemsourceConnectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

            // Runs only when both login and password are filled in; if either is blank the action
            // returns silently, with no message.
            Module.BusinessObjects.User user = (Module.BusinessObjects.User)View.CurrentObject;

            //Check if every settings is set
            if (user == null || user.MemSourceLogin.IsNullOrWhiteSpace() || user.MemSourcePassword.IsNullOrWhiteSpace())
            {
                return;
            }

            //Check if a token already exist
            string token = BusinessObjects.Other.AppSetting.GetStringValue("MemsourceToken", "");
            // A token counts as valid only when it is non-empty and its due time is later than
            // now. For example, a token due in one hour makes the action show an info message and
            // return without calling the service. Missing settings fall back to "" and
            // DateTime.MinValue, and either one fails the check.
            DateTime due = BusinessObjects.Other.AppSetting.GetDateValue("MemsourceTokenDue", DateTime.MinValue);

            //If a valid token exists, tell the user and stop
            if (!token.IsNullOrWhiteSpace() && due > DateTime.Now)
            {
                Helpers.Helpers.ShowMessage(Application, "You're already connected to Memsource and your token is valid", DevExpress.ExpressApp.InformationType.Info);
                return;
            }

            
            //Try to connect
            string res = String.Empty; 
            try
            {
                // Any exception from Connect is reported as a generic error and ends the action
                // before CommitChanges, so nothing is saved on that path.
                res = Helpers.Memsource.HelpersMemsource.Connect(user.MemSourceLogin, user.MemSourcePassword);
            }
            catch
            {
                Helpers.Helpers.ShowMessage(Application, "Error during connection to Memsource", DevExpress.ExpressApp.InformationType.Error);
                return;
            }

            //Save
            ObjectSpace.CommitChanges();

            // An empty or whitespace result is treated as a refused login rather than an
            // exception, so the message points at the credentials and the required edition.
            if (!res.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, "You've connected to Memsource! You can start using integration features: new buttons will appear in the contractor, project and job editing forms.", DevExpress.ExpressApp.InformationType.Success);
            }
            else
            {
                Helpers.Helpers.ShowMessage(Application, "Error while connecting to Memsource. Please check login and password and try again. Also, at least Team Start edition is required for using Memsource API.", DevExpress.ExpressApp.InformationType.Error);
            }
            View.Refresh();
        }

        //Disconnect button
        private void UserMemsourceDisconnectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Module.BusinessObjects.User user = (Module.BusinessObjects.User)View.CurrentObject;
            if (user == null)
            {
                return;
            }
            // Credentials are cleared on the in-memory user object; this handler does not call
            // CommitChanges itself.
            user.MemSourceLogin = null;
            user.MemSourcePassword = null;

            BusinessObjects.Other.AppSetting.SaveStringValue("MemsourceToken", string.Empty);
            // The token is set to empty and the due date to yesterday, so either condition alone
            // makes the Connect check fail and forces a fresh login next time.
            BusinessObjects.Other.AppSetting.SaveDateValue("MemsourceTokenDue", DateTime.Today.AddDays(-1));

            Helpers.Helpers.ShowMessage(Application, "You've disconnected from Memsource.", DevExpress.ExpressApp.InformationType.Info);
            View.Refresh();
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
            this.components = new System.ComponentModel.Container();
            this.UserMemsourceConnectAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.UserMemsourceDisconnectAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // UserMemsourceConnectAction
            // 
            this.UserMemsourceConnectAction.Caption = "Connect to Memsource";
            this.UserMemsourceConnectAction.Category = "Memsource";
            this.UserMemsourceConnectAction.ConfirmationMessage = null;
            this.UserMemsourceConnectAction.Id = "UserMemsourceConnectAction";
            this.UserMemsourceConnectAction.ImageName = "link";
            this.UserMemsourceConnectAction.ToolTip = null;
            this.UserMemsourceConnectAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.UserMemsourceConnectAction_Execute);
            // 
            // UserMemsourceDisconnectAction
            // 
            this.UserMemsourceDisconnectAction.Caption = "Disconnect from Memsource";
            this.UserMemsourceDisconnectAction.Category = "Memsource";
            this.UserMemsourceDisconnectAction.ConfirmationMessage = null;
            this.UserMemsourceDisconnectAction.Id = "UserMemsourceDisconnectAction";
            this.UserMemsourceDisconnectAction.ImageName = "Unlink";
            this.UserMemsourceDisconnectAction.ToolTip = null;
            this.UserMemsourceDisconnectAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.UserMemsourceDisconnectAction_Execute);
            // 
            // MemsourceUserController
            // 
            this.Actions.Add(this.UserMemsourceConnectAction);
            this.Actions.Add(this.UserMemsourceDisconnectAction);

        }
    }
}

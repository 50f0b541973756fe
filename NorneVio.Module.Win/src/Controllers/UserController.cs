/*
 * Adds three actions to the User detail view: linking the account behind the Proz fields, opening
 * the CustomField list in a modal window, and testing the network-mode SQL Server settings through
 * SMO. It watches the object space so the custom-fields action is disabled while the record has
 * unsaved changes. After every commit it refreshes licensing state and the main window's feedback
 * action. commitedCancelFlag ties the connect callback to the Committed handler: the callback sets
 * it around its own commit so the handler skips its work, then refreshes licensing itself.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Utils;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Controllers;
using NorneVio.Module.Controllers.MainWindow;
using NorneVio.Module.Win.Helpers;
using NorneVio.Module.Win.Licensing;
using DevExpress.ExpressApp.Templates;
using System.ComponentModel;
using User = NorneVio.Module.BusinessObjects.User;

namespace NorneVio.Module.Win.Controllers
{
    public class UserController : ViewController
    {
        /// <summary>
        /// While true, ObjectSpace_Committed returns without doing anything.
        /// </summary>
        private bool commitedCancelFlag = false;
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction ProzConnect;
        private DevExpress.ExpressApp.Actions.SimpleAction editCustomFieldsAction;
        private DevExpress.ExpressApp.Actions.SimpleAction CheckDatabaseConnectionAction;

        public UserController()
        {
            InitializeComponent();
        }


        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;

            //for call license state
            ObjectSpace.Committed += ObjectSpace_Committed;


            // Sets the initial state, since ModifiedChanged fires only when the modified flag
            // changes.
            UpdateActionState();
        }

        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if(commitedCancelFlag == true)
            {
                return;
            }
            LicenseHelper.UpdateLicensingState(Application);

            //update prozMessges ikona na baneru
            NorneVio.Module.Controllers.MainWindow.MainWindowController c = Application.MainWindow.GetController<NorneVio.Module.Controllers.MainWindow.MainWindowController>();
            // The main window may not carry a MainWindowController, so the feedback refresh is
            // skipped then.
            if (c != null)
            {
                c.FillFeedbackAction();
            }
        }

        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            UpdateActionState();

        }

        protected virtual void UpdateActionState()
        {
            // Enabled is a keyed list. The "Unsaved" entry turns the action off while changes are
            // pending and back on once a save or cancel raises ModifiedChanged.
            editCustomFieldsAction.Enabled["Unsaved"] = !ObjectSpace.IsModified;

        }




        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            //for call license state
            ObjectSpace.Committed -= ObjectSpace_Committed;

            base.OnDeactivated();
        }

        /// <summary>
        /// Clears all stored tokens and account data before a fresh link and dates both token
        /// expiries to yesterday so they are already past. This reset is committed before
        /// HelpersProz.ProzConnect runs, and the lambda is the continuation handed to it.
        /// </summary>
        private void ProzConnect_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            User user = (User)View.CurrentObject;
            if (user == null) return;

            user.ProzAccessToken = string.Empty;
            user.ProzAccessTokenDue = DateTime.Today.AddDays(-1);

            user.ProzLastCheck = string.Empty;
            user.ProzManualMode = false;
            user.ProzPlusSubscriber = string.Empty;
            user.ProzRefreshToken = string.Empty;
            user.ProzRefreshTokenDue = DateTime.Today.AddDays(-1);
            user.ProzId = string.Empty;
            ObjectSpace.CommitChanges();

            HelpersProz.ProzConnect(user, () =>
            {
                //for flag if first connect and auto mode refresh account status - ako je prvo presao dataset pa se trebao u tom reloadati a menjao je svojstva recorda u memoriji prije conecta na proz
                //flag se uzima i u savu zbog ovog gore i to je prvi sav koji je zvao flag a drugi su tu ostali zbog semantike
                commitedCancelFlag = true;
                try
                {

                // This commit runs with the flag set. Session parameters are then refilled from
                // the user, and the base-module UserController fetches the Proz id and plus
                // status. The flag is cleared before the explicit licensing update.
                ObjectSpace.CommitChanges();
                SessionParametersUser.FillData(user);
                NorneVio.Module.Controllers.UserController c = Frame.GetController<NorneVio.Module.Controllers.UserController>();

                if (c != null)
                {
                    c.GetProzUserIdAndPlusStatus();
                }
                }
                finally
                {
                    commitedCancelFlag = false;
                }


                LicenseHelper.UpdateLicensingState(Application);

                //insert log event
                Task.Run(() =>
                {
                    ProzIntegrationLog.LogEvent("Login (first)", user.FullName, user.Id);
                });


            }
            );
        }

        private void editCustomFieldsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // A separate object space means edits in the modal list are committed independently of
            // the User record.
            IObjectSpace space = Application.CreateObjectSpace(typeof(CustomField));
            DevExpress.ExpressApp.ListView customFieldsListView = Application.CreateListView(space, typeof(CustomField), true);
            e.ShowViewParameters.CreatedView = customFieldsListView;
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
        }

        private void CheckDatabaseConnectionAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

            User user = (User)View.CurrentObject;
            if (user == null) return;
            string serverName = user.ProgramSettings.NetworkModeDatabaseServerName;
            // A blank server name makes the action do nothing, without any message.
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(serverName)) return;

            // Connecting to a named instance
            ServerConnection conn = new ServerConnection(serverName);

            // A user name switches the connection from the default Windows login to SQL Server
            // authentication with the stored password.
            if ((!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(user.ProgramSettings.NetworkModeDatabaseServerUserName)))
            {
                conn.LoginSecure = false;
                conn.Login = user.ProgramSettings.NetworkModeDatabaseServerUserName;
                conn.Password = user.ProgramSettings.NetworkModeDatabaseServerUserPassword;
            }

            Server svr = new Server(conn);

            try
            {
                // SMO connects lazily, so reading the version is what actually opens the
                // connection. Success or an exception decides which message appears.
                var version = svr.Information.Version;

                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"conn_success"));
            }
            catch (Exception ex)
            {
                // When an inner message exists it is shown first, followed by the localized
                // failure box, so the user may see two dialogs.
                if (ex.InnerException != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(ex.InnerException.Message))
                {
                    XtraMessageBox.Show(ex.InnerException.Message);
                }

                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"conn_fail"), CaptionHelper.GetLocalizedText(@"Captions\messages", @"error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Only CheckDatabaseConnectionAction is limited to detail views by itself. The controller
        /// as a whole targets User detail views, which bounds all three actions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProzConnect = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.editCustomFieldsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.CheckDatabaseConnectionAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProzConnect
            // 
            this.ProzConnect.Caption = "Connect ProZ.com account (auto mode)";
            this.ProzConnect.Category = "IntegrationProz";
            this.ProzConnect.ConfirmationMessage = null;
            this.ProzConnect.Id = "UserProzConnectAction";
            this.ProzConnect.ImageName = "link";
            this.ProzConnect.ToolTip = null;
            this.ProzConnect.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProzConnect_Execute);
            // 
            // editCustomFieldsAction
            // 
            this.editCustomFieldsAction.Caption = "Edit custom fields";
            this.editCustomFieldsAction.Category = "Edit";
            this.editCustomFieldsAction.ConfirmationMessage = null;
            this.editCustomFieldsAction.Id = "UserEditCustomFields";
            this.editCustomFieldsAction.ImageName = "other.customfields";
            this.editCustomFieldsAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.editCustomFieldsAction.ToolTip = null;
            this.editCustomFieldsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.editCustomFieldsAction_Execute);
            // 
            // CheckDatabaseConnectionAction
            // 
            this.CheckDatabaseConnectionAction.Caption = "Check database connection";
            this.CheckDatabaseConnectionAction.Category = "DatabaseSettings";
            this.CheckDatabaseConnectionAction.ConfirmationMessage = null;
            this.CheckDatabaseConnectionAction.Id = "UserCheckDatabaseConnection";
            this.CheckDatabaseConnectionAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.CheckDatabaseConnectionAction.ToolTip = null;
            this.CheckDatabaseConnectionAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.CheckDatabaseConnectionAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CheckDatabaseConnectionAction_Execute);
            // 
            // UserController
            // 
            this.Actions.Add(this.ProzConnect);
            this.Actions.Add(this.editCustomFieldsAction);
            this.Actions.Add(this.CheckDatabaseConnectionAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.User);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }

    }
}

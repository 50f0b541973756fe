/*
 * Adds the account and data actions of the User detail view that do not depend on the platform:
 * connecting Dropbox, Google Drive and OneDrive, linking a ProZ.com account by pasting the response
 * code (manual mode), and exporting all data as one JSON text. Each connect action only asks for
 * the code that the connect page shows after the user has signed in there; the platform module's
 * subclass opens that page from the action's Executing event, which runs before Execute, and saves
 * the exported text through exportDataAction_Execute_Save. Dropbox keeps its access token on the
 * User. Google Drive and OneDrive keep their refresh tokens in AppSetting, with an access token
 * that is already due, so the first use fetches a fresh one. GetProzUserIdAndPlusStatus reads the
 * linked ProZ.com account and stores its id and Plus status on the User.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.ExportImport;

namespace NorneVio.Module.Controllers
{
    public class UserController : ViewController
    {
        /// <summary>
        /// The address ProZ.com sends the code to in manual mode; that page shows the code to the
        /// user. It must match the address the platform module opens and is sent again with the
        /// code.
        /// </summary>
        private static readonly string ProzManualRedirectUrl = Helpers.Helpers.ServiceAddress("ProzManualRedirectUrl", @"http://www.app-host.example/ProzConnect/EndConnect");
        private const string ProzClientId = @"YOUR_PROZ_CLIENT_ID";

        private IContainer components;
        public SimpleAction SettingsDropboxConnectAction;
        public SimpleAction SettingsGoogleDriveConnectAction;
        public SimpleAction SettingsOneDriveConnectAction;
        public SimpleAction ProzConnectManual;
        public SimpleAction exportDataAction;

        public UserController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Connect pages of the cloud drives. Each one signs the user in at the provider and then
        /// shows the token to paste into the dialog of the matching action.
        /// </summary>
        public string UrlDropboxConnect
        {
            get { return Helpers.Helpers.ServiceAddress("DropboxConnectUrl", @"http://www.app-host.example/DropboxConnect/BeginConnect"); }
        }

        public string UrlGoogleDriveConnect
        {
            get { return Helpers.Helpers.ServiceAddress("GoogleDriveConnectUrl", @"http://www.app-host.example/GoogleDriveConnect/BeginConnect"); }
        }

        public string UrlOneDriveConnect
        {
            get { return Helpers.Helpers.ServiceAddress("OneDriveConnectUrl", @"http://www.app-host.example/OneDriveConnect/BeginConnect"); }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Reads the signed-in ProZ.com account and stores its id, its Plus status (encrypted, as
        /// the licensing check reads it) and the time of this check on the current User, then
        /// commits and refreshes the session data. Nothing changes when there is no User in the
        /// view or ProZ.com gives no answer.
        /// </summary>
        public void GetProzUserIdAndPlusStatus()
        {
            User user = View?.CurrentObject as User;
            if (user == null) return;

            ProzUser proz = null;
            try
            {
                proz = ProzIntegration.GetUserData();
            }
            catch (Exception ex)
            {
                Helpers.Helpers.ProcessException(ex);
            }
            if (proz == null) return;

            user.ProzId = proz.uuid;
            bool plus = proz.proz_membership != null && proz.proz_membership.plus_package;
            user.ProzPlusSubscriber = HelpersCrypt.EncryptBool(plus);
            user.ProzLastCheck = HelpersCrypt.EncryptDate(DateTime.Now);
            ObjectSpace.CommitChanges();
            SessionParametersUser.FillData(user);
        }

        /// <summary>
        /// Saves the exported JSON text. This module has no place to put it; the platform module
        /// overrides this, for example with a file dialog.
        /// </summary>
        public virtual void exportDataAction_Execute_Save(string result)
        {

        }

        private void exportDataAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits of the User are saved first, so the export carries them.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
            string result;
            LongOperations.StartLongTermOperation(Application, "Exporting data...");
            try
            {
                result = ExportImportProcessor.BeginExport(Application);
            }
            catch (Exception ex)
            {
                LongOperations.StopLongOperation(Application);
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\ExportImport", "ExportUnexpectedError"), InformationType.Error);
                Helpers.Helpers.ProcessException(ex);
                return;
            }
            LongOperations.StopLongOperation(Application);
            exportDataAction_Execute_Save(result);
        }

        private void SettingsDropboxConnectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            AskForToken(SettingsDropboxConnectAction.Caption, token =>
            {
                User user = View?.CurrentObject as User;
                if (user == null) return;
                user.DropboxAccessToken = token;
                ObjectSpace.CommitChanges();
            });
        }

        private void SettingsGoogleDriveConnectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            AskForToken(SettingsGoogleDriveConnectAction.Caption, token =>
            {
                AppSetting.SaveStringValue("GoogleDriveRefreshToken", token);
                AppSetting.SaveStringValue("GoogleDriveAccessToken", "due");
                AppSetting.SaveDateValue("GoogleDriveAccessTokenDue", DateTime.Now.AddDays(-1));
            });
        }

        private void SettingsOneDriveConnectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            AskForToken(SettingsOneDriveConnectAction.Caption, token =>
            {
                AppSetting.SaveStringValue("OnedriveRefreshToken", token);
                AppSetting.SaveStringValue("OnedriveAccessToken", "due");
                AppSetting.SaveDateValue("OnedriveAccessTokenDue", DateTime.Now.AddDays(-1));
            });
        }

        /// <summary>
        /// Shows a one-line dialog for the token the connect page gave. A blank answer stores
        /// nothing; otherwise the trimmed token goes to store and the user is told it worked.
        /// </summary>
        private void AskForToken(string caption, Action<string> store)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dlg = os.CreateObject<DialogOneString>();
            DetailView dv = Application.CreateDetailView(os, dlg, true);
            dv.Caption = caption + ": paste the code shown on the connect page";
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(dlg.StringValue)) return;
                store(dlg.StringValue.Trim());
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, @"Captions\messages", "conn_success");
            }, null, null, null);
        }

        /// <summary>
        /// Links the ProZ.com account by hand: the dialog shows the sign-in address (the platform
        /// module has already opened it) and takes the response code. The code is exchanged for
        /// tokens, the User is marked as connected in manual mode, and the account id and Plus
        /// status are read.
        /// </summary>
        private void ProzConnectManual_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            User user = View?.CurrentObject as User;
            if (user == null) return;
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            IObjectSpace os = Application.CreateObjectSpace(typeof(ProzConnectManualMode));
            ProzConnectManualMode mode = os.CreateObject<ProzConnectManualMode>();
            mode.Url = Helpers.Helpers.ServiceAddress("ProzAuthorizeUrl", @"https://www.proz.com/oauth/authorize") + @"?client_id=" + ProzClientId + @"&redirect_uri=" + ProzManualRedirectUrl + @"&response_type=code&scope=public+wiwo+bb.all+bb.write+availability+quickpoll+media.post+invoicing.read+job.post";
            DetailView dv = Application.CreateDetailView(os, mode, true);
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, async () =>
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(mode.Response)) return;
                bool connected = await HelpersProz.PerformCodeExchange(mode.Response.Trim(), ProzManualRedirectUrl, user);
                if (!connected) return;
                user.ProzManualMode = true;
                ObjectSpace.CommitChanges();
                SessionParametersUser.FillData(user);
                GetProzUserIdAndPlusStatus();
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, @"Captions\messages", "conn_success");
            }, null, null, null);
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
            this.components = new Container();
            this.SettingsDropboxConnectAction = new SimpleAction(this.components);
            this.SettingsGoogleDriveConnectAction = new SimpleAction(this.components);
            this.SettingsOneDriveConnectAction = new SimpleAction(this.components);
            this.ProzConnectManual = new SimpleAction(this.components);
            this.exportDataAction = new SimpleAction(this.components);
            // 
            // SettingsDropboxConnectAction
            // 
            this.SettingsDropboxConnectAction.Caption = "Connect Dropbox";
            this.SettingsDropboxConnectAction.Category = "CloudDrives";
            this.SettingsDropboxConnectAction.ConfirmationMessage = null;
            this.SettingsDropboxConnectAction.Id = "SettingsDropboxConnectAction";
            this.SettingsDropboxConnectAction.ImageName = "link";
            this.SettingsDropboxConnectAction.ToolTip = null;
            this.SettingsDropboxConnectAction.Execute += new SimpleActionExecuteEventHandler(this.SettingsDropboxConnectAction_Execute);
            // 
            // SettingsGoogleDriveConnectAction
            // 
            this.SettingsGoogleDriveConnectAction.Caption = "Connect Google Drive";
            this.SettingsGoogleDriveConnectAction.Category = "CloudDrives";
            this.SettingsGoogleDriveConnectAction.ConfirmationMessage = null;
            this.SettingsGoogleDriveConnectAction.Id = "SettingsGoogleDriveConnectAction";
            this.SettingsGoogleDriveConnectAction.ImageName = "link";
            this.SettingsGoogleDriveConnectAction.ToolTip = null;
            this.SettingsGoogleDriveConnectAction.Execute += new SimpleActionExecuteEventHandler(this.SettingsGoogleDriveConnectAction_Execute);
            // 
            // SettingsOneDriveConnectAction
            // 
            this.SettingsOneDriveConnectAction.Caption = "Connect OneDrive";
            this.SettingsOneDriveConnectAction.Category = "CloudDrives";
            this.SettingsOneDriveConnectAction.ConfirmationMessage = null;
            this.SettingsOneDriveConnectAction.Id = "SettingsOneDriveConnectAction";
            this.SettingsOneDriveConnectAction.ImageName = "link";
            this.SettingsOneDriveConnectAction.ToolTip = null;
            this.SettingsOneDriveConnectAction.Execute += new SimpleActionExecuteEventHandler(this.SettingsOneDriveConnectAction_Execute);
            // 
            // ProzConnectManual
            // 
            this.ProzConnectManual.Caption = "Connect ProZ.com account (manual mode)";
            this.ProzConnectManual.Category = "IntegrationProz";
            this.ProzConnectManual.ConfirmationMessage = null;
            this.ProzConnectManual.Id = "UserProzConnectManualAction";
            this.ProzConnectManual.ImageName = "link";
            this.ProzConnectManual.ToolTip = null;
            this.ProzConnectManual.Execute += new SimpleActionExecuteEventHandler(this.ProzConnectManual_Execute);
            // 
            // exportDataAction
            // 
            this.exportDataAction.Caption = "Export data";
            this.exportDataAction.Category = "Export";
            this.exportDataAction.ConfirmationMessage = null;
            this.exportDataAction.Id = "UserExportDataAction";
            this.exportDataAction.ImageName = "Action_Export";
            this.exportDataAction.ToolTip = "Exports all data to a JSON file";
            this.exportDataAction.Execute += new SimpleActionExecuteEventHandler(this.exportDataAction_Execute);
            // 
            // UserController
            // 
            this.Actions.Add(this.SettingsDropboxConnectAction);
            this.Actions.Add(this.SettingsGoogleDriveConnectAction);
            this.Actions.Add(this.SettingsOneDriveConnectAction);
            this.Actions.Add(this.ProzConnectManual);
            this.Actions.Add(this.exportDataAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.User);
            this.TargetViewType = ViewType.DetailView;
        }
    }
}

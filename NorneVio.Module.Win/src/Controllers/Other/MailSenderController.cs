/*
 * Adds template filling to outgoing mail messages and formats how they are listed. In a detail
 * view, the choice action is reloaded with every saved template. Picking one copies that
 * template's text, subject and read-notification flag onto the message being edited. In a list
 * view, once the grid exists, the Recipients column gets a read-only, word-wrapping memo editor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.Win;
using NorneVio.Module;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Base;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers.Other {
    // For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
    public class MailSenderController : ViewController {
        private IContainer components = null;
        public SingleChoiceAction MailSenderApplyTemplateAction;
        private EventHandler controlsCreatedHandler;
        public MailSenderController() {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(MailSenderMessage);
        }
        protected override void OnActivated() {
            base.OnActivated();
            if(View is DetailView) {
                // Items are cleared first, so each activation rebuilds the list from the current
                // templates instead of adding them again.
                MailSenderApplyTemplateAction.Items.Clear();
                // All templates are loaded, then sorted by name in memory. Each item shows the
                // name and carries the template's Id as Data, which Execute looks up again.
                foreach(MessageTemplate mt in ObjectSpace.GetObjects<MessageTemplate>().OrderBy(x => x.Name).ToList()) {
                    MailSenderApplyTemplateAction.Items.Add(new ChoiceActionItem(mt.Name, mt.Id));
                }
            }
            if(View is ListView) {
                ListView list = (ListView)View;
                // The grid does not exist yet during OnActivated, so editor setup waits for
                // ControlsCreated. A list editor that is not a grid is left unchanged.
                controlsCreatedHandler = (s, e) => {
                    if(list.Control is GridControl) {
                        GridView gridView = (GridView)((GridControl)list.Control).FocusedView;
                        RepositoryItemMemoEdit reMemo = new RepositoryItemMemoEdit();
                        reMemo.ReadOnly = true;
                        reMemo.AutoHeight = true;
                        reMemo.WordWrap = true;
                        reMemo.Appearance.TextOptions.VAlignment = VertAlignment.Center;
                        DevExpress.XtraGrid.Columns.GridColumn gcRecipients = gridView.Columns["Recipients"];
                        // A list without a Recipients column keeps its default editors.
                        if(gcRecipients != null) {
                            gcRecipients.ColumnEdit = reMemo;
                        }
                    }
                };
                list.ControlsCreated += controlsCreatedHandler;
            }
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            View.ControlsCreated -= controlsCreatedHandler;
            base.OnDeactivated();
        }

        private void MailSenderApplyTemplateAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            MailSenderMessage mail = (MailSenderMessage)View.CurrentObject;
            // Nothing changes unless the chosen item's data is a Guid and a message is current. A
            // template deleted since the list was built also leaves the message untouched.
            if(e.SelectedChoiceActionItem.Data is Guid && mail != null) {
                MessageTemplate mt = ObjectSpace.GetObjectByKey<MessageTemplate>(e.SelectedChoiceActionItem.Data);
                if(mt != null) {
                    // The template overwrites the message's text, subject and notification
                    // setting; nothing is merged.
                    mail.Text = mt.Text;
                    mail.Subject = mt.Subject;
                    mail.NotificationRead = mt.IncludeReadNotificationRequest;
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// TargetViewType limits the action to detail views, which are the only views where
        /// OnActivated fills its items. ItemIsOperation makes each template a one-off command.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.MailSenderApplyTemplateAction = new SingleChoiceAction(this.components);
            // 
            // MailSenderApplyTemplateAction
            // 
            this.MailSenderApplyTemplateAction.Caption = "Apply template text";
            this.MailSenderApplyTemplateAction.Category = "Edit";
            this.MailSenderApplyTemplateAction.ConfirmationMessage = null;
            this.MailSenderApplyTemplateAction.Id = "MailSenderApplyTemplateAction";
            this.MailSenderApplyTemplateAction.ImageName = "spr.messagetemp";
            this.MailSenderApplyTemplateAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            this.MailSenderApplyTemplateAction.ShowItemsOnClick = true;
            this.MailSenderApplyTemplateAction.TargetViewType = ViewType.DetailView;
            this.MailSenderApplyTemplateAction.ToolTip = null;
            this.MailSenderApplyTemplateAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.MailSenderApplyTemplateAction.Execute += new SingleChoiceActionExecuteEventHandler(this.MailSenderApplyTemplateAction_Execute);
            // 
            // MailSenderController
            // 
            this.Actions.Add(this.MailSenderApplyTemplateAction);
        }
    }
}

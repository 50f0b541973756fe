using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using System.Linq;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using System.Windows.Forms;
using NorneVio.Module.Win.Helpers;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Controllers.Trados
{
    public class ContractorStudioIntegrationController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private SingleChoiceAction ContractorStudioIntegrationAction;

        public ContractorStudioIntegrationController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);
            TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
#if EASYTEST
#else
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                ContractorStudioIntegrationAction.Active["Hidden"] = false;
            }
#endif
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void ContractorStudioIntegrationAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "link")
            {
                var userListView = Application.CreateListView(typeof(NPTradosStudioUser), true);
                Application.ShowViewStrategy.ShowViewInPopupWindow(userListView, () =>
                {
                    var studioUserSelected = (NPTradosStudioUser)userListView.CurrentObject;
                    if (studioUserSelected == null) return;
                    var currentContractor = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);

                    if (currentContractor == null) return;

                    currentContractor.StudioName = studioUserSelected.FullName;
                    ObjectSpace.CommitChanges();
                    NorneVio.Module.Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "SuccessfullyLinked"));
                });
            }
            else if (e.SelectedChoiceActionItem.Id == "unlink")
            {
                var currentContractor = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);

                if (currentContractor == null) return;

                currentContractor.StudioName = string.Empty;
                ObjectSpace.CommitChanges();
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "SuccessfullyUnlinked"));
            }
            else if (e.SelectedChoiceActionItem.Id == "create")
            {
                var currentContractor = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);
                if (currentContractor == null) return;

                var userOs = Application.CreateObjectSpace(typeof(NPTradosStudioUser));
                var user = userOs.CreateObject<NPTradosStudioUser>();
                user.FullName = currentContractor.FullName;
                user.Email = currentContractor.Email;
                user.Phone = currentContractor.Phone;
                user.Description = currentContractor.Languages;
                user.TmUserId = currentContractor.FullName;

                var detailView = Application.CreateDetailView(userOs, user);
                Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () =>
                {
                    var createResult = TradosPackageHelper.CreateUser(userOs, user);
                    if (createResult.Key)
                    {
                        currentContractor.StudioName = user.FullName;
                        ObjectSpace.CommitChanges();
                        XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Messages\Trados", "UserCreateSuccess"), CaptionHelper.GetLocalizedText(@"Messages\Texts", "Success"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        XtraMessageBox.Show(createResult.Value, CaptionHelper.GetLocalizedText(@"Texts", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                });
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var linkItem = new ChoiceActionItem();
            var unlinkItem = new ChoiceActionItem();
            var createItem = new ChoiceActionItem();
            ContractorStudioIntegrationAction = new SingleChoiceAction(components);
            ContractorStudioIntegrationAction.Caption = "SDL Trados Studio";
            ContractorStudioIntegrationAction.Category = "Edit";
            ContractorStudioIntegrationAction.ConfirmationMessage = null;
            ContractorStudioIntegrationAction.Id = "ContractorStudioIntegrationAction";
            ContractorStudioIntegrationAction.ImageName = "logo.trados";
            linkItem.Caption = "Link with Studio user";
            linkItem.Id = "link";
            linkItem.ImageName = "Link";
            linkItem.Shortcut = null;
            linkItem.ToolTip = null;
            unlinkItem.Caption = "Unlink from Studio user";
            unlinkItem.Id = "unlink";
            unlinkItem.ImageName = "Unlink";
            unlinkItem.Shortcut = null;
            unlinkItem.ToolTip = null;
            createItem.Caption = "Create user in Studio";
            createItem.Id = "create";
            createItem.ImageName = "Action_New";
            createItem.Shortcut = null;
            createItem.ToolTip = null;
            ContractorStudioIntegrationAction.Items.Add(linkItem);
            ContractorStudioIntegrationAction.Items.Add(unlinkItem);
            ContractorStudioIntegrationAction.Items.Add(createItem);
            ContractorStudioIntegrationAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            ContractorStudioIntegrationAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            ContractorStudioIntegrationAction.ShowItemsOnClick = true;
            ContractorStudioIntegrationAction.ToolTip = null;
            ContractorStudioIntegrationAction.Execute += new SingleChoiceActionExecuteEventHandler(ContractorStudioIntegrationAction_Execute);
            Actions.Add(ContractorStudioIntegrationAction);
        }
    }
}

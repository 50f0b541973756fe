using System;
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
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Win.Controllers.Trados
{
    public class CustomerStudioIntegrationController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private SingleChoiceAction CustomerStudioIntegrationAction;

        public CustomerStudioIntegrationController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Customer);
            TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
#if EASYTEST
#else
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                CustomerStudioIntegrationAction.Active["Hidden"] = false;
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
        private void CustomerStudioIntegrationAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "link")
            {
                var customerListView = Application.CreateListView(typeof(NPTradosStudioCustomer), true);
                Application.ShowViewStrategy.ShowViewInPopupWindow(customerListView, () =>
                {
                    var studioCustomerSelected = (NPTradosStudioCustomer)customerListView.CurrentObject;
                    if (studioCustomerSelected == null) return;
                    var currentCustomer = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Customer>(View.CurrentObject, ObjectSpace);

                    if (currentCustomer == null) return;

                    currentCustomer.StudioId = studioCustomerSelected.Id;
                    ObjectSpace.CommitChanges();
                    NorneVio.Module.Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "SuccessfullyLinked"));
                });
            }
            else if (e.SelectedChoiceActionItem.Id == "unlink")
            {
                var currentCustomer = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Customer>(View.CurrentObject, ObjectSpace);

                if (currentCustomer == null) return;

                currentCustomer.StudioId = string.Empty;
                ObjectSpace.CommitChanges();
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "SuccessfullyUnlinked"));
            }
            else if (e.SelectedChoiceActionItem.Id == "create")
            {
                var currentCustomer = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<Customer>(View.CurrentObject, ObjectSpace);
                if (currentCustomer == null) return;

                var studioCustomerOs = Application.CreateObjectSpace(typeof(NPTradosStudioCustomer));
                var studioCustomer = studioCustomerOs.CreateObject<NPTradosStudioCustomer>();
                studioCustomer.Name = currentCustomer.Name;
                studioCustomer.Id = Guid.NewGuid().ToString();

                var employee = currentCustomer.EmployeeCollection.FirstOrDefault(x => !x.Invoicing);
                if (employee != null)
                {
                    studioCustomer.Email = employee.Email;
                }

                var detailView = Application.CreateDetailView(studioCustomerOs, studioCustomer);
                Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () =>
                {
                    var createResult = TradosPackageHelper.CreateCustomer(studioCustomerOs, studioCustomer);
                    if (createResult.Key)
                    {
                        currentCustomer.StudioId = studioCustomer.Id;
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
            CustomerStudioIntegrationAction = new SingleChoiceAction(components);
            CustomerStudioIntegrationAction.Caption = "SDL Trados Studio";
            CustomerStudioIntegrationAction.Category = "Edit";
            CustomerStudioIntegrationAction.ConfirmationMessage = null;
            CustomerStudioIntegrationAction.Id = "CustomerStudioIntegrationAction";
            CustomerStudioIntegrationAction.ImageName = "logo.trados";
            linkItem.Caption = "Link with Studio customer";
            linkItem.Id = "link";
            linkItem.ImageName = "Link";
            linkItem.Shortcut = null;
            linkItem.ToolTip = null;
            unlinkItem.Caption = "Unlink from Studio customer";
            unlinkItem.Id = "unlink";
            unlinkItem.ImageName = "Unlink";
            unlinkItem.Shortcut = null;
            unlinkItem.ToolTip = null;
            createItem.Caption = "Create customer in Studio";
            createItem.Id = "create";
            createItem.ImageName = "Action_New";
            createItem.Shortcut = null;
            createItem.ToolTip = null;
            CustomerStudioIntegrationAction.Items.Add(linkItem);
            CustomerStudioIntegrationAction.Items.Add(unlinkItem);
            CustomerStudioIntegrationAction.Items.Add(createItem);
            CustomerStudioIntegrationAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            CustomerStudioIntegrationAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            CustomerStudioIntegrationAction.ShowItemsOnClick = true;
            CustomerStudioIntegrationAction.ToolTip = null;
            CustomerStudioIntegrationAction.Execute += new SingleChoiceActionExecuteEventHandler(CustomerStudioIntegrationAction_Execute);
            Actions.Add(CustomerStudioIntegrationAction);
        }
    }
}

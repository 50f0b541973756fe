/*
 * Attaches rating-board actions to customer detail views: linking a customer to a board entry,
 * reloading its ratings and feedback, adding, editing or withdrawing the current user's own
 * feedback, and copying the entry's contact details into the customer. Every action reads the
 * customer from View.CurrentObject and relies on Customer.BlueBoardId, where any value below 1
 * means the customer is not linked. Linking writes BlueBoardId and then reloads through
 * LoadBlueboardData. The feedback and removal paths match entries to the user by comparing
 * user.uuid with SessionParametersUser.ProZId.
 */
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using System;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.Spr
{
    public class CustomerBlueboardController : ViewController
    {
        private IContainer components;
        /// <summary>
        /// Created and registered with the controller in InitializeComponent, where each action's
        /// Execute handler is also attached.
        /// </summary>
        private SimpleAction CustomerBlueboardLinkAction;
        private SimpleAction CustomerBlueboardRefreshFeedbackAction;
        private SimpleAction CustomerBlueboardAddEditFeedbackAction;
        private SimpleAction CustomerBlueBoardDeleteAction;
        private SimpleAction CustomerBlueBoardTransferDataAction;

        public CustomerBlueboardController()
        {
            InitializeComponent();
            // Together with the detail-view settings in InitializeComponent, this limits the
            // controller to customer detail views.
            TargetObjectType = typeof(Customer);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Board data is reloaded every time the controller activates, so a linked customer
            // shows current data when opened.
            LoadBlueboardData();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void CustomerBlueboardLinkAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The search form gets its own object space, so building the search does not touch the
            // customer's unsaved changes.
            var objectSpace = Application.CreateObjectSpace(typeof(NPBlueBoardSearch));
            var npBlueBoardSearch = objectSpace.CreateObject<NPBlueBoardSearch>();
            var detailView = Application.CreateDetailView(objectSpace, npBlueBoardSearch);

            // On accept, the selected summary row supplies the id. If the list item is missing or
            // no row is selected, the customer is left as it was.
            Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () =>
            {
                var listEditor = detailView.FindItem("BlueBoardSummaryCollection") as ListPropertyEditor;
                if (listEditor == null)
                    return;

                var bbSummary = (BlueBoardSummary)listEditor.ListView.CurrentObject;
                if (bbSummary == null)
                    return;

                var customer = (Customer)View.CurrentObject;
                if (customer == null)
                    return;

                // The id is written into the view's own object space and is not committed here; it
                // is saved when the customer is saved.
                customer.BlueBoardId = bbSummary.id;
                LoadBlueboardData();
            });
        }

        private void CustomerBlueboardRefreshFeedbackAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            LoadBlueboardData();
        }

        private void LoadBlueboardData()
        {
            var customer = (Customer)View.CurrentObject;

            // BlueBoardFill is called only for linked customers, so an id of 0 makes this method
            // do nothing.
            if (customer != null && customer.BlueBoardId > 0)
                customer.BlueBoardFill();                
        }

        private void CustomerAddEditFeedbackAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            using (var os = Application.CreateObjectSpace(typeof(BlueBoardEntry)))
            {
                var customer = (Customer)View.CurrentObject;

                // Feedback can only be added once the customer is linked and its entries have been
                // loaded, for example by LoadBlueboardData.
                if (customer == null || customer.BlueBoardId < 1 || customer.BlueBoardEntries == null)
                    return;

                if (!SessionParameters.ProzConnected)
                {
                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Captions\\messages", "not_connected_with_proz"), InformationType.Error, null, null, true);
                    return;
                }

                // The user's existing entry is found by user id. If one is found it is edited; if
                // not, a new entry is created.
                var entry = customer.BlueBoardEntries.FirstOrDefault(x => x.user.uuid == SessionParametersUser.ProZId);

                if (entry == null)
                {
                    entry = os.CreateObject<BlueBoardEntry>();
                    // A new entry starts with years_in_business set to -1 rather than the default
                    // 0.
                    entry.years_in_business = -1;
                }
                else
                    entry.op = "request_edit";

                entry.Customer = customer;

                var dv = Application.CreateDetailView(os, entry);
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    ObjectSpace.CommitChanges();
                });
            }
        }

        private void CustomerBlueBoardDeleteAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var customer = (Customer)View.CurrentObject;

            if (customer == null)
                return;

            var reason = string.Empty;

            using (var os = Application.CreateObjectSpace(typeof(DialogOneString)))
            {
                DialogOneString dlg = os.CreateObject<DialogOneString>();
                // The reason field is prefilled so the user can accept it with one click.
                dlg.StringValue = "Added by mistake";
                var dv = Application.CreateDetailView(os, dlg);
                dv.Caption = CaptionHelper.GetLocalizedText("Captions\\bb", "BlueBoardDeleteReasonTitle");

                Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    reason = dlg.StringValue;
                }, () =>
                {
                    // Cancelling sets reason to null, and the blank-reason check below then stops
                    // the removal.
                    reason = null;
                });
            }

            if (Helpers.Helpers.IsNullOrWhiteSpace(reason))
                return;

            if (customer.BlueBoardId < 1)
                return;

            var entry = customer.BlueBoardEntries.FirstOrDefault(x => x.user.uuid == SessionParametersUser.ProZId);
            if (entry == null)
                return;

            // Removal is requested by posting the user's own entry with op "request_removal" and
            // the reason, not by deleting anything locally.
            entry.op = "request_removal";
            entry.removal_reason = reason;

            ProzIntegration.BlueboardPost(entry, customer.BlueBoardId);

            Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Captions\\bb", "BlueBoardDeleteFinish"), InformationType.Success, null, null, true);
        }

        private void CustomerBlueBoardTransferDataAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!SessionParameters.ProzConnected)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Captions\\messages", "not_connected_with_proz"), InformationType.Error, null, null, true);
                return;
            }

            // Contact details are fetched fresh from the board by BlueBoardId rather than taken
            // from the loaded entries.
            var customer = (Customer)View.CurrentObject;

            var bbEntry = ProzIntegration.GetBlueBoardEntry(customer.BlueBoardId);

            if (bbEntry != null && bbEntry.contact_fields != null)
            {
                // Name and Address are always overwritten, even with empty values. WebPortal
                // changes only when the board gives a non-blank uri.
                customer.Name = bbEntry.contact_fields.name;
                customer.Address = bbEntry.contact_fields.address;

                // Builds the address line by line. For example, address "Main St 1", postal code
                // "12345", city "Berlin", no region and country "Germany" give "Main St 1", then
                // "12345 Berlin", then "Germany". With only a postal code present, the second line
                // ends with a trailing space.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.city) ||
                    !Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.postal_code))
                    customer.Address += Environment.NewLine;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.postal_code))
                    customer.Address += bbEntry.contact_fields.postal_code + " ";

                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.city))
                    customer.Address += bbEntry.contact_fields.city;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.region))
                    customer.Address += Environment.NewLine + bbEntry.contact_fields.region;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.country))
                    customer.Address += Environment.NewLine + bbEntry.contact_fields.country;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(bbEntry.contact_fields.uri))
                    customer.WebPortal = bbEntry.contact_fields.uri;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The refresh action sits in its own "Blueboard2" category, while the other four share
        /// "Blueboard". The transfer action also limits itself to detail views.
        /// </summary>
        private void InitializeComponent()
        {
            CustomerBlueboardLinkAction = new SimpleAction();
            CustomerBlueboardRefreshFeedbackAction = new SimpleAction();
            CustomerBlueboardAddEditFeedbackAction = new SimpleAction();
            CustomerBlueBoardDeleteAction = new SimpleAction();
            CustomerBlueBoardTransferDataAction = new SimpleAction();

            CustomerBlueboardLinkAction.Caption = "Search customer on Blue Board";
            CustomerBlueboardLinkAction.Category = "Blueboard";
            CustomerBlueboardLinkAction.ConfirmationMessage = null;
            CustomerBlueboardLinkAction.Id = "CustomerBlueboardLinkAction";
            CustomerBlueboardLinkAction.ImageName = "TemplatesV2Images.Action_Search";
            CustomerBlueboardLinkAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            CustomerBlueboardLinkAction.ToolTip = "Find and link this customer with ProZ.com Blue Board entry";
            CustomerBlueboardLinkAction.Execute += CustomerBlueboardLinkAction_Execute;

            CustomerBlueboardRefreshFeedbackAction.Caption = "Refresh data (LWA, feedback list)";
            CustomerBlueboardRefreshFeedbackAction.Category = "Blueboard2";
            CustomerBlueboardRefreshFeedbackAction.ConfirmationMessage = null;
            CustomerBlueboardRefreshFeedbackAction.Id = "CustomerBlueboardRefreshFeedbackAction";
            CustomerBlueboardRefreshFeedbackAction.ImageName = "refresh";
            CustomerBlueboardRefreshFeedbackAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            CustomerBlueboardRefreshFeedbackAction.ToolTip = null;
            CustomerBlueboardRefreshFeedbackAction.Execute += CustomerBlueboardRefreshFeedbackAction_Execute;

            CustomerBlueboardAddEditFeedbackAction.Caption = "Add/edit feedback";
            CustomerBlueboardAddEditFeedbackAction.Category = "Blueboard";
            CustomerBlueboardAddEditFeedbackAction.ConfirmationMessage = null;
            CustomerBlueboardAddEditFeedbackAction.Id = "CustomerBlueboardAddEditFeedbackAction";
            CustomerBlueboardAddEditFeedbackAction.ImageName = "Action_Inline_Edit";
            CustomerBlueboardAddEditFeedbackAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            CustomerBlueboardAddEditFeedbackAction.ToolTip = null;
            CustomerBlueboardAddEditFeedbackAction.Execute += CustomerAddEditFeedbackAction_Execute;

            CustomerBlueBoardDeleteAction.Caption = "Delete my Blue Board entry";
            CustomerBlueBoardDeleteAction.Category = "Blueboard";
            CustomerBlueBoardDeleteAction.ConfirmationMessage = null;
            CustomerBlueBoardDeleteAction.Id = "CustomerBlueBoardDeleteAction";
            CustomerBlueBoardDeleteAction.ImageName = "DeleteTableRows";
            CustomerBlueBoardDeleteAction.ToolTip = null;
            CustomerBlueBoardDeleteAction.Execute += CustomerBlueBoardDeleteAction_Execute;

            CustomerBlueBoardTransferDataAction.Caption = "Fill customer data from Blue Board entry";
            CustomerBlueBoardTransferDataAction.Category = "Blueboard";
            CustomerBlueBoardTransferDataAction.ConfirmationMessage = null;
            CustomerBlueBoardTransferDataAction.Id = "CustomerBlueBoardTransferDataAction";
            CustomerBlueBoardTransferDataAction.ImageName = "Import";
            CustomerBlueBoardTransferDataAction.TargetViewType = ViewType.DetailView;
            CustomerBlueBoardTransferDataAction.ToolTip = null;
            CustomerBlueBoardTransferDataAction.TypeOfView = typeof(DetailView);
            CustomerBlueBoardTransferDataAction.Execute += CustomerBlueBoardTransferDataAction_Execute;

            Actions.Add(CustomerBlueboardLinkAction);
            Actions.Add(CustomerBlueboardRefreshFeedbackAction);
            Actions.Add(CustomerBlueboardAddEditFeedbackAction);
            Actions.Add(CustomerBlueBoardDeleteAction);
            Actions.Add(CustomerBlueBoardTransferDataAction);

            TargetViewType = ViewType.DetailView;
            TypeOfView = typeof(DetailView);
        }
    }
}

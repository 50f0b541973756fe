/*
 * Adds a GroupShare menu to contractor views with four operations, dispatched by item id. Link and
 * Unlink require exactly one selected row and set or clear the contractor's GroupShareId and
 * GroupShareUserName; Link takes them from a user picked in a popup list of NPTradosUser. Import
 * pages through all server users, creates a contractor for each user id not yet stored, and
 * commits once at the end. Create prefills a new NPTradosUser from the contractor in a popup and
 * commits the contractor's object space on accept.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Models.Response;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorneVio.Module.Controllers.Trados {
    public class TradosContractorController : ViewController {
        private IContainer components;
        private SingleChoiceAction ContractorGroupShareIntegrationAction;

        public TradosContractorController() {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);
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

        private void ContractorGroupShareIntegrationAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // Item ids are set in InitializeComponent; an id with no branch here does nothing.
            if (e.SelectedChoiceActionItem.Id == "link") {
                if (View.SelectedObjects.Count != 1) {
                    Helpers.Helpers.ShowMessage(Application, "To use this function, explicitly one row must be selected.");
                    return;
                }
                Link();
            } else if (e.SelectedChoiceActionItem.Id == "unlink") {
                if (View.SelectedObjects.Count != 1) {
                    Helpers.Helpers.ShowMessage(Application, "To use this function, explicitly one row must be selected.");
                    return;
                }
                Unlink();
            } else if (e.SelectedChoiceActionItem.Id == "import") {
                // Import and create skip the selection check: import works across all users, and
                // create works from the current object.
                Import();
            } else if (e.SelectedChoiceActionItem.Id == "create") {
                CreateUser();
            }
        }

        private void Link() {
            var contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);
            if (contractor == null) {
                return;
            }
            var os = Application.CreateObjectSpace(typeof(NPTradosUser));
            var listview = Application.CreateListView(os, typeof(NPTradosUser), true);
            // The callback runs when the popup is accepted. The user read there is the focused row
            // of the popup list, and nothing changes if no row is focused.
            Application.ShowViewStrategy.ShowViewInPopupWindow(listview, () => {
                var user = (NPTradosUser)listview.CurrentObject;
                if (user == null) {
                    return;
                }
                // Both values are written into this view's object space and committed at once,
                // then the view is refreshed to show them.
                contractor.GroupShareId = user.UserId;
                contractor.GroupShareUserName = user.Name;
                ObjectSpace.CommitChanges();
                View.Refresh();
                Helpers.Helpers.ShowMessage(Application, "Successfully linked!");
            });
        }

        private void Unlink() {
            var contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);
            if (contractor == null) {
                return;
            }
            // A contractor that is not linked is left untouched, and no commit happens.
            if (Helpers.Helpers.IsNullOrWhiteSpace(contractor.GroupShareId)) {
                return;
            }
            contractor.GroupShareId = null;
            contractor.GroupShareUserName = null;
            ObjectSpace.CommitChanges();
            View.Refresh();
        }

        private void Import() {
            // Key tells whether a client was obtained and Value holds it; on failure, import stops
            // before the progress indicator starts.
            var result = HelpersGroupShare.GetGroupShareClient();
            if (!result.Key) {
                return;
            }
            LongOperations.StartLongTermOperation(Application, "Importing...");
            GroupShareClient gc = (GroupShareClient)result.Value;
            // Each page request runs on the default scheduler. Unwrap turns the nested task into
            // the request's own task, and its result is then waited for synchronously.
            TaskFactory taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            int pageNumber = 1;
            int addedUsers = 0;
            try {
            // Existing contractors are loaded once, before paging, and searched in memory for
            // every user.
            var contractors = ObjectSpace.GetObjects<Contractor>();
            // Requests pages 1, 2, 3 and so on, leaving the loop at the first response whose Count
            // is zero.
            while (true) {
                Task<UserResponse> usersTask = taskFactory.StartNew(() => {
                    return gc.User.GetAllUsers(new Sdl.Community.GroupShareKit.Clients.UsersRequest(pageNumber, 0, 5000));
                }).Unwrap();
                var users = usersTask.GetAwaiter().GetResult();
                if (users.Count == 0) {
                    break;
                }
                foreach (var user in users.Items) {
                    // A user counts as present when some contractor's GroupShareId equals its
                    // UserId. Only unmatched users become contractors, so running import again
                    // adds nothing for users imported before.
                    var contractor = contractors.FirstOrDefault(x => x.GroupShareId == user.UserId);
                    if (contractor == null) {
                        var newContractor = ObjectSpace.CreateObject<Contractor>();
                        newContractor.Name = user.DisplayName;
                        newContractor.Email = user.Email;
                        newContractor.GroupShareUserName = user.UserName;
                        newContractor.GroupShareId = user.UserId;
                        addedUsers++;
                    }
                }
                pageNumber++;
            }
            // All new contractors are committed together after the last page, and only if
            // something was added.
            if (ObjectSpace.IsModified) {
                ObjectSpace.CommitChanges();
            }
            } finally {
                LongOperations.StopLongOperation(Application);
            }
            Helpers.Helpers.ShowMessage(Application, "Number of created users: " + addedUsers + ". You can now edit them and add necessary data (languages, prices, contact info, etc.).");
            View.Refresh();
        }

        private void CreateUser() {
            var contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(View.CurrentObject, ObjectSpace);
            if (contractor == null) {
                return;
            }
            var os = Application.CreateObjectSpace(typeof(NPTradosUser));
            // The new user starts with the contractor's full name as both Name and DisplayName,
            // and a fresh GUID string as UserId.
            var newUser = os.CreateObject<NPTradosUser>();
            newUser.Name = contractor.FullName;
            newUser.DisplayName = contractor.FullName;
            newUser.UserId = System.Guid.NewGuid().ToString();
            var detailView = Application.CreateDetailView(os, newUser, true);
            // Tag carries the selected contractor along with the popup view.
            detailView.Tag = contractor;
            Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () => {
                // On accept, only this controller's object space is committed.
                ObjectSpace.CommitChanges();
            });
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            ChoiceActionItem linkItem = new ChoiceActionItem();
            ChoiceActionItem unlinkItem = new ChoiceActionItem();
            ChoiceActionItem importItem = new ChoiceActionItem();
            ChoiceActionItem createItem = new ChoiceActionItem();
            ContractorGroupShareIntegrationAction = new SingleChoiceAction(components);
            ContractorGroupShareIntegrationAction.Caption = "GroupShare";
            ContractorGroupShareIntegrationAction.Category = "Edit";
            ContractorGroupShareIntegrationAction.ConfirmationMessage = null;
            ContractorGroupShareIntegrationAction.Id = "ContractorGroupShareIntegrationAction";
            ContractorGroupShareIntegrationAction.ImageName = "logo.groupshare";
            linkItem.Caption = "Link with GroupShare user";
            linkItem.Id = "link";
            linkItem.ImageName = "link";
            linkItem.Shortcut = null;
            linkItem.ToolTip = null;
            unlinkItem.Caption = "Unlink from GroupShare user";
            unlinkItem.Id = "unlink";
            unlinkItem.ImageName = "Unlink";
            unlinkItem.Shortcut = null;
            unlinkItem.ToolTip = null;
            importItem.Caption = "Import missing contractors";
            importItem.Id = "import";
            importItem.ImageName = "Import";
            importItem.Shortcut = null;
            importItem.ToolTip = null;
            createItem.Caption = "Create GroupShare account";
            createItem.Id = "create";
            createItem.ImageName = "other.useradd";
            createItem.Shortcut = null;
            createItem.ToolTip = null;
            ContractorGroupShareIntegrationAction.Items.Add(linkItem);
            ContractorGroupShareIntegrationAction.Items.Add(unlinkItem);
            ContractorGroupShareIntegrationAction.Items.Add(importItem);
            ContractorGroupShareIntegrationAction.Items.Add(createItem);
            ContractorGroupShareIntegrationAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            ContractorGroupShareIntegrationAction.PaintStyle = ActionItemPaintStyle.Image;
            ContractorGroupShareIntegrationAction.ShowItemsOnClick = true;
            ContractorGroupShareIntegrationAction.ToolTip = null;
            ContractorGroupShareIntegrationAction.Execute += ContractorGroupShareIntegrationAction_Execute;
            Actions.Add(ContractorGroupShareIntegrationAction);
        }
    }
}

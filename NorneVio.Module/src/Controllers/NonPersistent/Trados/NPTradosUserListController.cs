/*
 * Shows server users in a list view one page at a time. Activation hooks the non-persistent object
 * space's ObjectsGetting event and refreshes it. Every refresh then runs the handler, which reads
 * the page field and fetches that page of users through the client from
 * HelpersGroupShare.GetGroupShareClient. The two page actions only change the page field and the
 * caption and then refresh, so the handler is the one place that loads data.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Helpers.Trados;
using Sdl.Community.GroupShareKit;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit.Clients;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosUserListController : ViewController<ListView>
    {
        /// <summary>
        /// Current 1-based page, shared by the page actions and the ObjectsGetting handler, which
        /// reads it on every refresh.
        /// </summary>
        private int page = 1;
        private string filter = string.Empty;

        public NPTradosUserListController()
        {
            TargetObjectType = typeof(NPTradosUser);
            var prevPage = new SimpleAction() { Caption = "Previous page", ImageName = "Prev", Category = "PopupActions", Id = "NPTradosUserListPrevPageAction" };
            var nextPage = new SimpleAction() { Caption = "Next page", ImageName = "Next", Category = "PopupActions", Id = "NPTradosUserListNextPageAction" };
            prevPage.Execute += PrevPage_Execute;
            nextPage.Execute += NextPage_Execute;
            Actions.Add(prevPage);
            Actions.Add(nextPage);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Only a non-persistent object space raises ObjectsGetting; with any other object
            // space this controller supplies no users.
            if (ObjectSpace is DevExpress.ExpressApp.NonPersistentObjectSpace)
            {
                ((DevExpress.ExpressApp.NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPTradosUserListController_ObjectsGetting;
            }
            try
            {
                // Refreshing makes the object space ask for objects again, which runs the handler
                // below for page 1 right after activation.
                ObjectSpace.Refresh();
            }
            catch { }
        }

        private void NextPage_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // Moving forward is refused while the current page is empty, so paging stops one
                // page past the last filled one. For example, if page 3 shows no users, pressing
                // next keeps page 3.
                if (View.Editor.List.Count == 0)
                {
                    return;
                }
            }
            catch
            {
                return;
            }
            page += 1;
            View.Caption = string.Format("Users [page {0}]", page);
            ObjectSpace.Refresh();
        }

        private void PrevPage_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The page never goes below 1.
            if (page <= 1)
            {
                return;
            }
            page -= 1;
            View.Caption = string.Format("Users [page {0}]", page);
            ObjectSpace.Refresh();
        }

        private void NPTradosUserListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType != typeof(NPTradosUser))
            {
                return;
            }
            var result = HelpersGroupShare.GetGroupShareClient();
            // Key is false when no client could be made; the handler then returns without
            // supplying objects.
            if (!result.Key)
            {
                return;
            }
            var groupShareClient = (GroupShareClient)result.Value;

            // The request runs on a pool thread, and the task is unwrapped and waited on
            // synchronously, so the UI thread blocks until the server answers.
            var task = new TaskFactory().StartNew(() =>
            {
                return groupShareClient.User.GetAllUsers(new UsersRequest(page, 0, 1000));
            }).Unwrap();
            var awaiter = task.GetAwaiter();
            var response = awaiter.GetResult();
            var users = new List<NPTradosUser>();
            // IDs are positions within the loaded page starting at 1: three users get 1, 2 and 3,
            // and the same IDs recur on every page.
            var i = 1;
            foreach (var user in response.Items)
            {
                users.Add(new NPTradosUser()
                {
                    Name = user.UserName,
                    ID = i,
                    DisplayName = user.DisplayName,
                    UserId = user.UserId,
                    EmailAddress = user.Email
                });
                i += 1;
            }
            e.Objects = users;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            if (ObjectSpace is DevExpress.ExpressApp.NonPersistentObjectSpace)
            {
                ((DevExpress.ExpressApp.NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPTradosUserListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}

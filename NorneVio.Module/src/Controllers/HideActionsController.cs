/*
 * Hides toolbar commands by switching off activation keys on other controllers each time a view is
 * activated. On detail views it turns off the delete controller under the "Unneed" key, and turns
 * it back on when the view deactivates. On every view it turns off the next-record and
 * previous-record actions. On list views it shows or hides the appearance-rules editing action
 * according to the current user's role, and this only applies to users who hold exactly one role.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using System.Linq;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Controllers
{
	public class HideActionsController : ViewController
	{
		private IContainer components;

		public HideActionsController()
		{
			InitializeComponent();
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			DetailView dv = View as DetailView;

			if (dv != null)
			{
				DeleteObjectsViewController deleteObjectsViewController = Frame.GetController<DeleteObjectsViewController>();
				if (deleteObjectsViewController != null)
				{
					// An XAF controller or action stays active only while every key in its Active
					// list is true, so setting this one key is enough to hide it without touching
					// keys that other code sets.
					deleteObjectsViewController.Active["Unneed"] = false;
				}
			}

			RecordsNavigationController rnController = Frame.GetController<RecordsNavigationController>();

			if (rnController != null)
			{
				rnController.NextObjectAction.Active["Unneed"] = false;
				rnController.PreviousObjectAction.Active["Unneed"] = false;
			}

			if (View is ListView && SecuritySystem.CurrentUser is PermissionPolicyUser)
			{
				PermissionPolicyUser user = (PermissionPolicyUser)SecuritySystem.CurrentUser;
				// Users with no roles or with several roles fall through here, so the action keeps
				// whatever state its "Security" key already had.
				if (user.Roles.Count == 1)
				{
					PermissionPolicyRole role = user.Roles.First();
					if (role.Name == "Vendor" || role.Name == "Customer")
					{
						AllListViewsController allListViewsController = Frame.GetController<AllListViewsController>();
						if (allListViewsController != null)
						{
							allListViewsController.EditAppearanceRulesAction.Active["Security"] = false;
						}
					}
					else
                    {
						AllListViewsController allListViewsController = Frame.GetController<AllListViewsController>();
						if (allListViewsController != null)
						{
							allListViewsController.EditAppearanceRulesAction.Active["Security"] = true;
						}
					}
				}
			}
		}

		protected override void OnDeactivated()
		{
            if (View is DetailView)
            {
                DeleteObjectsViewController deleteObjectsViewController = Frame.GetController<DeleteObjectsViewController>();

                if (deleteObjectsViewController != null)
                {
                    deleteObjectsViewController.Active["Unneed"] = true;
                }
            }
            base.OnDeactivated();
        }

		protected override void Dispose(bool disposing)
        {
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

	}
}

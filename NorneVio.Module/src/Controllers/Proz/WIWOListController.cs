/*
 * Lists WIWO entries fetched from the marketplace, one page at a time, in a non-persistent list
 * view. Every ObjectSpace.Refresh raises ObjectsGetting, which requests the current page for the
 * source chosen in the filter action. For this reason, the paging, filter and delete handlers all
 * change state first and then refresh. Opening an entry is allowed only under the OnlyMine filter,
 * and deleting removes the selected entries remotely before reloading. Handlers attached to frame
 * controllers on activation are detached again on deactivation.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class WIWOListController : ViewController
    {
        /// <summary>
        /// One-based page number shown in the caption; the previous-page action never takes it
        /// below 1.
        /// </summary>
        int page = 1;
        /// <summary>
        /// 0, 1 or 2 for the OnlyMine, CreatedInEvvavo and All filter items, passed unchanged to
        /// GetWIWOEntries.
        /// </summary>
        int source = 0;

        public WIWOListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(WIWOEntry);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += WIWOListController_ObjectsGetting;
            UpdateCaption();
            if(Frame != null)
            {
                var c_filter = this.Frame.GetController<FilterController>();
                if(c_filter != null)
                {
                    c_filter.SetFilterAction.SelectedIndex = 0;
                    // The handler reads SelectedItem.Id, so the order of filter items does not
                    // affect which source is used.
                    c_filter.SetFilterAction.Execute += SetFilterAction_Execute;
                }

                var c_process = this.Frame.GetController<ListViewProcessCurrentObjectController>();
                if(c_process != null)
                {
                    // Executing is cancelled for every filter except OnlyMine, so entries from
                    // other sources cannot be opened.
                    c_process.ProcessCurrentObjectAction.Executing += ProcessCurrentObjectAction_Executing;
                }

                var c_delete = this.Frame.GetController<DeleteObjectsViewController>();
                if (c_delete != null)
                    c_delete.Deleting += Dc_Deleting;
            }

            // Raises ObjectsGetting so the current page loads for the current source.
            ObjectSpace.Refresh();
        }

        private void ProcessCurrentObjectAction_Executing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var c_filter = this.Frame.GetController<FilterController>();
            if (c_filter != null && c_filter.SetFilterAction.SelectedItem.Id != "OnlyMine")
                e.Cancel = true;
        }

        private void Dc_Deleting(object sender, DeletingEventArgs e)
        {
            // Each selected entry is deleted remotely by id, and the refresh then reloads the page
            // from the service; items that are not WIWOEntry are skipped.
            foreach (var item in View.SelectedObjects)
            {
                if (item is WIWOEntry)
                    ProzIntegration.WIWODelete(((WIWOEntry)item).id);
            }
            ObjectSpace.Refresh();
        }

        private void SetFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            var c_filter = this.Frame.GetController<FilterController>();
            if(c_filter != null)
            {
                // An unknown item id leaves source unchanged. The page number is not reset, so
                // switching filters stays on the same page.
                if (c_filter.SetFilterAction.SelectedItem.Id == "OnlyMine")
                    source = 0;
                else if (c_filter.SetFilterAction.SelectedItem.Id == "CreatedInEvvavo")
                    source = 1;
                else if (c_filter.SetFilterAction.SelectedItem.Id == "All")
                    source = 2;

                ObjectSpace.Refresh();
            }
        }

        private void WIWOListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            var result = ProzIntegration.GetWIWOEntries(SessionParametersUser.ProZId, page, source);

            // A null result or missing wiwos list becomes an empty list, so the view always
            // receives a collection.
            if (result?.wiwos != null)
                e.Objects = new List<WIWOEntry>(result.wiwos);
            else
                e.Objects = new List<WIWOEntry>();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            // Removes the handlers added in OnActivated, so repeated activations of a frame do not
            // stack them.
            if(Frame != null)
            {
                var c_filter = this.Frame.GetController<FilterController>();
                if (c_filter != null)
                    c_filter.SetFilterAction.Execute -= SetFilterAction_Execute;

                var c_process = this.Frame.GetController<ListViewProcessCurrentObjectController>();
                if (c_process != null)
                {
                    c_process.ProcessCurrentObjectAction.Executing -= ProcessCurrentObjectAction_Executing;
                }

                var c_delete = this.Frame.GetController<DeleteObjectsViewController>();
                if (c_delete != null)
                    c_delete.Deleting -= Dc_Deleting;
            }
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= WIWOListController_ObjectsGetting;
            base.OnDeactivated();
        }

        private void WiwoNextPageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Example: on page 3, next loads page 4; if that is empty, page returns to 3 and
            // reloads, and the caption stays at 3. An empty next page costs two requests.
            page++;
            ObjectSpace.Refresh();

            // not wasting bandwidth - if really not nothing found - revert to previous page
            if(((ListView)View).CollectionSource.GetCount() == 0)
            {
                page--;
                ObjectSpace.Refresh();
            }

            UpdateCaption();
        }

        private void WiwoPrevPageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Page 1 is the lowest, so previous does nothing there.
            if (page < 2)
                return;

            page--;
            ObjectSpace.Refresh();
            UpdateCaption();
        }

        private void UpdateCaption()
        {
            // Shows the page number, for example "WIWO (2)".
            View.Caption = string.Format("WIWO ({0})", page);
        }
    }
}

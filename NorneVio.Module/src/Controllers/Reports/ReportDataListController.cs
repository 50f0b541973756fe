/*
 * Sets the Category of every selected saved report layout in one step. The user picks an item from
 * the single-choice action built in InitializeComponent, and the handler maps that item's Id to a
 * ReportType value on each selected row. A single commit then saves all the rows. The controller
 * only activates in list views of ReportDataV2Evvavo.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Controllers.Reports
{
    public partial class ReportDataListController : ViewController
	{
        public ReportDataListController()
        {
            InitializeComponent();
            // Together with the list view restriction on the next line, this keeps the category
            // action off detail views and off other object types.
            this.TargetObjectType = typeof(ReportDataV2Evvavo);
            this.TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        /// <summary>
        /// The Id strings compared here must match the Ids given to the items in
        /// InitializeComponent; an item whose Id matches none of them leaves every row unchanged,
        /// yet the commit below still runs.
        /// </summary>
        private void ReportDataSelectCategoryAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            foreach (var obj in View.SelectedObjects)
            {
                // Each selection entry is passed through the helper with this view's ObjectSpace,
                // and entries for which it returns null are skipped.
                var currentObj = Helpers.Helpers.GetSelectedObjectByType<ReportDataV2Evvavo>(obj, ObjectSpace);
                if (currentObj != null)
                {
                    if (e.SelectedChoiceActionItem.Id == "report")
                    {
                        currentObj.Category = ReportType.CustomReport;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "invoice")
                    {
                        currentObj.Category = ReportType.InvoiceTemplate;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "quote")
                    {
                        currentObj.Category = ReportType.QuoteTemplate;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "po")
                    {
                        currentObj.Category = ReportType.PurchaseOrderTemplate;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "credit")
                    {
                        currentObj.Category = ReportType.CreditNoteTemplate;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "cv")
                    {
                        currentObj.Category = ReportType.CV;
                    }
                    else if (e.SelectedChoiceActionItem.Id == "other")
                    {
                        currentObj.Category = ReportType.Other;
                    }
                }
            }
            // A single commit after the loop, so choosing the "invoice" item with three rows
            // selected saves all three category changes together.
            ObjectSpace.CommitChanges();

        }

    }
}

/*
 * Adds job-task commands to the task list shown inside a translation job's detail view: price
 * re-detection, row reordering by swapping Sort values, fuzzy-row pre-fill, predefined task-set
 * insertion, bulk price change and time-to-hours conversion. Each Execute handler finds the owning
 * TranslationJob, either from the parent view's current object through the NestedFrame or from the
 * row's TranslationProject, and then edits rows in an object space. InitializeComponent builds the
 * actions and wires their handlers. OnActivated and OnViewControlsCreated decide whether the
 * task-set action is shown and fill its item list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.Controllers.Doc
{
    public class TranslationJobDetailsController : ViewController
    {
        /// <summary>
        /// Container that owns every action created in InitializeComponent; Dispose releases it,
        /// and with it the actions.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SimpleAction RedetectPricesAction;
        private SimpleAction MoveUpAction;
        private SimpleAction MoveDownAction;
        private SimpleAction JobDetailsPrefillFuzziesAction;
        /// <summary>
        /// Its items are rebuilt in OnViewControlsCreated, and its visibility is driven by
        /// UISettings in OnActivated.
        /// </summary>
        public SingleChoiceAction JobDetailInsertSetOfTasks;
        private SimpleAction JobDetailsChangePriceAction;
        private SimpleAction JobDetailsApplyTimeAction;

        public TranslationJobDetailsController()
        {
            // Runs before the target settings below, so the settings made here replace the ones
            // InitializeComponent set, and Nesting.Nested limits the controller to the embedded
            // task list.
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(TranslationJobDetail);
            TargetViewNesting = Nesting.Nested;
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.

            if (this.Frame is NestedFrame && this.View is ListView)
            {
                // Lets rows be cloned while the job still has unsaved changes.
                CloneObjectViewController cloneObjectController = Frame.GetController<CloneObjectViewController>();
                if (cloneObjectController != null)
                {
                    cloneObjectController.AllowCloneWhenModified = true;
                }
            }

            // Only the first UISettings record is read; when none exists, the "UISettings" key is
            // never set and the action keeps its default activity.
            var us = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            if (us != null)
            {
                if (!us.PredefinedSetOfTasks)
                {
                    JobDetailInsertSetOfTasks.Active["UISettings"] = false;
                }
                else
                {
                    JobDetailInsertSetOfTasks.Active["UISettings"] = true;
                }
            }

        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

            JobDetailInsertSetOfTasks.Items.Clear();
            // The items are cleared first so that repeated control creation does not duplicate
            // them; each item's Data carries the set's Id, which JobDetailInsertSetOfTasks_Execute
            // later uses as the lookup key.
            foreach (var ps in ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.Spr.PredefinedTaskSet>().ToList().OrderBy(x => x.Name))
            {
                JobDetailInsertSetOfTasks.Items.Add(new ChoiceActionItem(ps.Name, ps.Id));
            }
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        /// <summary>
        /// Calls DetectRate on every row of the job, not only the selected ones, which is why the
        /// action asks for confirmation; the job comes from the parent view and falls back to the
        /// current row's TranslationProject.
        /// </summary>
        private void RedetectPricesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TranslationJob job = null;

            if (this.Frame is NestedFrame)
            {
                var nestedFrame = (NestedFrame)this.Frame;
                if (nestedFrame.ViewItem.View.CurrentObject is TranslationJob)
                {
                    job = (TranslationJob)nestedFrame.ViewItem.View.CurrentObject;
                }
            }

            if (job == null)
            {
                var jd = (TranslationJobDetail)View.CurrentObject;
                if (jd == null || jd.TranslationProject == null)
                {
                    return;
                }
                job = jd.TranslationProject;
            }

            if (job == null)
            {
                return;
            }

            foreach (var item in job.TranslationJobDetailCollection)
            {
                item.DetectRate();
            }
        }

        /// <summary>
        /// Swaps Sort with the nearest row having a smaller Sort; with Sort values 1, 3, 5 and the
        /// current row at 5, the current row gets 3 and the other row gets 5. The first row has no
        /// smaller neighbour, so nothing changes, and rows sharing the same Sort are skipped by the
        /// strict comparison.
        /// </summary>
        private void MoveUpAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var currentObj = (TranslationJobDetail)View.CurrentObject;
            if (currentObj == null || currentObj.TranslationProject == null)
            {
                return;
            }

            var job = currentObj.TranslationProject;
            var prevInd = currentObj.Sort;
            var prevObj = job.TranslationJobDetailCollection.Where(x => x.Sort < prevInd).OrderByDescending(x => x.Sort).FirstOrDefault();
            if (prevObj != null)
            {
                currentObj.Sort = prevObj.Sort;
                prevObj.Sort = prevInd;
            }
        }

        /// <summary>
        /// Mirror of MoveUpAction_Execute: prevObj here is the nearest row with a larger Sort, and
        /// the two Sort values are exchanged.
        /// </summary>
        private void MoveDownAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var currentObj = (TranslationJobDetail)View.CurrentObject;
            if (currentObj == null || currentObj.TranslationProject == null)
            {
                return;
            }

            var job = currentObj.TranslationProject;
            var prevInd = currentObj.Sort;
            var prevObj = job.TranslationJobDetailCollection.Where(x => x.Sort > prevInd).OrderBy(x => x.Sort).FirstOrDefault();
            if (prevObj != null)
            {
                currentObj.Sort = prevObj.Sort;
                prevObj.Sort = prevInd;
            }
        }

        private void JobDetailsPrefillFuzziesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Works only inside the job's detail view, because the job is read from the parent
            // view's current object.
            if (!(this.Frame is NestedFrame nestedFrame))
            {
                return;
            }

            if (nestedFrame.ViewItem == null || nestedFrame.ViewItem.View == null || nestedFrame.ViewItem.View.CurrentObject == null)
            {
                return;
            }
            TranslationJob job = null;

            if (nestedFrame.ViewItem.View.CurrentObject is TranslationJob)
            {
                job = (TranslationJob)nestedFrame.ViewItem.View.CurrentObject;
            }

            if (job == null)
            {
                return;
            }

            // Try to get default fuzzy scheme to save tasks
            var defaultFuzzyKit = default(NorneVio.Module.BusinessObjects.Spr.FuzzyTypeKit);
            // The fuzzy kit is taken from the first source that has one: the job's FuzzyScheme,
            // then the customer's DefaultFuzzyTypeSet, then the DefaultFuzzyTypeSet of the first
            // User the object space returns.
            if (job.FuzzyScheme != null)
            {
                defaultFuzzyKit = job.FuzzyScheme;
            }
            else if (job.Customer != null && job.Customer.DefaultFuzzyTypeSet != null)
            {
                defaultFuzzyKit = job.Customer.DefaultFuzzyTypeSet;
            }
            else
            {
                var usr = this.ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.User>().FirstOrDefault();
                if (usr != null && usr.DefaultFuzzyTypeSet != null)
                {
                    defaultFuzzyKit = usr.DefaultFuzzyTypeSet;
                }
            }

            if (defaultFuzzyKit == null)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "NoDefaultFuzzySet"), InformationType.Warning);
                return;
            }

            // An empty kit ends the action silently, with no message.
            if (!defaultFuzzyKit.FuzzyTypeKitDetailCollection.Any())
            {
                return;
            }

            // Interact with user to select unit to save fuzzies
            var baseUnit = this.ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.Spr.Unit>().FirstOrDefault(x => x.Name == "Words");

            if (baseUnit == null)
            { // Guess by cat tool
                string sUnit = NorneVio.Module.BusinessObjects.Other.AppSetting.GetStringValue(this.ObjectSpace, "ImportFromCATBaseUnit", "");
                try
                {
                    // Guid.Parse runs inside the predicate, so an empty or malformed setting
                    // throws during the lookup; the empty catch then leaves baseUnit null and the
                    // dialog below takes over.
                    baseUnit = this.ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.Spr.Unit>().FirstOrDefault(x => x.Id == Guid.Parse(sUnit));
                }
                catch
                {

                }
            }

            if (baseUnit == null)
            {
                // The picker list gets its own object space, so the chosen unit must be brought
                // into this controller's ObjectSpace before it is assigned to new rows.
                var lvOS = this.Application.CreateObjectSpace();
                var lv = this.Application.CreateListView(lvOS, typeof(NorneVio.Module.BusinessObjects.Spr.Unit), true);
                lv.Caption = "Select unit";
                
                this.Application.ShowViewStrategy.ShowViewInPopupWindow(lv, () =>
                {
                    // The current object's form depends on the list's data access mode: a real
                    // Unit, an instant-feedback record resolved by key, or a data-view record;
                    // each branch maps it into this.ObjectSpace.
                    if (lv.CurrentObject is NorneVio.Module.BusinessObjects.Spr.Unit)
                    {
                        baseUnit = this.ObjectSpace.GetObject((NorneVio.Module.BusinessObjects.Spr.Unit)lv.CurrentObject);
                    }
                    else if (lv.CurrentObject is DevExpress.ExpressApp.XafInstantFeedbackRecord)
                    {
                        baseUnit = this.ObjectSpace.GetObjectByKey<NorneVio.Module.BusinessObjects.Spr.Unit>(((DevExpress.ExpressApp.XafInstantFeedbackRecord)lv.CurrentObject).ObjectKeyValue);
                    }
                    else if (lv.CurrentObject is DevExpress.ExpressApp.XafDataViewRecord)
                    {
                        baseUnit = ((NorneVio.Module.BusinessObjects.Spr.Unit)this.ObjectSpace.GetObject((object)((DevExpress.ExpressApp.XafDataViewRecord)lv.CurrentObject)));
                    }

                },
                null, null, null);
            }

            if (baseUnit == null)
            {
                return;
            }

            // One row is made per kit entry that has a FuzzyType, in FuzzyType.SortOrder order;
            // entries without a FuzzyType are skipped.
            foreach (var itemFuzzy in defaultFuzzyKit.FuzzyTypeKitDetailCollection.Where(x => x.FuzzyType != null).OrderBy(x => x.FuzzyType.SortOrder).ToList())
            {
                var taskObj = this.ObjectSpace.CreateObject<TranslationJobDetail>();
                // Count is read before the Add below, so new rows number on from the existing
                // ones: with 2 rows already present, the new rows get Sort 3, 4, 5.
                taskObj.Sort = job.TranslationJobDetailCollection.Count + 1;
                taskObj.TranslationProject = job;
                taskObj.Unit = baseUnit;
                taskObj.FuzzyType = itemFuzzy.FuzzyType;

                job.TranslationJobDetailCollection.Add(taskObj);
            }

            var view = nestedFrame.ViewItem.View;
            // The parent view's collection editor is refreshed so the rows added to the job appear
            // in the list.
            var viewItem = view.FindItem("TranslationJobDetailCollection");
            if (viewItem != null)
            {
                viewItem.Refresh();
            }
        }

        private void JobDetailInsertSetOfTasks_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (this.Frame is NestedFrame)
            {
                var nestedFrame = (NestedFrame)this.Frame;
                if (nestedFrame.ViewItem.View.CurrentObject is TranslationJob)
                {
                    var currentObject = (TranslationJob)nestedFrame.ViewItem.View.CurrentObject;
                    var os = nestedFrame.ViewItem.View.ObjectSpace;
                    // Data holds the Id stored in OnViewControlsCreated; the set is loaded through
                    // the parent view's object space so the new rows and the job share one space.
                    var ts = os.GetObjectByKey<NorneVio.Module.BusinessObjects.Spr.PredefinedTaskSet>(e.SelectedChoiceActionItem.Data);
                    if (ts != null)
                    {
                        foreach (var item in ts.PredefinedTaskSetDetailCollection)
                        {
                            var detail = os.CreateObject<TranslationJobDetail>();
                            // Rows from a predefined set are filled with isRestrictedForEditing set;
                            // it is cleared before the rate lookup, so the rate gives the amount.
                            detail.isRestrictedForEditing = true;
                            detail.Sort = currentObject.TranslationJobDetailCollection.Count + 1;
                            detail.TranslationProject = currentObject;
                            detail.WorkingType = item.WorkType;
                            detail.Unit = item.Unit;
                            detail.FuzzyType = item.FuzzyType;
                            detail.Quantity = item.Quantity;
                            detail.Notes = item.Notes;
                            // Called only after WorkingType, Unit, FuzzyType and Quantity are
                            // copied, so rate detection sees the row's final values.
                            detail.isRestrictedForEditing = false;
                            detail.DetectRate();
                            currentObject.TranslationJobDetailCollection.Add(detail);
                        }

                        var view = nestedFrame.ViewItem.View;
                        var viewItem = view.FindItem("TranslationJobDetailCollection");
                        if (viewItem != null)
                        {
                            viewItem.Refresh();
                        }
                    }
                }
            }
        }

        private void JobDetailsChangePriceAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The dialog value lives in its own object space for DialogDecimal; it starts from the
            // current row's Rate, and on accept that one value is written to every selected row.
            var os = this.Application.CreateObjectSpace(typeof(NorneVio.Module.BusinessObjects.NonPersistent.Dialog.DialogDecimal));
            var vm = os.CreateObject<NorneVio.Module.BusinessObjects.NonPersistent.Dialog.DialogDecimal>();
            if (View.CurrentObject is TranslationJobDetail)
            {
                vm.Value = ((TranslationJobDetail)View.CurrentObject).Rate;
            }
            var dv = this.Application.CreateDetailView(os, vm);

            this.Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                foreach (var item in View.SelectedObjects)
                {
                    // Each selected item is resolved through the helper into this.ObjectSpace;
                    // items that resolve to null are skipped.
                    var obj = Helpers.Helpers.GetSelectedObjectByType<TranslationJobDetail>(item, this.ObjectSpace);
                    if (obj != null)
                    {
                        obj.Rate = vm.Value;
                    }
                }

            }, null, null, null);
        }

        /// <summary>
        /// Turns the job's tracked edit time into an hour quantity on the current row; the job is
        /// taken from the row's TranslationProject, or failing that from the parent view.
        /// </summary>
        private void JobDetailsApplyTimeAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var current = (TranslationJobDetail)View.CurrentObject;
            if (current == null)
            {
                return;
            }

            TranslationJob job = null;

            if (current.TranslationProject != null)
            {
                job = current.TranslationProject;
            }
            else if (Frame is NestedFrame)
            {
                var nestedFrame = (NestedFrame)this.Frame;
                var obj = nestedFrame.ViewItem.View.CurrentObject;
                if (obj is TranslationJob)
                {
                    job = (TranslationJob)obj;
                }
            }

            if (job == null)
            {
                return;
            }

            // The minutes are divided as a decimal and rounded to two places away from zero: 125
            // minutes gives 2.0833 and becomes 2.08, 45 minutes gives 0.75, and an exact 2.085
            // becomes 2.09.
            current.Quantity = Math.Round((decimal)job.EditTimeMinutes / 60, 2, MidpointRounding.AwayFromZero);

            // The fuzzy type is cleared because the quantity is now a time amount, not a match
            // category.
            current.FuzzyType = null;

            // The unit is the first one whose name contains "hour" in any letter case, else the
            // first unit marked IsTime; if neither exists, the row keeps its current unit.
            var untHours = this.ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.Spr.Unit>().FirstOrDefault(x => !Helpers.Helpers.IsNullOrWhiteSpace(x.Name) && x.Name.ToLower().Contains("hour"));
            if (untHours == null)
            {
                untHours = this.ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.Spr.Unit>().FirstOrDefault(x => x.IsTime);
            }

            if (untHours != null)
            {
                current.Unit = untHours;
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

        /// <summary>
        /// Creates the seven actions inside the components container, sets their captions, ids,
        /// categories and selection rules, wires each Execute handler and registers them in
        /// Actions; the change-price action needs several selected rows and the time action needs
        /// exactly one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RedetectPricesAction = new SimpleAction(this.components);
            this.MoveUpAction = new SimpleAction(this.components);
            this.MoveDownAction = new SimpleAction(this.components);
            this.JobDetailsPrefillFuzziesAction = new SimpleAction(this.components);
            this.JobDetailInsertSetOfTasks = new SingleChoiceAction(this.components);
            this.JobDetailsChangePriceAction = new SimpleAction(this.components);
            this.JobDetailsApplyTimeAction = new SimpleAction(this.components);
            // 
            // RedetectPricesAction
            // 
            this.RedetectPricesAction.Caption = "Re-detect prices";
            this.RedetectPricesAction.Category = "Edit";
            this.RedetectPricesAction.ConfirmationMessage = "All prices in the job tasks table will be replaced by default. Continue?";
            this.RedetectPricesAction.Id = "TranslationJobRedetectPrices";
            this.RedetectPricesAction.ImageName = "Security_Visibility";
            this.RedetectPricesAction.ToolTip = "Try to pick-up default price for each job task. Useful when prices were manually edited.";
            this.RedetectPricesAction.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.RedetectPricesAction.Execute += new SimpleActionExecuteEventHandler(this.RedetectPricesAction_Execute);
            // 
            // MoveUpAction
            // 
            this.MoveUpAction.Caption = "Move up";
            this.MoveUpAction.Category = "Edit";
            this.MoveUpAction.ConfirmationMessage = null;
            this.MoveUpAction.Id = "TranslationJobDetailMoveUp";
            this.MoveUpAction.ImageName = "other.MoveUp";
            this.MoveUpAction.ToolTip = null;
            this.MoveUpAction.Execute += new SimpleActionExecuteEventHandler(this.MoveUpAction_Execute);
            // 
            // MoveDownAction
            // 
            this.MoveDownAction.Caption = "Move down";
            this.MoveDownAction.Category = "Edit";
            this.MoveDownAction.ConfirmationMessage = null;
            this.MoveDownAction.Id = "TranslationJobDetailMoveDown";
            this.MoveDownAction.ImageName = "other.MoveDown";
            this.MoveDownAction.ToolTip = null;
            this.MoveDownAction.Execute += new SimpleActionExecuteEventHandler(this.MoveDownAction_Execute);
            // 
            // JobDetailsPrefillFuzziesAction
            // 
            this.JobDetailsPrefillFuzziesAction.Caption = "Pre-fill fuzzy types";
            this.JobDetailsPrefillFuzziesAction.Category = "ObjectsCreation";
            this.JobDetailsPrefillFuzziesAction.ConfirmationMessage = null;
            this.JobDetailsPrefillFuzziesAction.Id = "JobDetailsPrefillFuzziesAction";
            this.JobDetailsPrefillFuzziesAction.ImageName = "Action_CloneMerge_Merge_Object";
            this.JobDetailsPrefillFuzziesAction.TargetViewId = "";
            this.JobDetailsPrefillFuzziesAction.ToolTip = "Adds all default fuzzy types (with zero quantities) to the Job tasks table";
            this.JobDetailsPrefillFuzziesAction.Execute += new SimpleActionExecuteEventHandler(this.JobDetailsPrefillFuzziesAction_Execute);
            // 
            // JobDetailInsertSetOfTasks
            // 
            this.JobDetailInsertSetOfTasks.Caption = "Insert set of predefined tasks";
            this.JobDetailInsertSetOfTasks.Category = "ObjectsCreation";
            this.JobDetailInsertSetOfTasks.ConfirmationMessage = null;
            this.JobDetailInsertSetOfTasks.DefaultItemMode = DefaultItemMode.LastExecutedItem;
            this.JobDetailInsertSetOfTasks.Id = "JobDetailInsertSetOfTasks";
            this.JobDetailInsertSetOfTasks.ImageName = "spr.taskset";
            this.JobDetailInsertSetOfTasks.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            this.JobDetailInsertSetOfTasks.ShowItemsOnClick = true;
            this.JobDetailInsertSetOfTasks.TargetViewId = "";
            this.JobDetailInsertSetOfTasks.TargetViewType = ViewType.ListView;
            this.JobDetailInsertSetOfTasks.ToolTip = "To create/edit new sets, go to Reference data - Sets of job tasks";
            this.JobDetailInsertSetOfTasks.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobDetailInsertSetOfTasks.Execute += new SingleChoiceActionExecuteEventHandler(this.JobDetailInsertSetOfTasks_Execute);
            // 
            // JobDetailsChangePriceAction
            // 
            this.JobDetailsChangePriceAction.Caption = "Change price";
            this.JobDetailsChangePriceAction.Category = "Edit";
            this.JobDetailsChangePriceAction.ConfirmationMessage = null;
            this.JobDetailsChangePriceAction.Id = "JobDetailsChangePriceAction";
            this.JobDetailsChangePriceAction.ImageName = "other.price_edit";
            this.JobDetailsChangePriceAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            this.JobDetailsChangePriceAction.ToolTip = "Set specified price for all selected rows";
            this.JobDetailsChangePriceAction.Execute += new SimpleActionExecuteEventHandler(this.JobDetailsChangePriceAction_Execute);
            // 
            // JobDetailsApplyTimeAction
            // 
            this.JobDetailsApplyTimeAction.Caption = "Apply time tracking to the current row";
            this.JobDetailsApplyTimeAction.Category = "Edit";
            this.JobDetailsApplyTimeAction.ConfirmationMessage = null;
            this.JobDetailsApplyTimeAction.Id = "JobDetailsApplyTimeAction";
            this.JobDetailsApplyTimeAction.ImageName = "other.timeapply";
            this.JobDetailsApplyTimeAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            this.JobDetailsApplyTimeAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.JobDetailsApplyTimeAction.ToolTip = "Write down job time tracking data (in hours) into the Quantity column of a current row";
            this.JobDetailsApplyTimeAction.Execute += new SimpleActionExecuteEventHandler(this.JobDetailsApplyTimeAction_Execute);
            // 
            // TranslationJobDetailsController
            // 
            this.Actions.Add(this.RedetectPricesAction);
            this.Actions.Add(this.MoveUpAction);
            this.Actions.Add(this.MoveDownAction);
            this.Actions.Add(this.JobDetailsPrefillFuzziesAction);
            this.Actions.Add(this.JobDetailInsertSetOfTasks);
            this.Actions.Add(this.JobDetailsChangePriceAction);
            this.Actions.Add(this.JobDetailsApplyTimeAction);
            this.TargetObjectType = typeof(TranslationJobDetail);
            this.TargetViewType = ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
        }

    }
}

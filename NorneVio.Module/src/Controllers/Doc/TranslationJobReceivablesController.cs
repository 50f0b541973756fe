/*
 * Adds three actions to a TranslationJobReceivable list view nested inside a TranslationJob detail
 * view. Move up and Move down swap the Sort value of the selected receivable row with the value of
 * its nearest neighbour in the parent job's receivable collection. Fill table walks the job's task
 * rows and merges each one into the receivable row that has the same work type and unit, creating
 * that row when it is missing. It adds each task's amount and fuzzy-weighted quantity, then
 * recomputes the rate. All three actions reach the parent job through the nested frame's ViewItem,
 * so they do nothing when the list is not nested in a job detail view.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Security.ClientServer;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using System.Web.UI.HtmlControls;

namespace NorneVio.Module.Controllers.Doc {
    public class TranslationJobReceivablesController : ViewController
    {
        public TranslationJobReceivablesController() {
            InitializeComponent();
        }

        protected override void OnActivated() {
            base.OnActivated();
            
            // In a nested receivable list, cloning is allowed even while the object space holds
            // unsaved changes, so rows can be copied during editing.
            if (Frame is NestedFrame && View is ListView)
            {
                var cloneObjectViewController = Frame.GetController<CloneObjectViewController>();
                if (cloneObjectViewController != null)
                {
                    cloneObjectViewController.AllowCloneWhenModified = true;
                }
            }


        }
        protected override void OnViewControlsCreated()
        {

            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void MoveDownAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

            {
                // Each check below exits silently unless the chain from the nested frame leads to
                // a TranslationJob detail view.
                if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null)
                {
                    if (((NestedFrame)Frame).ViewItem.View != null)
                    {
                        
                        CompositeView currentCompositeView = ((NestedFrame)Frame).ViewItem.View;
                        if (currentCompositeView is DetailView)
                        {
                            if (((DetailView)currentCompositeView).CurrentObject is TranslationJob)
                            {
                                TranslationJob parentObj = (TranslationJob)((DetailView)currentCompositeView).CurrentObject;
                                TranslationJobReceivable gridObj = (TranslationJobReceivable)View.CurrentObject;

                                if (gridObj == null)
                                {
                                    return;
                                }

                                // The current Sort is kept so the neighbour can take it after the
                                // swap.
                                int prevInd = gridObj.Sort;

                                // The next row below is the one with the smallest Sort above the
                                // current one. With Sorts 0, 2, 5 and the current row at 2, the
                                // row at 5 is found: the current row gets 5 and that row gets 2.
                                // On the last row nothing changes.
                                var row = parentObj.TranslationJobReceivableCollection.Where(x => x.Sort > prevInd).OrderBy(x => x.Sort).FirstOrDefault();

                                if (row != null)
                                {
                                    gridObj.Sort = row.Sort;
                                    row.Sort = prevInd;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void MoveUpAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

            {
                if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null)
                {
                    if (((NestedFrame)Frame).ViewItem.View != null)
                    {

                        CompositeView currentCompositeView = ((NestedFrame)Frame).ViewItem.View;
                        if (currentCompositeView is DetailView)
                        {
                            if (((DetailView)currentCompositeView).CurrentObject is TranslationJob)
                            {
                                TranslationJob parentObj = (TranslationJob)((DetailView)currentCompositeView).CurrentObject;
                                TranslationJobReceivable gridObj = (TranslationJobReceivable)View.CurrentObject;

                                if (gridObj == null)
                                {
                                    return;
                                }

                                int prevInd = gridObj.Sort;

                                // The mirror of Move down: the largest Sort below the current one.
                                // With 0, 2, 5 and the current row at 2, the two rows swap 2 and
                                // 0; on the first row nothing changes.
                                var row = parentObj.TranslationJobReceivableCollection.Where(x => x.Sort < prevInd).OrderByDescending(x => x.Sort).FirstOrDefault();

                                if (row != null)
                                {
                                    gridObj.Sort = row.Sort;
                                    row.Sort = prevInd;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TranslationJobReceivableFillTableAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null)
            {
                if (((NestedFrame)Frame).ViewItem.View != null)
                {

                    CompositeView currentCompositeView = ((NestedFrame)Frame).ViewItem.View;
                    if (currentCompositeView is DetailView)
                    {
                        if (((DetailView)currentCompositeView).CurrentObject is TranslationJob)
                        {
                            TranslationJob parentObj = (TranslationJob)((DetailView)currentCompositeView).CurrentObject;

                            // The fuzzy kit is taken from the job's FuzzyScheme, then the
                            // customer's DefaultFuzzyTypeSet, then the job User's
                            // DefaultFuzzyTypeSet.
                            var kit = parentObj.FuzzyScheme;

                            if (kit == null && parentObj.Customer != null)
                            {
                                kit = parentObj.Customer.DefaultFuzzyTypeSet;
                            }

                            if (kit == null)
                            {
                                kit = parentObj.User.DefaultFuzzyTypeSet;
                            }

                            // ToList takes a snapshot of the task rows before receivables are
                            // added.
                            foreach (var row in parentObj.TranslationJobDetailCollection.ToList())
                            {
                                // Task rows with the same WorkType and Unit build up into one
                                // receivable. Values are added with +=, so running Fill table
                                // again adds to the totals already there.
                                var rec = parentObj.TranslationJobReceivableCollection.FirstOrDefault(x => x.WorkType == row.WorkingType
                                && x.Unit == row.Unit);
                                if (rec == null)
                                {
                                    rec = currentCompositeView.ObjectSpace.CreateObject<TranslationJobReceivable>();
                                    // isRestrictedForEditing stays true while quantity, amount and
                                    // rate are written, and is reset to false before saving.
                                    rec.isRestrictedForEditing = true;
                                    rec.TranslationJob = parentObj;
                                    // The new row's Sort is the count taken before it is added.
                                    // With three rows sorted 0 to 2, it gets 3 and lands last.
                                    rec.Sort = parentObj.TranslationJobReceivableCollection.Count;
                                    rec.WorkType = row.WorkingType;
                                    rec.Unit = row.Unit;
                                    parentObj.TranslationJobReceivableCollection.Add(rec);
                                }

                                rec.isRestrictedForEditing = true;

                                // The factor is a percentage. It stays at 100, meaning full
                                // quantity, when the task has no fuzzy type, there is no kit, or
                                // the kit has no entry for that type.
                                decimal factor = 100;

                                if (row.FuzzyType != null && kit != null)
                                {
                                    var kitDetail = kit.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType == row.FuzzyType);
                                    if (kitDetail != null)
                                    {
                                        factor = kitDetail.Factor;
                                    }
                                }

                                // A flat-rate unit always gets quantity 1, however many tasks map
                                // to it.
                                if (rec.Unit != null && rec.Unit.FlatRate)
                                {
                                    rec.Quantity = 1;
                                }
                                else
                                {
                                    // Math.Round on a decimal rounds half to even. For example,
                                    // 333 at factor 50 gives 166.5, which rounds to 166; 1000 at
                                    // factor 30 adds 300.
                                    rec.Quantity += Math.Round((row.Quantity * factor / 100));
                                }

                                // The amount is summed in full; the fuzzy factor affects only
                                // quantity.
                                rec.Amount += row.Amount;

                                // With quantity 0 the rate keeps its earlier value. Otherwise,
                                // amount 100 over quantity 300 gives 0.33333, five decimals with
                                // midpoints rounded away from zero.
                                if (rec.Quantity > 0)
                                {
                                    rec.Rate = Math.Round((rec.Amount / rec.Quantity), 5, MidpointRounding.AwayFromZero);
                                }
                                // Any earlier discount or markup rate is overwritten by the plain
                                // rate.
                                rec.RateWithDiscountMarkup = rec.Rate;

                                rec.isRestrictedForEditing = false;

                                rec.Save();

                            }
                            // Refreshes the parent detail view so the nested list shows the new
                            // and changed rows.
                            currentCompositeView.Refresh();
                        }
                    }
                }
            }
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction TranslationJobReceivableMoveDownAction;
        private DevExpress.ExpressApp.Actions.SimpleAction TranslationJobReceivableMoveUpAction;
        private DevExpress.ExpressApp.Actions.SimpleAction TranslationJobReceivableFillTableAction;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the three actions to their handlers and limits the controller to list views of
        /// TranslationJobReceivable.
        /// </summary>
        private void InitializeComponent()
        {
            this.TranslationJobReceivableMoveDownAction = new DevExpress.ExpressApp.Actions.SimpleAction();
            this.TranslationJobReceivableMoveUpAction = new DevExpress.ExpressApp.Actions.SimpleAction();
            this.TranslationJobReceivableFillTableAction = new DevExpress.ExpressApp.Actions.SimpleAction();
            // 
            // TranslationJobReceivableMoveDownAction
            // 
            this.TranslationJobReceivableMoveDownAction.Caption = "Move down";
            this.TranslationJobReceivableMoveDownAction.Category = "Edit";
            this.TranslationJobReceivableMoveDownAction.ConfirmationMessage = null;
            this.TranslationJobReceivableMoveDownAction.Id = "TranslationJobReceivableMoveDownAction";
            this.TranslationJobReceivableMoveDownAction.ImageName = "other.MoveDown";
            this.TranslationJobReceivableMoveDownAction.ToolTip = null;
            this.TranslationJobReceivableMoveDownAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.MoveDownAction_Execute);
            // 
            // TranslationJobReceivableMoveUpAction
            // 
            this.TranslationJobReceivableMoveUpAction.Caption = "Move up";
            this.TranslationJobReceivableMoveUpAction.Category = "Edit";
            this.TranslationJobReceivableMoveUpAction.ConfirmationMessage = null;
            this.TranslationJobReceivableMoveUpAction.Id = "TranslationJobReceivableMoveUpAction";
            this.TranslationJobReceivableMoveUpAction.ImageName = "other.MoveUp";
            this.TranslationJobReceivableMoveUpAction.ToolTip = null;
            this.TranslationJobReceivableMoveUpAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.MoveUpAction_Execute);
            // 
            // TranslationJobReceivableFillTableAction
            // 
            this.TranslationJobReceivableFillTableAction.Caption = "Fill table";
            this.TranslationJobReceivableFillTableAction.Category = "Edit";
            this.TranslationJobReceivableFillTableAction.ConfirmationMessage = null;
            this.TranslationJobReceivableFillTableAction.Id = "TranslationJobReceivableFillTableAction";
            this.TranslationJobReceivableFillTableAction.ImageName = "other.fill_list";
            this.TranslationJobReceivableFillTableAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.TranslationJobReceivableFillTableAction.ToolTip = "Copy data from the Job tasks table";
            this.TranslationJobReceivableFillTableAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.TranslationJobReceivableFillTableAction_Execute);
            // 
            // TranslationJobReceivablesController
            // 
            this.Actions.Add(this.TranslationJobReceivableMoveDownAction);
            this.Actions.Add(this.TranslationJobReceivableMoveUpAction);
            this.Actions.Add(this.TranslationJobReceivableFillTableAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.TranslationJobReceivable);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
        }
    }
}

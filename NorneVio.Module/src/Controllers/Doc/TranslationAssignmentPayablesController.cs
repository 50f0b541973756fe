/*
 * Adds three actions to the list of payable lines shown inside a translation assignment's detail
 * view: move a line up, move it down, and fill the list from the assignment's task rows. Each
 * handler reaches the parent assignment through the nested frame's view item. It acts only when
 * that parent is a detail view whose current object is a TranslationAssignment. The move handlers
 * swap Sort values between neighbouring lines. The fill handler adds task rows into payable lines
 * keyed by work type and unit, re-totals the assignment and refreshes the parent view.
 * InitializeComponent, called from the constructor, creates the actions and wires them up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.CloneObject;

namespace NorneVio.Module.Controllers.Doc
{
    public class TranslationAssignmentPayablesController : ViewController
    {
        IContainer components;

        public TranslationAssignmentPayablesController()
        {
            InitializeComponent();
            // These settings limit the controller to list views of TranslationAssignmentPayable,
            // so View.CurrentObject in the handlers is a payable line or null.
            TargetObjectType = typeof(TranslationAssignmentPayable);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Only the nested list inside a parent view turns on cloning of a line while there are
            // unsaved changes.
            if (Frame is NestedFrame && View is ListView)
            {
                CloneObjectViewController c = Frame.GetController<CloneObjectViewController>();
                if (c != null) { c.AllowCloneWhenModified = true; }
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void TranslationAssignmentPayablebMoveUpAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null && ((NestedFrame)Frame).ViewItem.View != null)
            {
                CompositeView v = ((NestedFrame)Frame).ViewItem.View;
                if (v is DetailView && ((View)v).CurrentObject is TranslationAssignment)
                {
                    TranslationAssignment x = (TranslationAssignment)((View)v).CurrentObject;
                    TranslationAssignmentPayable row = (TranslationAssignmentPayable)View.CurrentObject;
                    if (row == null) { return; }
                    int prevInd = row.Sort;
                    // Picks the line with the largest Sort below the current one. For Sorts 0, 1,
                    // 2 and current 2, prev is 1, and after the swap current is 1 and prev is 2.
                    // On the first line prev is null and nothing changes. Lines with an equal Sort
                    // are never picked because the comparison is strict.
                    TranslationAssignmentPayable prev = x.TranslationAssignmentPayableCollection.Where(p => p.Sort < prevInd).OrderByDescending(p => p.Sort).FirstOrDefault();
                    if (prev != null)
                    {
                        row.Sort = prev.Sort;
                        prev.Sort = prevInd;
                    }
                }
            }
        }

        private void TranslationAssignmentPayablebMoveDownAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null && ((NestedFrame)Frame).ViewItem.View != null)
            {
                CompositeView v = ((NestedFrame)Frame).ViewItem.View;
                if (v is DetailView && ((View)v).CurrentObject is TranslationAssignment)
                {
                    TranslationAssignment x = (TranslationAssignment)((View)v).CurrentObject;
                    TranslationAssignmentPayable row = (TranslationAssignmentPayable)View.CurrentObject;
                    if (row == null) { return; }
                    int prevInd = row.Sort;
                    // Mirrors the move-up step, picking the line with the smallest Sort above the
                    // current one. On the last line nothing changes.
                    TranslationAssignmentPayable next = x.TranslationAssignmentPayableCollection.Where(p => p.Sort > prevInd).OrderBy(p => p.Sort).FirstOrDefault();
                    if (next != null)
                    {
                        row.Sort = next.Sort;
                        next.Sort = prevInd;
                    }
                }
            }
        }

        private void TranslationAssignmentPayablebFillTableAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Frame is NestedFrame && ((NestedFrame)Frame).ViewItem != null && ((NestedFrame)Frame).ViewItem.View != null)
            {
                CompositeView v = ((NestedFrame)Frame).ViewItem.View;
                if (v is DetailView && ((View)v).CurrentObject is TranslationAssignment)
                {
                    TranslationAssignment x = (TranslationAssignment)((View)v).CurrentObject;
                    // Loops over a snapshot list of the assignment's task rows.
                    HashSet<TranslationAssignmentPayable> filled = new HashSet<TranslationAssignmentPayable>();
                    foreach (TranslationAssignmentDetail row in x.TranslationAssignmentDetailCollection.ToList())
                    {
                        // Rows sharing WorkingType and Unit go into one payable line. Quantity and
                        // Amount are cleared when the line is first reached in this run, then added up.
                        TranslationAssignmentPayable res = x.TranslationAssignmentPayableCollection.FirstOrDefault(p => p.WorkType == row.WorkingType && p.Unit == row.Unit);
                        if (res == null)
                        {
                            res = v.ObjectSpace.CreateObject<TranslationAssignmentPayable>();
                            res.isRestrictedForEditing = true;
                            res.TranslationAssignment = x;
                            // Sort is read before Add, so with three existing lines the new one
                            // gets 3 and lands at the end.
                            res.Sort = x.TranslationAssignmentPayableCollection.Count;
                            res.WorkType = row.WorkingType;
                            res.Unit = row.Unit;
                            x.TranslationAssignmentPayableCollection.Add(res);
                        }
                        // The flag stays true while Quantity, Amount and Rate change, and it is
                        // cleared before Save.
                        res.isRestrictedForEditing = true;
                        if (filled.Add(res))
                        {
                            res.Quantity = 0;
                            res.Amount = 0;
                        }
                        // For a non-time unit with a positive weighted quantity, the task quantity
                        // is scaled by Quantity / QuantityWeighted. For example, 50 × 100 / 80
                        // gives 62.5. The > 0 test also guards against division by zero.
                        if (row.TranslationJobDetail != null && row.TranslationJobDetail.QuantityWeighted > 0 && row.TranslationJobDetail.Unit != null && !row.TranslationJobDetail.Unit.IsTime)
                        {
                            res.Quantity += Math.Round(row.Quantity * row.TranslationJobDetail.Quantity / row.TranslationJobDetail.QuantityWeighted, 2, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            res.Quantity += row.Quantity;
                        }
                        res.Amount += row.Amount;
                        // Rate is recomputed from the running totals to 5 decimals. For example,
                        // 125 / 62.5 gives 2. When Quantity is zero or negative, the previous Rate
                        // is kept.
                        if (res.Quantity > 0)
                        {
                            res.Rate = Math.Round(res.Amount / res.Quantity, 5, MidpointRounding.AwayFromZero);
                        }
                        res.isRestrictedForEditing = false;
                        res.Save();
                    }
                    // Re-totals the assignment from the filled lines and refreshes the parent
                    // detail view so it shows the lines created or changed above.
                    x.CalculateAmount();
                    v.Refresh();
                }
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.TranslationAssignmentPayablebMoveDownAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.TranslationAssignmentPayablebMoveUpAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.TranslationAssignmentPayablebFillTableAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // TranslationAssignmentPayablebMoveDownAction
            // 
            this.TranslationAssignmentPayablebMoveDownAction.Caption = "Move down";
            this.TranslationAssignmentPayablebMoveDownAction.Category = "Edit";
            this.TranslationAssignmentPayablebMoveDownAction.ConfirmationMessage = null;
            this.TranslationAssignmentPayablebMoveDownAction.Id = "TranslationAssignmentPayablebMoveDownAction";
            this.TranslationAssignmentPayablebMoveDownAction.ImageName = "other.MoveDown";
            this.TranslationAssignmentPayablebMoveDownAction.ToolTip = null;
            this.TranslationAssignmentPayablebMoveDownAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.TranslationAssignmentPayablebMoveDownAction_Execute);
            // 
            // TranslationAssignmentPayablebMoveUpAction
            // 
            this.TranslationAssignmentPayablebMoveUpAction.Caption = "Move up";
            this.TranslationAssignmentPayablebMoveUpAction.Category = "Edit";
            this.TranslationAssignmentPayablebMoveUpAction.ConfirmationMessage = null;
            this.TranslationAssignmentPayablebMoveUpAction.Id = "TranslationAssignmentPayablebMoveUpAction";
            this.TranslationAssignmentPayablebMoveUpAction.ImageName = "other.MoveUp";
            this.TranslationAssignmentPayablebMoveUpAction.ToolTip = null;
            this.TranslationAssignmentPayablebMoveUpAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.TranslationAssignmentPayablebMoveUpAction_Execute);
            // 
            // TranslationAssignmentPayablebFillTableAction
            // 
            this.TranslationAssignmentPayablebFillTableAction.Caption = "Fill table";
            this.TranslationAssignmentPayablebFillTableAction.Category = "Edit";
            this.TranslationAssignmentPayablebFillTableAction.ConfirmationMessage = null;
            this.TranslationAssignmentPayablebFillTableAction.Id = "TranslationAssignmentPayablebFillTableAction";
            this.TranslationAssignmentPayablebFillTableAction.ImageName = "other.fill_list";
            this.TranslationAssignmentPayablebFillTableAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.TranslationAssignmentPayablebFillTableAction.ToolTip = "Copy data from the Assignment tasks table";
            this.TranslationAssignmentPayablebFillTableAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.TranslationAssignmentPayablebFillTableAction_Execute);
            // 
            // TranslationAssignmentPayablesController
            // 
            this.Actions.Add(this.TranslationAssignmentPayablebMoveDownAction);
            this.Actions.Add(this.TranslationAssignmentPayablebMoveUpAction);
            this.Actions.Add(this.TranslationAssignmentPayablebFillTableAction);

        }

        protected override void Dispose(Boolean disposing)
        {
            // Disposes the container that owns the three actions.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private SimpleAction TranslationAssignmentPayablebMoveDownAction;
        private SimpleAction TranslationAssignmentPayablebMoveUpAction;
        private SimpleAction TranslationAssignmentPayablebFillTableAction;
    }
}

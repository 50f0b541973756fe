/*
 * Replaces every reference to the current reference-data entry with another entry chosen from a
 * popup list. The popup lists objects of the same type and accepts exactly one. Execute resolves
 * both entries in the controller's object space and finds the association members typed as the
 * entry's class. It then loads every object of each owning class, swaps matching values by
 * reflection, and commits once if anything changed. Only root list views of IEntityBaseSpr types
 * get this action.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NorneVio.Module.Controllers
{
    public class ReferenceDataListController : ViewController
    {
        private System.ComponentModel.IContainer components = null;
        private PopupWindowShowAction ReferenceDataReplaceLink;

        public ReferenceDataListController() : base()
        {
            InitializeComponent();
            TargetObjectType = typeof(IEntityBaseSpr);
            TargetViewType = ViewType.ListView;
            // Root only, so list views nested inside detail views do not offer the replacement.
            TargetViewNesting = Nesting.Root;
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

        private void ReferenceDataReplaceLink_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The candidate list uses the current view's object type, so the replacement is always
            // of the same class as the entry being replaced.
            ListView lv = Application.CreateListView(View.ObjectTypeInfo.Type, true);
            lv.Caption = "Select one entry which will be used as a replacement";
            // Single selection on accept makes PopupWindowViewCurrentObject the one chosen entry.
            e.DialogController.AcceptAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            e.View = lv;
        }

        private void ReferenceDataReplaceLink_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // refresh the entire object space before making changes. This allows to preserve any changes that couldn't be seen by the current view
            ObjectSpace.Refresh();
            // current object will be replaced
            object oldObj = null;
            object newObj = null;
            // In instant-feedback mode rows are proxy records, so the real object is loaded by
            // key; otherwise GetObject brings the row into this object space, which is what lets
            // the later reference comparison match.
            if (View.CurrentObject is XafInstantFeedbackRecord xifr)
            {
                oldObj = ObjectSpace.GetObjectByKey(View.ObjectTypeInfo.Type, xifr.ObjectKeyValue);
            }
            else
            {
                oldObj = ObjectSpace.GetObject(View.CurrentObject);
            }
                
            // selected object will be used as a replacement
            if (e.PopupWindowViewCurrentObject is XafInstantFeedbackRecord xifr2)
            {
                // The popup lists the same type as the view, so the view's type is also the right
                // one for loading the chosen key.
                newObj = ObjectSpace.GetObjectByKey(View.ObjectTypeInfo.Type, xifr2.ObjectKeyValue);
            }
            else
            {
                newObj = ObjectSpace.GetObject(e.PopupWindowViewCurrentObject);
            }
                
            // find all associations, referenced tables and fields
            List<IModelMember> allAssociations = new List<IModelMember>();
            List<Type> allTables = new List<Type>();
            Type entityType = View.ObjectTypeInfo.Type;
            foreach (IModelClass xpClass in Application.Model.BOModel)
            {               
                foreach (IModelMember mm in xpClass.AllMembers)
                {
                    // Exact type equality means only members declared with the entry's own class
                    // qualify; calculated and non-persistent members are excluded.
                    if (mm.Type == entityType && !mm.IsCalculated && mm.MemberInfo.IsPersistent && mm.MemberInfo.IsAssociation)
                    {
                        // add association for search
                        allAssociations.Add(mm);
                        // add unique tables                        
                        if (allTables.FirstOrDefault(x => x == xpClass.TypeInfo.Type) == null)
                        {
                            allTables.Add(xpClass.TypeInfo.Type);
                        }
                    }
                }
            }

            // find all referenced objects and perform replacement
            int replacementCount = 0;
            foreach (Type table in allTables)
            {
                // load all objects from the current table
                IList objs = ObjectSpace.GetObjects(table);
                // get all associations that start from current table
                List<IModelMember> currentTableAssociations = allAssociations.Where(x => x.ModelClass.TypeInfo.Type == table).ToList();
                foreach (object objT in objs)
                {
                    foreach (IModelMember currMember in currentTableAssociations)
                    {
                        // search IsRestrictedForEditing property if the object supports it
                        PropertyInfo isRestrictedForEditingProp = objT.GetType().GetProperty("isRestrictedForEditing");
                        // now search a property itself
                        PropertyInfo currProp = objT.GetType().GetProperty(currMember.Name);
                        // The comparison is by reference, so it matches only when the property
                        // returns the same instance that was loaded into this object space.
                        if (currProp != null && currProp.GetValue(objT) == oldObj)
                        {
                            // if entry is marked as a restricted one, then set operation is prohibited and raises an exception, hence switch this flag temporarily
                            if (isRestrictedForEditingProp != null)
                            {
                                isRestrictedForEditingProp.SetValue(objT, true);
                            }
                            // perform replacement
                            currProp.SetValue(objT, newObj);
                            // Counts changed members, not objects: one object with two matching
                            // members adds two.
                            replacementCount++;
                            // restore restriction flag
                            if (isRestrictedForEditingProp != null)
                            {
                                isRestrictedForEditingProp.SetValue(objT, false);
                            }
                        }
                    }
                }
            }

            // commit changes
            if (replacementCount > 0)
            {
                // One commit covers every change; when nothing matched, nothing is committed.
                ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, $"Operation completed. Number of replacements: {replacementCount}", DevExpress.ExpressApp.InformationType.Success);
            }
            else
            {
                Helpers.Helpers.ShowMessage(Application, "Operation completed, but no replacements has been made", DevExpress.ExpressApp.InformationType.Info);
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
            this.components = new System.ComponentModel.Container();
            this.ReferenceDataReplaceLink = new PopupWindowShowAction(this.components);
            // 
            // ReferenceDataReplaceLink
            // 
            this.ReferenceDataReplaceLink.AcceptButtonCaption = null;
            this.ReferenceDataReplaceLink.CancelButtonCaption = null;
            this.ReferenceDataReplaceLink.Caption = "Replace links to this entry";
            this.ReferenceDataReplaceLink.Category = "Edit";
            this.ReferenceDataReplaceLink.ConfirmationMessage = null;
            this.ReferenceDataReplaceLink.Id = "ReferenceDataReplaceLink";
            this.ReferenceDataReplaceLink.ImageName = "Replace";
            this.ReferenceDataReplaceLink.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.ReferenceDataReplaceLink.ToolTip = "Allows to find all references to this entry and replace them by another entry from this list. This function may be useful when you can't delete this entry.";
            this.ReferenceDataReplaceLink.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.ReferenceDataReplaceLink_CustomizePopupWindowParams);
            this.ReferenceDataReplaceLink.Execute += new PopupWindowShowActionExecuteEventHandler(this.ReferenceDataReplaceLink_Execute);
            // 
            // ReferenceDataListController
            // 
            this.Actions.Add(this.ReferenceDataReplaceLink);
        }
    }
}

/*
 * Lets users manage the conditional appearance rules stored in the application model as
 * AppearanceRuleNP objects, for the business class whose Type is held in the list view's Tag. In
 * the list view, rows are built from the model nodes on demand, delete removes the matching node,
 * and new objects get the type from Tag. Closing a detail view opened from the list refreshes the
 * list so it reloads from the model. In a detail view, committing writes the object's fields back
 * into a model node and saves the model. Clone copies a rule into a new detail view, which is
 * saved through that same commit path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.ModelExtenders;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public class AppearanceRuleNPController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction AppearanceRuleCloneAction;

        public AppearanceRuleNPController()
        {
            InitializeComponent();
            // The controller is active for any view of AppearanceRuleNP, list or detail;
            // OnActivated branches on which kind it is.
            TargetObjectType = typeof(AppearanceRuleNP);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (View is DetailView)
            {
                ObjectSpace.Committing += ObjectSpace_Committing;
            }
            if (View is ListView)
            {
                DeleteObjectsViewController controller = Frame.GetController<DeleteObjectsViewController>();
                // Deletion is limited to one object because the handler removes only the node for
                // View.CurrentObject.
                controller.DeleteAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
                controller.DeleteAction.Executing += DeleteAction_Executing;

                NewObjectViewController newObjectViewController = Frame.GetController<NewObjectViewController>();
                if (newObjectViewController != null)
                {
                    // Clearing the Active and Enabled lists drops every condition that hides or
                    // disables New, so it is shown for this non-persistent list.
                    newObjectViewController.NewObjectAction.Active.Clear();
                    newObjectViewController.NewObjectAction.Enabled.Clear();

                    // A new rule starts bound to the class shown in the list, taken from View.Tag.
                    newObjectViewController.ObjectCreated += NewObjectViewController_ObjectCreated;
                }


                ListViewProcessCurrentObjectController PcoController = Frame.GetController<ListViewProcessCurrentObjectController>();
                if (PcoController != null)
                {
                    // The view opened for a row is hooked so that closing it refreshes this list.
                    PcoController.CustomizeShowViewParameters += PcoController_CustomizeShowViewParameters;
                }
                // Rows come only from ObjectsGetting, so the list is rebuilt from the model on
                // every refresh.
                if (ObjectSpace is NonPersistentObjectSpace)
                {
                    (ObjectSpace as NonPersistentObjectSpace).ObjectsGetting += AppearanceRuleNPController_ObjectsGetting;
                }
            }
        }

        private void NewObjectViewController_ObjectCreated(object sender, ObjectCreatedEventArgs e)
        {
            if (e.CreatedObject is AppearanceRuleNP)
                (e.CreatedObject as AppearanceRuleNP).ObjectType = (Type)View.Tag;
        }

        private void PcoController_CustomizeShowViewParameters(object sender, CustomizeShowViewParametersEventArgs e)
        {
            e.ShowViewParameters.CreatedView.Closed += (s, args) =>
              {
                  ObjectSpace.Refresh();
              };
        }

        private void AppearanceRuleNPController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // View.Tag must hold a Type, and the class model must support conditional appearance,
            // or the casts fail.
            Type type = (Type)View.Tag;
            IModelAppearanceRules appearanceRules = (Application.Model.BOModel.GetClass(type) as IModelConditionalAppearance).AppearanceRules;
            List<AppearanceRuleNP> retVal = new List<AppearanceRuleNP>();
            foreach (IModelAppearanceRule rule in appearanceRules)
            {
                AppearanceRuleNP np = new AppearanceRuleNP();
                np.Criterion = rule.Criteria;
                np.ObjectType = rule.DeclaringType;
                // ID and RuleName start equal. ID keeps the name the node has in the model, while
                // RuleName is the editable name that commit writes back.
                np.ID = rule.Id;
                np.RuleName = np.ID;
                np.Color = rule.FontColor;
                np.BackgroundColor = rule.BackColor;
                // Any Context value other than exactly "DetailView" or "ListView" is shown as Any.
                if (rule.Context == "DetailView")
                    np.AppearanceContext = AppearanceContext.DetailView;
                else if (rule.Context == "ListView")
                    np.AppearanceContext = AppearanceContext.ListView;
                else
                    np.AppearanceContext = AppearanceContext.Any;
                np.Enabled = rule.Enabled;
                np.Visibility = rule.Visibility;
                np.TargetItems = rule.TargetItems;
                np.FontStyle = rule.FontStyle;
                np.Priority = rule.Priority;
                // IsPredefined comes from the model extender interface on the rule node.
                np.IsPredefined = (rule as IModelExtenderAppearanceRule).IsPredefined;
                retVal.Add(np);
            }
            // The list is handed back as the full set of objects for the space.
            e.Objects = retVal;
        }

        /// <summary>
        /// Removes the model node with the row's ID before the standard delete runs. If no node has
        /// that ID, nothing is removed.
        /// </summary>
        private void DeleteAction_Executing(object sender, CancelEventArgs e)
        {
            AppearanceRuleNP np = View.CurrentObject as AppearanceRuleNP;
            IModelNode rule = (Application.Model.BOModel.GetClass(np.ObjectType) as IModelConditionalAppearance).AppearanceRules.GetNode(np.ID);
            if (rule != null)
                rule.Remove();
        }

        /// <summary>
        /// Commit path for the detail view: find the node by the object's current ID and create one
        /// when none matches.
        /// </summary>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            if (View.CurrentObject == null && !(View.CurrentObject is AppearanceRuleNP))
                return;
            AppearanceRuleNP rule = View.CurrentObject as AppearanceRuleNP;
            DevExpress.ExpressApp.Model.IModelClass cls = Application.Model.BOModel.GetClass(rule.ObjectType);
            DevExpress.ExpressApp.Model.IModelNode modelNode = (cls as DevExpress.ExpressApp.ConditionalAppearance.IModelConditionalAppearance).AppearanceRules.GetNode(rule.ID);
            if (modelNode == null)
            {
                // A new rule takes its ID from RuleName. AddNode throws when that ID is already
                // used; for example, a second rule named "Red" in the same class fails. The error
                // is shown, the commit is cancelled, and ID is reset so the next attempt goes
                // through this add path again.
                rule.ID = rule.RuleName;
                try
                {
                    modelNode = (cls as DevExpress.ExpressApp.ConditionalAppearance.IModelConditionalAppearance).AppearanceRules.AddNode<IModelAppearanceRule>(rule.ID);
                }
                catch
                {
                    Helpers.Helpers.ShowMessage(Application, "Rule with such name already exists. Please specify another name", InformationType.Error, null, null, true);
                    e.Cancel = true;
                    rule.ID = string.Empty;
                    return;
                }
            }
            // Writing "ID" renames an existing node when RuleName was edited, so renaming a rule
            // keeps the same node.
            modelNode.SetValue<string>("ID", rule.RuleName);
            modelNode.SetValue<Color?>("FontColor", rule.Color);
            modelNode.SetValue<Color?>("BackColor", rule.BackgroundColor);
            modelNode.SetValue<string>("Criteria", rule.Criterion);
            // Context is written back as the text the list maps from, with Any for everything
            // else.
            if (rule.AppearanceContext == AppearanceContext.DetailView)
                modelNode.SetValue<string>("Context", "DetailView");
            else if (rule.AppearanceContext == AppearanceContext.ListView)
                modelNode.SetValue<string>("Context", "ListView");
            else
                modelNode.SetValue<string>("Context", "Any");
            modelNode.SetValue<bool?>("Enabled", rule.Enabled);
            modelNode.SetValue<ViewItemVisibility?>("Visibility", rule.Visibility);
            modelNode.SetValue<string>("TargetItems", rule.TargetItems);
            modelNode.SetValue<FontStyle?>("FontStyle", rule.FontStyle);
            modelNode.SetValue<int>("Priority", rule.Priority);
            // ID is synced to the new name so a later commit in this view finds the renamed node.
            rule.ID = rule.RuleName;
            // Model edits are only persisted here; the object itself is non-persistent.
            Application.SaveModelChanges();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Refreshing after controls exist forces the non-persistent space to load its rows
            // through ObjectsGetting.
            ObjectSpace.Refresh();
        }
        /// <summary>
        /// Unhooks the same handlers OnActivated attached, branching on view kind in the same way.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (View is DetailView)
            {
                ObjectSpace.Committing -= ObjectSpace_Committing;
            }
            if (View is ListView)
            {
                DeleteObjectsViewController controller = Frame.GetController<DeleteObjectsViewController>();
                if (controller != null)
                {
                    controller.DeleteAction.Executing -= DeleteAction_Executing;
                }
                NewObjectViewController newObjectViewController = Frame.GetController<NewObjectViewController>();
                if (newObjectViewController != null)
                {
                    newObjectViewController.ObjectCreated -= NewObjectViewController_ObjectCreated;
                }
                ListViewProcessCurrentObjectController PcoController = Frame.GetController<ListViewProcessCurrentObjectController>();
                if (PcoController != null)
                {
                    PcoController.CustomizeShowViewParameters -= PcoController_CustomizeShowViewParameters;
                }
                if (ObjectSpace is NonPersistentObjectSpace)
                {
                    (ObjectSpace as NonPersistentObjectSpace).ObjectsGetting -= AppearanceRuleNPController_ObjectsGetting;
                }
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// The clone lives in its own object space, so the list's space is untouched until the
        /// clone's detail view commits.
        /// </summary>
        private void AppearanceRuleCloneAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.CurrentObject == null && !(View.CurrentObject is AppearanceRuleNP))
                return;
            AppearanceRuleNP current = View.CurrentObject as AppearanceRuleNP;
            IObjectSpace newos = Application.CreateObjectSpace(typeof(AppearanceRuleNP));
            AppearanceRuleNP clone = newos.CreateObject<AppearanceRuleNP>();
            // The name is the source's ID plus a suffix, for example "Red" becomes "Red_Clone". ID
            // and IsPredefined are not copied, so the clone is not tied to the source's node.
            clone.RuleName = current.ID + "_Clone";
            clone.AppearanceContext = current.AppearanceContext;
            clone.BackgroundColor = current.BackgroundColor;
            clone.Color = current.Color;
            clone.Criterion = current.Criterion;
            clone.Enabled = current.Enabled;
            clone.FontStyle = current.FontStyle;
            clone.ObjectType = current.ObjectType;
            clone.Priority = current.Priority;
            clone.TargetItems = current.TargetItems;
            clone.Visibility = current.Visibility;
            // The shown detail view activates this controller again, so saving the clone adds it
            // to the model through the commit handler.
            DetailView dv = Application.CreateDetailView(newos, clone);
            e.ShowViewParameters.CreatedView = dv;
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
        /// Clone appears only in list views and needs exactly one selected row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AppearanceRuleCloneAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // AppearanceRuleCloneAction
            // 
            this.AppearanceRuleCloneAction.Caption = "Clone";
            this.AppearanceRuleCloneAction.Category = "ObjectsCreation";
            this.AppearanceRuleCloneAction.ConfirmationMessage = null;
            this.AppearanceRuleCloneAction.Id = "AppearanceRuleCloneAction";
            this.AppearanceRuleCloneAction.ImageName = "Action_CloneMerge_Clone_Object";
            this.AppearanceRuleCloneAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.AppearanceRuleCloneAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AppearanceRuleCloneAction.ToolTip = null;
            this.AppearanceRuleCloneAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AppearanceRuleCloneAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AppearanceRuleCloneAction_Execute);
            // 
            // AppearanceRuleNPController
            // 
            this.Actions.Add(this.AppearanceRuleCloneAction);

        }
    }
}

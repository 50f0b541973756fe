/*
 * Adds two actions to list views of NPTradosProjectAssignFile rows. Each row carries a Language
 * code, the users the server has assigned (AssignedUsersList) and a contractor collection,
 * AssignedUsersNew. "Select contractors..." opens a popup of Contractor records limited to the
 * row's target language and replaces the row's contractor collection with the chosen records.
 * "Copy contractors" works on several rows at once: it maps each row's server users back to
 * contractors through Contractor.GroupShareId. Users with no linked contractor are gathered and
 * reported in one warning.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.PivotGrid;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Validation.ValidationResultsWindow;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.ClientServer;
using DevExpress.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.AuditTrail;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.Helpers.Dropbox;
using Sdl.Community.GroupShareKit.Models.Response;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosProjectAssignFileController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private SimpleAction NPTradosProjectAssignFileCopyContractorsAction;
        private PopupWindowShowAction NPTradosProjectAssignFileSelectContractorsAction;

        public NPTradosProjectAssignFileController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosProjectAssignFile);
            // Restricted to list views because both actions depend on row selection: one row for
            // Select, several for Copy.
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        /// <summary>
        /// Filter contractor list for a specified target language before selection
        /// </summary>        
        private void NPTradosProjectAssignFileSelectContractorsAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            NPTradosProjectAssignFile targetObj = (NPTradosProjectAssignFile)View.CurrentObject;
            if (targetObj == null) return;

            // The popup gets its own object space, so the contractors chosen there are not objects
            // of this view's ObjectSpace; Execute maps them back.
            IObjectSpace space = Application.CreateObjectSpace();
            ListView lv = Application.CreateListView(space, typeof(Contractor), true);

            // Keeps contractors that have at least one language entry whose target Iso2 equals the
            // row's Language in lower case. Single quotes are doubled to stay inside the criteria
            // literal. For Language "DE" the filter reads
            // [ContractorLanguageCollection][[Language.LanguageTarget.Iso2] = 'de'].
            lv.CollectionSource.Criteria["Language"] = DevExpress.Data.Filtering.CriteriaOperator.Parse($"[ContractorLanguageCollection][[Language.LanguageTarget.Iso2] = '{targetObj.Language.ToLower().Replace("'", "''")}']");
            
            e.View = lv;
        }

        /// <summary>
        /// Assign contractors to a project phase after selection
        /// </summary>        
        private void NPTradosProjectAssignFileSelectContractorsAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            NPTradosProjectAssignFile obj = (NPTradosProjectAssignFile)View.CurrentObject;

            if (obj == null) return;

            // Clearing first makes the selection replace the previous contractors rather than
            // extend them; accepting with nothing selected leaves the row empty.
            obj.AssignedUsersNew.Clear();
            foreach (var selectedObject in e.PopupWindowViewSelectedObjects)
            {
                // The helper receives both the popup object and this view's ObjectSpace; a null
                // result is skipped, so unmatched selections are dropped silently.
                Contractor contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(selectedObject, ObjectSpace);

                if (contractor != null)
                {
                    obj.AssignedUsersNew.Add(contractor);
                }
            }
           
            // Refreshing redraws the grid so the rebuilt contractor lists show up.
            View.Refresh();
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Copy contractors from a saved phase to another selected phase(s)
        /// </summary>        
        private void NPTradosProjectAssignFileCopyContractorsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ObjectSpace.Refresh();

            // All contractors are read once and searched in memory for every server user, instead
            // of querying the object space per user.
            List<Contractor> contractors = ObjectSpace.GetObjects<Contractor>().ToList();

            List<UserDetails> assignedUserLists = new List<UserDetails>();

            foreach (NPTradosProjectAssignFile obj in View.SelectedObjects)
            {
                if (obj != null)
                {
                    // Each selected row is rebuilt from its own server list, so a row with no
                    // server users ends up with no contractors.
                    obj.AssignedUsersNew.Clear();

                    foreach (UserDetails userDetails in obj.AssignedUsersList)
                    {
                        // A contractor is linked to a server user when its GroupShareId equals the
                        // user's UserId; if several contractors share that id, the first one found
                        // is used.
                        Contractor mappedContractor = contractors.FirstOrDefault(x => x.GroupShareId == userDetails.UserId);

                        if (mappedContractor != null)
                        {
                            obj.AssignedUsersNew.Add(mappedContractor);
                        }
                        else if (assignedUserLists.FirstOrDefault(x => x.UserId == userDetails.UserId) == null)
                        {
                            assignedUserLists.Add(userDetails);
                        }
                    }
                }
            }

            // The warning comes after every row is processed, so linked users are still copied
            // even when some others are missing.
            if (assignedUserLists.Any())
            {
                string message =
                    "Can't fully complete operation, because the following users were not found in EvvaVo database:" +
                    Environment.NewLine + Environment.NewLine +
                    string.Join(Environment.NewLine, assignedUserLists.Select(x => x.DisplayName));

                message += Environment.NewLine + Environment.NewLine +
                           "Either create links or create new users in the list of contractors";

                Helpers.Helpers.ShowMessage(Application, message, InformationType.Warning, timer: true);
            }

            View.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both actions and wires their handlers: Copy requires multiple selected rows and
        /// runs directly, while Select requires one row and builds its popup in
        /// CustomizePopupWindowParams before running Execute on accept.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            NPTradosProjectAssignFileCopyContractorsAction = new SimpleAction(components);
            NPTradosProjectAssignFileSelectContractorsAction = new PopupWindowShowAction(components);
            // 
            // NPTradosProjectAssignFileCopyContractorsAction
            // 
            NPTradosProjectAssignFileCopyContractorsAction.Caption = "Copy contractors";
            NPTradosProjectAssignFileCopyContractorsAction.Category = "Edit";
            NPTradosProjectAssignFileCopyContractorsAction.ConfirmationMessage = null;
            NPTradosProjectAssignFileCopyContractorsAction.Id = "NPTradosProjectAssignFileCopyContractorsAction";
            NPTradosProjectAssignFileCopyContractorsAction.ImageName = "Copy";
            NPTradosProjectAssignFileCopyContractorsAction.PaintStyle = ActionItemPaintStyle.Image;
            NPTradosProjectAssignFileCopyContractorsAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            NPTradosProjectAssignFileCopyContractorsAction.ToolTip = "Assign same vendors from a current phase into a new phase for selected files";
            NPTradosProjectAssignFileCopyContractorsAction.Execute += NPTradosProjectAssignFileCopyContractorsAction_Execute;
            // 
            // NPTradosProjectAssignFileSelectContractorsAction
            // 
            NPTradosProjectAssignFileSelectContractorsAction.AcceptButtonCaption = null;
            NPTradosProjectAssignFileSelectContractorsAction.CancelButtonCaption = null;
            NPTradosProjectAssignFileSelectContractorsAction.Caption = "Select contractors...";
            NPTradosProjectAssignFileSelectContractorsAction.Category = "Edit";
            NPTradosProjectAssignFileSelectContractorsAction.ConfirmationMessage = null;
            NPTradosProjectAssignFileSelectContractorsAction.Id = "NPTradosProjectAssignFileSelectContractorsAction";
            NPTradosProjectAssignFileSelectContractorsAction.ImageName = "spr.cat_contractor";
            NPTradosProjectAssignFileSelectContractorsAction.PaintStyle = ActionItemPaintStyle.Image;
            NPTradosProjectAssignFileSelectContractorsAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            NPTradosProjectAssignFileSelectContractorsAction.ToolTip = "Select vendors for the selected file";
            NPTradosProjectAssignFileSelectContractorsAction.CustomizePopupWindowParams += NPTradosProjectAssignFileSelectContractorsAction_CustomizePopupWindowParams;
            NPTradosProjectAssignFileSelectContractorsAction.Execute += NPTradosProjectAssignFileSelectContractorsAction_Execute;
            // 
            // NPTradosProjectAssignFileController
            // 
            Actions.Add(NPTradosProjectAssignFileCopyContractorsAction);
            Actions.Add(NPTradosProjectAssignFileSelectContractorsAction);
        }
    }
}

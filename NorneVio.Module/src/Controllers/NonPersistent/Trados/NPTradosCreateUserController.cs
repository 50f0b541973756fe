/*
 * Handles the OK step of a popup dialog that edits a non-persistent NPTradosUser. On OK it creates
 * the account on the server through HelpersGroupShare.CreateUser. On success it copies the new
 * credentials onto the record passed in through View.Tag, which must be either a
 * PermissionPolicyUserEvvavo (staff) or a Contractor (vendor). If the server refuses or the call
 * throws, the accept is cancelled and the dialog stays open. Handlers are attached only when the
 * view uses a NonPersistentObjectSpace and are detached under the same check.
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

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosCreateUserController : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        public NPTradosCreateUserController()
        {
            InitializeComponent();
            // Combined with ViewController<DetailView>, this limits activation to detail views of
            // NPTradosUser.
            TargetObjectType = typeof(NPTradosUser);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //Objects created in this view are not persistent, so we need to do additional actions that work with them
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ObjectSpace.Committing += NPTradosCreateUserController_Committing;                

                // The server call hangs off the DialogController's Accepting event, so if the
                // frame has no DialogController, nothing is ever sent to the server from this
                // view.
                DialogController dc = Frame.GetController<DialogController>();
                if (dc != null)
                {
                    dc.Accepting += Dc_Accepting;
                }
            }
        }

        /// <summary>
        /// Creating the specified user on the GroupShare server
        /// </summary>        
        private void Dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // Whoever opens the dialog sets View.Tag, and it decides which record receives the
            // result; the staff type is checked before the contractor type.
            PermissionPolicyUserEvvavo permissionPolicyUserEvvavo = null;
            Contractor contractor = null;

            if (View.Tag is PermissionPolicyUserEvvavo)
            { 
                permissionPolicyUserEvvavo = (PermissionPolicyUserEvvavo)View.Tag;
            }
            else if (View.Tag is Contractor)
            {
                contractor = (Contractor)View.Tag;
            }


            NPTradosUser user = (NPTradosUser)View.CurrentObject;

            if (user == null) return;
            // Returning without setting e.Cancel lets the dialog close with no server call when
            // there is no current object or no target record.
            if (permissionPolicyUserEvvavo == null && contractor == null) return;

            try
            {
                // Key reports success; Value carries the server's message, which is shown only on
                // failure.
                KeyValuePair<bool, string> res = HelpersGroupShare.CreateUser(user);
                if (res.Key)
                {
                    if (permissionPolicyUserEvvavo != null)
                    {
                        // Staff records store the login and password. Vendor records store the
                        // user's UserId, read after the call, together with the name. The
                        // project-file controller matches Contractor.GroupShareId against server
                        // UserId values.
                        permissionPolicyUserEvvavo.GroupShareLogin = user.Name;
                        permissionPolicyUserEvvavo.GroupSharePassword = user.Password;
                    }
                    else if (contractor != null)
                    {
                        contractor.GroupShareId = user.UserId;
                        contractor.GroupShareUserName = user.Name;
                    }
                    

                    Helpers.Helpers.ShowMessage(Application, "User has been created",
                        InformationType.Info, timer: true);
                }
                else
                {
                    Helpers.Helpers.ShowMessage(Application,
                        "User has not been created. Server returned the following message:" + Environment.NewLine +
                        res.Value, InformationType.Info, timer: true);
                    // Cancelling the accept keeps the dialog and its entered values on screen, so
                    // the user can correct them and press OK again.
                    e.Cancel = true;
                }
            }
            catch
            {
                // Every exception ends here, whatever its cause; the text only suggests missing
                // permissions, and the accept is cancelled just as for a refused request.
                Helpers.Helpers.ShowMessage(Application, "User has not been created. Maybe you don't have permissions to create users.",
                 InformationType.Error, timer: true);
                e.Cancel = true;
            }
        }

        private void NPTradosCreateUserController_Committing(object sender, CancelEventArgs e)
        {

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control. 
        }

        /// <summary>
        /// The same NonPersistentObjectSpace check as in OnActivated guards detaching, so handlers
        /// are removed exactly when they were added.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ObjectSpace.Committing -= NPTradosCreateUserController_Committing;

                DialogController dc = Frame.GetController<DialogController>();
                if (dc != null)
                {
                    dc.Accepting -= Dc_Accepting;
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
            components = new System.ComponentModel.Container();
        }
    }
}

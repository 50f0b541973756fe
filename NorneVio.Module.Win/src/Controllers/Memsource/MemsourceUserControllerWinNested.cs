/*
 * Hides the Memsource layout groups in user detail views for every session user except one fixed
 * account, unless a debugger is attached. The layout may not exist yet when the controls are
 * created, so hiding either runs at once or waits until the MemSourceLogin item's control is
 * created.
 */
using NorneVio.Module.Controllers.Memsource;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System;
using System.Linq;

namespace NorneVio.Module.Win.Controllers.Memsource
{
    public class MemsourceUserControllerWinNested : MemsourceUserController
    {
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The groups stay visible only for the single e-mail compared here, or when a debugger
            // is attached.
            if(SessionParametersUser.Email != "info@vendor.example" && !System.Diagnostics.Debugger.IsAttached)
            {
                if (View is DetailView)
                {
                    var litem = ((DetailView)View).FindItem("MemSourceLogin");
                    if(litem!=null)
                    {              
                        // If the item has no control yet, hiding is deferred to the ControlCreated
                        // handler; otherwise it happens now.
                        if(litem.Control==null)
                            litem.ControlCreated += Litem_ControlCreated;
                        else
                            HideMemsourceGroup();
                    }                   
                }
            }
        }       

        private void Litem_ControlCreated(object sender, EventArgs e)
        {
            HideMemsourceGroup();
        }

        private void HideMemsourceGroup()
        {
            // This cast assumes the layout container is a LayoutControl. A null container leaves
            // the view unchanged.
            LayoutControl container = (LayoutControl)((DetailView)View).LayoutManager.Container;
            if (container == null) return;
            // Only group items whose name contains "Memsource" are hidden.
            var customGroups = container.Items.Where(x => x.IsGroup && x.Name.Contains("Memsource"));
            // BeginUpdate and EndUpdate batch the visibility changes into a single layout pass.
            container.BeginUpdate();
            foreach (var g in customGroups)
                ((LayoutControlGroup)g).Visibility = LayoutVisibility.Never;
            container.EndUpdate();
        }
    }

}

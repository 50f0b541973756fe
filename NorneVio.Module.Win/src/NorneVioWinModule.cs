/*
 * The Windows Forms module of NorneVio. It requires the platform-neutral NorneVioModule and the
 * DevExpress Windows Forms modules its controllers and editors build on, so that XAF loads this
 * assembly's controllers, property and list editors. It also adds to the application model the
 * option nodes declared in this assembly that no controller registers itself.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using NorneVio.Module.Win.Controllers;
using NorneVio.Module.Win.Controllers.General;

namespace NorneVio.Module.Win
{
    public sealed class NorneVioWindowsFormsModule : ModuleBase
    {
        public NorneVioWindowsFormsModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The database is created and updated by NorneVioModule's updaters, so this module has none.
        /// </summary>
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            return new ModuleUpdater[0];
        }

        #region ApplicationModel

        /// <summary>
        /// The font, summary panel and grid format rule options are read from the model by name, so
        /// their nodes are added here. IModelOpenObjectOptions and IModelWinLayoutGroupExtender are
        /// added by their controllers (OpenObjectCaptionController, DashboardController).
        /// </summary>
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelOptions, IModelFontSizeOptions>();
            extenders.Add<IModelOptions, IModelSummaryPanelOptions>();
            extenders.Add<IModelListView, IModelSummaryPanelListViewOptions>();
            extenders.Add<IModelListView, IModelListViewGridFormatRuleSettings>();
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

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
            this.RequiredModuleTypes.Add(typeof(NorneVio.Module.NorneVioModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Chart.Win.ChartWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Dashboards.Win.DashboardsWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Notifications.Win.NotificationsWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Office.Win.OfficeWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.PivotGrid.Win.PivotGridWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ReportsV2.Win.ReportsWindowsFormsModuleV2));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Scheduler.Win.SchedulerWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.TreeListEditors.Win.TreeListEditorsWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule));
        }

        #endregion
    }
}

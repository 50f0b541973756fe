/*
 * Presents the currency-rate download dialog as a centred window of 500 by 500 pixels. The
 * controller targets detail views of DownloadCurrencyRates, and OnActivated resizes and positions
 * the hosting form; the remaining overrides just pass through to the base class.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;

using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.SystemModule;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Win.Controllers.NonPersistent
{
    public class DownloadRatesController : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        public DownloadRatesController()
        {
            // Target required Views (via the TargetXXX properties) and create their Actions.
            InitializeComponent();
            // Restricts activation to detail views whose object is a DownloadCurrencyRates.
            TargetObjectType = typeof(DownloadCurrencyRates);
        }

        protected override void OnActivated() { 
            base.OnActivated();
            // Templates that are not Windows Forms forms are left as they are, so no size or
            // position is forced on them.
            if (Frame.Template is System.Windows.Forms.Form)
            {
                ((System.Windows.Forms.Form)Frame.Template).StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                ((System.Windows.Forms.Form)Frame.Template).Width = 500;
                ((System.Windows.Forms.Form)Frame.Template).Height = 500;
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed before the base disposal, and only when called
            // from Dispose rather than from a finalizer.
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

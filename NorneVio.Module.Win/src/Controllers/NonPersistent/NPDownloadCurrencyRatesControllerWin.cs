/*
 * Preselects a currency in the currency-rate download dialog. When the DownloadCurrencyRates
 * detail view's controls exist, the view's Tag is used as a Currency key. That currency is fetched
 * in the object space of the CurrencyCollection list, and the grid focuses it.
 */
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.NonPersistent
{
    public class NPDownloadCurrencyRatesControllerWin : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        public NPDownloadCurrencyRatesControllerWin()
        {
            // Target required Views (via the TargetXXX properties) and create their Actions.
            InitializeComponent();
            TargetObjectType = typeof(DownloadCurrencyRates);
        }

        protected override void OnActivated() {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Each lookup step returns early when its piece is missing, leaving the list with no
            // preselection.
            if (((DownloadCurrencyRates)View.CurrentObject) == null) return;
            ViewItem viewItem = View.FindItem("CurrencyCollection");
            if (viewItem == null || !(viewItem is ListPropertyEditor)) return;
            ListPropertyEditor listPropertyEditor = (ListPropertyEditor)viewItem;
            ListView listView = listPropertyEditor.ListView;
            if (listView == null) return;
            // View.Tag must hold the Currency key, set by whoever opened the view; a key that
            // matches no currency leaves the selection unchanged.
            Currency cur = listView.ObjectSpace.GetObjectByKey<Currency>(View.Tag);
            if (cur == null) return;
            if (listView.Editor is GridListEditor)
            {
                GridListEditor gridListEditor = (GridListEditor)listView.Editor;
                System.EventHandler handler = null;
                handler = (s, e) =>
                {
                    gridListEditor.ControlDataSourceChanged -= handler;
                    listView.CurrentObject = cur;;
                };
                gridListEditor.ControlDataSourceChanged += handler;
            }
        }
        protected override void OnDeactivated() {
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

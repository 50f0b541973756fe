/*
 * On CurrencyRate list views, a popup action collects a date, a download source and a set of
 * currencies in a non-persistent DownloadCurrencyRates object. It then downloads rates into the
 * list's object space. CustomizePopupWindowParams first builds the popup detail view. Execute runs
 * when the user accepts: it validates the input, stores the chosen source as a setting, runs the
 * download, reports how many rates arrived and refreshes the list.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Spr.Currency_rate
{
    /// <summary>
    /// Controller menaging currency rates
    /// </summary>
    public class CurrencyRatesController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private PopupWindowShowAction DownloadCurrencyRates;

        /// <summary>
        /// Constructor
        /// </summary>
        public CurrencyRatesController()
        {
            InitializeComponent();

            TargetObjectType = typeof(CurrencyRate);

            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        /// <summary>
        /// Handle view controls created event
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }


        /// <summary>
        /// Handle deactivation
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Handle custom window popup params
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadCurrencyRates_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The popup's object space is created for the non-persistent type and is separate from
            // the list's object space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.DownloadCurrencyRates));
            BusinessObjects.NonPersistent.DownloadCurrencyRates ditem = os.CreateObject<BusinessObjects.NonPersistent.DownloadCurrencyRates>();

            DetailView dv = Application.CreateDetailView(os, ditem);
            object op = View.CurrentObject;
            if (op != null && op is CurrencyRate)
            {
                CurrencyRate crOp = (CurrencyRate)op;

                if (crOp.Currency != null)
                {
                    // The focused rate's currency Id travels to the popup view through its Tag.
                    dv.Tag = crOp.Currency.Id;
                }
            }

            e.View = dv;
            // This makes the popup resizable, overriding the action's IsSizeable false.
            e.IsSizeable = true;
        }

        /// <summary>
        /// Hnadle download currency rates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadCurrencyRates_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            BusinessObjects.NonPersistent.DownloadCurrencyRates cv = (BusinessObjects.NonPersistent.DownloadCurrencyRates)e.PopupWindowViewCurrentObject;

            // The currencies come from the rows selected in the popup's CurrencyCollection editor.
            // Without that list editor the handler returns and the popup closes with no download.
            ViewItem cItem = ((DetailView)e.PopupWindowView).FindItem("CurrencyCollection");
            if (cItem == null || !(cItem is ListPropertyEditor))
            {
                return;
            }

            System.Collections.IList cats = ((ListPropertyEditor)cItem).ListView.SelectedObjects;
            // A default DateTime, year 1, fails the date check, so an unset date is rejected like
            // an empty selection. Setting CanCloseWindow to false keeps the popup open so the user
            // can correct it.
            if (cats == null || cats.Count < 1 || cv.Date <= new DateTime(1753, 1, 1))
            {
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, "Caption\\messages", "ErrorSpecifyCurrencyDate", true);
                e.CanCloseWindow = false;
                return;
            }

            System.Collections.Generic.List<Currency> slctdCurrencies = new System.Collections.Generic.List<Currency>();
            foreach (object op in cats)
            {
                // Selected rows that are not Currency objects are skipped.
                if (op is Currency)
                {
                    slctdCurrencies.Add((Currency)op);
                }
            }

            // The chosen source is stored as an integer under "CurrencyRateDownloadSource" before
            // the download runs.
            AppSetting.SaveIntValue("CurrencyRateDownloadSource", (int)cv.Source);
            // The download writes into this list view's object space and returns the number of
            // rates downloaded.
            int downloaded = HelpersCurrencyRates.DownloadCurrencyRate(cv.Date, slctdCurrencies.Select(x => x.Id).ToArray(), (int)cv.Source, ObjectSpace);

            // Example: three rows selected and two rates downloaded show "Downloaded currency
            // rates: 2/3."; the total is the count of selected rows.
            Helpers.Helpers.ShowMessage(Application, string.Format("Downloaded currency rates: {0}/{1}.", downloaded, cats.Count), InformationType.Success, null, null, true);

            // Reloads the list so the newly downloaded rates appear.
            View.RefreshDataSource();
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
        /// Builds the popup action for CurrencyRate list views and wires its two handlers: one that
        /// builds the popup, one that runs on accept.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DownloadCurrencyRates = new PopupWindowShowAction(components);
            // 
            // DownloadCurrencyRates
            // 
            DownloadCurrencyRates.AcceptButtonCaption = null;
            DownloadCurrencyRates.CancelButtonCaption = null;
            DownloadCurrencyRates.Caption = "Download currency rates";
            DownloadCurrencyRates.ConfirmationMessage = null;
            DownloadCurrencyRates.Id = "DownloadCurrencyRates";
            DownloadCurrencyRates.ImageName = "other.download";
            DownloadCurrencyRates.IsSizeable = false;
            DownloadCurrencyRates.TargetObjectType = typeof(CurrencyRate);
            DownloadCurrencyRates.TargetViewType = ViewType.ListView;
            DownloadCurrencyRates.ToolTip = null;
            DownloadCurrencyRates.TypeOfView = typeof(ListView);
            DownloadCurrencyRates.CustomizePopupWindowParams += DownloadCurrencyRates_CustomizePopupWindowParams;
            DownloadCurrencyRates.Execute += DownloadCurrencyRates_Execute;
            // 
            // CurrencyRatesController
            // 
            this.Actions.Add(DownloadCurrencyRates);
        }
    }
}

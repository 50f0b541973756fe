/*
 * Edits a decimal exchange rate in a spin box and ties it to stored CurrencyRate records. The
 * tooltip looks up when the shown rate was recorded. The refresh button copies the newest stored
 * rate on or before the object's date. The download button opens a popup that fetches rates for
 * chosen currencies and then runs the refresh path. Both buttons read the currency and date
 * through ISupportDownloadRates, and they do nothing until Setup has supplied the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Config;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraEditors.ViewInfo;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.BusinessObjects.Base;
namespace NorneVio.Module.Win.Editors
{
    /// <summary>
    /// IComplexViewItem makes the framework call Setup, which is the only place app is set.
    /// </summary>
    [PropertyEditor(typeof(System.Decimal), "CurrencyRateEditor", false)]
    public class SpinCurrencyRateEditor : DXPropertyEditor, IComplexViewItem
    {
        XafApplication app;
        SpinEdit spin;
        /// <summary>
        /// Kept as a field so the popup's accept callback can read the date and source the user
        /// chose.
        /// </summary>
        DownloadCurrencyRates vm;
        public SpinCurrencyRateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            spin = new SpinEdit();
            spin.Properties.EditMask = Model.EditMask;
            spin.Properties.Mask.UseMaskAsDisplayFormat = true;
            DevExpress.Utils.ToolTipController c = new DevExpress.Utils.ToolTipController();
            // Runs each time the tooltip is about to appear, so the text follows the current
            // value; it starts as the localized default and is replaced only when a matching
            // stored rate is found.
            c.BeforeShow += (s, e) =>
            {
                e.ToolTip = CaptionHelper.GetLocalizedText("Messages\\Editors", "CurrencyRateEditorTooltip");
                using (IObjectSpace os = this.app.CreateObjectSpace())
                {
                    // The currency is read by reflection from a property named Currency, so the
                    // tooltip works for any object with such a property, not only
                    // ISupportDownloadRates ones.
                    object obj = View.CurrentObject.GetType().GetProperty("Currency").GetValue(View.CurrentObject);
                    if (obj != null && obj is Currency)
                    {
                        Currency cur = (Currency)obj;
                        // Takes the newest record for this currency whose rate equals the value in
                        // the box. Example: stored 1.10 on the 3rd, 1.12 on the 5th and 1.10 on
                        // the 8th, with 1.10 shown, gives the 8th; with 1.11 shown nothing matches
                        // and the default text stays.
                        CurrencyRate currate = os.GetObjects<CurrencyRate>().Where(x => x.Currency != null && x.Currency.Id == cur.Id).OrderByDescending(x => x.Date).FirstOrDefault(x => x.Rate == ((decimal)PropertyValue));
                        if (currate != null)
                        {
                            e.ToolTip = "Exchange rate date: " + currate.Date.ToString("d");
                        }
                    }
                }
            };
            c.Rounded = true;
            c.RoundRadius = 30;
            c.ShowShadow = true;
            spin.ToolTipController = c;
            spin.ToolTipIconType = ToolTipIconType.Hand;
            spin.ToolTipAnchor = ToolTipAnchor.Cursor;
            spin.ShowToolTips = true;
            return spin;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSpinEdit();
        }
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemSpinEdit spin = (RepositoryItemSpinEdit)item;
            spin.EditMask = Model.EditMask;
            spin.Mask.UseMaskAsDisplayFormat = true;
            EditorButton b = new EditorButton(ButtonPredefines.Glyph, CaptionHelper.GetLocalizedText("Messages\\Editors", "CurrencyRateEditorTooltipDownload"));
            b.Click += Button_Click;
            var image = global::DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("refresh").Image;
            EditorButton buttonRefresh = new EditorButton(ButtonPredefines.Close, CaptionHelper.GetLocalizedText("Messages\\Editors", "CurrencyRateEditorTooltipRefresh"));
            buttonRefresh.Image = image;
            buttonRefresh.Click += ButtonRefresh_Click;

            // The refresh button is added first, so it comes before the download button in the
            // button list.
            spin.Buttons.Add(buttonRefresh);
            spin.Buttons.Add(b);
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            if (app == null)
            {
                return;
            }
            using (IObjectSpace os = app.CreateObjectSpace())
            {
            object obj = View.CurrentObject;
            Guid curId = Guid.Empty;
            DateTime date = DateTime.MinValue;
            if (obj is ISupportDownloadRates)
            {
                ISupportDownloadRates supCur = (ISupportDownloadRates)obj;
                if (supCur.Currency != null)
                {
                    curId = supCur.Currency.Id;
                }
                date = supCur.Date;
            }
            // Stops when there is no currency or the date is on or before the cutoff; this also
            // covers DateTime.MinValue, which stays when the object lacks ISupportDownloadRates.
            if (curId == Guid.Empty || date <= new DateTime(1800, 1, 1))
            {
                return;
            }
            // The user's base currency always converts at 1, so no lookup is made.
            if (NorneVio.Module.Helpers.Helpers.GetUserBaseCurrencyId(os) == curId)
            {
                spin.Value = 1;
                return;
            }
            // Only the stored date has its time stripped. With the object dated the 10th at 00:00,
            // a rate stored on the 10th at 15:00 counts as the 10th and qualifies. If no rate
            // qualifies, the box keeps its value.
            CurrencyRate currate = os.GetObjects<CurrencyRate>().Where(x => x.Currency != null && x.Currency.Id == curId && x.Date.Date <= date).OrderByDescending(x => x.Date).FirstOrDefault();
            if (currate != null)
            {
                spin.Value = currate.Rate;
            }
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (app == null)
            {
                return;
            }
            // The currency id travels in the view's Tag, and the object's date is copied into
            // vm.Date as the default.
            IObjectSpace os = app.CreateObjectSpace(typeof(DownloadCurrencyRates));
            vm = os.CreateObject<DownloadCurrencyRates>();
            DetailView dv = app.CreateDetailView(os, vm);
            if (View.CurrentObject != null && View.CurrentObject is ISupportDownloadRates)
            {
                ISupportDownloadRates supCur = (ISupportDownloadRates)View.CurrentObject;
                if (supCur.Currency != null)
                {
                    dv.Tag = supCur.Currency.Id;
                }
                vm.Date = supCur.Date;
            }
            // Runs when the popup is accepted; the currencies come from the selection in the
            // CurrencyCollection list editor, not from vm.
            app.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                global::DevExpress.ExpressApp.Editors.ViewItem item = dv.FindItem("CurrencyCollection");
                if (item == null || !(item is ListPropertyEditor))
                {
                    return;
                }
                IList curs = ((ListPropertyEditor)item).ListView.SelectedObjects;
                // With no selection, or a date on or before the cutoff, only a warning is shown
                // and nothing is downloaded.
                if (curs == null || curs.Count < 1 || vm.Date <= new DateTime(1753, 1, 1))
                {
                    NorneVio.Module.Helpers.Helpers.ShowMessage(app, CaptionHelper.GetLocalizedText("Messages\\Editors", "CurrencyRateEditorDownloaderTitle"), DevExpress.ExpressApp.InformationType.Warning);
                    return;
                }
                List<Currency> sCur = new List<Currency>();
                foreach (object cur in curs)
                {
                    if (cur is Currency)
                    {
                        sCur.Add((Currency)cur);
                    }
                }
                IObjectSpace nos = this.app.CreateObjectSpace();
                SplashScreenManager.ShowDefaultWaitForm();
                int rc;
                try
                {
                NorneVio.Module.BusinessObjects.Other.AppSetting.SaveIntValue("CurrencyRateDownloadSource", (int)vm.Source);
                // rc is the count the helper returns; it and the number of selected rows fill the
                // success text's two placeholders.
                rc = HelpersCurrencyRates.DownloadCurrencyRate(vm.Date, sCur.Select(x => x.Id).ToArray(), (int)vm.Source, nos);
                }
                finally
                {
                    SplashScreenManager.CloseDefaultWaitForm();
                    nos.Dispose();
                }
                string message = CaptionHelper.GetLocalizedText("Messages\\Editors", "CurrencyRateEditorSuccess");
                // If the localized text's placeholders don't fit the two arguments, the format
                // exception is swallowed and the raw text is shown.
                try
                {
                    message = string.Format(message, rc, curs.Count);
                }
                catch { }
                NorneVio.Module.Helpers.Helpers.ShowMessage(this.app, message, DevExpress.ExpressApp.InformationType.Success);
                // Reuses the refresh path so the box picks up the newest stored rate for the
                // object's currency and date.
                this.ButtonRefresh_Click(sender, e);
            });
        }
        /// <summary>
        /// Read-only mode changes every button of the item.
        /// </summary>
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly)
        {
            base.SetRepositoryItemReadOnly(item, readOnly);
            foreach (EditorButton btn in ((RepositoryItemButtonEdit)item).Buttons)
            {
                btn.Enabled = !readOnly;
            }
        }
        #region IComplexViewItem Members
        /// <summary>
        /// The object space argument is ignored; only the application is kept.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;
        }
        #endregion
    }
}

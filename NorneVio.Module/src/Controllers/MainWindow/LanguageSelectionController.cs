/*
 * Adds two Options actions to the main window. On activation it rebuilds the language list from
 * the model's aspect names and preselects the current aspect. Picking an item sets the UI language
 * and the preferred language, then saves the model. The locale action opens a popup over a
 * non-persistent object prefilled with the stored preferred culture. When the popup is accepted,
 * it stores and saves the culture, then tries to apply it as the formatting culture. The
 * constructor wires up both actions before any activation.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.ModelExtenders;

namespace NorneVio.Module.Controllers.MainWindow
{
    public class LanguageSelectionController : WindowController
    {
        private System.Collections.Generic.List<CultureInfo> _availableLanguages;
        private IContainer components;
        private SingleChoiceAction SelectAppLanguageAction;
        private SimpleAction SetPrefferedCultureAction;

        public LanguageSelectionController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            FillLanguages();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void FillLanguages()
        {
            // The list is rebuilt on every activation, so clearing it first stops entries from
            // being duplicated.
            SelectAppLanguageAction.Items.Clear();

            var modelLang = (ModelApplicationBase)Application.Model;
            var currentAspect = modelLang.CurrentAspect;

            // The default entry carries empty data, which the execute handler maps to "en". Index
            // 0 stays selected unless an aspect equals the current aspect.
            var defaultItem = new ChoiceActionItem("(Default language)", string.Empty);
            defaultItem.ImageName = "flags.us";
            SelectAppLanguageAction.Items.Add(defaultItem);
            SelectAppLanguageAction.SelectedIndex = 0;

            var aspectNames = modelLang.GetAspectNames();
            foreach (string aspect in aspectNames)
            {
                var chitem = new ChoiceActionItem(aspect, aspect);
                // The flag comes from the aspect text. Any aspect containing "-cn", in any letter
                // case, gets flags.cn, so "zh-CN" gives flags.cn. Otherwise the first two
                // characters of the original string are used, so "de-DE" gives flags.de. A
                // one-character aspect gets no image.
                if (aspect.ToLower().Contains("-cn"))
                {
                    chitem.ImageName = "flags.cn";
                }
                else if (aspect.Length > 1)
                {
                    chitem.ImageName = "flags." + aspect.Substring(0, 2);
                }
                SelectAppLanguageAction.Items.Add(chitem);
                if (currentAspect == aspect)
                    SelectAppLanguageAction.SelectedItem = chitem;
            }
        }

        private void SelectAppLanguageAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Blank data can only come from the default entry, so it sets both the UI language and
            // the stored preferred language to "en".
            if (Helpers.Helpers.IsNullOrWhiteSpace(e.SelectedChoiceActionItem.Data.ToString()))
            {
                Application.SetLanguage("en");
                Application.Model.PreferredLanguage = "en";
            }
            else
            {
                Application.SetLanguage(e.SelectedChoiceActionItem.Data.ToString());
                Application.Model.PreferredLanguage = e.SelectedChoiceActionItem.Data.ToString();
            }
            
            // Saving keeps the preferred language in the model differences. The selection is set
            // afterwards so the action shows the chosen item.
            Application.SaveModelChanges();
            SelectAppLanguageAction.SelectedItem = e.SelectedChoiceActionItem;
            Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\General", "LanguageChanged"), InformationType.Info);
        }

        private void SetPrefferedCultureAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateObjectSpace(typeof(NPSelectCulture));
            var vm = os.CreateObject<NPSelectCulture>();

            var modelLang = (IModelExtenderApplication)Application.Model;
            if (!Helpers.Helpers.IsNullOrWhiteSpace(modelLang.PreferredCulture))
                vm.Culture = modelLang.PreferredCulture;

            var dv = Application.CreateDetailView(os, vm);
            // The callback runs when the popup is accepted. A blank culture returns early and
            // leaves the stored setting unchanged.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                if (vm == null || Helpers.Helpers.IsNullOrWhiteSpace(vm.Culture))
                    return;

                // The culture is saved before it is applied. If SetFormattingCulture throws, the
                // value is still kept, and the message asks the user to log in again.
                modelLang.PreferredCulture = vm.Culture;
                Application.SaveModelChanges();

                // Try to apply formatting culture
                try
                {
                    Application.SetFormattingCulture(vm.Culture);
                }
                catch (Exception)
                {
                    Helpers.Helpers.ShowMessage(Application, "Please log off and log in again to apply changes",
                        InformationType.Success);
                }
            });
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
        /// The Main target window type limits both actions to the main window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageSelectionController));
            this.SelectAppLanguageAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.SetPrefferedCultureAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // SelectAppLanguageAction
            // 
            this.SelectAppLanguageAction.Caption = "Application language";
            this.SelectAppLanguageAction.Category = "Options";
            this.SelectAppLanguageAction.ConfirmationMessage = null;
            this.SelectAppLanguageAction.Id = "SelectAppLanguageAction";
            this.SelectAppLanguageAction.ImageName = "Business_World";
            this.SelectAppLanguageAction.ShowItemsOnClick = true;
            this.SelectAppLanguageAction.ToolTip = "Application language. You can change it on fly, but to fully apply new language th" +
    "e application must be restarted.";
            this.SelectAppLanguageAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.SelectAppLanguageAction_Execute);
            // 
            // SetPrefferedCultureAction
            // 
            this.SetPrefferedCultureAction.Caption = "Select default locale";
            this.SetPrefferedCultureAction.Category = "Options";
            this.SetPrefferedCultureAction.ConfirmationMessage = null;
            this.SetPrefferedCultureAction.Id = "SetPrefferedCultureAction";
            this.SetPrefferedCultureAction.ImageName = "spr.cat_langcomb";
            this.SetPrefferedCultureAction.ToolTip = resources.GetString("SetPrefferedCultureAction.ToolTip");
            this.SetPrefferedCultureAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.SetPrefferedCultureAction_Execute);
            // 
            // LanguageSelectionController
            // 
            this.Actions.Add(this.SelectAppLanguageAction);
            this.Actions.Add(this.SetPrefferedCultureAction);
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }
    }
}

/*
 * Works on the detail view of a TranslationAssignment and does two things. It gives the Contractor
 * lookup a click-to-close tooltip that lists the contractor's default rates and minimum charge. It
 * also commits pending changes in other MDI windows that show the assignment's translation job.
 * The tooltip is built once, when the view's controls are created, from the contractor current at
 * that moment. The ModifiedChanged handler is attached in OnViewControlsCreated and detached in
 * OnDeactivated, both only for detail views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using Dropbox.Api;
using System.Dynamic;
using DevExpress.Xpo.DB;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win.Editors;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Data.Filtering;
using DevExpress.Utils;

namespace NorneVio.Module.Win.Controllers.Doc.Assignment
{
    public class TranslationAssignmentController : ViewController
    {
        /// <summary>
        /// Both fields stay null when the detail view has no Contractor item backed by a
        /// LookupEdit. GenerateContractorTooltip then returns at once.
        /// </summary>
        LookupEdit contractorLookup;
        SuperToolTip contractorTooltip;
        private System.ComponentModel.IContainer components;

        public TranslationAssignmentController()
        {
            InitializeComponent();
            TargetObjectType = typeof(TranslationAssignment);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.

            if (View is DetailView)
            {
                var contractorSelectItem = (((DetailView)View).FindItem("Contractor"));
                if (contractorSelectItem != null && contractorSelectItem.Control is LookupEdit)
                {
                    contractorLookup = (LookupEdit)(contractorSelectItem.Control);
                    contractorTooltip = new SuperToolTip();
                    // A new ToolTipController for each view gives this lookup its own rounded,
                    // beaked tooltip that closes on click. It does not alter the application's
                    // default controller.
                    var toolTipController1 = new ToolTipController(components);
                    toolTipController1.CloseOnClick = DefaultBoolean.True;
                    toolTipController1.Rounded = true;
                    toolTipController1.RoundRadius = 30;
                    toolTipController1.ShowBeak = true;
                    toolTipController1.ShowShadow = true;
                    contractorLookup.ToolTipController = toolTipController1;
                    GenerateContractorTooltip();
                }
                // This is subscribed for any detail view, even one without a contractor lookup,
                // which matches the unsubscribe condition in OnDeactivated.
                ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
            }
        }

        /// <summary>
        /// ModifiedChanged fires both when the object space becomes modified and when it returns to
        /// unmodified. Only the first case is handled here.
        /// </summary>
        void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            // save pending changes in other open instances of the same job
            if (!ObjectSpace.IsModified)
            {
                return;
            }
            var assignment = (TranslationAssignment)View.CurrentObject;
            if (assignment == null || assignment.TranslationJob == null)
            {
                return;
            }
            // Open windows are enumerated only under the MDI show-view strategy. With any other
            // strategy, nothing is committed.
            if (Application.ShowViewStrategy is DevExpress.ExpressApp.Win.MdiShowViewStrategy)
            {
                foreach (DevExpress.ExpressApp.Win.WinWindow window in ((DevExpress.ExpressApp.Win.MdiShowViewStrategy)Application.ShowViewStrategy).Windows)
                {
                    if (window.View != null)
                    {
                        // Jobs are compared by Id, because each window holds its own copy of the
                        // job in a separate object space.
                        if (window.View.CurrentObject != null && window.View.CurrentObject is TranslationJob && ((TranslationJob)window.View.CurrentObject).Id == assignment.TranslationJob.Id)
                        {
                            if (window.View.ObjectSpace.IsModified)
                            {
                                window.View.ObjectSpace.CommitChanges();
                            }
                        }
                    }
                }
            }
        }

        private void GenerateContractorTooltip()
        {
            if (!(View is DetailView) || contractorLookup == null || contractorTooltip == null)
            {
                return;
            }

            // Items are cleared first so that a rebuilt tooltip does not add new lines onto old
            // ones. If the early return below is taken, SuperTip is not assigned on this call.
            contractorTooltip.Items.Clear();
            var assignment = (TranslationAssignment)View.CurrentObject;
            if (assignment == null || assignment.Contractor == null || assignment.Contractor.ContractorDefaultPriceCollection == null || assignment.Contractor.ContractorDefaultPriceCollection.Count == 0)
            {
                return;
            }

            contractorTooltip.Items.AddTitle("Default rates (click to close)");

            var item = new ToolTipItem();
            item.AllowHtmlText = DefaultBoolean.True;

            var strList = new List<string>();

            // Each rate becomes one HTML line: the non-empty parts joined by dashes, then the rate
            // in bold red, then the currency and unit. Example: work type Translation, pair EN-DE,
            // no fuzzy type or category, rate 0.12, currency EUR and unit word give Translation -
            // EN-DE - <b><color=red>0.12</color></b> EUR/word.
            foreach (var contractorDefPrice in assignment.Contractor.ContractorDefaultPriceCollection)
            {
                var array = new List<string>();
                if (contractorDefPrice.WorkType != null)
                {
                    array.Add(contractorDefPrice.WorkType.Name);
                }
                if (contractorDefPrice.LanguageCombination != null)
                {
                    array.Add(contractorDefPrice.LanguageCombination.ShortName);
                }
                if (contractorDefPrice.FuzzyType != null)
                {
                    array.Add(contractorDefPrice.FuzzyType.Name);
                }
                if (contractorDefPrice.WorkFieldCategory != null)
                {
                    array.Add(contractorDefPrice.WorkFieldCategory.Name);
                }
                var text = string.Join(" - ", array);
                text = text + " - <b><color=red>" + contractorDefPrice.RateValue + "</color></b>";
                if (contractorDefPrice.Currency != null)
                {
                    text = text + " " + contractorDefPrice.Currency.Name;
                }
                if (contractorDefPrice.Unit != null)
                {
                    text = text + "/" + contractorDefPrice.Unit.Name;
                }
                strList.Add(text);
            }

            // Sorting the finished strings orders the lines by their leading text, which is the
            // work type name when one is set.
            strList.Sort();

            item.Text = string.Join(Environment.NewLine, strList);

            // The minimum-charge part is added only for a positive MinCharge. The amount is
            // formatted to two decimals, and the contractor's default currency name follows it
            // when there is one.
            if (assignment.Contractor.MinCharge > 0)
            {
                var minChargeText = CaptionHelper.GetLocalizedText(@"Messages\Assignment", "MinChargeTooltipPart1");
                // If the localized text is not a valid format string, Format throws and the
                // unformatted text is kept.
                try
                {
                    minChargeText = string.Format(minChargeText, assignment.Contractor.MinCharge.ToString("n2"));
                }
                catch { }
                item.Text = item.Text + Environment.NewLine + Environment.NewLine + minChargeText;
                if (assignment.Contractor.DefaultCurrency != null)
                {
                    item.Text = item.Text + " " + assignment.Contractor.DefaultCurrency.Name;
                }
                item.Text += "</color>";
            }

            contractorTooltip.Items.Add(item);

            // Because SuperTip is assigned last, the lookup gets the tooltip only when there were
            // rates to list.
            contractorLookup.SuperTip = contractorTooltip;
        }

        protected override void OnDeactivated()
        {
            if (View is DetailView)
            {
                ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            }
            // Unsubscribe from previously subscribed events and release other references and resources.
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

/*
 * Adds Windows Forms behaviour to translation job list and detail views. In list views, it docks a
 * label under the grid, fills it with totals whenever the selection changes, caps grid row height
 * and draws an ellipsis on multi-line note cells. In detail views, it narrows the Project lookup
 * popup to the job's customer and puts the nested details list view on the EditTime editor. It
 * also hooks both save actions to offer a job board entry, and shows the customer's default rates
 * as a tooltip on the Customer lookup. Grid and editor hooks are attached only after their
 * controls exist, and a Customer change on the job rebuilds both the work-type prices and the
 * tooltip.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.FilterEditor;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Editors;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers.Doc.Job
{
    public partial class JobControllerWin : ViewController
    {
        /// <summary>
        /// Docked summary label created in OnActivated. It stays null when the form already holds a
        /// control named summaryLabel, and List_SelectionChanged then returns without doing
        /// anything.
        /// </summary>
        private Label hintLabel;
        /// <summary>
        /// Set only when the detail view's Customer item is a LookupEdit; GenerateCustomerTooltip
        /// returns while this or customerTooltip is null.
        /// </summary>
        private LookupEdit customerLookup;
        private SuperToolTip customerTooltip;
        /// <summary>
        /// The job whose Changed event currently has Job_Changed attached.
        /// </summary>
        private TranslationJob changedJob;
        private EventHandler controlsCreatedHandler;

        public JobControllerWin()
        {
            InitializeComponent();
            // Restricts activation to views whose object type is TranslationJob.
            TargetObjectType = typeof(TranslationJob);
        }
        
        /// <summary>
        /// Refreshed from the user's session settings on every activation. ProcessWorkTypes uses it
        /// as the last currency fallback, after the rate's own currency and the customer's default
        /// currency.
        /// </summary>
        private String defaultCurrency = "";

        protected override void OnActivated()
        {
            base.OnActivated();

            defaultCurrency = SessionParametersUser.DefaulCurrencyName;

            if (View is ListView)
            {
                ListView list = (ListView)View;

                if (Frame.Template is Form)
                {
                    Form form = (Form)Frame.Template;
                    // The name check keeps a second label from being docked when the controller
                    // activates again on the same form.
                    if (!form.Controls.ContainsKey("summaryLabel"))
                    {
                        hintLabel = new Label();
                        hintLabel.Name = "summaryLabel";
                        hintLabel.Height = 46;
                        hintLabel.Dock = DockStyle.Bottom;
                        form.Controls.Add(hintLabel);
                    }
                }

                // Detached again in OnDeactivated.
                list.SelectionChanged += List_SelectionChanged;

                // Grid events can only be attached once the list editor has built its control, so
                // they are hooked here rather than directly during activation.
                controlsCreatedHandler = (s1, e1) =>
                {
                    if (list.Control is GridControl)
                    {
                        GridControl gc = (GridControl)list.Control;
                        if (gc.FocusedView is GridView)
                        {
                            var view = gc.MainView as GridView;
                            view.CalcRowHeight += (s2, e2) =>
                            {
                                // Caps every row at 60 pixels so long multi-line text cannot
                                // stretch rows; the ellipsis drawn below marks cells whose text is
                                // cut off.
                                if (e2.RowHeight > 60) { e2.RowHeight = 60; }
                            };
                            view.CustomDrawCell += (s3, e3) =>
                            {
                                if (e3.Column == null) { return; }
                                if (e3.Column.FieldName == "Notes" ||
                                    e3.Column.FieldName == "Contractors" ||
                                    e3.Column.FieldName == "ContractorsPONumbers")
                                {
                                    // Counts line breaks by how many characters removing them
                                    // drops. A newline is two characters on Windows, so a
                                    // difference above 3 means at least two breaks. For example,
                                    // "a\r\nb" drops 2 and gets no mark, while "a\r\nb\r\nc" drops
                                    // 4 and gets one.
                                    if (e3.DisplayText.Length - e3.DisplayText.Replace(Environment.NewLine, string.Empty).Length > 3)
                                    {
                                        // Draws the marker 20 pixels in from the cell's right and
                                        // bottom edges, on top of the cell's normal content.
                                        using (Font markFont = new Font(FontFamily.GenericSerif, 12.0f))
                                        using (SolidBrush markBrush = new SolidBrush(Color.Black))
                                        {
                                            e3.Cache.DrawString("...", 
                                                                markFont, 
                                                                markBrush, 
                                                                e3.Bounds.Location.X + e3.Bounds.Width - 20, 
                                                                e3.Bounds.Location.Y + e3.Bounds.Height - 20);
                                        }
                                    }
                                }
                            };                            
                        }
                    }
                };
                list.ControlsCreated += controlsCreatedHandler;
            }

            if (View is DetailView)
            {
                // FindItem returns null when the layout has no Project item, and then no popup
                // hook is added.
                ViewItem projectItem = ((CompositeView)View).FindItem("Project");
                if (projectItem != null)
                {
                    projectItem.ControlCreated += (object sender, EventArgs args) =>
                    {
                        if (!(sender is LookupPropertyEditor)) { return; }

                        // The filter is set each time the popup opens, so a customer changed after
                        // the editor was created still narrows the list on the next opening.
                        LookupPropertyEditor lpe = (LookupPropertyEditor)sender;

                        ((PopupBaseEdit)lpe.Control).Popup += (s, e) =>
                        {
                            LookupEdit le = (LookupEdit)s;
                            if (!(le.PopupForm.ListView.Control is GridControl)) { return; }

                            var view = (GridView)((GridControl)le.PopupForm.ListView.Control).FocusedView;

                            TranslationJob job = (TranslationJob)View.CurrentObject;
                            if (job != null && job.Customer != null)
                            {
                                // Projects are matched by customer name, so projects of another
                                // customer with an identical name also pass. When the job has no
                                // customer, the popup keeps whatever filter it had.
                                view.ActiveFilterCriteria = new BinaryOperator("Customer.Name", job.Customer.Name);
                            }
                        };
                    };
                }

                ViewItem detailsListCollection = ((CompositeView)View).FindItem("TranslationJobDetailCollection");
                if (detailsListCollection != null && detailsListCollection is ListPropertyEditor)
                {
                    ListPropertyEditor detailsList = (ListPropertyEditor)detailsListCollection;

                    detailsList.ControlCreated += (s, e) =>
                    {
                        detailsList.ListView.ControlsCreated += (s1, e1) =>
                        {
                            if (detailsList.ListView.Control is GridControl)
                            {
                                GridControl gc = (GridControl)detailsList.ListView.Control;
                                if (gc.FocusedView is GridView)
                                {
                                    GridColumn col = ((GridView)gc.FocusedView).Columns["EditTime"];
                                    if (col != null)
                                    {
                                        // Puts the nested details list view on the EditTime
                                        // column's repository editor Tag, so anything holding that
                                        // editor can reach the list it belongs to.
                                        col.ColumnEdit.Tag = detailsList.ListView;
                                    }
                                }
                            }
                        };
                    };
                }

                DevExpress.ExpressApp.SystemModule.ModificationsController mc = Frame.GetController<DevExpress.ExpressApp.SystemModule.ModificationsController>();
                if (mc != null)
                {
                    // Save and Save and Close share one handler; both are detached in
                    // OnDeactivated.
                    mc.SaveAction.Execute += SaveAction_Execute;
                    mc.SaveAndCloseAction.Execute += SaveAction_Execute;
                }
            }
        }

        /// <summary>
        /// Offers a job board entry on save, but only for a job flagged WIWOPosted that has no
        /// WIWOId yet (zero or less) and only when the user has a ProZId set.
        /// </summary>
        private void SaveAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View == null || View.CurrentObject == null) { return; }

            TranslationJob job = (TranslationJob)View.CurrentObject;
            if (!job.WIWOPosted || job.WIWOId > 0) { return; }
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.ProZId)) { return; }

            // The entry is created in its own object space for the non-persistent WIWOEntry type,
            // apart from the job's object space.
            using (IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.WIWOEntry)))
            {
                BusinessObjects.NonPersistent.WIWOEntry wiwoEntry = os.CreateObject<BusinessObjects.NonPersistent.WIWOEntry>();

                if (job.LanguageCombination != null)
                {
                    // Uses the Iso3 codes of the job's language pair; both languages stay unset
                    // when LanguageCombination is null.
                    wiwoEntry.source_language = job.LanguageCombination.LanguageSource?.Iso3;
                    wiwoEntry.target_language = job.LanguageCombination.LanguageTarget?.Iso3;
                }

                // The cast truncates toward zero, so a weight of 1234.9 becomes a word count of
                // 1234.
                wiwoEntry.wordcount = (int)job.WeightQuantity;
                wiwoEntry.message = job.ProjectName;
                wiwoEntry.Job = job;

                DetailView dv = Application.CreateDetailView(os, wiwoEntry);
                // When the popup is accepted, the controller's own object space is committed again
                // if the job is still flagged WIWOPosted at that moment.
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    if (job.WIWOPosted)
                    {
                        ObjectSpace.CommitChanges();
                    }
                });
            }
        }

        /// <summary>
        /// Rebuilds the bottom label from the selected rows. For example, jobs of 100 EUR, 50 EUR
        /// and 30 USD give a "SelRows (3):" header line, then the base-currency total of their
        /// AmountBase, then "150.00 EUR, 30.00 USD" after the Incl caption.
        /// </summary>
        private void List_SelectionChanged(object sender, EventArgs e)
        {
            if (View.IsDisposed) { return; }
            if (hintLabel == null) { return; }

            var jobs = new List<TranslationJob>();

            foreach (object obj in View.SelectedObjects)
            {
                // Each selected item is resolved to a TranslationJob through the helper in this
                // ObjectSpace; items it cannot resolve are skipped.
                TranslationJob j = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (j != null)
                {
                    jobs.Add(j);
                }
            }

            // When no job is resolved, the label keeps its previous text.
            if (jobs.Any())
            {
                string strResult = CaptionHelper.GetLocalizedText(@"Captions\totals", "SelRows");
                string strBaseCur = CaptionHelper.GetLocalizedText(@"Captions\totals", "BaseCur");
                string strIncl = CaptionHelper.GetLocalizedText(@"Captions\totals", "Incl");

                // The base total sums AmountBase over every selected job, including jobs without a
                // currency, and is labelled with the user's base currency name.
                strResult += $" ({jobs.Count}):{Environment.NewLine}{strBaseCur}: {jobs.Sum(x => x.AmountBase).ToString("N2")} {NorneVio.Module.Helpers.Helpers.GetUserBaseCurrencyName(ObjectSpace)}";

                // The per-currency breakdown groups by distinct currency name and sums Amount.
                // Jobs without a currency count only toward the base total.
                var jobCurrencies = jobs.Where(x => x.Currency != null).Select(x => x.Currency.Name).Distinct().ToArray();
                if (jobCurrencies.Any())
                {
                    strResult += $", {strIncl} ";
                }
                // Puts a comma before every currency entry except the first.
                bool first = true;
                foreach (string cur in jobCurrencies)
                {
                    if (!first)
                    {
                        strResult += ", ";
                    }
                    else
                    {
                        first = false;
                    }

                    strResult += $"{jobs.Where(x => x.Currency != null && x.Currency.Name == cur).Sum(x => x.Amount).ToString("N2")} {cur}";
                }

                hintLabel.Text = strResult;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            if (View is DetailView)
            {
                // A root detail view keeps a single job, so work-type prices and the Changed hook
                // are set up once. A nested detail view repeats both each time its current object
                // changes.
                if (View.IsRoot)
                {
                    ProcessWorkTypes();

                    // Customer Tooltip
                    TranslationJob job = (TranslationJob)View.CurrentObject;
                    if (job != null)
                    {
                        // Job_Changed acts only on changes to the Customer property.
                        job.Changed += Job_Changed;
                        changedJob = job;
                    }
                }
                else
                {
                    View.CurrentObjectChanged += (s, e) =>
                    {
                        ProcessWorkTypes();

                        // Customer Tooltip
                        TranslationJob job = (TranslationJob)View.CurrentObject;
                        if (changedJob != null)
                        {
                            changedJob.Changed -= Job_Changed;
                        }
                        changedJob = job;
                        if (job != null)
                        {
                            job.Changed += Job_Changed;
                        }
                    };
                }

                ViewItem custItem = ((CompositeView)View).FindItem("Customer");
                if (custItem != null && custItem.Control is LookupEdit)
                {
                    customerLookup = (LookupEdit)custItem.Control;
                    customerTooltip = new SuperToolTip();
                    // A dedicated tooltip controller lets the tooltip close on click and be drawn
                    // rounded, with a beak and a shadow.
                    ToolTipController ttc = new ToolTipController();
                    ttc.CloseOnClick = DevExpress.Utils.DefaultBoolean.True;
                    ttc.Rounded = true;
                    ttc.RoundRadius = 30;
                    ttc.ShowBeak = true;
                    ttc.ShowShadow = true;
                    ttc.CalcSize += (s, e) =>
                    {
                        // Fixes the tooltip width at 450 pixels and keeps the height the
                        // controller computed.
                        e.Size = new Size(450, e.Size.Height);
                    };
                    customerLookup.ToolTipController = ttc;

                    // Builds the tooltip now for the customer already on the job; Job_Changed
                    // rebuilds it later.
                    GenerateCustomerTooltip();
                }
            }
        }

        private void Job_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
        {
            // Only a Customer change affects the rates, so other property changes are ignored.
            if (e.PropertyName == "Customer")
            {
                ProcessWorkTypes();
                GenerateCustomerTooltip();
            }
        }

        /// <summary>
        /// Items are cleared before the checks, so when there is no customer or no default rates,
        /// the tooltip already assigned to the lookup is left empty.
        /// </summary>
        private void GenerateCustomerTooltip()
        {
            if (!(View is DetailView)) { return; }
            if (customerLookup == null || customerTooltip == null) { return; }

            customerTooltip.Items.Clear();
            TranslationJob job = (TranslationJob)View.CurrentObject;

            if (job == null || job.Customer == null ||
                job.Customer.CustomerDefaultRateCollection == null ||
                job.Customer.CustomerDefaultRateCollection.Count == 0) { return; }

            customerTooltip.Items.AddTitle("Default rates (click to close)");
            ToolTipItem tipItem = new ToolTipItem();
            tipItem.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;

            List<string> rateList = new List<string>();

            foreach (BusinessObjects.Spr.CustomerDefaultRate rateItem in job.Customer.CustomerDefaultRateCollection)
            {
                List<string> rateDetailsList = new List<string>();

                // Each line joins its parts with " - ": the work type when set, then the language
                // pair, fuzzy type and work field, with bracketed "all" placeholders for missing
                // ones. Then come the rate in bold red, the currency name and "/unit". An example
                // is "Translation - [all languages] - [all fuzzies] - [all work fields] - rate
                // EUR/Word".
                if (rateItem.WorkType != null) { rateDetailsList.Add(rateItem.WorkType.Name); }
                if (rateItem.LanguageCombination != null) { rateDetailsList.Add(rateItem.LanguageCombination.ShortName); }
                else { rateDetailsList.Add("[all languages]"); }
                if (rateItem.FuzzyType != null) { rateDetailsList.Add(rateItem.FuzzyType.Name); }
                else { rateDetailsList.Add("[all fuzzies]"); }
                if (rateItem.WorkFieldCategory != null) { rateDetailsList.Add(rateItem.WorkFieldCategory.Name); }
                else { rateDetailsList.Add("[all work fields]"); }

                string rateDetails = string.Join(" - ", rateDetailsList);
                rateDetails += $" - <b><color=red>{rateItem.RateValue}</color></b>";
                if (rateItem.Currency != null) { rateDetails += $" {rateItem.Currency.Name}"; }
                if (rateItem.Unit != null) { rateDetails += $"/{rateItem.Unit.Name}"; }

                rateList.Add(rateDetails);
            }
            // Sorting runs before the blank line and the rounding line are added, so those two
            // always stay at the bottom. Rate lines sort by their text, which starts with the work
            // type name when one is set.
            rateList.Sort();
            rateList.Add(string.Empty);
            rateList.Add($"<b><color=green>Default rounding (decimals): {job.Customer.Round}</color></b>");

            tipItem.Text = string.Join(Environment.NewLine, rateList);
            customerTooltip.Items.Add(tipItem);
            customerLookup.SuperTip = customerTooltip;
        }

        /// <summary>
        /// Writes into each WorkingType's DefaultPrice a summary of the customer's default rates
        /// for that type. Work types without matching rates get an empty value. For example,
        /// one rate of 0.12 per Word with no currency, for a customer whose default is EUR, gives
        /// "Word - 0.120 EUR"; further rates are appended after ", ".
        /// </summary>
        private void ProcessWorkTypes()
        {
            TranslationJob job = (TranslationJob)View.CurrentObject;
            if (job == null || job.Customer == null) { return; }

            foreach (BusinessObjects.Spr.WorkingType wt in ObjectSpace.GetObjects<BusinessObjects.Spr.WorkingType>())
            {
                var rates = job.Customer.CustomerDefaultRateCollection.Where(x => x.WorkType == wt);
                if (rates.Any())
                {
                    string strRetValue = "";
                    int cnt = 0;
                    foreach (var rate in rates)
                    {
                        if (cnt != 0)
                        {
                            strRetValue += ", ";
                        }
                        if (rate.Unit != null)
                        {
                            strRetValue += $"{rate.Unit.Name} - ";
                        }
                        // The n3 format gives three decimals using the current culture's
                        // separators.
                        strRetValue += $"{rate.RateValue.ToString("n3")}";

                        string rateCurrency = "";
                        if (rate.Currency != null)
                        {
                            rateCurrency = rate.Currency.Name;
                        }
                        // Currency falls back in order: the rate's own currency, then the
                        // customer's default currency, then the user's default from activation.
                        if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(rateCurrency) && job.Customer.DefaultCurrency != null)
                        {
                            rateCurrency = job.Customer.DefaultCurrency.Name;
                        }
                        if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(rateCurrency))
                        {
                            rateCurrency = defaultCurrency;
                        }

                        // When all three sources are blank, the price is written without a
                        // currency.
                        if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(rateCurrency))
                        {
                            strRetValue += $" {rateCurrency}";
                        }

                        cnt++;
                    }
                    wt.DefaultPrice = strRetValue;
                }
                else
                {
                    wt.DefaultPrice = "";
                }
            }
        }


        protected override void OnDeactivated()
        {
            if (View is ListView)
            {
                ListView list = (ListView)View;
                // Removes the list handlers attached in OnActivated.
                list.SelectionChanged -= List_SelectionChanged;
                list.ControlsCreated -= controlsCreatedHandler;
            }
            // Disposing the label also takes it off the form.
            hintLabel?.Dispose();
            hintLabel = null;

            if (View is DetailView)
            {
                DevExpress.ExpressApp.SystemModule.ModificationsController mc = Frame.GetController<DevExpress.ExpressApp.SystemModule.ModificationsController>();
                if (mc != null)
                {
                    mc.SaveAction.Execute -= SaveAction_Execute;
                    mc.SaveAndCloseAction.Execute -= SaveAction_Execute;
                }
            }

            base.OnDeactivated();
        }
    }
}

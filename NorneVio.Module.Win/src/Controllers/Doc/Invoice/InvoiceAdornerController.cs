/*
 * Runs a step-by-step flyout tour over the root invoice detail view. One guide moves from field to
 * field, across the tabs and onto the ribbon. The Show hints action builds the adorner, guide and
 * hint panel on first use, resets the step counter and simulates a Next click. After that, each
 * Next click or F2 press advances the shared page counter, and SimpleButton2_Click picks that
 * step's target control and localized hint text. Steps whose target is missing are skipped, any
 * step past the last hides the guides, and a stored setting stops the tour from starting on its
 * own after the first run.
 */
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Utils;
using DevExpress.Utils.VisualEffects;
using DevExpress.XtraEditors;
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using System.ComponentModel;
using DevExpress.XtraLayout;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates.Ribbon;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraBars.Ribbon;

namespace NorneVio.Module.Win.Controllers.Doc.Invoice
{
    /// <summary>
    /// Tour state lives in instance fields, so each detail view's controller keeps its own step
    /// position.
    /// </summary>
    public class InvoiceAdornerController : ViewController
    {
        /// <summary>
        /// Hint panel shown as the flyout for every step; its second button advances the tour and
        /// its first button closes it.
        /// </summary>
        AdornerPanel panel;

        /// <summary>
        /// Created only once by InitAdorner; it stays null until the Show hints action first runs,
        /// hence the null-conditional check in the key handler.
        /// </summary>
        AdornerUIManager adorner = null;
        Guide guide;

        /// <summary>
        /// Number of the step being shown: 0 before the first Next, 1 to 10 for real steps, and
        /// anything above 10 hides the guides.
        /// </summary>
        int page = 0;

        /// <summary>
        /// Guards InitAdorner so repeated Show hints runs reuse one adorner instead of stacking
        /// panels, managers and duplicate event handlers.
        /// </summary>
        bool initialized = false;

        private System.ComponentModel.IContainer components;
        private SimpleAction InvoiceShowHintsActions;

        /// <summary>
        /// Must run before anything touches panel, guide or adorner; the Execute handler calls it
        /// first for that reason.
        /// </summary>
        private void InitAdorner()
        {
            if (initialized)
            {
                return;
            }

            panel = new AdornerPanel();
            // Button 2 is the Next button that steps the tour, and button 1 (wired just above)
            // closes it.
            panel.simpleButton1.Click += SimpleButton1_Click;
            panel.simpleButton2.Click += SimpleButton2_Click;

            ((WinWindow)Application.MainWindow).KeyDown += InvoiceAdornerController_KeyDown;

            adorner = new AdornerUIManager();
            // The adorner draws over the view's own form, so the guide highlights controls inside
            // that window.
            adorner.Owner = (Form)base.Frame.Template;
            adorner.AllowTabNavigation = true;
            guide = new Guide();
            guide.Properties.FlyoutLocation = DevExpress.Utils.VisualEffects.GuideFlyoutLocation.Bottom;
            // Add the Guide to the AdornerUIManager.
            adorner.Elements.Add(guide);
            // The adorner asks for flyout content through this event, and the handler always
            // answers with the shared panel.
            adorner.QueryGuideFlyoutControl += Adorner_QueryGuideFlyoutControl;

            initialized = true;
        }

        /// <summary>
        /// F2 acts as a Next shortcut, but only while guides are visible; otherwise the key press
        /// is ignored here.
        /// </summary>
        private void InvoiceAdornerController_KeyDown(object sender, KeyEventArgs e)
        {
            if (adorner?.ShowGuides == DefaultBoolean.True)
            {
                if (e.KeyCode == Keys.F2)
                {
                    SimpleButton2_Click(panel.simpleButton2, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each call increments page and configures that step. When a step's target is missing, the
        /// method calls itself, which increments page again. For example, if the view has no Number
        /// item, step 2 falls through to step 3 and shows Term. The recursion always ends because
        /// page only grows and any value above 10 hides the guides.
        /// </summary>
        private void SimpleButton2_Click(object sender, EventArgs e)
        {
            page++;
            if (page == 1)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("DocNum");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    // The resource key is built from the step number with two digits, so step 1
                    // reads Item01 and step 10 reads Item10 under Adorner\Invoice.
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 2)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("Number");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 3)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("Term");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 4)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("Status");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 5)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("PaymentMethods");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 6)
            {
                // The tab group is found by a layout item whose name contains Tabs. If none
                // exists, this step and step 7 are skipped.
                var tabs = ((XafLayoutControl)this.View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabs != null)
                {
                    // Switching tabs first makes the target control visible before the guide
                    // points at it; step 6 uses the first tab page and step 7 the second.
                    if (tabs is TabbedControlGroup)
                    {
                        ((TabbedGroup)tabs).SelectedTabPageIndex = 0;
                    }

                    var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("InvoiceDetailCollection");
                    // If the collection item is missing, this step is skipped.
                    if (item != null)
                    {
                        guide.TargetElement = item.Control;
                        // Left placement set here persists into steps 8 and 9, which do not set a
                        // location, until step 10 switches back to Bottom.
                        guide.Properties.FlyoutLocation = DevExpress.Utils.VisualEffects.GuideFlyoutLocation.Left;
                        panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                    }
                    else
                    {
                        SimpleButton2_Click(sender, e);
                    }
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 7)
            {
                var tabs = ((XafLayoutControl)this.View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabs != null)
                {
                    if (tabs is TabbedControlGroup)
                    {
                        ((TabbedGroup)tabs).SelectedTabPageIndex = 1;
                    }

                    var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("RowsToPrint");
                    if (item != null)
                    {
                        guide.TargetElement = item.Control;
                        guide.Properties.FlyoutLocation = DevExpress.Utils.VisualEffects.GuideFlyoutLocation.Left;
                        panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                    }
                    else
                    {
                        SimpleButton2_Click(sender, e);
                    }
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 8)
            {
                var tabs = ((XafLayoutControl)this.View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                // Returns to the first tab only under the ribbon main form. Either way, the step
                // then targets Tax1 regardless of the tab group.
                if (tabs != null && ((WinWindow)Application.MainWindow).Form is MainRibbonFormV2 && tabs is TabbedControlGroup)
                {
                    ((TabbedGroup)tabs).SelectedTabPageIndex = 0;
                }

                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("Tax1");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 9)
            {
                var item = ((DevExpress.ExpressApp.DetailView)this.View).FindItem("DiscountFixed");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 10)
            {
                // The ribbon step applies only when the main window uses the ribbon form;
                // otherwise it is skipped and the next call ends the tour.
                if (((WinWindow)Application.MainWindow).Form is MainRibbonFormV2 window)
                {
                    RibbonControl ribbon = window.Ribbon;
                    if (ribbon != null)
                    {
                        guide.TargetElement = ribbon;
                        guide.Properties.FlyoutLocation = GuideFlyoutLocation.Bottom;
                        panel.labelControl1.Text = CaptionHelper.GetLocalizedText($"Adorner\\Invoice", $"Item{page.ToString("00")}");
                    }
                }
                else
                {
                    SimpleButton2_Click(sender, e);
                }
            }
            else
            {
                // Reached on step 11 or later, which is what ends every chain of skipped steps.
                adorner.ShowGuides = DefaultBoolean.False;
            }
        }

        /// <summary>
        /// Closes the tour without resetting page; the next Show hints run resets it.
        /// </summary>
        private void SimpleButton1_Click(object sender, EventArgs e)
        {
            adorner.ShowGuides = DefaultBoolean.False;
        }

        private void Adorner_QueryGuideFlyoutControl(object sender, QueryGuideFlyoutControlEventArgs e)
        {
            e.Control = panel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (initialized && Application?.MainWindow is WinWindow mainWindow)
                {
                    mainWindow.KeyDown -= InvoiceAdornerController_KeyDown;
                }
                adorner?.Dispose();
                panel?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            InvoiceShowHintsActions = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            // 
            // InvoiceShowHintsActions
            // 
            InvoiceShowHintsActions.Caption = "Show hints";
            InvoiceShowHintsActions.Category = "View";
            InvoiceShowHintsActions.ConfirmationMessage = null;
            InvoiceShowHintsActions.Id = "InvoiceShowHintsActions";
            InvoiceShowHintsActions.ImageName = "Business_Idea";
            InvoiceShowHintsActions.ToolTip = null;
            InvoiceShowHintsActions.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(InvoiceShowHintsActions_Execute);
            // 
            // InvoiceAdornerController
            // 
            this.Actions.Add(InvoiceShowHintsActions);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.Invoice);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }

        #endregion
        public InvoiceAdornerController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }
        /// <summary>
        /// Starts the tour automatically when this view's controls appear, unless the
        /// AdornerInvoiceDetail setting already reads true.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (!AppSetting.GetBoolValue(ObjectSpace, nameof(AppSetting.AdornerInvoiceDetail), false))
            {
                InvoiceShowHintsActions.DoExecute();
            }
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        /// <summary>
        /// Resetting page to 0 before the simulated click makes the tour always restart at step 1.
        /// Saving the setting afterwards marks the tour as seen, so later views do not start it
        /// automatically.
        /// </summary>
        private void InvoiceShowHintsActions_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            InitAdorner();
            page = 0;
            guide.Properties.FlyoutLocation = DevExpress.Utils.VisualEffects.GuideFlyoutLocation.Bottom;

            adorner.ShowGuides = DefaultBoolean.True;

            // The simulated click raises the Next handler, which advances page to 1 and shows the
            // first available step.
            panel.simpleButton2.PerformClick();

            AppSetting.SaveBoolValue(nameof(AppSetting.AdornerInvoiceDetail), true);
        }
    }
}

/*
 * Runs a step-by-step hint tour over the fields of a root Payment detail form. An adorner guide
 * outlines one field control at a time, and a shared flyout panel shows a localized hint for that
 * field. The show-hints action builds the adorner once, resets the step counter and starts the
 * tour; the panel's second button or F2 advances it, and the first button closes it. The tour
 * starts automatically the first time a payment is opened. Steps whose field is missing are
 * skipped, and the guides are hidden after the last step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Utils;
using DevExpress.Utils.VisualEffects;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Win.Controllers.Doc.Invoice
{
    public partial class PaymentAdornerController : ViewController
    {
        /// <summary>
        /// Flyout content returned for the guide. The step logic uses its two buttons and updates
        /// its label.
        /// </summary>
        AdornerPanel panel;
        private AdornerUIManager adorner;
        /// <summary>
        /// A single guide element is re-targeted at each step instead of creating one guide per
        /// field.
        /// </summary>
        private Guide guide;
        /// <summary>
        /// Current step of the tour: 0 before the first advance, 1 to 8 for the fields, and
        /// anything higher ends the tour.
        /// </summary>
        private int page = 0;
        /// <summary>
        /// Set once InitAdorner has run, so later executions of the action reuse the same panel,
        /// adorner and handlers instead of subscribing again.
        /// </summary>
        bool initialized;

        public PaymentAdornerController()
        {
            InitializeComponent();

            // Restricts the controller to root Payment detail views, so nested payment detail
            // views never get the tour.
            TargetObjectType = typeof(BusinessObjects.Doc.Payment);
            TargetViewType = ViewType.DetailView;
            TargetViewNesting = Nesting.Root;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (initialized)
                ((WinWindow)Application.MainWindow).KeyDown += PaymentAdornerController_KeyDown;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Starts the tour automatically while the AdornerPaymentDetail setting still reads
            // false (its default). The action saves it as true, so later openings stay quiet until
            // the user asks for hints.
            if (!AppSetting.GetBoolValue(ObjectSpace, "AdornerPaymentDetail", false))
                PaymentShowHintsAction.DoExecute();
        }

        private void InitAdorner()
        {
            if (initialized)
                return;
            panel = new AdornerPanel();
            panel.simpleButton1.Click += SimpleButton1_Click;
            panel.simpleButton2.Click += SimpleButton2_Click;
            ((WinWindow)Application.MainWindow).KeyDown += PaymentAdornerController_KeyDown;
            adorner = new AdornerUIManager();
            // The adorner draws over the frame template, which must be a ContainerControl for this
            // cast to succeed.
            adorner.Owner = (ContainerControl)Frame.Template;
            adorner.AllowTabNavigation = true;
            guide = new Guide();
            // The details flyout starts on the right. Step 6 switches it to Bottom, and step 8
            // switches it to DetailLeft.
            guide.Properties.FlyoutLocation = GuideFlyoutLocation.DetailRight;
            adorner.Elements.Add(guide);
            // The adorner asks for the flyout control whenever a guide is shown, and the handler
            // always supplies the shared panel.
            adorner.QueryGuideFlyoutControl += Adorner_QueryGuideFlyoutControl;
            initialized = true;
        }

        void PaymentAdornerController_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 acts like the Next button, but only while guides are visible. The handler sits on
            // the main window, so it receives keys from every view.
            if (adorner != null && adorner.ShowGuides == DefaultBoolean.True && e.KeyCode == Keys.F2)
                SimpleButton2_Click(panel.simpleButton2, EventArgs.Empty);
        }

        private void SimpleButton2_Click(object sender, EventArgs e)
        {
            // Each call moves forward one step. When that step's field is not found, the branch
            // calls this method again to skip it; for example, with no CurrencyRate item, step 5
            // recurses to step 6 and targets AmountBase. The recursion always ends, because the
            // final else hides the guides without recursing.
            page++;
            if (page == 1)
            {
                // Looks up the view item by its property id; the item's Control is what the guide
                // outlines.
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("Date");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item01");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 2)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("PaymentMethod");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item02");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 3)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("Amount");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item03");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 4)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("Currency");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item04");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 5)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("CurrencyRate");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item05");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 6)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("AmountBase");
                if (item != null)
                {
                    // From here on the flyout opens below the target, and the setting stays in
                    // place for step 7 as well.
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Bottom;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item06");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 7)
            {
                DevExpress.ExpressApp.Editors.ViewItem item = ((DetailView)View).FindItem("AmountUndistributed");
                if (item != null)
                {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item07");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else if (page == 8)
            {
                // The tab group is found by a layout item name containing "Tabs", with the first
                // match taken.
                BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (item != null)
                {
                    // Selecting the first tab page brings the payment detail collection into view
                    // before it is targeted.
                    if (item is TabbedControlGroup) ((TabbedControlGroup)item).SelectedTabPageIndex = 0;

                    DevExpress.ExpressApp.Editors.ViewItem item1 = ((DetailView)View).FindItem("PaymentDetailCollection");
                    if (item1 != null)
                    {
                        // If the collection item is missing, the guide keeps its previous target,
                        // but the step 8 text is still shown.
                        guide.TargetElement = item1.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.DetailLeft;
                    panel.labelControl1.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item08");
                }
                else
                    SimpleButton2_Click(sender, e);
            }
            else
                adorner.ShowGuides = DefaultBoolean.False;
        }

        private void SimpleButton1_Click(object sender, EventArgs e)
        {
            // Hides the guides at the current step. The counter resets only when the action runs
            // again.
            adorner.ShowGuides = DevExpress.Utils.DefaultBoolean.False;
        }

        private void Adorner_QueryGuideFlyoutControl(object sender, QueryGuideFlyoutControlEventArgs e)
        {
            e.Control = panel;
        }

        protected override void OnDeactivated()
        {
            WinWindow mainWindow = Application.MainWindow as WinWindow;
            if (mainWindow != null)
                mainWindow.KeyDown -= PaymentAdornerController_KeyDown;
            base.OnDeactivated();
        }

        private void PaymentShowHintsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            InitAdorner();
            page = 0;
            guide.Properties.FlyoutLocation = GuideFlyoutLocation.DetailRight;
            XtraMessageBox.SmartTextWrap = true;
            // The intro text is shown in a modal box, so the guides appear only after it is
            // closed.
            XtraMessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Adorner\\Payment", "Item00"), DefaultBoolean.True);
            adorner.ShowGuides = DefaultBoolean.True;
            // PerformClick raises the Next handler, moving the tour from 0 to step 1.
            panel.simpleButton2.PerformClick();
            // Saving the flag stops the automatic start in OnViewControlsCreated on later
            // openings.
            AppSetting.SaveBoolValue("AdornerPaymentDetail", true);
        }
    }
}

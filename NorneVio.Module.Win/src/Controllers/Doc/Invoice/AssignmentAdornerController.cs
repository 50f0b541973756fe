/*
 * Runs a step-by-step guide over the root detail view of a TranslationAssignment, moving one
 * highlight across its editors and tab pages. OnViewControlsCreated reads a stored boolean setting
 * and, while it is still false, executes the show-hints action itself. The action handler builds
 * the adorner objects once, resets the step counter, turns the guides on, simulates a click on the
 * next button and then stores the setting as true. Each next click, whether from the button or
 * from F2, raises the shared page counter and retargets the single guide and its panel text. Steps
 * whose item is missing are skipped, and going past the last step hides the guides.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using DevExpress.Utils;
using DevExpress.Utils.VisualEffects;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.Win;

namespace NorneVio.Module.Win.Controllers.Doc.Invoice {
    public partial class AssignmentAdornerController : ViewController {

        /// <summary>
        /// Flyout content returned for every guide query; only its label text changes between
        /// steps.
        /// </summary>
        private AdornerPanel panel;
        /// <summary>
        /// Created once, on the first run of the action; its ShowGuides value also tells the F2
        /// handler whether a tour is running.
        /// </summary>
        private AdornerUIManager adorner;
        /// <summary>
        /// The only guide element. Each step changes only its target and flyout location, so a
        /// location that is set persists into later steps that do not set it.
        /// </summary>
        private Guide guide;
        /// <summary>
        /// Step counter. It is 0 before the first advance, 1 to 13 select steps, and any higher
        /// value ends the tour.
        /// </summary>
        private int page;
        /// <summary>
        /// Guards InitAdorner so that repeated runs of the action do not create new objects or
        /// attach the handlers twice.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Activation is limited to root detail views of TranslationAssignment, which is what makes
        /// the later casts of View to DetailView hold.
        /// </summary>
        public AssignmentAdornerController() {
            InitializeComponent();
            TargetObjectType = typeof(TranslationAssignment);
            TargetViewType = ViewType.DetailView;
            TargetViewNesting = Nesting.Root;
        }

        protected override void OnActivated() {
            base.OnActivated();
            if (initialized) {
                ((WinWindow)Application.MainWindow).KeyDown += AssignmentAdornerController_KeyDown;
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // The setting defaults to false, so the tour starts automatically until the action
            // handler has saved true. This runs after the controls exist because the guide targets
            // item controls and the template form.
            if (!NorneVio.Module.BusinessObjects.Other.AppSetting.GetBoolValue(ObjectSpace, "AdornerAssignmentDetail", false)) {
                AssignmentShowHintsAction.DoExecute();
            }
        }
        /// <summary>
        /// Builds the panel, the adorner manager and the guide, and wires the panel buttons and the
        /// main window's KeyDown to the step logic. Later calls return at once.
        /// </summary>
        private void InitAdorner() {
            if (initialized) return;
            panel = new AdornerPanel();
            panel.simpleButton1.Click += SimpleButton1_Click;
            panel.simpleButton2.Click += SimpleButton2_Click;
            ((WinWindow)Application.MainWindow).KeyDown += AssignmentAdornerController_KeyDown;

            adorner = new AdornerUIManager();
            // The frame template must be a Form here; otherwise the cast throws
            // InvalidCastException.
            adorner.Owner = (Form)Frame.Template;
            adorner.AllowTabNavigation = true;

            guide = new Guide();
            guide.Properties.FlyoutLocation = GuideFlyoutLocation.Right;
            adorner.Elements.Add(guide);
            // Every guide asks for its flyout through this event, which always answers with the
            // shared panel.
            adorner.QueryGuideFlyoutControl += Adorner_QueryGuideFlyoutControl;
            initialized = true;
        }
        private void AssignmentAdornerController_KeyDown(object sender, KeyEventArgs e) {
            // F2 advances only while guides are shown. The null check covers key presses before
            // the action has ever run, when adorner is not yet created.
            if (adorner != null && adorner.ShowGuides == DefaultBoolean.True && e.KeyCode == Keys.F2) {
                SimpleButton2_Click(panel.simpleButton2, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Increments page and shows the matching step. When a step's item or tab group is missing,
        /// it calls itself again to move on. For example, from page 1 with no "Number" item, page
        /// becomes 2, the recursive call makes it 3, and the guide lands on "Status". The recursion
        /// stops at the final else branch.
        /// </summary>
        private void SimpleButton2_Click(object sender, EventArgs e) {
            page++;
            if (page == 1) {
                var item = ((DetailView)View).FindItem("DocNum");
                if (item != null) {
                    // Reset to Right because a restarted tour may have left the shared guide at
                    // Top from the tab steps.
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Right;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item01");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 2) {
                var item = ((DetailView)View).FindItem("Number");
                if (item != null) {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item02");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 3) {
                var item = ((DetailView)View).FindItem("Status");
                if (item != null) {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item03");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 4) {
                var item = ((DetailView)View).FindItem("Rating");
                if (item != null) {
                    // BottomRight set here carries over to the next step unless that step sets its
                    // own location, as step 5 does.
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.BottomRight;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item04");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 5) {
                var item = ((DetailView)View).FindItem("TranslationJob");
                if (item != null) {
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Right;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item05");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 6) {
                var item = ((DetailView)View).FindItem("LanguageCombination");
                if (item != null) {
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item06");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 7) {
                var item = ((DetailView)View).FindItem("Contractor");
                if (item != null) {
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.BottomRight;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item07");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 8) {
                var item = ((DetailView)View).FindItem("PONumber");
                if (item != null) {
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    guide.TargetElement = item.Control;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item08");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 9) {
                // Tab steps find the first top-level layout item whose name contains "Tabs". If
                // none exists, the step is skipped.
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null) {
                    // Selecting the tab page first makes the collection editor on it visible
                    // before the guide targets it. If the item is not found, the guide keeps its
                    // previous target, but the text and location still change.
                    if (tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 0;
                    var item = ((DetailView)View).FindItem("TranslationAssignmentDetailCollection");
                    if (item != null) {
                        guide.TargetElement = item.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item09");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 10) {
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null) {
                    if (tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 1;
                    var item = ((DetailView)View).FindItem("TranslationAssignmentPayableCollection");
                    if (item != null) {
                        guide.TargetElement = item.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    // Text keys do not follow page order: this step shows Item13, and steps 11 to
                    // 13 show Item10 to Item12.
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item13");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 11) {
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null) {
                    // Tab indices 0, 1, 3, 6 and 7 are positions within the found tabbed group, so
                    // reordering its pages changes which page each step opens.
                    if (tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 3;
                    var item = ((DetailView)View).FindItem("TranslationAssignmentPickCollection");
                    if (item != null) {
                        guide.TargetElement = item.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item10");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 12) {
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null) {
                    if (tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 6;
                    var item = ((DetailView)View).FindItem("InternalFileAttachmentCollection");
                    if (item != null) {
                        guide.TargetElement = item.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item11");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else if (page == 13) {
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null) {
                    if (tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 7;
                    var item = ((DetailView)View).FindItem("Instructions");
                    if (item != null) {
                        guide.TargetElement = item.Control;
                    }
                    guide.Properties.FlyoutLocation = GuideFlyoutLocation.Top;
                    panel.labelControl1.Text = CaptionHelper.GetLocalizedText("Adorner\\Asgn", "Item12");
                }
                else {
                    SimpleButton2_Click(sender, e);
                }
            }
            else {
                // Reached at page 14 or above. It returns the form to its first tab and hides the
                // guides, after which F2 stops advancing.
                var tabControl = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
                if (tabControl != null && tabControl is TabbedControlGroup) ((TabbedControlGroup)tabControl).SelectedTabPageIndex = 0;
                adorner.ShowGuides = DefaultBoolean.False;
            }
        }

        private void SimpleButton1_Click(object sender, EventArgs e) {
            // Hides the guides without resetting page; the next run of the action resets it to 0.
            adorner.ShowGuides = DefaultBoolean.False;
        }

        private void Adorner_QueryGuideFlyoutControl(Object sender, QueryGuideFlyoutControlEventArgs e) {
            e.Control = panel;
        }

        protected override void OnDeactivated() {
            var mainWindow = Application != null ? Application.MainWindow as WinWindow : null;
            if (mainWindow != null) {
                mainWindow.KeyDown -= AssignmentAdornerController_KeyDown;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Order matters here. InitAdorner must run before panel or adorner is used, and page must
        /// be 0 so that the simulated click lands on step 1. The setting is saved only after the
        /// tour has started, which stops the automatic start on later openings.
        /// </summary>
        private void AssignmentShowHintsAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            InitAdorner();
            page = 0;
            adorner.ShowGuides = DefaultBoolean.True;
            panel.simpleButton2.PerformClick();
            NorneVio.Module.BusinessObjects.Other.AppSetting.SaveBoolValue("AdornerAssignmentDetail", true);
        }
    }
}

/*
 * Runs a step-by-step guided tour over the root detail view of a TranslationJob. A DevExpress
 * Guide adorner is moved from field to field and tab to tab, and a localized tip is shown in one
 * shared AdornerPanel flyout. The Show hints action builds the adorner, panel and guide once,
 * resets the page counter to zero, then clicks the panel's next button. That click advances the
 * page and retargets the guide. A step whose field or tab group is missing is skipped by recursing
 * into the next step, and past the last step the guides are hidden. The tour starts by itself when
 * view controls are created, until the saved AdornerJobDetail flag is true; running the action
 * sets that flag.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Controls;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win.Utils;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.Utils.VisualEffects;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Controllers.Doc.Invoice
{
	public class JobAdornerController : ViewController
	{
		/// <summary>
		/// Group path for CaptionHelper.GetLocalizedText; each step reads its tip from the keys
		/// Item01 to Item14 under it.
		/// </summary>
		private const string translationPath = "Adorner\\Job";

		private AdornerPanel panel;
		private AdornerUIManager adorner;
		private Guide guide;
		/// <summary>
		/// Current step: 0 before the first advance, 1 to 14 show tips, 15 only restores the first
		/// tab, and 16 or more hides the guides.
		/// </summary>
		private int page;
		private SimpleAction JobShowHintsAction;
		private IContainer components;
		/// <summary>
		/// Keeps InitAdorner to a single run. Without it, every run would subscribe the buttons and
		/// KeyDown again, and one click would advance several steps.
		/// </summary>
		private bool initialized;

		public JobAdornerController()
		{
			InitializeComponent();
			TargetObjectType = typeof(TranslationJob);
			TargetViewType = ViewType.DetailView;
			// These targets make the casts of View to DetailView in the step handler hold; Root
			// excludes nested views.
			TargetViewNesting = Nesting.Root;
		}

		protected override void OnActivated()
		{
			base.OnActivated();
			if (initialized && Application.MainWindow is WinWindow mainWindow)
			{
				mainWindow.KeyDown += JobAdornerController_KeyDown;
			}

		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
			// The default of false starts the tour when no setting exists yet. DoExecute goes
			// through the action, so its handler also saves the flag.
			if (!AppSetting.GetBoolValue(ObjectSpace, "AdornerJobDetail", false))
			{
				JobShowHintsAction.DoExecute();
			}
		}

		private void InitAdorner()
		{
			if (initialized)
			{
				return;
			}
			panel = new AdornerPanel();
			panel.simpleButton1.Click += SimpleButton1_Click;
			panel.simpleButton2.Click += SimpleButton2_Click;
			((WinWindow)Application.MainWindow).KeyDown += JobAdornerController_KeyDown;

			adorner = new AdornerUIManager();
			// The adorner draws over the frame's window; a template that is not a Form makes this
			// cast throw InvalidCastException.
			adorner.Owner = (Form)Frame.Template;
			adorner.AllowTabNavigation = true;

			guide = new Guide();
			// Only the initial location. Tab steps 9 to 14 switch it to TopRight and the action
			// sets it back to BottomRight at the start of each run.
			guide.Properties.FlyoutLocation = GuideFlyoutLocation.BottomRight;
			adorner.Elements.Add(guide);

			adorner.QueryGuideFlyoutControl += Adorner_QueryGuideFlyoutControl;
			initialized = true;
		}

		private void JobAdornerController_KeyDown(object sender, KeyEventArgs e)
		{
			// F2 counts only while the guides are visible, so it is ignored before the first run
			// and after the tour closes.
			if (adorner != null && adorner.ShowGuides == DefaultBoolean.True && e.KeyCode == Keys.F2)
			{
				SimpleButton2_Click(panel.simpleButton2, EventArgs.Empty);
			}
		}

		private void SimpleButton2_Click(object sender, EventArgs e)
		{
			// Incremented before the branch is chosen. For example, the action sets 0 and its
			// simulated click makes it 1, which targets DocNum.
			page++;


			if (page == 1)
			{
				ViewItem vi = ((DetailView)View).FindItem("DocNum");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item01");
				}
				else
				{
					// The recursive call increments again, so a missing DocNum jumps straight to
					// step 2. Recursion ends because every path reaches the hiding branch past 15.
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 2)
			{
				ViewItem vi = ((DetailView)View).FindItem("Number");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item02");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 3)
			{
				ViewItem vi = ((DetailView)View).FindItem("Status");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item03");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 4)
			{
				ViewItem vi = ((DetailView)View).FindItem("DeliveryMethod");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item04");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 5)
			{
				ViewItem vi = ((DetailView)View).FindItem("WIWOPosted");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item05");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 6)
			{
				ViewItem vi = ((DetailView)View).FindItem("Customer");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item06");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 7)
			{
				ViewItem vi = ((DetailView)View).FindItem("CustomerContact");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item07");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 8)
			{
				ViewItem vi = ((DetailView)View).FindItem("Project");
				if (vi != null)
				{
					guide.TargetElement = vi.Control;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item08");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 9)
			{
				// Tab steps take the first layout item whose Name contains "Tabs"; when there is
				// none, the step is skipped.
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					// If the match is not a TabbedControlGroup, the tip is still shown but no tab
					// is switched.
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 0;
					}
					ViewItem vi = ((DetailView)View).FindItem("TranslationJobDetailCollection");
					if (vi != null)
					{
						// If the collection item is missing, the guide keeps its previous target
						// while the text and flyout location still change.
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item09");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 10)
			{
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 1;
					}
					ViewItem vi = ((DetailView)View).FindItem("TranslationJobReceivableCollection");
					if (vi != null)
					{
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item10");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 11)
			{
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					// Jumps from tab 1 to tab 3, so tab index 2 is never shown.
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 3;
					}
					ViewItem vi = ((DetailView)View).FindItem("FileExplorer");
					if (vi != null)
					{
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item11");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 12)
			{
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 4;
					}
					ViewItem vi = ((DetailView)View).FindItem("InternalFileAttachmentCollection");
					if (vi != null)
					{
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item12");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 13)
			{
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 5;
					}
					ViewItem vi = ((DetailView)View).FindItem("Instructions");
					if (vi != null)
					{
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item13");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 14)
			{
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 6;
					}
					ViewItem vi = ((DetailView)View).FindItem("TranslationJobScheduleCollection");
					if (vi != null)
					{
						guide.TargetElement = vi.Control;
					}
					guide.Properties.FlyoutLocation = GuideFlyoutLocation.TopRight;
					panel.labelControl1.Text = CaptionHelper.GetLocalizedText(translationPath, "Item14");
				}
				else
				{
					SimpleButton2_Click(sender, e);
				}
			}
			else if (page == 15)
			{
				// Step 15 shows no tip: it returns the group to its first tab and recurses to 16,
				// which hides the guides. Without a tab group it does nothing, so step 14's tip
				// stays until the next click.
				BaseLayoutItem item = ((XafLayoutControl)View.Control).Items.FirstOrDefault(x => x.Name.Contains("Tabs"));
				if (item != null)
				{
					if (item is TabbedControlGroup)
					{
						((TabbedControlGroup)item).SelectedTabPageIndex = 0;
					}
					SimpleButton2_Click(sender, e);
				}
			}
			else
			{
				// The page value is left as is; the action's reset to 0 is what restarts the tour.
				adorner.ShowGuides = DefaultBoolean.False;
			}
		}

		private void SimpleButton1_Click(object sender, EventArgs e)
		{
			// Close button: it hides the guides without touching the page, so only the action
			// restarts the tour.
			adorner.ShowGuides = DefaultBoolean.False;
		}

		private void Adorner_QueryGuideFlyoutControl(object sender, QueryGuideFlyoutControlEventArgs e)
		{
			// The same panel instance is supplied every time; the step handler changes only its
			// label text.
			e.Control = panel;
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();
			if (initialized && Application.MainWindow is WinWindow mainWindow)
			{
				mainWindow.KeyDown -= JobAdornerController_KeyDown;
			}

		}

		private void JobShowHintsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			// Must run first because the adorner, panel and guide stay null until it does; later
			// runs return at once.
			InitAdorner();
			page = 0;
			guide.Properties.FlyoutLocation = GuideFlyoutLocation.BottomRight;
			adorner.ShowGuides = DefaultBoolean.True;
			// Goes through SimpleButton2_Click, so the first visible step is whichever field it
			// finds first.
			panel.simpleButton2.PerformClick();
			// Saved right after the tour appears, so the tour counts as seen even if the user
			// closes it at once.
			AppSetting.SaveBoolValue("AdornerJobDetail", true);
		}

		/// <summary>
		/// Creates the Show hints action in the components container, wires its Execute handler and
		/// registers it with the controller.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			JobShowHintsAction = new SimpleAction(components);
			JobShowHintsAction.Caption = "Show hints";
			JobShowHintsAction.Category = "View";
			JobShowHintsAction.ConfirmationMessage = null;
			JobShowHintsAction.Id = "JobShowHintsAction";
			JobShowHintsAction.ImageName = "Business_Idea";
			JobShowHintsAction.ToolTip = null;
			JobShowHintsAction.Execute += JobShowHintsAction_Execute;
			Actions.Add(JobShowHintsAction);
		}
	}
}

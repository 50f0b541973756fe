// Stand-in for DevExpress.ExpressApp.Win.Templates (+ .Ribbon, .Bars) (the forms that show XAF windows): only what NorneVio calls.
// The plain shell: the main form is an MDI container with the navigation, a tab per document and the
// main window's actions; each view shows in a form (a document, or a modal popup) with its actions
// on a toolbar and the popup actions (OK, Cancel, Log On) as buttons at the bottom.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>The control shown in a lookup popup: a search box above the list.</summary>
    public class LookupControlTemplate : UserControl
    {
        private readonly DevExpress.XtraEditors.ButtonEdit findEditor;

        public LookupControlTemplate()
        {
            findEditor = new DevExpress.XtraEditors.ButtonEdit();
            findEditor.Dock = DockStyle.Top;
            Controls.Add(findEditor);
        }

        public DevExpress.XtraEditors.ButtonEdit FindEditor
        {
            get { return findEditor; }
        }
    }

    /// <summary>The popup form of lookup editors.</summary>
    public class LookupForm : DevExpress.XtraEditors.XtraForm
    {
        public LookupForm()
        {
        }
    }

    /// <summary>
    /// The actions of a frame's controllers as tool strip items: a button for simple and popup
    /// actions, a drop-down for single-choice actions, a text box for parametrized ones. Only
    /// active actions are shown, disabled ones greyed; the strip is rebuilt when an action changes.
    /// </summary>
    public class ActionToolStrip : ToolStrip
    {
        private static readonly string[] CategoryOrder = { "ObjectsCreation", "Save", "Edit", "RecordEdit", "View", "RecordsNavigation", "Filters", "Search" };
        private readonly Frame frame;
        private readonly Func<ActionBase, bool> filter;
        private readonly HashSet<ActionBase> watched = new HashSet<ActionBase>();
        private readonly Dictionary<ActionBase, DevExpress.XtraBars.BarItem> barItems = new Dictionary<ActionBase, DevExpress.XtraBars.BarItem>();
        private bool rebuildPending;

        public ActionToolStrip(Frame frame, Func<ActionBase, bool> filter)
        {
            this.frame = frame;
            this.filter = filter;
            GripStyle = ToolStripGripStyle.Hidden;
            frame.ViewChanged += (s, e) => ScheduleRebuild();
            OverflowButton.DropDown.Opening += OverflowDropDown_Opening;
            Rebuild();
        }

        /// <summary>
        /// The actions that don't fit open as a menu from the overflow button: a single-choice action
        /// as a submenu of its items, a parametrized one as a text box, the others as menu items.
        /// </summary>
        private void OverflowDropDown_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            var menu = new ContextMenuStrip();
            foreach (ToolStripItem item in Items.Cast<ToolStripItem>().Where(x => x.Placement == ToolStripItemPlacement.Overflow))
            {
                ActionBase action = item.Tag as ActionBase;
                if (action == null)
                {
                    continue;
                }
                ToolStripItem menuItem;
                if (action is SingleChoiceAction)
                {
                    var choice = (SingleChoiceAction)action;
                    var subMenu = new ToolStripMenuItem(action.Caption);
                    AddChoiceItems(choice, subMenu.DropDownItems, choice.Items.Where(x => x.Active.ResultValue).ToList());
                    menuItem = subMenu;
                }
                else if (action is ParametrizedAction)
                {
                    menuItem = CreateParameterItem((ParametrizedAction)action);
                }
                else
                {
                    menuItem = new ToolStripMenuItem(action.Caption);
                    menuItem.Click += (s, a) => Execute(action, () => RunSimpleAction(action));
                }
                menuItem.Enabled = action.Enabled.ResultValue;
                menuItem.ToolTipText = action.ToolTip;
                menu.Items.Add(menuItem);
            }
            menu.Closed += (s, a) => BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(this, new System.Drawing.Point(OverflowButton.Bounds.Right, OverflowButton.Bounds.Bottom), ToolStripDropDownDirection.BelowLeft);
        }

        /// <summary>A press goes to the item under the pointer: Mono's strip presses the item the pointer last moved onto, which a rebuild under the resting pointer removed (or none, when the pointer came while a dialog was open).</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            base.OnMouseDown(e);
        }

        /// <summary>Raised after the items were made again.</summary>
        public event EventHandler Rebuilt;

        /// <summary>The active actions this strip shows, in category order.</summary>
        public List<ActionBase> GetActions()
        {
            return frame.Controllers.SelectMany(x => x.Actions).Where(x => filter(x) && x.Active.ResultValue)
                .Select((x, i) => new { Action = x, Index = i })
                .OrderBy(x => CategoryRank(x.Action.Category)).ThenBy(x => x.Index).Select(x => x.Action).ToList();
        }

        private static int CategoryRank(string category)
        {
            if (category == "Close")
            {
                return 100;
            }
            int index = Array.IndexOf(CategoryOrder, category);
            return index < 0 ? 50 : index;
        }

        /// <summary>Makes the items again (on the UI thread, once, when several actions change together).</summary>
        public void ScheduleRebuild()
        {
            if (IsDisposed || rebuildPending)
            {
                return;
            }
            if (IsHandleCreated)
            {
                rebuildPending = true;
                BeginInvoke((MethodInvoker)delegate
                {
                    rebuildPending = false;
                    if (!IsDisposed)
                    {
                        Rebuild();
                    }
                });
            }
            else if (!InvokeRequired)
            {
                Rebuild();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        public void Rebuild()
        {
            foreach (ActionBase action in frame.Controllers.SelectMany(x => x.Actions).Where(x => filter(x) && watched.Add(x)))
            {
                action.Changed += (s, e) => ScheduleRebuild();
                SingleChoiceAction choice = action as SingleChoiceAction;
                if (choice != null)
                {
                    choice.ItemsChanged += (s, e) => ScheduleRebuild();
                    // A mode's button shows (and its menu ticks) the selected item.
                    if (choice.ItemType == SingleChoiceActionItemType.ItemIsMode)
                    {
                        choice.SelectedItemChanged += (s, e) => ScheduleRebuild();
                    }
                }
            }
            // Bar items are made for every action of the strip, active or not, so CustomizeControl runs for inactive ones too.
            foreach (ActionBase action in frame.Controllers.SelectMany(x => x.Actions).Where(filter))
            {
                GetBarItem(action);
            }
            SuspendLayout();
            Items.Clear();
            foreach (ActionBase action in GetActions())
            {
                ToolStripItem item = CreateItem(action);
                item.Enabled = action.Enabled.ResultValue;
                item.ToolTipText = action.ToolTip;
                item.Tag = action;
                ApplyBarItem(action, item);
                Items.Add(item);
            }
            Visible = Items.Count > 0;
            ResumeLayout();
            EventHandler handler = Rebuilt;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>The action's bar item, made once; the action's CustomizeControl runs with it when it is made.</summary>
        private DevExpress.XtraBars.BarItem GetBarItem(ActionBase action)
        {
            DevExpress.XtraBars.BarItem barItem;
            if (!barItems.TryGetValue(action, out barItem))
            {
                barItem = new DevExpress.XtraBars.BarButtonItem { Caption = action.Caption, Name = action.Id };
                barItems[action] = barItem;
                action.OnCustomizeControl(barItem);
            }
            return barItem;
        }

        /// <summary>The strip item takes the look of the action's bar item.</summary>
        private void ApplyBarItem(ActionBase action, ToolStripItem item)
        {
            DevExpress.XtraBars.BarItem barItem = GetBarItem(action);
            DevExpress.Utils.AppearanceObject look = barItem.ItemAppearance.Normal;
            if (!look.BackColor.IsEmpty)
            {
                item.BackColor = look.BackColor;
            }
            if (look.Options.UseFont)
            {
                item.Font = look.Font;
            }
        }

        private ToolStripItem CreateItem(ActionBase action)
        {
            SingleChoiceAction choice = action as SingleChoiceAction;
            if (choice != null)
            {
                return CreateChoiceItem(choice);
            }
            ParametrizedAction parametrized = action as ParametrizedAction;
            if (parametrized != null)
            {
                return CreateParameterItem(parametrized);
            }
            var button = new ToolStripButton(action.Caption);
            button.Click += (s, e) => Execute(action, () => RunSimpleAction(action));
            return button;
        }

        private static void RunSimpleAction(ActionBase action)
        {
            if (action is SimpleAction)
            {
                ((SimpleAction)action).DoExecute();
            }
            else if (action is PopupWindowShowAction)
            {
                ((PopupWindowShowAction)action).DoExecute();
            }
        }

        /// <summary>Operations: a split button that runs the first (or last run) item; modes: a drop-down that checks the selected item.</summary>
        private ToolStripItem CreateChoiceItem(SingleChoiceAction action)
        {
            ToolStripDropDownItem result;
            List<ChoiceActionItem> items = action.Items.Where(x => x.Active.ResultValue).ToList();
            if (action.ItemType == SingleChoiceActionItemType.ItemIsOperation && items.Count > 0)
            {
                var split = new ToolStripSplitButton(action.Caption);
                split.ButtonClick += (s, e) =>
                {
                    ChoiceActionItem run = action.DefaultItemMode == DefaultItemMode.LastExecutedItem && action.SelectedItem != null ? action.SelectedItem
                        : items.FirstOrDefault(x => x.Enabled.ResultValue && x.Items.Count == 0);
                    if (run != null)
                    {
                        Execute(action, () => action.DoExecute(run));
                    }
                };
                result = split;
            }
            else
            {
                string caption = action.Caption;
                if (action.ItemType == SingleChoiceActionItemType.ItemIsMode && action.SelectedItem != null)
                {
                    caption += ": " + action.SelectedItem.Caption;
                }
                result = new ToolStripDropDownButton(caption);
            }
            AddChoiceItems(action, result.DropDownItems, items);
            return result;
        }

        private void AddChoiceItems(SingleChoiceAction action, ToolStripItemCollection target, IEnumerable<ChoiceActionItem> items)
        {
            foreach (ChoiceActionItem item in items)
            {
                var menuItem = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled.ResultValue, Checked = action.ItemType == SingleChoiceActionItemType.ItemIsMode && item == action.SelectedItem };
                List<ChoiceActionItem> children = item.Items.Where(x => x.Active.ResultValue).ToList();
                if (children.Count > 0)
                {
                    AddChoiceItems(action, menuItem.DropDownItems, children);
                }
                else
                {
                    ChoiceActionItem chosen = item;
                    menuItem.Click += (s, e) => Execute(action, () => action.DoExecute(chosen));
                }
                target.Add(menuItem);
            }
        }

        /// <summary>A text box; Enter runs the action with the text as the action's value type.</summary>
        private ToolStripItem CreateParameterItem(ParametrizedAction action)
        {
            var box = new ToolStripTextBox { ToolTipText = action.NullValuePrompt ?? action.Caption };
            box.Text = action.Value == null ? string.Empty : Convert.ToString(action.Value, CultureInfo.CurrentCulture);
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter)
                {
                    return;
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
                Execute(action, () =>
                {
                    object value = box.Text;
                    Type type = action.ValueType == null ? null : Nullable.GetUnderlyingType(action.ValueType) ?? action.ValueType;
                    if (type != null && type != typeof(string) && type != typeof(object))
                    {
                        value = box.Text.Length == 0 ? null : Convert.ChangeType(box.Text, type, CultureInfo.CurrentCulture);
                    }
                    action.DoExecute(value);
                });
            };
            return box;
        }

        /// <summary>Asks the action's confirmation, runs it, and passes errors to the application.</summary>
        private void Execute(ActionBase action, Action run)
        {
            if (!string.IsNullOrEmpty(action.ConfirmationMessage)
                && MessageBox.Show(FindForm(), action.ConfirmationMessage, action.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            RunAction(frame.Application ?? action.Application, run);
        }

        /// <summary>Runs user-interface work; an error goes to the application's HandleException.</summary>
        public static void RunAction(XafApplication application, Action run)
        {
            try
            {
                run();
            }
            catch (Exception ex)
            {
                if (application == null)
                {
                    throw;
                }
                application.HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Shows a frame: its actions on a toolbar above, its view in the middle (made again when the
    /// frame shows another view), the "PopupActions" (OK, Cancel, Log On) as buttons below.
    /// </summary>
    public class FrameViewPanel : UserControl, IFrameTemplate
    {
        private readonly Frame frame;
        private readonly Panel content;
        private readonly FlowLayoutPanel buttons;
        private readonly ActionToolStrip bottomActions;
        private View shownView;

        public FrameViewPanel(Frame frame)
        {
            this.frame = frame;
            content = new Panel { Dock = DockStyle.Fill };
            buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Padding = new Padding(4) };
            Toolbar = new ActionToolStrip(frame, IsToolbarAction) { Dock = DockStyle.Top };
            bottomActions = new ActionToolStrip(frame, x => x.Category == "PopupActions") { Visible = false };
            bottomActions.Rebuilt += (s, e) => RebuildButtons();
            Controls.Add(content);
            Controls.Add(buttons);
            Controls.Add(Toolbar);
            RebuildButtons();
            frame.ViewChanged += (s, e) => ShowView(frame.View);
            ShowView(frame.View);
        }

        public ActionToolStrip Toolbar { get; private set; }

        /// <summary>Popups show the program's controllers' actions; popups and the logon window show the search and filter actions, and New, Edit and Save actions over a list; other frames every action.</summary>
        private bool IsToolbarAction(ActionBase action)
        {
            if (action.Category == "PopupActions" || action.Category == "ViewsNavigation" || action.Category == "ListView")
            {
                // OK/Cancel are buttons below, navigation is the accordion, a list's Open is its double click.
                return false;
            }
            if (frame.Context != TemplateContext.PopupWindow && frame.Context != TemplateContext.LogonWindow)
            {
                return true;
            }
            // The program's own controllers active in the popup show their actions there too (Send in a modal mail draft).
            if (frame.Context == TemplateContext.PopupWindow && action.Controller != null && action.Controller.GetType().Assembly != typeof(ActionBase).Assembly)
            {
                return true;
            }
            return action.Category == "Search" || action.Category == "FullTextSearch" || action.Category == "Filters"
                || ((action.Category == "ObjectsCreation" || action.Category == "Edit" || action.Category == "Save") && frame.View is ListView);
        }

        /// <summary>The button of the accept action (Enter presses it).</summary>
        public Button AcceptActionButton { get; private set; }

        /// <summary>The button of the cancel action (Escape presses it).</summary>
        public Button CancelActionButton { get; private set; }

        private void RebuildButtons()
        {
            buttons.Controls.Clear();
            AcceptActionButton = null;
            CancelActionButton = null;
            foreach (ActionBase action in bottomActions.GetActions().AsEnumerable().Reverse())
            {
                var button = new Button { Text = action.Caption, Enabled = action.Enabled.ResultValue, AutoSize = true, MinimumSize = new Size(80, 26) };
                ActionBase clicked = action;
                button.Click += (s, e) => ActionToolStrip.RunAction(frame.Application, () =>
                {
                    if (clicked is SimpleAction)
                    {
                        ((SimpleAction)clicked).DoExecute();
                    }
                    else if (clicked is PopupWindowShowAction)
                    {
                        ((PopupWindowShowAction)clicked).DoExecute();
                    }
                });
                if (action.ActionMeaning == ActionMeaning.Accept)
                {
                    AcceptActionButton = button;
                }
                else if (action.ActionMeaning == ActionMeaning.Cancel)
                {
                    CancelActionButton = button;
                }
                buttons.Controls.Add(button);
            }
            buttons.Visible = buttons.Controls.Count > 0;
            Form form = FindForm();
            if (form != null && AcceptActionButton != null)
            {
                form.AcceptButton = AcceptActionButton;
            }
            if (form != null && CancelActionButton != null)
            {
                form.CancelButton = CancelActionButton;
                CancelActionButton.DialogResult = DialogResult.None;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            RebuildButtons();
        }

        /// <summary>Puts the view's control in the middle of the panel.</summary>
        public void ShowView(View view)
        {
            if (view == shownView && content.Controls.Count > 0)
            {
                return;
            }
            shownView = view;
            foreach (Control old in content.Controls.Cast<Control>().ToList())
            {
                content.Controls.Remove(old);
            }
            if (view == null || view.IsDisposed)
            {
                return;
            }
            Control control = DevExpress.ExpressApp.Win.Layout.WinLayoutManager.GetViewControl(view);
            control.Dock = DockStyle.Fill;
            content.Controls.Add(control);
        }

        ICollection<IActionContainer> IFrameTemplate.GetContainers()
        {
            return new List<IActionContainer>();
        }

        IActionContainer IFrameTemplate.DefaultContainer
        {
            get { return null; }
        }

        void IFrameTemplate.SetView(View view)
        {
            ShowView(view);
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.Ribbon
{
    /// <summary>
    /// The main form: an MDI container with the main window's actions on top, the navigation
    /// (ShowNavigationItemAction's items as an accordion) on the left, a tab per document over the
    /// document area and the status messages below.
    /// </summary>
    public class MainRibbonFormV2 : DevExpress.XtraBars.Ribbon.RibbonForm, IWindowTemplate, IViewHolder
    {
        private readonly WinWindow window;
        private readonly TabControl documentTabs;
        private readonly DevExpress.XtraBars.Navigation.AccordionControl navigation;
        private readonly ToolStripStatusLabel statusLabel;
        private readonly List<Form> activationOrder = new List<Form>();
        private SingleChoiceAction navigationAction;
        private bool selectingTab;

        public MainRibbonFormV2()
        {
        }

        public MainRibbonFormV2(WinWindow window)
        {
            this.window = window;
            Text = window.Application != null ? window.Application.Title ?? window.Application.ApplicationName : string.Empty;
            IsMdiContainer = true;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;
            documentTabs = new TabControl { Dock = DockStyle.Top, Height = 24 };
            documentTabs.SelectedIndexChanged += DocumentTabs_SelectedIndexChanged;
            navigation = new DevExpress.XtraBars.Navigation.AccordionControl { Dock = DockStyle.Left, Width = 230 };
            navigation.ElementClick += Navigation_ElementClick;
            var splitter = new Splitter { Dock = DockStyle.Left };
            var status = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            status.Items.Add(statusLabel);
            Toolbar = new ActionToolStrip(window, x => x.Category != "ViewsNavigation" && x.Category != "PopupActions") { Dock = DockStyle.Top };
            Controls.Add(documentTabs);
            Controls.Add(splitter);
            Controls.Add(navigation);
            Controls.Add(Toolbar);
            Controls.Add(status);
            MdiChildActivate += MainForm_MdiChildActivate;
            if (DocumentArea != null)
            {
                DocumentArea.Resize += (s, e) =>
                {
                    foreach (Form document in MdiChildren)
                    {
                        FitDocument(document);
                    }
                };
            }
        }

        /// <summary>Shows the actions and the navigation of the main window's controllers (once they are activated).</summary>
        public void BindControllers()
        {
            Toolbar.Rebuild();
            var navigationController = window.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>();
            if (navigationController != null && navigationAction == null)
            {
                navigationAction = navigationController.ShowNavigationItemAction;
                navigationAction.ItemsChanged += (s, e) => BuildNavigation();
                BuildNavigation();
                navigationAction.OnCustomizeControl(navigation);
            }
        }

        public ActionToolStrip Toolbar { get; private set; }

        public View View
        {
            get { return window != null ? window.View : null; }
        }

        public bool IsSizeable { get; set; } = true;

        /// <summary>The navigation items: groups with sub-items become accordion groups.</summary>
        private void BuildNavigation()
        {
            if (IsDisposed)
            {
                return;
            }
            navigation.Elements.Clear();
            foreach (ChoiceActionItem item in navigationAction.Items.Where(x => x.Active.ResultValue))
            {
                navigation.Elements.Add(CreateElement(item));
            }
            navigation.ExpandAll();
        }

        private static DevExpress.XtraBars.Navigation.AccordionControlElement CreateElement(ChoiceActionItem item)
        {
            var element = new DevExpress.XtraBars.Navigation.AccordionControlElement(item.Items.Count > 0 ? DevExpress.XtraBars.Navigation.ElementStyle.Group : DevExpress.XtraBars.Navigation.ElementStyle.Item)
            {
                Text = item.Caption,
                Name = item.Id,
                Tag = item,
                Expanded = true
            };
            foreach (ChoiceActionItem child in item.Items.Where(x => x.Active.ResultValue))
            {
                element.Elements.Add(CreateElement(child));
            }
            return element;
        }

        private void Navigation_ElementClick(object sender, DevExpress.XtraBars.Navigation.ElementClickEventArgs e)
        {
            ChoiceActionItem item = e.Element.Tag as ChoiceActionItem;
            if (item == null || item.Items.Count > 0 || !item.Enabled.ResultValue || !navigationAction.Enabled.ResultValue)
            {
                return;
            }
            ActionToolStrip.RunAction(window.Application, () => navigationAction.DoExecute(item));
        }

        /// <summary>Shows a view's form as a document: maximized inside the main form, with a tab.</summary>
        public void AddDocument(Form form)
        {
            form.MdiParent = this;
            form.FormBorderStyle = FormBorderStyle.None;
            form.ControlBox = false;
            form.WindowState = FormWindowState.Normal;
            FitDocument(form);
            // The tab shows the document's view caption; the form's text is the window caption (view and application title).
            Func<string> tabText = () => form is IViewHolder && ((IViewHolder)form).View != null ? ((IViewHolder)form).View.Caption : form.Text;
            var page = new TabPage(tabText()) { Tag = form };
            form.TextChanged += (s, e) => page.Text = tabText();
            form.FormClosed += (s, e) =>
            {
                documentTabs.TabPages.Remove(page);
                page.Dispose();
                activationOrder.Remove(form);
                Form previous = activationOrder.LastOrDefault(x => !x.IsDisposed);
                if (previous != null)
                {
                    previous.Activate();
                }
            };
            documentTabs.TabPages.Add(page);
            form.Show();
            FitDocument(form);
            form.Activate();
        }

        /// <summary>The area where documents are shown.</summary>
        private MdiClient DocumentArea
        {
            get { return Controls.OfType<MdiClient>().FirstOrDefault(); }
        }

        /// <summary>A document covers the whole document area.</summary>
        private void FitDocument(Form form)
        {
            MdiClient area = DocumentArea;
            if (area != null && !form.IsDisposed)
            {
                form.Bounds = area.ClientRectangle;
            }
        }

        /// <summary>The document form of this main form that shows the window, if any.</summary>
        public Form FindDocument(Window documentWindow)
        {
            return MdiChildren.FirstOrDefault(x => x is IViewHolder && ((IViewHolder)x).View == documentWindow.View);
        }

        private void DocumentTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            Form form = documentTabs.SelectedTab != null ? documentTabs.SelectedTab.Tag as Form : null;
            if (form != null && !selectingTab && ActiveMdiChild != form)
            {
                form.Activate();
            }
        }

        /// <summary>Selects the active document's tab and tells the window template controller.</summary>
        private void MainForm_MdiChildActivate(object sender, EventArgs e)
        {
            Form active = ActiveMdiChild;
            if (active == null)
            {
                return;
            }
            activationOrder.Remove(active);
            activationOrder.Add(active);
            selectingTab = true;
            documentTabs.SelectedTab = documentTabs.TabPages.Cast<TabPage>().FirstOrDefault(x => x.Tag == active);
            selectingTab = false;
            FitDocument(active);
            var controller = window.GetController<DevExpress.ExpressApp.Win.SystemModule.WinWindowTemplateController>();
            if (controller != null)
            {
                ActionToolStrip.RunAction(window.Application, () => controller.RaiseDocumentActivated(
                    new DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs(new DevExpress.XtraBars.Docking2010.Views.BaseDocument(active) { Caption = active.Text })));
            }
        }

        public void SetCaption(string caption)
        {
            Text = caption;
        }

        public void SetStatus(ICollection<string> statusMessages)
        {
            statusLabel.Text = statusMessages == null ? string.Empty : string.Join("  |  ", statusMessages);
        }

        ICollection<IActionContainer> IFrameTemplate.GetContainers()
        {
            return new List<IActionContainer>();
        }

        IActionContainer IFrameTemplate.DefaultContainer
        {
            get { return null; }
        }

        void IFrameTemplate.SetView(View view)
        {
        }
    }

    /// <summary>The form of a view window: a document of the main form, or a modal popup (Enter accepts, Escape cancels).</summary>
    public class DetailRibbonFormV2 : DevExpress.XtraBars.Ribbon.RibbonForm, IWindowTemplate, IViewHolder
    {
        private readonly WinWindow window;

        public DetailRibbonFormV2()
        {
        }

        public DetailRibbonFormV2(WinWindow window)
        {
            this.window = window;
            ViewPanel = new FrameViewPanel(window) { Dock = DockStyle.Fill };
            Controls.Add(ViewPanel);
            Size = new Size(760, 560);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
        }

        public FrameViewPanel ViewPanel { get; private set; }

        public View View
        {
            get { return window != null ? window.View : null; }
        }

        public bool IsSizeable { get; set; } = true;

        public void SetCaption(string caption)
        {
            Text = caption;
        }

        public void SetStatus(ICollection<string> statusMessages)
        {
        }

        ICollection<IActionContainer> IFrameTemplate.GetContainers()
        {
            return new List<IActionContainer>();
        }

        IActionContainer IFrameTemplate.DefaultContainer
        {
            get { return null; }
        }

        void IFrameTemplate.SetView(View view)
        {
            if (ViewPanel != null)
            {
                ViewPanel.ShowView(view);
            }
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.Bars
{
    /// <summary>The detail form with bars.</summary>
    public class DetailFormV2 : DevExpress.XtraEditors.XtraForm
    {
        public DetailFormV2()
        {
        }
    }
}

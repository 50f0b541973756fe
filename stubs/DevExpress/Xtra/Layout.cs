// Stand-in for DevExpress.XtraLayout (layout control, groups, tabbed groups, items): only what NorneVio calls.
// The layout control lays its item tree out with plain panels: groups stack their items, tabbed groups become tab controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public enum LayoutType { Vertical, Horizontal }
}

namespace DevExpress.XtraLayout
{
    /// <summary>An element of a layout: an item, a group or a tabbed group.</summary>
    public class BaseLayoutItem : Component
    {
        private LayoutVisibility visibility;
        private string text;

        public string Name { get; set; } = string.Empty;
        public string Text { get { return text ?? Name; } set { text = value; Owner?.Changed(); } }
        public bool TextVisible { get; set; } = true;
        public object Tag { get; set; }
        public LayoutGroup Parent { get; internal set; }
        public virtual LayoutControl Owner { get { return Parent?.Owner; } }
        public virtual bool IsGroup { get { return false; } }

        public LayoutVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Owner?.Changed(); }
        }

        /// <summary>
        /// OnlyInCustomization counts as visible here, so such elements are shown at run time,
        /// whereas DevExpress hides them outside customization mode; only Never hides an element in
        /// this stub.
        /// </summary>
        public bool Visible { get { return visibility != LayoutVisibility.Never; } }

        /// <summary>The Windows Forms control that shows this element, sized to its preferred height.</summary>
        internal virtual Control BuildControl()
        {
            return null;
        }

        /// <summary>Whether the element takes the height left over (grids, memos, tabs with them).</summary>
        internal virtual bool Stretch { get { return false; } }
    }

    /// <summary>A labelled control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control control;
        private int controlHeight;

        /// <summary>The control; its height when given is kept, as docking in a row shrinks it.</summary>
        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                // A self-sizing label not placed yet has not taken its text's height: its preferred one counts.
                controlHeight = value == null ? 0 : value is Label && value.AutoSize ? Math.Max(value.Height, value.PreferredSize.Height) : value.Height;
                Owner?.Changed();
            }
        }
        public int TextSize { get; set; } = 120;

        internal override bool Stretch { get { return control != null && IsTall(control); } }

        internal override Control BuildControl()
        {
            if (control == null) { return null; }
            bool tall = IsTall(control);
            int height = tall ? Math.Max(200, controlHeight) : controlHeight + 6;
            control.Dock = DockStyle.Fill;
            var row = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, Height = height };
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, TextVisible ? TextSize : 0));
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            row.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            var label = new Label { Text = TextVisible ? Text : string.Empty, AutoSize = false, Dock = DockStyle.Fill, TextAlign = tall ? ContentAlignment.TopLeft : ContentAlignment.MiddleLeft };
            row.Controls.Add(label, 0, 0);
            row.Controls.Add(control, 1, 0);
            return row;
        }

        private static bool IsTall(Control control)
        {
            if (control is TextBoxBase text) { return text.Multiline; }
            return !(control is ComboBox || control is Label || control is CheckBox || control is ButtonBase || control is DateTimePicker || control is NumericUpDown || control is PictureBox && control.Height <= 40);
        }
    }

    public class LayoutGroupAppearance
    {
        private readonly AppearanceObject appearance = new AppearanceObject();

        public TextOptions TextOptions { get { return appearance.TextOptions; } }
        public Color BorderColor { get { return appearance.BorderColor; } set { appearance.BorderColor = value; } }
        public Font Font { get { return appearance.Font; } set { appearance.Font = value; } }
        public Color ForeColor { get { return appearance.ForeColor; } set { appearance.ForeColor = value; } }
        public AppearanceOptions Options { get { return appearance.Options; } }
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutGroup owner;

        public LayoutGroupItemCollection(LayoutGroup owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Parent?.Items.Remove(item);
            item.Parent = owner;
            base.InsertItem(index, item);
            owner.Owner?.Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.Owner?.Changed();
        }
    }

    /// <summary>A group of layout elements stacked vertically (or side by side when DefaultLayoutType is Horizontal).</summary>
    public class LayoutGroup : BaseLayoutItem
    {
        private bool expanded = true;

        public LayoutGroup()
        {
            Items = new LayoutGroupItemCollection(this);
            AppearanceGroup = new LayoutGroupAppearance();
            GroupBordersVisible = true;
        }

        public LayoutGroupItemCollection Items { get; private set; }
        public override bool IsGroup { get { return true; } }
        public LayoutGroupAppearance AppearanceGroup { get; private set; }
        public bool Expanded { get { return expanded; } set { expanded = value; Owner?.Changed(); } }
        public bool ExpandButtonVisible { get; set; }
        public bool ExpandOnDoubleClick { get; set; }
        /// <summary>
        /// AllowBorderColorBlending, TextLocation, HeaderButtonsLocation-free styling such as
        /// GroupStyle and the caption position are only stored, and BuildControl never reads
        /// AllowBorderColorBlending, TextLocation or GroupStyle, whereas DevExpress uses them when
        /// painting the group and its caption.
        /// </summary>
        public bool AllowBorderColorBlending { get; set; }
        public bool GroupBordersVisible { get; set; }
        public Locations TextLocation { get; set; }
        public GroupElementLocation HeaderButtonsLocation { get; set; }
        public GroupStyle GroupStyle { get; set; }
        public LayoutType DefaultLayoutType { get; set; }

        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, Control = control, Name = control?.Name ?? text };
            Items.Add(item);
            return item;
        }

        public BaseLayoutItem AddItem(BaseLayoutItem item)
        {
            Items.Add(item);
            return item;
        }

        public LayoutControlGroup AddGroup(string text)
        {
            var group = new LayoutControlGroup { Text = text, Name = text };
            Items.Add(group);
            return group;
        }

        public TabbedControlGroup AddTabbedGroup()
        {
            var group = new TabbedControlGroup();
            Items.Add(group);
            return group;
        }

        internal override bool Stretch { get { return expanded && Items.Any(i => i.Visible && i.Stretch); } }

        internal override Control BuildControl()
        {
            Control container;
            bool framed = TextVisible && GroupBordersVisible && !string.IsNullOrEmpty(Text) && Parent != null && !(Parent is TabbedGroup);
            if (framed)
            {
                container = new GroupFrame { Text = Text, BorderColor = AppearanceGroup.BorderColor };
                if (!AppearanceGroup.ForeColor.IsEmpty) { container.ForeColor = AppearanceGroup.ForeColor; }
                AddExpandButton(container);
            }
            else
            {
                container = new Panel();
            }
            if (!expanded) { container.Height = 24; return container; }
            var children = new List<KeyValuePair<BaseLayoutItem, Control>>();
            foreach (BaseLayoutItem item in Items.Where(i => i.Visible))
            {
                Control built = item.BuildControl();
                if (built != null) { children.Add(new KeyValuePair<BaseLayoutItem, Control>(item, built)); }
            }
            var table = new TableLayoutPanel { Dock = DockStyle.Fill };
            bool horizontal = DefaultLayoutType == LayoutType.Horizontal;
            // Tall elements (grids, memos) share the height left over only when the layout fills its control; else all rows keep their own height.
            bool fill = Owner == null || Owner.FillMode;
            table.ColumnCount = horizontal ? Math.Max(1, children.Count) : 1;
            table.RowCount = horizontal ? 1 : Math.Max(1, children.Count);
            int height = 0;
            for (int i = 0; i < children.Count; i++)
            {
                Control child = children[i].Value;
                int childHeight = child.Height;
                child.Dock = DockStyle.Fill;
                if (horizontal)
                {
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / children.Count));
                    table.Controls.Add(child, i, 0);
                    height = Math.Max(height, childHeight);
                }
                else
                {
                    table.RowStyles.Add(children[i].Key.Stretch && fill ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.Absolute, childHeight));
                    table.Controls.Add(child, 0, i);
                    height += childHeight;
                }
            }
            if (horizontal) { table.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); }
            if (!horizontal && !(fill && children.Any(c => c.Key.Stretch))) { table.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); table.RowCount++; }
            container.Controls.Add(table);
            container.Height = height + (framed ? 24 : 4);
            return container;
        }

        /// <summary>The header's +/- button (ExpandButtonVisible) and double click on the header (ExpandOnDoubleClick) fold the group.</summary>
        private void AddExpandButton(Control container)
        {
            // The layout is made again when Expanded changes, so the toggle runs after the click's own handling.
            MethodInvoker toggle = () => { if (container.IsHandleCreated) { container.BeginInvoke((MethodInvoker)(() => Expanded = !Expanded)); } };
            if (ExpandOnDoubleClick)
            {
                container.MouseDoubleClick += (s, e) => { if (e.Y < 20) { toggle(); } };
            }
            if (!ExpandButtonVisible) { return; }
            var button = new Label
            {
                Text = expanded ? "-" : "+",
                Size = new Size(16, 16),
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = SystemColors.Control,
                Cursor = Cursors.Hand
            };
            bool before = HeaderButtonsLocation == GroupElementLocation.BeforeText;
            button.Location = new Point(before ? 2 : container.Width - 20, 0);
            button.Anchor = before ? AnchorStyles.Top | AnchorStyles.Left : AnchorStyles.Top | AnchorStyles.Right;
            button.Click += (s, e) => toggle();
            container.Controls.Add(button);
            button.BringToFront();
        }

        /// <summary>A group box whose frame is drawn in BorderColor when one is set.</summary>
        private sealed class GroupFrame : GroupBox
        {
            public Color BorderColor { get; set; }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (BorderColor.IsEmpty || BorderColor.A == 0) { base.OnPaint(e); return; }
                Size textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
                int top = textSize.Height / 2;
                using (var pen = new Pen(BorderColor, 2))
                {
                    e.Graphics.DrawRectangle(pen, 1, top, Width - 2, Height - top - 2);
                }
                var textBounds = new Rectangle(8, 0, textSize.Width, textSize.Height);
                using (var background = new SolidBrush(BackColor)) { e.Graphics.FillRectangle(background, textBounds); }
                TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor);
            }
        }
    }

    public class LayoutControlGroup : LayoutGroup
    {
        private LayoutControl rootOwner;

        public override LayoutControl Owner { get { return rootOwner ?? base.Owner; } }

        internal void SetRootOwner(LayoutControl owner)
        {
            rootOwner = owner;
        }
    }

    /// <summary>Groups shown as pages of a tab control; each child group is a page.</summary>
    public class TabbedGroup : LayoutGroup
    {
        private int selectedTabPageIndex;
        private TabControl tabControl;

        public DefaultBoolean MultiLine { get; set; }
        /// <summary>
        /// HeaderAutoFill is stored but never read by BuildControl, so tab headers keep their
        /// standard widths here, unlike DevExpress, where it stretches the headers across the tab
        /// strip.
        /// </summary>
        public DefaultBoolean HeaderAutoFill { get; set; }

        public int SelectedTabPageIndex
        {
            get { return selectedTabPageIndex; }
            set
            {
                selectedTabPageIndex = value;
                if (tabControl != null && value >= 0 && value < tabControl.TabPages.Count) { tabControl.SelectedIndex = value; }
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public LayoutGroup SelectedTabPage
        {
            get { return selectedTabPageIndex >= 0 && selectedTabPageIndex < TabPages.Count ? TabPages[selectedTabPageIndex] : null; }
            set { SelectedTabPageIndex = TabPages.IndexOf(value); }
        }

        /// <summary>
        /// Each read builds a new list from the group's child groups, so adding to or removing from
        /// it leaves the group unchanged, unlike DevExpress, where TabPages is the group's own live
        /// page collection; pages have to be added through Items or AddItem here.
        /// </summary>
        public List<LayoutGroup> TabPages { get { return Items.OfType<LayoutGroup>().ToList(); } }

        public event EventHandler SelectedPageChanged;

        internal override bool Stretch { get { return TabPages.Any(p => p.Visible && p.Stretch); } }

        internal override Control BuildControl()
        {
            tabControl = new TabControl { Multiline = MultiLine == DefaultBoolean.True };
            int height = 60;
            foreach (LayoutGroup page in TabPages.Where(p => p.Visible))
            {
                var tabPage = new TabPage(page.Text);
                Control content = page.BuildControl();
                if (content != null)
                {
                    // The page's own height is read before docking sizes it to the page.
                    height = Math.Max(height, content.Height + 30);
                    content.Dock = DockStyle.Fill;
                    tabPage.Controls.Add(content);
                }
                tabControl.TabPages.Add(tabPage);
            }
            tabControl.Height = height;
            if (selectedTabPageIndex >= 0 && selectedTabPageIndex < tabControl.TabPages.Count) { tabControl.SelectedIndex = selectedTabPageIndex; }
            tabControl.SelectedIndexChanged += (s, e) =>
            {
                selectedTabPageIndex = tabControl.SelectedIndex;
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            };
            return tabControl;
        }
    }

    public class TabbedControlGroup : TabbedGroup
    {
    }

    /// <summary>Hosts controls in labelled rows, groups and tabs built from its Root group.</summary>
    public class LayoutControl : Panel
    {
        private int updateCount;

        public LayoutControl()
        {
            Root = new LayoutControlGroup { Name = "Root", TextVisible = false };
            Root.SetRootOwner(this);
            AutoScroll = true;
            RegisterForWheel();
        }

        public LayoutControlGroup Root { get; private set; }

        /// <summary>Every element of the layout, the root group included.</summary>
        public List<BaseLayoutItem> Items
        {
            get
            {
                var result = new List<BaseLayoutItem>();
                Collect(Root, result);
                return result;
            }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0) { updateCount--; }
            if (updateCount == 0) { Rebuild(); }
        }

        public LayoutControlItem AddItem(string text, Control control)
        {
            return Root.AddItem(text, control);
        }

        public LayoutControlGroup AddGroup(string text)
        {
            return Root.AddGroup(text);
        }

        internal void Changed()
        {
            if (updateCount == 0 && IsHandleCreated) { Rebuild(); }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Rebuild();
            base.OnHandleCreated(e);
        }

        /// <summary>Lays the element tree out again.</summary>
        public void Rebuild()
        {
            SuspendLayout();
            foreach (Control old in Controls.Cast<Control>().ToList())
            {
                DetachHostedControls(old);
                Controls.Remove(old);
                old.Dispose();
            }
            FillMode = false;
            Control content = Root.BuildControl();
            naturalHeight = content != null ? content.Height : 0;
            if (content != null && Root.Stretch && naturalHeight <= ClientSize.Height)
            {
                DetachHostedControls(content);
                content.Dispose();
                FillMode = true;
                content = Root.BuildControl();
            }
            if (content != null)
            {
                content.Dock = FillMode ? DockStyle.Fill : DockStyle.Top;
                Controls.Add(content);
            }
            ResumeLayout(true);
        }

        /// <summary>Whether the layout fills the control (it fits); otherwise it keeps its own height and scrolls.</summary>
        internal bool FillMode { get; private set; }

        private int naturalHeight;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (IsHandleCreated && updateCount == 0 && Root.Stretch && naturalHeight > 0 && FillMode != (naturalHeight <= ClientSize.Height))
            {
                Rebuild();
            }
        }

        /// <summary>
        /// The wheel scrolls the layout under the pointer (the system sends it to the focused control,
        /// which may be anywhere on the form), unless the control under the pointer scrolls itself.
        /// </summary>
        private sealed class WheelFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != 0x020A) { return false; }
                Control focused = Control.FromChildHandle(m.HWnd);
                Point pointer = Control.MousePosition;
                LayoutControl target = null;
                lock (live)
                {
                    live.RemoveAll(x => !x.IsAlive);
                    foreach (LayoutControl layout in live.Select(x => x.Target).OfType<LayoutControl>())
                    {
                        if (layout.IsDisposed || !layout.IsHandleCreated || !layout.Visible || !layout.VerticalScroll.Visible) { continue; }
                        if (focused != null && layout.TopLevelControl != focused.TopLevelControl) { continue; }
                        if (!layout.RectangleToScreen(layout.ClientRectangle).Contains(pointer)) { continue; }
                        if (target == null || target.Contains(layout)) { target = layout; }
                    }
                }
                if (target == null) { return false; }
                for (Control under = target.GetChildAtPoint(target.PointToClient(pointer)); under != null; under = under.GetChildAtPoint(under.PointToClient(pointer)))
                {
                    if (ScrollsItself(under)) { return false; }
                }
                int delta = (short)((long)m.WParam >> 16);
                target.AutoScrollPosition = new Point(-target.AutoScrollPosition.X, Math.Max(0, -target.AutoScrollPosition.Y - delta));
                return true;
            }

            private static bool ScrollsItself(Control control)
            {
                return control is DataGridView || control is ListBox || control is TreeView || (control is TextBoxBase && ((TextBoxBase)control).Multiline);
            }
        }

        private static readonly List<WeakReference> live = new List<WeakReference>();
        private static WheelFilter wheelFilter;

        private void RegisterForWheel()
        {
            lock (live)
            {
                live.Add(new WeakReference(this));
                if (wheelFilter == null)
                {
                    wheelFilter = new WheelFilter();
                    Application.AddMessageFilter(wheelFilter);
                }
            }
        }

        /// <summary>Takes the hosted editors out of the old panels so disposing the panels spares them.</summary>
        private void DetachHostedControls(Control container)
        {
            var hosted = new HashSet<Control>(Items.OfType<LayoutControlItem>().Select(i => i.Control).Where(c => c != null));
            Detach(container, hosted);
        }

        private static void Detach(Control container, HashSet<Control> hosted)
        {
            foreach (Control child in container.Controls.Cast<Control>().ToList())
            {
                if (hosted.Contains(child)) { container.Controls.Remove(child); }
                else { Detach(child, hosted); }
            }
        }

        private static void Collect(LayoutGroup group, List<BaseLayoutItem> result)
        {
            result.Add(group);
            foreach (BaseLayoutItem item in group.Items)
            {
                if (item is LayoutGroup child) { Collect(child, result); }
                else { result.Add(item); }
            }
        }
    }
}

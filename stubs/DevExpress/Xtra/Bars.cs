// Stand-in for DevExpress.XtraBars (bar items, bar manager, radial menu, ribbon, accordion, document manager views): only what NorneVio calls.
// The ribbon is a menu strip: pages are top-level menus, their groups' links are the menu entries.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
    }

    public class BarItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        /// <summary>
        /// Hovered is only stored: CreateMenuItem copies just Normal's back colour and font to the
        /// menu entry. DevExpress applies the Hovered appearance while the pointer is over the
        /// item.
        /// </summary>
        public AppearanceObject Hovered { get; } = new AppearanceObject();
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command of bars, menus and the ribbon.</summary>
    public class BarItem : Component
    {
        private string caption;

        public BarItem()
        {
            ImageOptions = new BarItemImageOptions();
            ItemAppearance = new BarItemAppearances();
            Enabled = true;
        }

        public string Caption { get { return caption; } set { caption = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public string Name { get; set; }
        public int Id { get; set; }
        public bool Enabled { get; set; }
        public BarManager Manager { get; set; }
        public BarItemImageOptions ImageOptions { get; private set; }
        public BarItemAppearances ItemAppearance { get; private set; }
        public BarShortcut ItemShortcut { get; set; }
        public Image Glyph { get { return ImageOptions.Image; } set { ImageOptions.Image = value; } }
        public Image LargeGlyph { get { return ImageOptions.LargeImage; } set { ImageOptions.LargeImage = value; } }

        public event ItemClickEventHandler ItemClick;
        internal event EventHandler Changed;

        public void PerformClick()
        {
            if (Enabled) { ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
        }

        /// <summary>A menu entry for this item; sub items get their links as entries.</summary>
        internal virtual ToolStripItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(Caption ?? Name ?? string.Empty, Glyph ?? LargeGlyph) { Enabled = Enabled };
            if (ItemShortcut != null && ItemShortcut.Key != Keys.None)
            {
                try { menuItem.ShortcutKeys = ItemShortcut.Key; }
                catch (InvalidEnumArgumentException) { }
            }
            if (!ItemAppearance.Normal.BackColor.IsEmpty) { menuItem.BackColor = ItemAppearance.Normal.BackColor; }
            if (ItemAppearance.Normal.Options.UseFont) { menuItem.Font = ItemAppearance.Normal.Font; }
            menuItem.Click += (s, e) => PerformClick();
            return menuItem;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
            manager?.Items.Add(this);
        }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
    }

    /// <summary>A static text, as on a status bar.</summary>
    public class BarStaticItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links) { Add(link); }
        }
    }

    /// <summary>An item opening a sub menu of its links.</summary>
    public class BarSubItem : BarItem
    {
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        internal override ToolStripItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(Caption ?? Name ?? string.Empty, Glyph ?? ImageOptions.LargeImage) { Enabled = Enabled };
            foreach (LinkPersistInfo link in LinksPersistInfo) { menuItem.DropDownItems.Add(link.Item.CreateMenuItem()); }
            return menuItem;
        }
    }

    public class BarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items) { Add(item); }
        }
    }

    /// <summary>Keeps the bar items of a form.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Items = new BarItems();
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        public BarItems Items { get; private set; }
        public int MaxItemId { get; set; }
        /// <summary>
        /// Form and MaxItemId are only stored in this stub. In DevExpress, Form names the control
        /// whose bars and item shortcuts the manager serves. Here an item's shortcut works only as
        /// the ShortcutKeys of a menu entry built from it.
        /// </summary>
        public Control Form { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (BarItem item in Items) { item.Manager = this; }
        }
    }

    /// <summary>A round menu; here a context menu of its links shown at a point.</summary>
    public class RadialMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip menu;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public Image Glyph { get; set; }
        /// <summary>
        /// Glyph and AllowGlyphSkinning are stored but never drawn, because the menu is a plain
        /// context menu. DevExpress draws the Glyph in the middle of the round menu.
        /// </summary>
        public bool AllowGlyphSkinning { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        /// <summary>
        /// autoExpand is ignored: the links always appear at once as a context menu at the point.
        /// In DevExpress, false shows the round menu collapsed until it is clicked.
        /// </summary>
        public void ShowPopup(Point screenPoint, bool autoExpand)
        {
            Collapse(false, false);
            menu = new ContextMenuStrip();
            foreach (LinkPersistInfo link in LinksPersistInfo) { menu.Items.Add(link.Item.CreateMenuItem()); }
            menu.Show(screenPoint);
        }

        public void Collapse(bool collapseSubMenu, bool hidePopup)
        {
            if (menu == null) { return; }
            menu.Close();
            menu.Dispose();
            menu = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Collapse(true, true); }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonFormStyle { Default, Standard, Ribbon }

    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, Office2019, OfficeUniversal }

    public class RibbonPageGroupItemLinkCollection : Collection<BarItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup()
        {
            ItemLinks = new RibbonPageGroupItemLinkCollection();
            ItemLinks.Changed += (s, e) => Page?.Ribbon?.RebuildMenu();
        }

        public RibbonPageGroup(string text) : this()
        {
            Text = text;
        }

        public string Text { get; set; }
        /// <summary>
        /// Stored only. A group turns into a run of menu entries with no caption of its own, so no
        /// caption button can be shown. DevExpress shows the button in the group's caption when
        /// this is true.
        /// </summary>
        public bool ShowCaptionButton { get; set; } = true;
        public RibbonPageGroupItemLinkCollection ItemLinks { get; private set; }
        public RibbonPage Page { get; internal set; }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage page;

        public RibbonPageGroupCollection(RibbonPage page)
        {
            this.page = page;
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            item.Page = page;
            base.InsertItem(index, item);
            page.Ribbon?.RebuildMenu();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
            page.Ribbon?.RebuildMenu();
        }
    }

    public class RibbonPage : Component
    {
        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
        }

        public RibbonPage(string text) : this()
        {
            Text = text;
        }

        public string Text { get; set; }
        public string Name { get; set; } = string.Empty;
        public RibbonPageGroupCollection Groups { get; private set; }
        public RibbonControl Ribbon { get; internal set; }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl ribbon;

        public RibbonPageCollection(RibbonControl ribbon)
        {
            this.ribbon = ribbon;
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            item.Ribbon = ribbon;
            base.InsertItem(index, item);
            ribbon?.RebuildMenu();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Ribbon = null;
            base.RemoveItem(index);
            ribbon?.RebuildMenu();
        }
    }

    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        public RibbonPageChangingEventArgs(RibbonPage page)
        {
            Page = page;
        }

        public RibbonPage Page { get; private set; }
    }

    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);

    public class RibbonMergeEventArgs : EventArgs
    {
        public RibbonMergeEventArgs(RibbonControl mergeOwner, RibbonControl mergedChild)
        {
            MergeOwner = mergeOwner;
            MergedChild = mergedChild;
        }

        public RibbonControl MergeOwner { get; private set; }
        public RibbonControl MergedChild { get; private set; }
    }

    public delegate void RibbonMergeEventHandler(object sender, RibbonMergeEventArgs e);

    /// <summary>The ribbon as a menu strip. Merging a child ribbon adds its pages as merged pages.</summary>
    public class RibbonControl : MenuStrip
    {
        private RibbonPage selectedPage;
        private RibbonControl mergedRibbon;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Manager = new BarManager();
            Dock = DockStyle.Top;
        }

        public RibbonPageCollection Pages { get; private set; }
        public List<RibbonPage> MergedPages { get; } = new List<RibbonPage>();
        public BarManager Manager { get; private set; }

        /// <summary>
        /// Setting a page raises SelectedPageChanging and stores the page, but nothing on the strip
        /// changes. The DevExpress ribbon switches to show that page's groups. Here the selection
        /// also changes when a page's menu is opened.
        /// </summary>
        public RibbonPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (selectedPage == value) { return; }
                var args = new RibbonPageChangingEventArgs(value);
                SelectedPageChanging?.Invoke(this, args);
                if (args.Cancel) { return; }
                selectedPage = value;
            }
        }

        public event RibbonPageChangingEventHandler SelectedPageChanging;
        public event RibbonMergeEventHandler Merge;
        public event RibbonMergeEventHandler UnMerge;

        public void MergeRibbon(RibbonControl child)
        {
            if (child == null) { return; }
            UnMergeRibbon();
            mergedRibbon = child;
            MergedPages.AddRange(child.Pages);
            RebuildMenu();
            Merge?.Invoke(this, new RibbonMergeEventArgs(this, child));
        }

        public void UnMergeRibbon()
        {
            if (mergedRibbon == null) { return; }
            RibbonControl child = mergedRibbon;
            mergedRibbon = null;
            MergedPages.Clear();
            RebuildMenu();
            UnMerge?.Invoke(this, new RibbonMergeEventArgs(this, child));
        }

        internal void RebuildMenu()
        {
            Items.Clear();
            foreach (RibbonPage page in Pages.Concat(MergedPages))
            {
                RibbonPage current = page;
                var pageItem = new ToolStripMenuItem(page.Text ?? page.Name);
                pageItem.DropDownOpening += (s, e) => SelectedPage = current;
                foreach (RibbonPageGroup group in page.Groups)
                {
                    if (pageItem.DropDownItems.Count > 0) { pageItem.DropDownItems.Add(new ToolStripSeparator()); }
                    foreach (BarItem item in group.ItemLinks) { pageItem.DropDownItems.Add(item.CreateMenuItem()); }
                }
                Items.Add(pageItem);
            }
            if (selectedPage == null || !Pages.Concat(MergedPages).Contains(selectedPage)) { selectedPage = Pages.FirstOrDefault(); }
        }
    }

    /// <summary>A form with a ribbon at the top.</summary>
    public class RibbonForm : DevExpress.XtraEditors.XtraForm
    {
        private RibbonControl ribbon;

        public RibbonControl Ribbon
        {
            get
            {
                if (ribbon == null)
                {
                    ribbon = new RibbonControl();
                    Controls.Add(ribbon);
                    MainMenuStrip = ribbon;
                }
                return ribbon;
            }
            set
            {
                if (ribbon != null) { Controls.Remove(ribbon); }
                ribbon = value;
                if (ribbon != null)
                {
                    Controls.Add(ribbon);
                    MainMenuStrip = ribbon;
                }
            }
        }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public enum ScrollBarMode { Default, Auto, Fluent, Hidden, Touch }

    public enum ExpandElementMode { Default, Single, Multiple }

    public enum ElementStyle { Group, Item }

    /// <summary>An element of the accordion: a group with child elements or an item.</summary>
    public class AccordionControlElement : Component
    {
        public AccordionControlElement()
        {
        }

        public AccordionControlElement(ElementStyle style) : this()
        {
            Style = style;
        }

        public string Text { get; set; }
        public string Name { get; set; }
        public ElementStyle Style { get; set; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        /// <summary>
        /// Not shown: AddNode gives the tree node only the text. The DevExpress accordion draws an
        /// element's image beside its text.
        /// </summary>
        public Image Image { get; set; }
        public List<AccordionControlElement> Elements { get; } = new List<AccordionControlElement>();
    }

    /// <summary>Navigation accordion shown as a tree of its elements.</summary>
    public class AccordionControl : TreeView
    {
        private readonly ObservableCollection<AccordionControlElement> elements = new ObservableCollection<AccordionControlElement>();

        public AccordionControl()
        {
            elements.CollectionChanged += (s, e) => RebuildTree();
            HideSelection = false;
            AfterSelect += (s, e) =>
            {
                if (e.Node?.Tag is AccordionControlElement element) { ElementClick?.Invoke(this, new ElementClickEventArgs(element)); }
            };
        }

        public ObservableCollection<AccordionControlElement> Elements { get { return elements; } }
        /// <summary>
        /// ExpandGroupOnHeaderClick and ScrollBarMode are stored only. The tree expands a node
        /// through its plus sign or a double click and always uses the standard scroll bars,
        /// whatever these hold.
        /// </summary>
        public bool ExpandGroupOnHeaderClick { get; set; }
        public ExpandElementMode ExpandElementMode { get; set; }
        public ScrollBarMode ScrollBarMode { get; set; }

        public event ElementClickEventHandler ElementClick;

        public new void CollapseAll()
        {
            foreach (AccordionControlElement element in elements) { element.Expanded = false; }
            base.CollapseAll();
        }

        /// <summary>Shows the elements again after they were changed.</summary>
        public void RebuildTree()
        {
            BeginUpdate();
            Nodes.Clear();
            foreach (AccordionControlElement element in elements) { AddNode(Nodes, element); }
            EndUpdate();
        }

        private static void AddNode(TreeNodeCollection nodes, AccordionControlElement element)
        {
            if (!element.Visible) { return; }
            TreeNode node = nodes.Add(element.Text ?? element.Name ?? string.Empty);
            node.Tag = element;
            foreach (AccordionControlElement child in element.Elements) { AddNode(node.Nodes, child); }
            if (element.Expanded) { node.Expand(); }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (ExpandElementMode != ExpandElementMode.Single || e.Node == null) { return; }
            TreeNodeCollection siblings = e.Node.Parent == null ? Nodes : e.Node.Parent.Nodes;
            foreach (TreeNode sibling in siblings)
            {
                if (sibling != e.Node && sibling.IsExpanded) { sibling.Collapse(); }
            }
        }
    }

    public class ElementClickEventArgs : EventArgs
    {
        public ElementClickEventArgs(AccordionControlElement element)
        {
            Element = element;
        }

        public AccordionControlElement Element { get; private set; }
    }

    public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    /// <summary>A document (child form) of the document manager.</summary>
    public class BaseDocument
    {
        public BaseDocument(Control control)
        {
            Control = control;
        }

        public Control Control { get; private set; }
        public Form Form { get { return Control as Form; } }
        public string Caption { get; set; }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(BaseDocument document)
        {
            Document = document;
        }

        public BaseDocument Document { get; private set; }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    /// <summary>How the document manager shows its documents.</summary>
    public abstract class BaseView : Component
    {
        public List<BaseDocument> Documents { get; } = new List<BaseDocument>();
        public BaseDocument ActiveDocument { get; set; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class DocumentProperties
    {
        /// <summary>
        /// Stored only, since this view draws no tabs. DevExpress uses it to limit the width of a
        /// document's tab.
        /// </summary>
        public int MaxTabWidth { get; set; }
        public bool AllowClose { get; set; } = true;
    }

    /// <summary>Shows documents as tabs.</summary>
    public class TabbedView : BaseView
    {
        public DocumentProperties DocumentProperties { get; } = new DocumentProperties();
    }
}

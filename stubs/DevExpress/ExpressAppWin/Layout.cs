// Stand-in for DevExpress.ExpressApp.Win.Layout (detail and dashboard view layout on a layout control): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraLayout;

namespace DevExpress.ExpressApp.Win.Layout
{
    /// <summary>The layout control of detail and dashboard views.</summary>
    public class XafLayoutControl : DevExpress.XtraLayout.LayoutControl
    {
        public XafLayoutControl()
        {
        }
    }

    /// <summary>Layout group node with the Windows Forms settings.</summary>
    public interface IModelWinLayoutGroup : IModelLayoutGroup
    {
    }

    public class ItemCreatedEventArgs : EventArgs
    {
        public ItemCreatedEventArgs(IModelViewLayoutElement modelLayoutElement, DevExpress.XtraLayout.BaseLayoutItem item)
        {
            ModelLayoutElement = modelLayoutElement;
            Item = item;
        }

        public IModelViewLayoutElement ModelLayoutElement { get; private set; }
        public DevExpress.XtraLayout.BaseLayoutItem Item { get; private set; }
    }

    /// <summary>
    /// Builds the layout control of a composite view from its model layout: groups, tabbed groups
    /// (one page per group) and labelled items; nested list views come with their own toolbar.
    /// Without a model layout the items are stacked in order.
    /// </summary>
    public class WinLayoutManager : DevExpress.ExpressApp.Layout.LayoutManager
    {
        private XafLayoutControl container;

        public WinLayoutManager()
        {
        }

        /// <summary>The layout control this manager fills.</summary>
        public new XafLayoutControl Container
        {
            get
            {
                if (container == null)
                {
                    container = new XafLayoutControl();
                    base.Container = container;
                }
                return container;
            }
        }

        public event EventHandler<ItemCreatedEventArgs> ItemCreated;

        protected virtual void OnItemCreated(ItemCreatedEventArgs args)
        {
            EventHandler<ItemCreatedEventArgs> handler = ItemCreated;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Creates the items' controls and lays them out (once: later calls return the same control).</summary>
        public override object LayoutControls(IModelNode layoutInfo, IEnumerable<ViewItem> viewItems)
        {
            if (container != null && container.Root.Items.Count > 0)
            {
                return container;
            }
            List<ViewItem> items = viewItems.ToList();
            XafLayoutControl layout = Container;
            layout.BeginUpdate();
            try
            {
                IModelViewLayout model = layoutInfo as IModelViewLayout;
                if (model != null && model.Count > 0)
                {
                    AddElements(layout.Root, model, items);
                }
                else
                {
                    foreach (ViewItem item in items)
                    {
                        AddItem(layout.Root, null, item);
                    }
                }
            }
            finally
            {
                layout.EndUpdate();
            }
            return layout;
        }

        public override void BreakLinksToControls()
        {
            container = null;
            base.BreakLinksToControls();
        }

        private static IEnumerable<T> Ordered<T>(IEnumerable<T> nodes) where T : IModelNode
        {
            return nodes.Select((x, i) => new { Node = x, Position = i }).OrderBy(x => x.Node.Index ?? x.Position).Select(x => x.Node);
        }

        private void AddElements(LayoutGroup parent, IEnumerable<IModelViewLayoutElement> elements, List<ViewItem> items)
        {
            foreach (IModelViewLayoutElement element in Ordered(elements))
            {
                BaseLayoutItem created = null;
                IModelTabbedGroup tabbed = element as IModelTabbedGroup;
                IModelLayoutGroup group = element as IModelLayoutGroup;
                IModelLayoutViewItem viewItem = element as IModelLayoutViewItem;
                if (tabbed != null)
                {
                    TabbedControlGroup tabs = parent.AddTabbedGroup();
                    tabs.Name = tabbed.Id;
                    tabs.MultiLine = tabbed.MultiLine ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.Default;
                    foreach (IModelLayoutGroup page in Ordered(tabbed))
                    {
                        LayoutControlGroup pageGroup = tabs.AddGroup(page.Caption ?? page.Id);
                        pageGroup.Name = page.Id;
                        AddElements(pageGroup, page, items);
                        OnItemCreated(new ItemCreatedEventArgs(page, pageGroup));
                    }
                    created = tabs;
                }
                else if (group != null)
                {
                    LayoutControlGroup child = parent.AddGroup(group.Caption ?? group.Id);
                    child.Name = group.Id;
                    child.TextVisible = group.ShowCaption ?? false;
                    // Groups stack their elements unless the model sets them side by side.
                    bool horizontal = group.HasValue("Direction") && group.Direction == DevExpress.ExpressApp.Layout.FlowDirection.Horizontal;
                    child.DefaultLayoutType = horizontal ? DevExpress.XtraLayout.Utils.LayoutType.Horizontal : DevExpress.XtraLayout.Utils.LayoutType.Vertical;
                    AddElements(child, group, items);
                    created = child;
                }
                else if (viewItem != null)
                {
                    string id = viewItem.ViewItem != null ? viewItem.ViewItem.Id : viewItem.Id;
                    created = AddItem(parent, viewItem, items.FirstOrDefault(x => x.Id == id));
                }
                if (created != null)
                {
                    OnItemCreated(new ItemCreatedEventArgs(element, created));
                }
            }
        }

        /// <summary>A labelled row for the item's control (a nested list with its toolbar, a text as a label).</summary>
        private static LayoutControlItem AddItem(LayoutGroup parent, IModelLayoutViewItem model, ViewItem item)
        {
            Control control = CreateItemControl(item);
            if (control == null)
            {
                return null;
            }
            bool captioned = !(item is ListPropertyEditor || item is StaticText || item is ControlViewItem || item is DashboardViewItem
                || item is DevExpress.ExpressApp.Win.Editors.BooleanPropertyEditor);
            string caption = item.Caption ?? (model != null ? model.Caption : null) ?? item.Id;
            LayoutControlItem layoutItem = parent.AddItem(caption, control);
            layoutItem.Name = model != null ? model.Id : item.Id;
            layoutItem.TextVisible = captioned && (model == null || model.ShowCaption != false);
            return layoutItem;
        }

        /// <summary>The control a view item shows in a layout; read-only while its view allows no editing.</summary>
        private static Control CreateItemControl(ViewItem item)
        {
            if (item == null)
            {
                return null;
            }
            item.CreateControl();
            ListPropertyEditor list = item as ListPropertyEditor;
            if (list != null && list.Frame != null)
            {
                return new DevExpress.ExpressApp.Win.Templates.FrameViewPanel(list.Frame) { Height = 260 };
            }
            // A dashboard item shows its inner view with the inner frame's actions above it, unless its model hides
            // the toolbar (by default shown over list views).
            DashboardViewItem dashboardItem = item as DashboardViewItem;
            if (dashboardItem != null && dashboardItem.Model != null && dashboardItem.Frame != null && dashboardItem.InnerView != null
                && (dashboardItem.Model.ActionsToolbarVisibility == DevExpress.ExpressApp.Model.ActionsToolbarVisibility.Show
                    || (dashboardItem.Model.ActionsToolbarVisibility == DevExpress.ExpressApp.Model.ActionsToolbarVisibility.Default && dashboardItem.InnerView is DevExpress.ExpressApp.ListView)))
            {
                return new DevExpress.ExpressApp.Win.Templates.FrameViewPanel(dashboardItem.Frame);
            }
            PropertyEditor editor = item as PropertyEditor;
            if (editor != null && item.View != null)
            {
                CompositeView view = item.View;
                editor.AllowEdit["ViewAllowEdit"] = view.AllowEdit.ResultValue;
                view.AllowEdit.ResultValueChanged += (s, e) => editor.AllowEdit["ViewAllowEdit"] = view.AllowEdit.ResultValue;
            }
            if (item.Control is string)
            {
                return new Label { Text = (string)item.Control, AutoSize = true };
            }
            return item.Control as Control;
        }

        /// <summary>
        /// The Windows Forms control that shows a view: the one it creates, else (for composite
        /// views) a layout of its items made by a WinLayoutManager, else a label with its caption.
        /// </summary>
        public static Control GetViewControl(View view)
        {
            CompositeView composite = view as CompositeView;
            if (composite != null && !view.IsControlCreated && composite.LayoutManager == null)
            {
                // A view made without the application's layout manager is laid out by one too.
                composite.LayoutManager = new WinLayoutManager();
            }
            view.CreateControls();
            Control control = view.Control as Control;
            if (control == null && composite != null && composite.LayoutManager != null)
            {
                control = composite.LayoutManager.Container as Control;
            }
            return control ?? new Label { Text = view.Caption, Dock = DockStyle.Top };
        }
    }
}

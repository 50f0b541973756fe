/*
 * Customizes the Windows dashboard views and the dashboard configuration tree. As layout items are
 * created, DashboardControllerWin records the model settings of expandable groups, keyed by item
 * name. It applies those settings, along with coloured borders, when the layout control's handle
 * is created, and writes the expanded state back when the view model is saved.
 * DashboardConfigurationListControllerWin fills in Windows-specific control types and group
 * defaults in the model, and turns the configuration tree list into a drag-and-drop editor for
 * item parents and order. DashboardControllerWinNested reapplies the group styling on demand
 * through the Win controller of the same frame.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using NorneVio.Module.Controllers.Dashboard;
using NorneVio.Module.ModelExtenders;
using NorneVio.Module.Win.Controls;
using NorneVio.Module.Win.Extenders;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.TreeListEditors.Win;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Controllers.Dashboard
{
    /// <summary>
    /// Also registers the layout group extender interface with the application model through
    /// IModelExtender.
    /// </summary>
    public class DashboardControllerWin : DevExpress.ExpressApp.ViewController<DevExpress.ExpressApp.DashboardView>, IModelExtender
    {
        private DashboardNotepad controlNotepad;
        WinLayoutManager winLayoutManager;
        private EarningsChart controlEarnings;
        private IContainer components;
        /// <summary>
        /// Maps a layout item name to the model extender of its expandable group. It is filled
        /// during item creation, read when the handle is created and when the model is saved, and
        /// cleared on deactivation.
        /// </summary>
        Dictionary<string, IModelWinLayoutGroupExtender> itemToWinModelLayoutGroupExtenderMap = new Dictionary<string, IModelWinLayoutGroupExtender>();

        public DashboardControllerWin()
        {
            InitializeComponent();
            // Semicolon-separated ids of the dashboard views, in one-column and multi-column form,
            // on which this controller activates.
            TargetViewId = "Dashboard;DashboardTranslator;DashboardManager;DashboardOneColumn;DashboardTranslatorOneColumn;DashboardManagerOneColumn";
        }

        protected override void OnActivated()
        {

            base.OnActivated();
            winLayoutManager = View.LayoutManager as WinLayoutManager;
            if (winLayoutManager != null)
            {
                // Recording groups as their items are created lets the handle-created step look
                // them up by name.
                winLayoutManager.ItemCreated += new EventHandler<ItemCreatedEventArgs>(WinLayoutManager_ItemCreated);
                if (winLayoutManager.Container != null)
                {
                    winLayoutManager.Container.HandleCreated += Container_HandleCreated;
                }
                // On model save, the user's current collapse state is copied back into the model.
                View.ModelSaved += View_ModelSaved;
            }
            // Reloading the object space refreshes the earnings chart, if one was found among the
            // view items.
            ObjectSpace.Reloaded += ObjectSpace_Reloaded;
        }

        /// <summary>
        /// Public so that DashboardControllerWinNested can call it directly with the layout
        /// container as sender. The sender must be a LayoutControl.
        /// </summary>
        public void Container_HandleCreated(object sender, EventArgs e)
        {
            LayoutControl control = (DevExpress.XtraLayout.LayoutControl)sender;
            // BeginUpdate and EndUpdate batch all the group changes into a single relayout.
            control.BeginUpdate();
            foreach (BaseLayoutItem item in control.Items)
            {
                if (item is LayoutControlGroup)
                {
                    LayoutGroup group = (LayoutGroup)item;
                    // Only groups recorded as expandable receive their stored expanded state,
                    // header button location, caption location and alignment. They also get an
                    // expand button and expand on double-click.
                    if (itemToWinModelLayoutGroupExtenderMap.ContainsKey(item.Name))
                    {
                        group.Expanded = itemToWinModelLayoutGroupExtenderMap[item.Name].Expanded;
                        group.HeaderButtonsLocation = itemToWinModelLayoutGroupExtenderMap[item.Name].HeaderButtonsLocation;
                        group.ExpandButtonVisible = true;
                        group.ExpandOnDoubleClick = true;
                        group.TextLocation = itemToWinModelLayoutGroupExtenderMap[item.Name].TextLocation;
                        group.AppearanceGroup.TextOptions.HAlignment = itemToWinModelLayoutGroupExtenderMap[item.Name].CaptionHAlignment;
                    }
                    // A group that holds exactly one item takes its border colour from that item's
                    // model node.
                    if (group.Items.Count == 1)
                    {
                        string id = group.Items[0].Name;
                        // Layout item names may carry a suffix in parentheses, and the text before
                        // the first "(" is the view item id; for example, "Notepad(x)" becomes
                        // "Notepad".
                        if (id.Contains("("))
                        {
                            int i = id.IndexOf('(');
                            id = id.Substring(0, i);
                        }
                        IModelViewItem viewItem = View.Model.Items.FirstOrDefault(x => x.Id == id);
                        // Dashboard view items and control items each carry their own Color
                        // extender. Any other item leaves the border colour unchanged.
                        if (viewItem != null && viewItem is IModelDashboardViewItemExtender)
                        {
                            group.AppearanceGroup.BorderColor = ((IModelDashboardViewItemExtender)viewItem).Color;
                        }
                        else if (viewItem != null && viewItem is IModelControlDetailItemExtender)
                        {
                            group.AppearanceGroup.BorderColor = ((IModelControlDetailItemExtender)viewItem).Color;
                        }
                        // Blending is enabled for every single-item group, even when no colour was
                        // found.
                        group.AllowBorderColorBlending = true;
                    }
                }
            }
            control.EndUpdate();
        }

        private void WinLayoutManager_ItemCreated(object sender, ItemCreatedEventArgs e)
        {
            if (e.ModelLayoutElement is IModelWinLayoutGroup && ((IModelWinLayoutGroupExtender)e.ModelLayoutElement).Expandable)
            {
                // Dictionary.Add throws on a duplicate name. The map is cleared in OnDeactivated,
                // so a rebuilt layout starts with an empty map.
                itemToWinModelLayoutGroupExtenderMap.Add(e.Item.Name, ((IModelWinLayoutGroupExtender)e.ModelLayoutElement));
            }
        }

        private void View_ModelSaved(object sender, EventArgs e)
        {
            // Only groups present in the map are written back, so non-expandable groups never
            // change the model.
            foreach (BaseLayoutItem item in winLayoutManager.Container.Items)
            {
                if (item is LayoutControlGroup && itemToWinModelLayoutGroupExtenderMap.ContainsKey(item.Name))
                {
                    itemToWinModelLayoutGroupExtenderMap[item.Name].Expanded = ((LayoutGroup)item).Expanded;
                }
            }
        }

        private void ObjectSpace_Reloaded(object sender, EventArgs e)
        {
            if (controlEarnings != null)
            {
                controlEarnings.UpdateChart();
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Caches the custom chart and notepad controls found among the view items. If several
            // exist, the last one found is kept.
            foreach (ViewItem item in View.Items)
            {
                if (item.Control != null)
                {
                    if (item.Control is EarningsChart)
                    {
                        controlEarnings = (EarningsChart)item.Control;
                    }
                    if (item.Control is DashboardNotepad)
                    {
                        controlNotepad = (DashboardNotepad)item.Control;
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            // Detaches the handlers that OnActivated added.
            if (winLayoutManager != null)
            {
                winLayoutManager.ItemCreated -= WinLayoutManager_ItemCreated;
                if (winLayoutManager.Container != null)
                {
                    winLayoutManager.Container.HandleCreated -= Container_HandleCreated;
                    winLayoutManager = null;
                }
                View.ModelSaved -= View_ModelSaved;
            }
            ObjectSpace.Reloaded -= ObjectSpace_Reloaded;
            itemToWinModelLayoutGroupExtenderMap.Clear();
            base.OnDeactivated();
        }

        public void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            // Adds the IModelWinLayoutGroupExtender properties (Expandable, Expanded, and the
            // caption and header settings) to every IModelWinLayoutGroup node.
            extenders.Add<IModelWinLayoutGroup, IModelWinLayoutGroupExtender>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
    /// <summary>
    /// Windows side of the configuration list controller. It overrides base hooks to fill in model
    /// details, and it wires the tree list editor for drag and drop.
    /// </summary>
    public class DashboardConfigurationListControllerWin : NorneVio.Module.Controllers.Dashboard.DashboardConfigurationListController
    {
        private System.Drawing.Point MousePosition;
        /// <summary>
        /// Only the two known view names get a control type name. Any other name leaves viewItem
        /// unchanged.
        /// </summary>
        public override void CreateViewItemExternal(IModelControlDetailItem viewItem, string viewName)
        {
            if (viewName == "Notepad")
            {
                viewItem.ControlTypeName = "NorneVio.Module.Win.Controls.DashboardNotepad";
            }
            else if (viewName == "Earnings chart")
            {
                viewItem.ControlTypeName = "NorneVio.Module.Win.Controls.EarningsChart";
            }
        }
        /// <summary>
        /// Every group becomes expandable. Top-level groups and groups inside a vertical parent
        /// also get a left-side caption aligned to the far edge, with header buttons after the
        /// text; groups in a horizontal parent keep the default caption settings.
        /// </summary>
        public override void ConfigureLayoutGroup(DevExpress.ExpressApp.Model.IModelLayoutGroup group, DashboardItemEvvavo parentGroup)
        {
            if (group is IModelWinLayoutGroupExtender)
            {
                IModelWinLayoutGroupExtender modelLayoutGroupExtender = (IModelWinLayoutGroupExtender)group;
                modelLayoutGroupExtender.Expandable = true;
                if (parentGroup == null || parentGroup.GroupOrientation == DevExpress.ExpressApp.Layout.FlowDirection.Vertical)
                {
                    modelLayoutGroupExtender.CaptionHAlignment = HorzAlignment.Far;
                    modelLayoutGroupExtender.HeaderButtonsLocation = GroupElementLocation.AfterText;
                    modelLayoutGroupExtender.TextLocation = Locations.Left;
                }
            }
        }
        /// <summary>
        /// Count is read after the node is added, so Count - 1 places the splitter last; a group
        /// with three existing children gives the splitter index 3. The GUID id keeps splitter ids
        /// unique.
        /// </summary>
        public override void CreateSplitter(IModelLayoutGroup group)
        {
            ((IModelNode)group.AddNode<IModelSplitter>(Guid.NewGuid().ToString())).Index = group.Count - 1;
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            DevExpress.ExpressApp.ListView listView = (DevExpress.ExpressApp.ListView)View;
            if (listView.Editor is TreeListEditor)
            {
                object control = listView.Editor.Control;
                if (control is TreeList)
                {
                    TreeList tree = (TreeList)control;
                    // Double-click no longer toggles expansion, so the tree stays fully expanded
                    // as ExpandTreeNodes leaves it.
                    tree.OptionsBehavior.AllowExpandOnDblClick = false;
                    // After each data source change, every node is expanded again and the tree is
                    // repainted.
                    tree.DataSourceChanged += (object s, EventArgs e) =>
                    {
                        ExpandTreeNodes(tree.Nodes);
                        tree.Refresh(true);
                    };
                    tree.CalcNodeDragImageIndex += Tree_CalcNodeDragImageIndex;
                    tree.DragOver += Tree_DragOver;
                    tree.DragDrop += Tree_DragDrop;
                    tree.MouseMove += Tree_MouseMove;
                    // Only one node can be dragged at a time, which matches DragDrop reading a
                    // single TreeListNode from the drag data.
                    tree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Single;
                }
            }
        }

        void Tree_MouseMove(object sender, MouseEventArgs e)
        {
            MousePosition = e.Location;
        }

        void Tree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode dragNode, dropNode;
            TreeList tree = sender as TreeList;
            // Drop coordinates arrive in screen space and are converted to the tree's client space
            // before hit testing.
            System.Drawing.Point tp = tree.PointToClient(new System.Drawing.Point(e.X, e.Y));

            dragNode = e.Data.GetData(typeof(DevExpress.XtraTreeList.Nodes.TreeListNode)) as DevExpress.XtraTreeList.Nodes.TreeListNode;
            dropNode = tree.CalcHitInfo(tp).Node;
            // A drop outside any node, or without a dragged node, does nothing.
            if (dragNode == null || dropNode == null)
                return;

            DashboardItemEvvavo dragItem = ((DashboardItemEvvavo)dragNode.Tag);
            DashboardItemEvvavo dropItem = ((DashboardItemEvvavo)dropNode.Tag);

            if (dragItem == null || dropItem == null)
                return;

            // The dragged item goes after the drop group's current last child; with nested indexes
            // 2 and 5, it gets index 6.
            int index = 0;
            if (dropItem.NestedElements.Any())
            {
                index = dropItem.NestedElements.Max(x => x.Index);
            }
            // The node Tags hold the dashboard items, and setting ParentGroup moves the dragged
            // item under the drop group.
            dragItem.ParentGroup = dropItem;
            dragItem.Index = index + 1;
            // Renumbers the drop group's nested elements to 1, 2, 3 and so on in their current
            // order, closing any gaps.
            int i = 1;
            foreach (DashboardItemEvvavo item in dropItem.NestedElements.OrderBy(x => x.Index))
            {
                item.Index = i;
                i++;
            }
            // Reports no drop effect back to the tree, so the hierarchy changes only through the
            // ParentGroup and Index assignments above.
            e.Effect = System.Windows.Forms.DragDropEffects.None;
            ExpandTreeNodes(tree.Nodes);
        }

        void Tree_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode dragNode = e.Data.GetData(typeof(DevExpress.XtraTreeList.Nodes.TreeListNode)) as DevExpress.XtraTreeList.Nodes.TreeListNode;
            // Whether a drop is allowed is decided from the cursor position, not from the event
            // coordinates.
            e.Effect = GetDragDropEffect(sender as TreeList, dragNode);
        }

        void Tree_CalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
        {
            TreeList tree = sender as TreeList;
            // The focused node stands in for the dragged node. ImageIndex -1 shows no drag image,
            // and 1 selects image 1.
            if (GetDragDropEffect(tree, tree.FocusedNode) == System.Windows.Forms.DragDropEffects.None)
                e.ImageIndex = -1;
            else
                e.ImageIndex = 1;
        }

        /// <summary>
        /// Returns Move only when the node under the cursor holds a group item, is not the dragged
        /// node or one of its descendants, and is not already the dragged node's parent. Everything
        /// else, including a null dragged node, gives None.
        /// </summary>
        System.Windows.Forms.DragDropEffects GetDragDropEffect(DevExpress.XtraTreeList.TreeList tl, DevExpress.XtraTreeList.Nodes.TreeListNode dragNode)
        {
            System.Drawing.Point p = tl.PointToClient(System.Windows.Forms.Cursor.Position);
            DevExpress.XtraTreeList.Nodes.TreeListNode hitNode = tl.CalcHitInfo(p).Node;

            if (hitNode == null || hitNode.Tag == null)
                return System.Windows.Forms.DragDropEffects.None;
            DashboardItemEvvavo dropItem = (DashboardItemEvvavo)hitNode.Tag;
            if (dropItem != null && dragNode != null && dragNode != hitNode && !hitNode.HasAsParent(dragNode) && (dragNode.ParentNode == null || dragNode.ParentNode.Tag != dropItem))
            {
                if (dropItem.IsGroup)
                    return System.Windows.Forms.DragDropEffects.Move;
            }
            return System.Windows.Forms.DragDropEffects.None;
        }

        private void ExpandTreeNodes(TreeListNodes nodes)
        {
            // Walks a snapshot array so that changing expansion during the walk cannot disturb the
            // enumeration, recursing into every child collection.
            foreach (TreeListNode rootNode in nodes.ToArray())
            {
                rootNode.Expanded = true;

                if (rootNode.Nodes.Any())
                    ExpandTreeNodes(rootNode.Nodes);
            }
        }
    }
    public class DashboardControllerWinNested : DashboardController
    {
        /// <summary>
        /// Works only with a Windows layout manager. It reruns the group styling of the
        /// DashboardControllerWin in the same frame against the current layout container, without
        /// waiting for a new handle. Nothing happens if that controller is absent.
        /// </summary>
        public override void ProcessLayout()
        {
            if (View is DashboardView)
            {
                DashboardView dashboardView = (DashboardView)View;
                if (dashboardView.LayoutManager is WinLayoutManager)
                {
                    WinLayoutManager layoutManager = (WinLayoutManager)dashboardView.LayoutManager;
                    DashboardControllerWin controllerWin = Frame.GetController<DashboardControllerWin>();
                    if (controllerWin != null)
                    {
                        controllerWin.Container_HandleCreated(layoutManager.Container, EventArgs.Empty);
                    }
                }
            }
        }
    }
}

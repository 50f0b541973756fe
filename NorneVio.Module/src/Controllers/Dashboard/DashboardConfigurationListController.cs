/*
 * Builds an editable flat list of DashboardItemEvvavo entries from a dashboard view in the
 * application model, then writes the edited list back into that model. The list view's Tag holds
 * the dashboard view id. On the first fetch through the non-persistent object space, the model's
 * items become widgets and the layout tree is parsed into group entries linked by ParentGroup.
 * That list is cached in ViewList until the Tag changes or the controller deactivates. Most
 * actions edit only these cached entries; delete removes model items at once. Apply changes clears
 * the model layout, rebuilds it from the root entry's visible descendants and saves the model.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using System.Data.SqlTypes;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Dashboard
{
	public partial class DashboardConfigurationListController : ViewController
	{
		// used to keep track of dashboard widgets already loaded
		BindingList<DashboardItemEvvavo> ViewList = null;
		/// <summary>
		/// Id of the dashboard view that ViewList was built for; a different Tag id drops the cache
		/// so the list is rebuilt.
		/// </summary>
		string viewName;		

        /// <summary>
        /// The controller activates only for list views of DashboardItemEvvavo, including the
        /// lookup list that the move-to-group action opens.
        /// </summary>
        public DashboardConfigurationListController()
		{
			InitializeComponent();
			TargetObjectType = typeof(DashboardItemEvvavo);
			TargetViewType = ViewType.ListView;
		}
		/// <summary>
		/// The entries are not stored anywhere, so each list fetch must be answered by the
		/// ObjectsGetting handler; other object space kinds get no handler.
		/// </summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			if (ObjectSpace is NonPersistentObjectSpace)
			{
				((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += new EventHandler<ObjectsGettingEventArgs>(DashboardConfigurationListController_ObjectsGetting);
			}			
		}

		/// <summary>
		/// Supplies the list contents from one of three sources: a ready list placed in Tag, the
		/// cached ViewList, or a fresh build from the model dashboard view named by Tag.
		/// </summary>
		private void DashboardConfigurationListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
		{
			// The move-to-group lookup view carries its candidate groups in Tag, so they are
			// returned as they are.
			if (View.Tag is List<DashboardItemEvvavo>)
			{
				e.Objects = (List<DashboardItemEvvavo>)View.Tag;
				return;
			}
			if (View.Tag is string)
			{
				string viewId = View.Tag.ToString();
				if (viewName != viewId)
				{
					viewName = viewId;
					ViewList = null;
				}
			}
			// Later fetches for the same dashboard reuse the same entries, which keeps unapplied
			// edits across refreshes.
			if (ViewList != null)
			{
				e.Objects = ViewList;
				return;
			}
			// ViewList is assigned before the model lookup, so if the Tag names no dashboard view,
			// this and later fetches for that Tag return an empty list.
			ViewList = new BindingList<DashboardItemEvvavo>();
			if (View.Tag is string)
			{
				string dbViewName = (string)View.Tag;
				IModelDashboardView modelView = Application.Model.Views.FirstOrDefault(x => x.Id == dbViewName) as IModelDashboardView;
				if (modelView == null)
				{
					return;
				}


				// Gives widgets a provisional order of 1, 2, 3… in model item order; ParseLayout
				// overwrites it for widgets found in the layout.
				int counter = 1;
				foreach (IModelViewItem viewItem in modelView.Items)
				{
					DashboardItemEvvavo item = new DashboardItemEvvavo(ObjectSpace);

					// The ID is the key that ties an entry to its model item and layout view item;
					// ParseLayout, delete and ProcessItems all match on it.
					item.ID = viewItem.Id;

					item.ObjectSpace = ObjectSpace;
					item.FillEntityTypes();
					item.ApplicationModel = Application.Model;
					item.Caption = viewItem.Caption;
					item.Index = counter;


                    if (viewItem is IModelDashboardViewItem)
					{
						IModelDashboardViewItem dbViewItem = (IModelDashboardViewItem)viewItem;

						item.Criteria = dbViewItem.Criteria;
						item.ActionToolbarVisible = dbViewItem.ActionsToolbarVisibility;
						
						// The entity type is taken from the model class of the view that the item
						// shows; for a dashboard view item without a view, EntityType and ViewName
						// stay unset.
						IModelClass cl = dbViewItem.View?.AsObjectView?.ModelClass;
						if (cl != null)
						{
							// Entity types are matched by comparing the type's FullName with the
							// model class Name.
							item.EntityType = item.EntityTypes.FirstOrDefault(x => x.FullName == cl.Name);
							if (dbViewItem.View != null)
							{
								item.ViewName = item.AvailableViews.FirstOrDefault(x => x.ViewId == dbViewItem.View.Id);
								
							}
						}
						item.Criteria = dbViewItem.Criteria;
					}
					else if (viewItem is IModelControlDetailItem)
					{
						// Control detail items have no view, so the entity type comes from the
						// control type name and the first available view is preselected.
						item.EntityType = item.EntityTypes.FirstOrDefault(x => x.FullName == ((IModelControlDetailItem)viewItem).ControlTypeName);
						if (item.AvailableViews != null)
						{
							item.ViewName = item.AvailableViews.FirstOrDefault();
						}
						
					}
					// Size and color are read only from model items that carry one of the two
					// extender interfaces.
					if (viewItem is ModelExtenders.IModelDashboardViewItemExtender)
					{
						ModelExtenders.IModelDashboardViewItemExtender extender = (ModelExtenders.IModelDashboardViewItemExtender)viewItem;
						item.Size = extender.DefaultRelativeSize;
						item.Color = extender.Color;
					}
					else if (viewItem is ModelExtenders.IModelControlDetailItemExtender)
					{
						ModelExtenders.IModelControlDetailItemExtender extender = (ModelExtenders.IModelControlDetailItemExtender)viewItem;
						item.Size = extender.DefaultRelativeSize;
						item.Color = extender.Color;
					}
					counter++;
					ViewList.Add(item);
				}

				// Only the first layout node is parsed, and only if it is a layout group.
				IModelLayoutGroup layout = modelView.Layout.FirstOrDefault() as IModelLayoutGroup;


				// This synthetic root is the top of the entry tree; apply changes finds it again
				// by having no parent and the caption "Root".
				DashboardItemEvvavo root = new DashboardItemEvvavo(ObjectSpace);
				root.IsGroup = true;
				root.ID = "root";
				root.Caption = "Root";
				root.Visible = true;
				root.GroupOrientation = FlowDirection.Vertical;
				ObjectSpace.CommitChanges();

				ViewList.Add(root);
				ParseLayout(layout, ViewList, root, new BindingList<DashboardItemEvvavo>());

				// Widgets that the layout did not place, for example ones missing from the layout,
				// are attached directly to the root.
				foreach (DashboardItemEvvavo item in ViewList.Where(x => x.ParentGroup == null && !x.IsGroup).ToList())
				{
					item.ParentGroup = root;
					item.Index = item.ParentGroup.NestedElements.Count - 1;
				}

				// Every group, root included, is offered to every widget as a possible parent, in
				// caption order.
				List<DashboardItemEvvavo> rootGroupList = ViewList.Where(x => x.IsGroup).OrderBy(x => x.Caption).ToList();
				foreach (DashboardItemEvvavo item in ViewList.Where(x => !x.IsGroup))
				{
					foreach (DashboardItemEvvavo group in rootGroupList)
					{
						item.AvailableGroups.Add(group);
					}
				}
				ObjectSpace.CommitChanges();
			}
			e.Objects = ViewList;
			
		}
		/// <summary>
		/// Walks one layout group and turns its children into entries under root, recursing into
		/// nested groups; Index restarts at 1 on each level. A group with a single view item is
		/// unwrapped into that widget and takes the group's RelativeSize, matching the one-widget
		/// "Gr" groups that ProcessItems writes. A group with a single child group is skipped, and
		/// that child becomes the entry, unless that child is a widget's own group: then the group
		/// itself is the entry. Empty groups are ignored.
		/// </summary>
		private void ParseLayout(IModelLayoutGroup layout, BindingList<DashboardItemEvvavo> resultingSet, DashboardItemEvvavo root, BindingList<DashboardItemEvvavo> allGroups)
		{
			int counter = 1;
			foreach (IModelViewLayoutElement item in layout)
			{


				if (item is IModelLayoutViewItem)
				{
					IModelLayoutViewItem layoutViewItem = (IModelLayoutViewItem)item;
					if (layoutViewItem.ViewItem != null)
					{
						// Layout view items are matched to widgets by their view item id; groups
						// created here are appended to resultingSet, so later lookups can also see
						// them.
						DashboardItemEvvavo dbItem = resultingSet.FirstOrDefault(x => x.ID == layoutViewItem.ViewItem.Id);
						if (dbItem != null)
						{
							dbItem.Size = item.RelativeSize;
							dbItem.Index = counter;
							dbItem.Visible = true;
							dbItem.ParentGroup = root;
						}
						counter += 1;
					}
				}
				else if (item is IModelLayoutGroup)
				{
					IModelLayoutGroup group = (IModelLayoutGroup)item;
					if (group.NodeCount == 1)
					{
						IModelViewLayoutElement subItem = group.FirstOrDefault();
						if (subItem != null && subItem is IModelLayoutViewItem)
						{
							IModelLayoutViewItem layoutViewItem = (IModelLayoutViewItem)subItem;
							if (layoutViewItem.ViewItem != null)
							{
								DashboardItemEvvavo dbItem = resultingSet.FirstOrDefault(x => x.ID == layoutViewItem.ViewItem.Id);
								if (dbItem != null)
								{
									dbItem.Size = group.RelativeSize;
									dbItem.Index = counter;
									counter += 1;
									dbItem.ParentGroup = root;
									dbItem.Visible = true;
								}
							}
						}
						else if (subItem != null && subItem is IModelLayoutGroup)
						{
							IModelLayoutGroup groupItem = (IModelLayoutGroup)subItem;
							if (groupItem.NodeCount == 1 && groupItem.FirstOrDefault() is IModelLayoutViewItem)
							{
								groupItem = group;
							}
							DashboardItemEvvavo dbItem = new DashboardItemEvvavo(ObjectSpace);
							dbItem.ID = groupItem.Id;
							dbItem.Caption = groupItem.Caption;
							dbItem.IsGroup = true;
							dbItem.ParentGroup = root;
							dbItem.Index = counter;
							counter += 1;
							dbItem.Visible = true;
							dbItem.GroupOrientation = groupItem.Direction;
							// A missing ShowCaption setting counts as hidden.
							dbItem.GroupCaptionVisible = groupItem.ShowCaption.HasValue ? groupItem.ShowCaption.Value : false;

							resultingSet.Add(dbItem);
							allGroups.Add(dbItem);
							ParseLayout(groupItem, resultingSet, dbItem, allGroups);

						}
					}
					else if (group.NodeCount > 1)
					{
						DashboardItemEvvavo dbItem = new DashboardItemEvvavo(ObjectSpace);
						dbItem.ID = group.Id;
						dbItem.Caption = group.Caption;
						dbItem.IsGroup = true;
						dbItem.ParentGroup = root;
						dbItem.Index = counter;
						counter += 1;
						dbItem.Visible = true;
						dbItem.GroupOrientation = group.Direction;
						dbItem.GroupCaptionVisible = group.ShowCaption.HasValue ? group.ShowCaption.Value : false;

						resultingSet.Add(dbItem);
						allGroups.Add(dbItem);
						ParseLayout(group, resultingSet, dbItem, allGroups);
					}
				}



			}


		}
		/// <summary>
		/// The refresh makes the list fetch its objects again through the ObjectsGetting handler
		/// once the controls exist.
		/// </summary>
		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
			ObjectSpace.Refresh();
		}
		/// <summary>
		/// Removing a new delegate works because delegates with the same target and method compare
		/// equal. Clearing ViewList forces a rebuild on the next activation.
		/// </summary>
		protected override void OnDeactivated()
		{
			if (ObjectSpace is NonPersistentObjectSpace)
			{
				((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= new EventHandler<ObjectsGettingEventArgs>(DashboardConfigurationListController_ObjectsGetting);
			}
			
			ViewList = null;
			base.OnDeactivated();
		}

		/// <summary>
		/// Only this entry's Index changes and siblings are not renumbered; apply changes orders
		/// siblings by Index, and a stable sort keeps list order for equal values.
		/// </summary>
		private void ManageDashboardIncreaseRow_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
            DashboardItemEvvavo item = (DashboardItemEvvavo)View.CurrentObject;
            if (item == null)
            {
                return;
            }
            item.Index += 1;
        }

        private void ManageDashboardDecreaseRow_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            DashboardItemEvvavo item = (DashboardItemEvvavo)View.CurrentObject;
            if (item == null)
            {
                return;
            }
            // Index stays at 1 or above; at 1, the action does nothing.
            if (item.Index < 2)
            {
                return;
            }
            item.Index -= 1;
        }
        /// <summary>
        /// Only entries with a model item of the same ID are removed, which excludes groups and
        /// widgets not yet applied. Each removal updates the parent's NestedElements and the cache,
        /// then saves the model at once, without waiting for apply changes.
        /// </summary>
        private void ManageDashboardMarkForDeletion_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			if (View.Tag is string)
			{
				string dbViewName = (string)View.Tag;
				IModelDashboardView modelView = Application.Model.Views.FirstOrDefault(x => x.Id == dbViewName) as IModelDashboardView;
				if (modelView == null)
				{
					return;
				}

				foreach (object obj in View.SelectedObjects)
				{
					DashboardItemEvvavo item = (DashboardItemEvvavo)obj;
					if (item != null)
					{						
						IModelViewItem modelViewItem = modelView.Items.FirstOrDefault(x => x.Id == item.ID);
						if (modelViewItem != null)
						{
							modelViewItem.Remove();
							if (item.ParentGroup != null)
							{
								item.ParentGroup.NestedElements.Remove(item);
							}
							ViewList.Remove(item);
							Application.SaveModelChanges();
						}
						
					}
					
				}
				ObjectSpace.Refresh();
			}
		}

		private void ManageDashboardToggleVisibility_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			foreach (DashboardItemEvvavo item in View.SelectedObjects)
			{
				// The synthetic root can never be hidden. A hidden group drops its whole subtree
				// at apply time, because hidden entries are filtered out before recursion.
				if (item == null || item.ID == "root")
					continue;
				item.Visible = !item.Visible;
			}
		}		

		/// <summary>
		/// The new widget is edited in a separate object space inside a popup and joins ViewList
		/// only when the popup is accepted; cancelling takes it out of the group it was placed in.
		/// </summary>
		private void ManageDashboardNew_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			DashboardItemEvvavo currentItem = (DashboardItemEvvavo)View.CurrentObject;

			IObjectSpace nestedObjectspace = Application.CreateObjectSpace(typeof(DashboardItemEvvavo));
			DashboardItemEvvavo item = nestedObjectspace.CreateObject<DashboardItemEvvavo>();
			item.ObjectSpace = ObjectSpace;
			item.ApplicationModel = Application.Model;
			item.FillEntityTypes();
			item.Index = 1;

			// A widget is placed after the current entry's siblings: with 3 siblings its Index is
			// 4.
			if (currentItem != null && currentItem.ParentGroup != null)
			{
				item.Index = currentItem.ParentGroup.NestedElements.Count + 1;
				item.ParentGroup = currentItem.ParentGroup;
			}
			else
			{
				DashboardItemEvvavo root = ViewList.FirstOrDefault(x => x.ID == "root");
				if (root != null)
				{
					// With no usable current entry, the root's child group with the smallest Index
					// becomes the parent, or the root itself when it has no child group.
					DashboardItemEvvavo lastGroup = ViewList.Where(x => x.ParentGroup == root && x.IsGroup).OrderBy(x => x.Index).FirstOrDefault() ?? root;
					item.Index = lastGroup.NestedElements.Count + 1;
					item.ParentGroup = lastGroup;
				}
			}
			foreach (DashboardItemEvvavo group in ViewList.Where(x => x.IsGroup).OrderBy(x => x.Caption).ToList())
			{
				item.AvailableGroups.Add(group);
			}
			// Default layout size and visibility for a new widget; both can be changed in the
			// popup.
			item.Size = 30;
			item.Visible = true;

			DetailView dv = Application.CreateDetailView(nestedObjectspace, item, false);
			Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
			{
                item.ObjectSpace = ObjectSpace;

				// The id is assigned only on acceptance, and a fresh GUID keeps the new model
				// nodes from clashing with existing ids.
				item.ID = Guid.NewGuid().ToString();
				ViewList.Add(item);
				ObjectSpace.CommitChanges();
				View.Refresh();
			}
			, () =>
			{
				item.ParentGroup = null;
				View.Refresh();
			});
		}

		/// <summary>
		/// Entries are checked before the model is touched. Every widget must have a view and an
		/// entity type; groups have neither.
		/// </summary>
		private void ManageDashboardApplyChanges_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			if (ViewList.Count(x => x.IsGroup == false && x.ViewName == null) > 0)
			{
				Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Dashboard", "ApplyChangesErrorNoView"), InformationType.Error);
				return;
			}
			if (ViewList.Count(x => x.IsGroup == false && x.EntityType == null) > 0)
			{
				Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Dashboard", "ApplyChangesErrorNoEntityType"), InformationType.Error);
				return;
			}
			if (View.Tag is string)
			{
				string dbViewName = (string)View.Tag;
				IModelDashboardView modelView = Application.Model.Views.FirstOrDefault(x => x.Id == dbViewName) as IModelDashboardView;
				if (modelView == null)
				{
					return;
				}
				// The whole layout is rebuilt from scratch. Model items are kept and reused by ID
				// in ProcessItems, so only entries reachable from the root are written to the
				// layout.
				modelView.Layout.ClearNodes();
				DashboardItemEvvavo root = ViewList.FirstOrDefault(x => x.ParentGroup == null && x.Caption == "Root");
				IModelLayoutGroup layoutRoot = modelView.Layout.AddNode<IModelLayoutGroup>("Root");
				layoutRoot.Direction = FlowDirection.Vertical;

				if (root != null)
				{
					ProcessItems(modelView, root.NestedElements.Where(x => x.Visible).OrderBy(x => x.Index).ToList(), layoutRoot);
				}
				ObjectSpace.CommitChanges();
				Application.SaveModelChanges();
				Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Dashboard", "ApplyChangesSuccess"), InformationType.Success);
			}
		}

		/// <summary>
		/// Writes the items into currentGroup in order and recurses into groups. The "Earnings
		/// chart" and "Notepad" views and widgets without a view need a control detail item; other
		/// views need a dashboard view item. An existing model item of the wrong kind is removed
		/// and recreated. Each visible widget is wrapped in its own layout group named ID plus
		/// "Gr".
		/// </summary>
		private void ProcessItems(IModelDashboardView model, List<DashboardItemEvvavo> items, IModelLayoutGroup currentGroup)
		{
			foreach (DashboardItemEvvavo item in items)
			{
				if (item.IsGroup)
				{
					List<DashboardItemEvvavo> subItems = item.NestedElements.Where(x => x.Visible).OrderBy(x => x.Index).ToList();

					// A splitter hook is called before every node except the first in a group.
					if (currentGroup.Count > 0)
					{
						CreateSplitter(currentGroup);
					}
					IModelLayoutGroup newGroup = currentGroup.AddNode<IModelLayoutGroup>(item.ID);
					newGroup.Index = currentGroup.Count - 1;
					newGroup.Caption = item.Caption;
					if (item.GroupCaptionVisible)
					{
						newGroup.ShowCaption = true;
					}
					else
					{
						newGroup.ShowCaption = false;
					}
					ConfigureLayoutGroup(newGroup, item.ParentGroup);
					if (items.Count > 0)
					{
						// The integer division runs before rounding, so 3 siblings give 100 / 3 =
						// 33 each.
						newGroup.RelativeSize = Math.Round((double)(((int)100) / items.Count));
					}
					else
					{
						newGroup.RelativeSize = 1;
					}

					if (item.GroupOrientation != null)
					{
						newGroup.Direction = (FlowDirection)item.GroupOrientation;
					}

					ProcessItems(model, subItems, newGroup);
				}
				else
				{
					IModelViewItem modelItem = model.Items.FirstOrDefault(x => x.Id == item.ID);
					if (modelItem != null)
					{
						if (item.ViewName != null && (item.ViewName.ViewId == "Earnings chart" || item.ViewName.ViewId == "Notepad") && !(modelItem is IModelControlDetailItem))
						{
							modelItem.Remove();
							modelItem = null;
						}
						else if (item.ViewName != null && !(modelItem is IModelDashboardViewItem))
						{
							modelItem.Remove();
							modelItem = null;
						}
						else if (item.ViewName == null && !(modelItem is IModelControlDetailItem))
						{
							modelItem.Remove();
							modelItem = null;
						}
					}
					if (modelItem == null && item.ViewName != null)
					{
						if (item.ViewName.ViewId == "Earnings chart" || item.ViewName.ViewId == "Notepad")
						{
							modelItem = model.Items.AddNode<IModelControlDetailItem>(item.ID);
						}
					}
					if (modelItem == null && item.ViewName != null)
					{
						modelItem = model.Items.AddNode<IModelDashboardViewItem>(item.ID);
					}
					else if (modelItem == null && item.ViewName == null)
					{
						modelItem = model.Items.AddNode<IModelControlDetailItem>(item.ID);
					}
					modelItem.Id = item.ID;

					// Control detail widgets get their content through the CreateViewItemExternal
					// hook, keyed by the entity type's Name.
					if (item.ViewName == null || item.ViewName.ViewId == "Earnings chart" || item.ViewName.ViewId == "Notepad")
					{
						if (modelItem is IModelControlDetailItem)
						{
							CreateViewItemExternal((IModelControlDetailItem)modelItem, item.EntityType.Name);
						}
						else
						{
							modelItem.Remove();
							modelItem = model.Items.AddNode<IModelControlDetailItem>(viewName);
							CreateViewItemExternal((IModelControlDetailItem)modelItem, item.EntityType.Name);
						}
					}
					else
					{
						// The model view is found by the chosen view's id; if it is not found, the
						// item keeps its existing View.
						IModelView modelView = Application.Model.Views.FirstOrDefault(x => x.Id == item.ViewName.ViewId);
						if (modelView != null && modelItem is IModelDashboardViewItem)
						{
							((IModelDashboardViewItem)modelItem).View = modelView;
						}
						else if (modelView != null)
						{
							modelItem.Remove();
							modelItem = model.Items.AddNode<IModelDashboardViewItem>(viewName);
							((IModelDashboardViewItem)modelItem).View = modelView;
						}
					}


					modelItem.Caption = item.Caption;
					if (modelItem is IModelDashboardViewItem)
					{
						((IModelDashboardViewItem)modelItem).ActionsToolbarVisibility = item.ActionToolbarVisible;
						((IModelDashboardViewItem)modelItem).Criteria = item.Criteria;
					}
					// Color and size go back through the same extender interfaces that they were
					// read from.
					if (modelItem is ModelExtenders.IModelDashboardViewItemExtender)
					{
						ModelExtenders.IModelDashboardViewItemExtender extender = (ModelExtenders.IModelDashboardViewItemExtender)modelItem;
						extender.Color = item.Color;
						extender.DefaultRelativeSize = item.Size;
					}
					else if (modelItem is ModelExtenders.IModelControlDetailItemExtender)
					{
						ModelExtenders.IModelControlDetailItemExtender extender = (ModelExtenders.IModelControlDetailItemExtender)modelItem;
						extender.Color = item.Color;
						extender.DefaultRelativeSize = item.Size;
					}

					if (item.Visible)
					{
						if (currentGroup.Count > 0)
						{
							CreateSplitter(currentGroup);
						}
						
						IModelLayoutGroup newGroup = null;
						// AddNode throws when the group id already exists. The entry then gets a
						// new GUID as its ID and the add is retried with it.
						try 
						{
							newGroup = currentGroup.AddNode<IModelLayoutGroup>(item.ID + "Gr");							
								
						} 						
						catch(Exception)
						{
							item.ID = Guid.NewGuid().ToString();
							newGroup = currentGroup.AddNode<IModelLayoutGroup>(item.ID + "Gr");
						}

						ConfigureLayoutGroup(newGroup, item.ParentGroup);

						newGroup.RelativeSize = item.Size;
						newGroup.ShowCaption = true;
						newGroup.Caption = item.Caption;


						// Index places the new group after the nodes already in currentGroup,
						// including any splitter just added.
						newGroup.Index = currentGroup.Count - 1;

						IModelLayoutViewItem layoutItem = newGroup.AddNode<IModelLayoutViewItem>(item.ID);
						layoutItem.ShowCaption = false;
						layoutItem.ViewItem = modelItem;
						layoutItem.Index = 0;
					}
				}
			}
		}

		/// <summary>
		/// Hook for filling a control detail item; empty here, and derived controllers can override
		/// it.
		/// </summary>
		public virtual void CreateViewItemExternal(IModelControlDetailItem viewItem, string viewName)
		{			
		}

		/// <summary>
		/// Hook for extra layout group settings, given the entry's parent group; empty here.
		/// </summary>
		public virtual void ConfigureLayoutGroup(IModelLayoutGroup group, DashboardItemEvvavo parentGroup)
		{
		}

		/// <summary>
		/// Hook for inserting a splitter between neighbouring nodes; empty here.
		/// </summary>
		public virtual void CreateSplitter(IModelLayoutGroup group)
        {
		}
		private void ManageDashboardNewGroup_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			DashboardItemEvvavo currentItem = (DashboardItemEvvavo)View.CurrentObject;
			IObjectSpace nestedObjectspace = ObjectSpace.CreateNestedObjectSpace();
			DashboardItemEvvavo group = nestedObjectspace.CreateObject<DashboardItemEvvavo>();
			group.ID = Guid.NewGuid().ToString();
			group.IsGroup = true;
			group.Caption = "New group";
			group.GroupCaptionVisible = true;
			group.GroupOrientation = FlowDirection.Horizontal;
			// The group starts after all entries that have no parent.
			group.Index = ViewList.Where(x => x.ParentGroup == null).Count() + 1;
			group.Visible = true;

			DetailView dv = Application.CreateDetailView(nestedObjectspace, group, false);
			Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
			{
				// On acceptance, the new group goes inside the current group, or beside the
				// current widget. With nothing selected, it keeps no parent and is not reached
				// from the root when changes are applied.
				if (currentItem != null)
				{
					if (currentItem.IsGroup)
					{
						group.ParentGroup = currentItem;
					}
					else if (currentItem.ParentGroup != null)
					{
						group.ParentGroup = currentItem.ParentGroup;
					}
				}
				ViewList.Add(group);
				ObjectSpace.CommitChanges();
				ObjectSpace.Refresh();
			}
			, null);
		}
		/// <summary>
		/// Offers every group except the current entry itself and its present parent, in a lookup
		/// list. The action requires a single selected object, so CurrentObject is set here.
		/// </summary>
		private void ManageDashboardMoveToGroup_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			CollectionSource source = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(DashboardItemEvvavo));
			DashboardItemEvvavo currentItem = (DashboardItemEvvavo)View.CurrentObject;
			ListView listView = Application.CreateListView("DashboardItemEvvavo_LookupListView", source, false);
			listView.Closed += (s, args) => source.ObjectSpace.Dispose();
			List<DashboardItemEvvavo> sourceList = ViewList.Where(x => x.IsGroup).ToList();
			if (currentItem.IsGroup)
			{
				sourceList.Remove(currentItem);
			}
			if (currentItem.ParentGroup != null)
			{
				DashboardItemEvvavo exist = sourceList.FirstOrDefault(x => x.ID == currentItem.ParentGroup.ID);
				if (exist != null)
				{
					sourceList.Remove(exist);
				}
			}
			
			// The candidates travel in Tag, which the ObjectsGetting handler returns unchanged for
			// that lookup view.
			listView.Tag = sourceList;
			Application.ShowViewStrategy.ShowViewInPopupWindow(listView, () =>
			{
				DashboardItemEvvavo selectedItem = (DashboardItemEvvavo)listView.CurrentObject;
				if (selectedItem == null || currentItem == null)
				{
					return;
				}						

				// The lookup's selection is mapped back by ID to the cached entry, so the cached
				// entry becomes the new parent.
				DashboardItemEvvavo existGroup = sourceList.Where(x=> x.IsGroup).FirstOrDefault(x => x.ID == selectedItem.ID); 
				if (existGroup != null)
				{
					currentItem.ParentGroup = existGroup;
					ObjectSpace.Refresh();
					View.Refresh(true);
				}
				
			}
			, null);
		}
	}
}

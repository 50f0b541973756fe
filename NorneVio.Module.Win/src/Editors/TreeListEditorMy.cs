/*
 * Shows cloud-drive items and dashboard groups in an XAF tree list and fills a folder's children
 * just before its node expands. When the control is created, the editor hooks the tree's expand
 * and node-change events and keeps the list view's object space, in which every child object is
 * made. On expand, the node's Tag picks the source: OneDrive and Google Drive through helper
 * calls, and Dropbox through a client built from a stored access token. Each entry becomes a new
 * object added to the expanded folder's Children.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.TreeListEditors.Win;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Dropbox;
using Dropbox.Api;
using Dropbox.Api.Files;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.Helpers.CloudDrives;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;

namespace NorneVio.Module.Win.Editors
{
	/// <summary>
	/// Registered as the default list editor for objects implementing ITreeNode, so tree list views
	/// of those types use this class.
	/// </summary>
	[ListEditor(typeof(DevExpress.Persistent.Base.General.ITreeNode), true)]
	public class TreeListEditorMy : TreeListEditor
	{
		/// <summary>
		/// Set in OnControlsCreated. BeforeExpand creates all children and resolves parents through
		/// it, so expansion depends on the controls having been created first.
		/// </summary>
		private IObjectSpace objectSpace;

		public TreeListEditorMy(IModelListView model) : base(model)
		{
		}

		protected override void OnControlsCreated()
		{
			base.OnControlsCreated();
			TreeList tree = (TreeList)Control;

			tree.OptionsBehavior.AllowPixelScrolling = DefaultBoolean.True;
			tree.BeforeExpand += Tree_BeforeExpand;
			tree.VirtualTreeGetChildNodes += Tree_VirtualTreeGetChildNodes;

			objectSpace = Adapter.ObjectSpace;

			tree.NodeChanged += Tree_NodeChanged;
		}

		/// <summary>
		/// On expand, a folder (or dashboard group) Tag gets HasChildren set to true, so the expand
		/// button stays shown even when its child list is empty. A non-folder leaves it unchanged.
		/// Any cell edit marks the node as having children, whatever it holds.
		/// </summary>
		private void Tree_NodeChanged(object sender, NodeChangedEventArgs e)
		{
			if (e.ChangeType == NodeChangeTypeEnum.Expanded)
			{
				object obj = e.Node.Tag;

				if (obj is NPDropboxFolder)
				{
					if (((NPDropboxFolder)obj).IsFolder)
					{
						e.Node.HasChildren = true;
						return;
					}
				}
				else if (obj is NPOnedriveItem)
				{
					if (((NPOnedriveItem)obj).IsFolder)
					{
						e.Node.HasChildren = true;
						return;
					}
				}
				else if (obj is NPGoogleDriveItem)
				{
					if (((NPGoogleDriveItem)obj).IsFolder)
					{
						e.Node.HasChildren = true;
						return;
					}
				}
				else if (obj is DashboardItemEvvavo)
				{
					if (((DashboardItemEvvavo)obj).IsGroup)
					{
						e.Node.HasChildren = true;
						return;
					}
				}
			}
			else if (e.ChangeType == NodeChangeTypeEnum.CellChanged)
			{
				e.Node.HasChildren = true;
			}
		}

		private void Tree_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
		{

		}

		/// <summary>
		/// Adds children to the folder in the node's Tag before the tree opens it, so they are in
		/// Children when the node shows them. OneDrive and Google Drive items get a Guid ID, the
		/// source id and, for files, the size. Dropbox items store the Guid as a string, plus the
		/// lowercased full path that a later expansion of that child lists.
		/// </summary>
		private void Tree_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			if (e.Node.Tag is NPOnedriveItem)
			{
				NPOnedriveItem folder = (NPOnedriveItem)e.Node.Tag;

				if (folder.Children.Count > 0)
				{
					return;
				}

				foreach (OneDriveItem file in HelpersOnedrive.GetOnedriveItems(folder.OnedriveId))
				{
					if (file.folder != null)
					{
						NPOnedriveItem fld = objectSpace.CreateObject<NPOnedriveItem>();
						fld.ID = Guid.NewGuid();
						fld.IsFolder = true;
						fld.Name = file.name;
						fld.OnedriveId = file.id;
						fld.ParentFolder = objectSpace.GetObject<NPOnedriveItem>(folder);

						folder.Children.Add(fld);
					}
					else
					{
						NPOnedriveItem fl = objectSpace.CreateObject<NPOnedriveItem>();
						fl.ID = Guid.NewGuid();
						fl.Name = file.name;
						fl.OnedriveId = file.id;
						fl.Size = file.size;
						fl.ParentFolder = objectSpace.GetObject<NPOnedriveItem>(folder);

						folder.Children.Add(fl);
					}
				}
			}
			else if (e.Node.Tag is NPGoogleDriveItem)
			{
				NPGoogleDriveItem folder = (NPGoogleDriveItem)e.Node.Tag;

				if (folder.Children.Count > 0)
				{
					return;
				}

				foreach (GoogleDriveItem file in HelpersGoogleDrive.GetGoogleDriveFiles(folder.GoogleDriveId))
				{
					// Any mime type containing "folder" becomes a folder item; anything else
					// becomes a file that keeps its size.
					if (file.mimeType.Contains("folder"))
					{
						NPGoogleDriveItem fld = objectSpace.CreateObject<NPGoogleDriveItem>();
						fld.ID = Guid.NewGuid();
						fld.IsFolder = true;
						fld.Name = file.name;
						fld.GoogleDriveId = file.id;
						fld.ParentFolder = objectSpace.GetObject<NPGoogleDriveItem>(folder);

						folder.Children.Add(fld);
					}
					else
					{
						NPGoogleDriveItem fl = objectSpace.CreateObject<NPGoogleDriveItem>();
						fl.ID = Guid.NewGuid();
						fl.Name = file.name;
						fl.GoogleDriveId = file.id;
						fl.Size = file.size;
						fl.ParentFolder = objectSpace.GetObject<NPGoogleDriveItem>(folder);

						folder.Children.Add(fl);
					}
				}
			}
			else if (e.Node.Tag is NPDropboxFolder)
			{
				NPDropboxFolder folder = (NPDropboxFolder)e.Node.Tag;

				if (folder.Children.Count > 0)
				{
					return;
				}
				string accessToken = NorneVio.Module.Helpers.Dropbox.HelpersDropbox.GetDropboxToken(objectSpace);

				// Nothing is listed when no token is stored or the item is a file.
				if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(accessToken) || !folder.IsFolder)
				{
					return;
				}

				var client = new DropboxClient(accessToken);
				ListFolderResult result = client.Files.ListFolderAsync(folder.FullPath).Result;

				foreach (Metadata item in result.Entries)
				{
					if (item.IsFolder)
					{
						NPDropboxFolder fld = objectSpace.CreateObject<NPDropboxFolder>();
						fld.IsFolder = true;
						fld.Name = item.AsFolder.Name;
						fld.ID = Guid.NewGuid().ToString();
						fld.DropboxId = item.AsFolder.Id;
						fld.FullPath = item.PathLower;
						fld.ParentFolder = objectSpace.GetObject<NPDropboxFolder>(folder);

						folder.Children.Add(fld);
					}
					else if (item.IsFile)
					{
						NPDropboxFolder fl = objectSpace.CreateObject<NPDropboxFolder>();
						fl.IsFolder = false;
						fl.Name = item.AsFile.Name;
						fl.ID = Guid.NewGuid().ToString();
						fl.DropboxId = item.AsFile.Id;
						fl.FullPath = item.PathLower;
						fl.Size = item.AsFile.Size;
						fl.ParentFolder = objectSpace.GetObject<NPDropboxFolder>(folder);

						folder.Children.Add(fl);
					}
				}
			}
		}	
	}
}

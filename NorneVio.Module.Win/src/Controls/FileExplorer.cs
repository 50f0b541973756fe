/*
 * Folder browser shown beside a job, project or quote (the view item with Id FileExplorer). A path
 * bar of clickable folder names sits above a list of the current folder's subfolders and files.
 * Double-clicking a subfolder opens it in the list; double-clicking a file hands it to the system
 * opener. FolderFilesBrowseEditor points the panel at the record's folder through StartupPath,
 * currentPath, BreadCrumb.Path and UpdateView.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorneVio.Module.Win.Helpers;

namespace NorneVio.Module.Win.Controls
{
    public class FileExplorer : UserControl
    {
        private string startupPath;
        private ToolStrip toolStrip;
        private ToolStripButton buttonUp;
        private ToolStripButton buttonRefresh;
        private ToolStripButton buttonOpenFolder;
        private ListView listView;

        /// <summary>
        /// Folder the list shows; UpdateView reads it. The editor sets it directly and then calls
        /// UpdateView, so it is a plain field.
        /// </summary>
        public string currentPath;

        /// <summary>
        /// Job, project or quote whose folder is shown; kept for the hosting editor.
        /// </summary>
        public object CurrentObject { get; set; }

        /// <summary>
        /// Path bar above the list; clicking one of its folder names opens that folder.
        /// </summary>
        public BreadCrumbBar BreadCrumb { get; private set; }

        public FileExplorer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Folder the panel starts at. Setting it also opens it, so the panel shows the record's
        /// folder as soon as the editor wires it.
        /// </summary>
        public string StartupPath
        {
            get { return startupPath; }
            set
            {
                startupPath = value;
                Navigate(value);
            }
        }

        /// <summary>
        /// Fills the list from currentPath: subfolders first, then files, each sorted by name. A
        /// blank or missing folder leaves the list empty; a folder that can't be read shows the
        /// reason as the only row.
        /// </summary>
        public void UpdateView()
        {
            listView.BeginUpdate();
            try
            {
                listView.Items.Clear();
                bool exists = !string.IsNullOrWhiteSpace(currentPath) && Directory.Exists(currentPath);
                buttonUp.Enabled = exists && Directory.GetParent(currentPath) != null;
                buttonOpenFolder.Enabled = exists;
                if (!exists)
                {
                    return;
                }
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(currentPath);
                    foreach (DirectoryInfo sub in dir.GetDirectories().OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase))
                    {
                        ListViewItem item = new ListViewItem(sub.Name);
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(sub.LastWriteTime.ToString("g"));
                        item.SubItems.Add("Folder");
                        item.Tag = sub;
                        item.Font = new Font(listView.Font, FontStyle.Bold);
                        listView.Items.Add(item);
                    }
                    foreach (FileInfo file in dir.GetFiles().OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase))
                    {
                        ListViewItem item = new ListViewItem(file.Name);
                        item.SubItems.Add(FormatSize(file.Length));
                        item.SubItems.Add(file.LastWriteTime.ToString("g"));
                        item.SubItems.Add(file.Extension.TrimStart('.').ToUpperInvariant());
                        item.Tag = file;
                        listView.Items.Add(item);
                    }
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                {
                    listView.Items.Add(new ListViewItem(ex.Message));
                }
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Moves the panel to path: sets currentPath and the path bar, then refreshes the list.
        /// </summary>
        private void Navigate(string path)
        {
            currentPath = path;
            BreadCrumb.Path = path;
            UpdateView();
        }

        /// <summary>
        /// Size as shown in the list: 512 gives "512 B", 2048 gives "2 KB", 3 145 728 gives "3.0 MB".
        /// </summary>
        private static string FormatSize(long bytes)
        {
            if (bytes < 1024)
            {
                return bytes + " B";
            }
            if (bytes < 1024 * 1024)
            {
                return (bytes / 1024) + " KB";
            }
            return (bytes / (1024.0 * 1024.0)).ToString("0.0") + " MB";
        }

        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }
            object target = listView.SelectedItems[0].Tag;
            if (target is DirectoryInfo)
            {
                Navigate(((DirectoryInfo)target).FullName);
            }
            else if (target is FileInfo)
            {
                HelpersWin.StartProcess(((FileInfo)target).FullName, false);
            }
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ListView_DoubleClick(sender, EventArgs.Empty);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Back)
            {
                ButtonUp_Click(sender, EventArgs.Empty);
                e.Handled = true;
            }
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(currentPath) || !Directory.Exists(currentPath))
            {
                return;
            }
            DirectoryInfo parent = Directory.GetParent(currentPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            if (parent != null)
            {
                Navigate(parent.FullName);
            }
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void ButtonOpenFolder_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(currentPath) && Directory.Exists(currentPath))
            {
                HelpersWin.StartProcess(currentPath, false);
            }
        }

        private void BreadCrumb_PathSelected(object sender, EventArgs e)
        {
            Navigate(BreadCrumb.Path);
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            buttonUp = new ToolStripButton();
            buttonRefresh = new ToolStripButton();
            buttonOpenFolder = new ToolStripButton();
            BreadCrumb = new BreadCrumbBar();
            listView = new ListView();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { buttonUp, buttonRefresh, buttonOpenFolder });
            toolStrip.Dock = DockStyle.Top;
            buttonUp.Text = "Up";
            buttonUp.ToolTipText = "Parent folder";
            buttonUp.Click += ButtonUp_Click;
            buttonRefresh.Text = "Refresh";
            buttonRefresh.Click += ButtonRefresh_Click;
            buttonOpenFolder.Text = "Open in system";
            buttonOpenFolder.ToolTipText = "Open the folder with the system file manager";
            buttonOpenFolder.Click += ButtonOpenFolder_Click;
            // 
            // BreadCrumb
            // 
            BreadCrumb.Dock = DockStyle.Top;
            BreadCrumb.PathSelected += BreadCrumb_PathSelected;
            // 
            // listView
            // 
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.HideSelection = false;
            listView.Columns.Add("Name", 260);
            listView.Columns.Add("Size", 80, HorizontalAlignment.Right);
            listView.Columns.Add("Modified", 130);
            listView.Columns.Add("Type", 70);
            listView.DoubleClick += ListView_DoubleClick;
            listView.KeyDown += ListView_KeyDown;
            // 
            // FileExplorer
            // 
            Controls.Add(listView);
            Controls.Add(BreadCrumb);
            Controls.Add(toolStrip);
            Name = "FileExplorer";
            Size = new Size(560, 300);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Path bar of the file explorer: one link per folder of Path, from the root down. Clicking a
    /// link sets Path to that folder and raises PathSelected.
    /// </summary>
    public class BreadCrumbBar : FlowLayoutPanel
    {
        private string path;

        public event EventHandler PathSelected;

        public BreadCrumbBar()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WrapContents = true;
            Padding = new Padding(2);
        }

        /// <summary>
        /// Folder shown by the bar. For C:\Jobs\J1 the bar shows C:\ › Jobs › J1.
        /// </summary>
        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                Rebuild();
            }
        }

        private void Rebuild()
        {
            SuspendLayout();
            Controls.Clear();
            if (!string.IsNullOrWhiteSpace(path))
            {
                // Walk up from the folder to its root, then add the links root first.
                var folders = new System.Collections.Generic.List<string>();
                string current = path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                if (current.Length == 0)
                {
                    current = path;
                }
                DirectoryInfo dir = new DirectoryInfo(current);
                while (dir != null)
                {
                    folders.Insert(0, dir.FullName);
                    dir = dir.Parent;
                }
                for (int i = 0; i < folders.Count; i++)
                {
                    string folder = folders[i];
                    string name = i == 0 ? folder : System.IO.Path.GetFileName(folder);
                    LinkLabel link = new LinkLabel();
                    link.AutoSize = true;
                    link.Text = name;
                    link.Tag = folder;
                    link.Margin = new Padding(0, 3, 0, 3);
                    link.LinkClicked += Link_LinkClicked;
                    Controls.Add(link);
                    if (i < folders.Count - 1)
                    {
                        Label separator = new Label();
                        separator.AutoSize = true;
                        separator.Text = "›";
                        separator.Margin = new Padding(0, 3, 0, 3);
                        Controls.Add(separator);
                    }
                }
            }
            ResumeLayout(true);
        }

        private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            path = (string)((LinkLabel)sender).Tag;
            Rebuild();
            PathSelected?.Invoke(this, EventArgs.Empty);
        }
    }
}

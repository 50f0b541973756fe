/*
 * Edits a string folder path for a translation job, translation project or quote, and keeps a
 * FileExplorer panel on the same view pointed at that folder. CreateControlCore builds a
 * ButtonEdit with a browse button plus re-detect, create-and-open and create buttons. It also
 * finds the view item with Id FileExplorer and wires the panel now or once its control is created.
 * The panel is held in the explorer field, which stays null until then, so every sync step checks
 * it first. Text changes and folder creation both push the current object's Folder into the
 * panel's path, breadcrumb and current object, then refresh it.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace NorneVio.Module.Win.Editors
{
    /// <summary>
    /// Registers the editor for string properties under the alias FolderFilesBrowseEditor; the
    /// false argument keeps it from becoming the default string editor, so the model must pick it
    /// by name.
    /// </summary>
    [PropertyEditor(typeof(string), "FolderFilesBrowseEditor",false)]
    public class FolderFilesBrowseEditor : DXPropertyEditor
    {
        /// <summary>
        /// File browser panel found on the same view; FileExplorerInitialize assigns it and it is
        /// null until then, which the text and create handlers test before touching it.
        /// </summary>
        private Win.Controls.FileExplorer explorer;

        // constructor
        public FolderFilesBrowseEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model)
            : base(objectType, model)
        {
        }
      

        // edit button click event
        private void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // ButtonClick fires for every button on the edit, including the three glyph buttons
            // that have their own Click handlers, so only the ellipsis browse button opens the
            // dialog here.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)
            {
                using (DevExpress.XtraEditors.XtraFolderBrowserDialog dlg = new DevExpress.XtraEditors.XtraFolderBrowserDialog())
                {
                    // The dialog starts at the current value only when that value is a string;
                    // otherwise it opens at its default location.
                    if (ControlValue != null && ControlValue is string)
                    {
                        dlg.SelectedPath = ControlValue.ToString();
                    }
                    dlg.Description = "Select folder...";
                    // Any result other than Cancel writes the chosen path into the sending
                    // editor's text.
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                    {
                        ((ButtonEdit)sender).Text = dlg.SelectedPath;
                    }
                    else { return; }

                    // After a folder is chosen, the current job, quote or project gets FolderFixed
                    // set; the three types are distinct, so at most one branch applies.
                    if (View != null && View.CurrentObject is BusinessObjects.Doc.TranslationJob)
                    {
                        ((BusinessObjects.Doc.TranslationJob)View.CurrentObject).FolderFixed = true;
                    }
                    else if (View != null && View.CurrentObject is BusinessObjects.Doc.Quote)
                    {
                        ((BusinessObjects.Doc.Quote)View.CurrentObject).FolderFixed = true;
                    }

                    if (View != null && View.CurrentObject is BusinessObjects.Doc.TranslationProject)
                    {
                        ((BusinessObjects.Doc.TranslationProject)View.CurrentObject).FolderFixed = true;
                    }
                }
            }
        }

        protected override object CreateControlCore()
        {
            // The panel is looked up by the view item Id FileExplorer; with no such item the
            // editor still works but never syncs a panel.
            ControlViewItem explorerItem = View.GetItems<ControlViewItem>().FirstOrDefault(x => x.Id == "FileExplorer");
            // If the panel's control already exists it is wired at once; otherwise wiring waits
            // for ControlCreated, so the order in which the view builds its items doesn't matter.
            if (explorerItem != null && explorerItem.Control is Win.Controls.FileExplorer)
            {
                FileExplorerInitialize(explorerItem);
            }
            else if (explorerItem != null)
            {
                explorerItem.ControlCreated += ItemFileExplorer_ControlCreated;
            }

            ButtonEdit edit = new ButtonEdit();

            // edit properties
            if (edit.Properties.Buttons.Count > 0)
            {
                // A new ButtonEdit has one default button at index 0. It becomes the browse
                // button, moved to the left with F4 as its shortcut, and it is the button
                // SetRepositoryItemReadOnly toggles.
                edit.Properties.Buttons[0].Shortcut = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F4);
                edit.Properties.Buttons[0].IsLeft = true;
                edit.Properties.Buttons[0].ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "FolderFilesBrowseEditor_ChooseFolder");
            }

            // edit event
            edit.TextChanged += Editor_TextChanged;

            // Three glyph buttons follow, each placed on the left with its own Click handler:
            // re-detect, create and open, then create only.
            EditorButton editorButtonRedetectFolder = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
            editorButtonRedetectFolder.ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "FolderFilesBrowseEditor_Redetect");
            editorButtonRedetectFolder.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("refresh").Image;
            editorButtonRedetectFolder.IsLeft = true;
            edit.Properties.Buttons.Add(editorButtonRedetectFolder);
            editorButtonRedetectFolder.Click += EditorButtonRedetectFolder_Click;

            EditorButton editorButtonCreateAndOpenFolder = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
            editorButtonCreateAndOpenFolder.ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "FolderFilesBrowseEditor_CreateOpen");
            editorButtonCreateAndOpenFolder.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("other.folder_open_16x16").Image;
            editorButtonCreateAndOpenFolder.IsLeft = true;
            edit.Properties.Buttons.Add(editorButtonCreateAndOpenFolder);
            editorButtonCreateAndOpenFolder.Click += EditorButtonCreateAndOpenFolder_Click;

            EditorButton editorButtonCreateFolder = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
            editorButtonCreateFolder.ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "FolderFilesBrowseEditor_Create");
            editorButtonCreateFolder.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("other.folder_create_16x16").Image;
            editorButtonCreateFolder.IsLeft = true;
            edit.Properties.Buttons.Add(editorButtonCreateFolder);
            editorButtonCreateFolder.Click += EditorButtonCreateFolder_Click;


            return edit;
        }

        private void ItemFileExplorer_ControlCreated(object sender, EventArgs e)
        {
            FileExplorerInitialize((ControlViewItem)sender);
        }

        /// <summary>
        /// Stores the panel and sets its StartupPath from the Folder of the current job, project or
        /// quote; for any other object, or no view, StartupPath is left as the panel had it.
        /// </summary>
        private void FileExplorerInitialize(ControlViewItem item)
        {
            explorer = (Win.Controls.FileExplorer)item.Control;
            if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationJob)
            {
                explorer.StartupPath = ((BusinessObjects.Doc.TranslationJob)View.CurrentObject).Folder;
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationProject)
            {
                explorer.StartupPath = ((BusinessObjects.Doc.TranslationProject)View.CurrentObject).Folder;
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.Quote)
            {
                explorer.StartupPath = ((BusinessObjects.Doc.Quote)View.CurrentObject).Folder;
            }
        }
        /// <summary>
        /// Syncs the panel from the current object's Folder property rather than from the edited
        /// text, and passes the object itself as the panel's CurrentObject; returns at once while
        /// the panel isn't wired yet.
        /// </summary>
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (explorer == null) { return; }
            if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationJob)
            {
                BusinessObjects.Doc.TranslationJob tjob = (BusinessObjects.Doc.TranslationJob)View.CurrentObject;
                explorer.currentPath = tjob.Folder;
                explorer.CurrentObject = tjob;
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationProject)
            {
                BusinessObjects.Doc.TranslationProject tproject = (BusinessObjects.Doc.TranslationProject)View.CurrentObject;
                explorer.currentPath = tproject.Folder;
                explorer.CurrentObject = tproject;
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.Quote)
            {
                BusinessObjects.Doc.Quote quote = (BusinessObjects.Doc.Quote)View.CurrentObject;
                explorer.currentPath = quote.Folder;
                explorer.CurrentObject = quote;
            }

            // This runs even when the object is none of the three types, so the panel then
            // refreshes at whatever path it already held.
            explorer.BreadCrumb.Path = explorer.currentPath;
            explorer.UpdateView();
        }

        // create folder
        private void EditorButtonCreateFolder_Click(object sender, EventArgs e)
        {
            CreateFolder(false);
        }

        // create folder and open it
        private void EditorButtonCreateAndOpenFolder_Click(object sender, EventArgs e)
        {
            CreateFolder(true);
        }

        /// <summary>
        /// Asks the current job, project or quote to work out its folder again through its own
        /// UpdateFolder; other objects are ignored.
        /// </summary>
        private void EditorButtonRedetectFolder_Click(object sender, EventArgs e)
        {
            if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationJob)
            {
                ((BusinessObjects.Doc.TranslationJob)View.CurrentObject).UpdateFolder();
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.TranslationProject)
            {
                ((BusinessObjects.Doc.TranslationProject)View.CurrentObject).UpdateFolder();
            }
            else if (View != null && View.CurrentObject != null && View.CurrentObject is BusinessObjects.Doc.Quote)
            {
                ((BusinessObjects.Doc.Quote)View.CurrentObject).UpdateFolder();
            }
        }

        /// <summary>
        /// Makes sure the current object's folder exists, adds the user's default subfolders inside
        /// it, optionally opens it, and points the panel at it. open is true for the
        /// create-and-open button and false for create only.
        /// </summary>
        private void CreateFolder(bool open)
        {
            if (View == null || View.CurrentObject == null) { return; }

            // dirname stays empty when the object's Folder is blank, and the check after the type
            // branches then ends the method with nothing created.
            string dirname = string.Empty;
            BusinessObjects.Doc.TranslationJob tjob = null;
            BusinessObjects.Doc.TranslationProject tproject = null;
            BusinessObjects.Doc.Quote quote = null;

            if (View.CurrentObject is BusinessObjects.Doc.TranslationJob)
            {
                tjob = (BusinessObjects.Doc.TranslationJob)View.CurrentObject;
                if (tjob != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(tjob.Folder))
                {
                    dirname = tjob.Folder;
                    // Here and in the two branches below, existence is tested on the stored value
                    // but the directory is created from the trimmed one; if creation throws, the
                    // method returns, so no subfolders are made and nothing is opened.
                    if (!System.IO.Directory.Exists(tjob.Folder))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(tjob.Folder.Trim());
                        }
                        catch (Exception ex) { XtraMessageBox.Show(ex.Message); return; }
                    }
                }
            }
            else if (View.CurrentObject is BusinessObjects.Doc.TranslationProject)
            {
                tproject = (BusinessObjects.Doc.TranslationProject)View.CurrentObject;
                if (tproject != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(tproject.Folder))
                {
                    dirname = tproject.Folder;
                    if (!System.IO.Directory.Exists(tproject.Folder))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(tproject.Folder.Trim());
                        }
                        catch (Exception ex) { XtraMessageBox.Show(ex.Message); return; }
                    }
                }
            }
            else if (View.CurrentObject is BusinessObjects.Doc.Quote)
            {
                quote = (BusinessObjects.Doc.Quote)View.CurrentObject;
                if (quote != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(quote.Folder))
                {
                    dirname = quote.Folder;
                    if (!System.IO.Directory.Exists(quote.Folder))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(quote.Folder.Trim());
                        }
                        catch (Exception ex) { XtraMessageBox.Show(ex.Message); return; }
                    }
                }
            }
            else { return; }

            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(dirname)) { return; }

            // Default subfolder names come from the first User object the view's object space
            // returns. With none, the method stops before opening the folder or syncing the panel,
            // even though the main folder was already created.
            BusinessObjects.User user = View.ObjectSpace.GetObjects<BusinessObjects.User>().FirstOrDefault();
            if (user == null) { return; }
            string dirs = user.DefaultInternalDirs;
            if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(dirs))
            {
                // DefaultInternalDirs is a comma-separated list. Blank entries are skipped and
                // each name is trimmed, so with dirname C:\Jobs\J1 and the list Source, Target the
                // folders C:\Jobs\J1\Source and C:\Jobs\J1\Target are made.
                string[] lst = dirs.Split(',');
                foreach (string item in lst)
                {
                    if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(item))
                    {
                        // Path.Combine returns the second part alone when it is rooted, so an
                        // absolute entry creates its folder outside dirname.
                        string dirPath = System.IO.Path.Combine(dirname, item.Trim());
                        if (!System.IO.Directory.Exists(dirPath))
                        {
                            // A failing subfolder is skipped silently and the loop goes on to the
                            // next name.
                            try { System.IO.Directory.CreateDirectory(dirPath.Trim()); }
                            catch (Exception) { }
                        }
                    }
                }
            }

            if (open)
            {
                // The folder is handed to HelpersWin.StartProcess only after the subfolders exist,
                // so the opened folder already contains them.
                Helpers.HelpersWin.StartProcess(dirname, false);
            }

            if (explorer != null)
            {
                // The panel's path and breadcrumb are moved to the folder and refreshed before its
                // CurrentObject is set, the reverse of the order Editor_TextChanged uses.
                explorer.currentPath = dirname;
                explorer.BreadCrumb.Path = explorer.currentPath;
                explorer.UpdateView();

                if (tjob != null)
                {
                    explorer.CurrentObject = tjob;
                }
                else if (tproject != null)
                {
                    explorer.CurrentObject = tproject;
                }
                else if (quote != null)
                {
                    explorer.CurrentObject = quote;
                }
            }
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            // A button-edit repository item is needed because SetupRepositoryItem and
            // SetRepositoryItemReadOnly cast to RepositoryItemButtonEdit.
            return new RepositoryItemButtonEdit();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemButtonEdit buttonEdit = (RepositoryItemButtonEdit)item;
            // Browsing is wired through the repository item's ButtonClick, which is why
            // buttonEdit_ButtonClick filters by button kind.
            buttonEdit.ButtonClick += buttonEdit_ButtonClick;
        }

        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly)
        {
            base.SetRepositoryItemReadOnly(item, readOnly);
            RepositoryItemButtonEdit buttonEdit = (RepositoryItemButtonEdit)item;
            // Only the button at index 0, the browse button, follows the read-only state.
            buttonEdit.Buttons[0].Enabled = !readOnly;
        }
    }

}

/*
 * Edits the custom database folder. The ellipsis button copies baccsdb.sdf from the current
 * folder, or from the default database location when none is set, into a chosen folder, saves that
 * folder in the program settings and exits the application. The Redo button clears the setting,
 * commits the object space, optionally copies the database to the folder under
 * HelpersWin.GetAppPath() or to HelpersWin.ProgramDataPath(), and also exits unless that copy
 * fails. Setup must run before the Redo button is used, because it supplies the object space
 * that gets committed.
 */
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.IO;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors {
    [PropertyEditor(typeof(String), "DatabasePathEditor", false)]
    public class DatabasePathEditor : DXPropertyEditor, IComplexViewItem {

        /// <summary>
        /// Given by Setup; BtnClear_Click commits through it.
        /// </summary>
        private IObjectSpace ObjectSpace;
        public DatabasePathEditor(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore() {
            DevExpress.XtraEditors.ButtonEdit editor = new ButtonEdit();
            editor.Properties.Buttons[0].Kind = ButtonPredefines.Ellipsis;
            editor.Properties.Buttons[0].ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorTooltip");
            editor.Properties.Buttons[0].Click += new System.EventHandler(DatabasePathEditor_Click);
            // Shown while the value is empty, that is, while no custom folder is set.
            editor.Properties.NullValuePrompt = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorNullValue");
            EditorButton btnClear = new EditorButton(ButtonPredefines.Redo);
            btnClear.ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorClear");
            btnClear.Click += new System.EventHandler(BtnClear_Click);
            editor.Properties.Buttons.Add(btnClear);
            return editor;
        }

        private void DatabasePathEditor_Click(object sender, EventArgs e) {
            string originalPath = string.Empty;
            // A blank value means the default location, so the source folder becomes the folder
            // part of HelpersWin.GetDatabasePath().
            if (PropertyValue is string && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(PropertyValue.ToString())) {
                originalPath = PropertyValue.ToString();
            } else {
                originalPath = Path.GetDirectoryName(HelpersWin.GetDatabasePath());
            }

            using (XtraFolderBrowserDialog fd = new XtraFolderBrowserDialog()) {
                fd.Title = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\General", "DialogSelectDestination");

                // Only a stored value preselects the dialog; the default folder is not used here.
                if (PropertyValue is string) {
                    fd.SelectedPath = PropertyValue.ToString(); ;
                }
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel) {
                    string originalDatabasePath = Path.Combine(originalPath, "baccsdb.sdf");
                    string destinationDatabasePath = Path.Combine(fd.SelectedPath, "baccsdb.sdf");
                    // An exact string comparison: choosing the source folder again does nothing.
                    if (originalDatabasePath == destinationDatabasePath) {
                        return;
                    }

                    bool overwrite = false;
                    // Yes overwrites the existing file, No keeps it but still switches to that
                    // folder, and Cancel aborts.
                    if (File.Exists(destinationDatabasePath)) {
                        DialogResult res = XtraMessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorAlreadyExists"), DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\General", "DialogOverwriteFile"), MessageBoxButtons.YesNoCancel);
                        if (res == DialogResult.Yes) {
                            overwrite = true;
                        } else if (res == DialogResult.Cancel) {
                            return;
                        }
                    }
                    // Without a source database nothing is copied or saved, and only an error is
                    // shown.
                    if (File.Exists(originalDatabasePath)) {
                            if(!Directory.Exists(fd.SelectedPath)) { Directory.CreateDirectory(fd.SelectedPath); }
                            // Existing file and Yes: overwrite; existing file and No: no copy, and
                            // the file already there is used; no file: a plain copy.
                            if (File.Exists(destinationDatabasePath) & overwrite) {
                                File.Copy(originalDatabasePath, destinationDatabasePath, true);
                            } else if (!File.Exists(destinationDatabasePath)) {
                                File.Copy(originalDatabasePath, destinationDatabasePath);
                            }
                            // The program settings are saved before the property changes, and the
                            // application exits after the message.
                            SessionParameters.ProgramSettings.DatabasePath = fd.SelectedPath;
                            SessionParameters.ProgramSettings.SaveProgramSettings();
                            PropertyValue = fd.SelectedPath;
                            XtraMessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorPathSet"));
                            Application.Exit();
                    } else {
                        XtraMessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorPathSetError"));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the custom path and commits at once, before checking the old folder, so the reset
        /// stands even if no database is copied.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e) {
            string originalPath = string.Empty;
            if (PropertyValue is string) {
                originalPath = PropertyValue.ToString(); ;
            }
            PropertyValue = null;
            SessionParameters.ProgramSettings.SaveProgramSettings();
            ObjectSpace.CommitChanges();
            bool dbexists = false;
            // Path.Combine can throw on invalid path characters; that case counts as no database.
            try {
                dbexists = File.Exists(Path.Combine(originalPath, "baccsdb.sdf"));
            } catch { }

            // With no database in the old folder the method returns without the message and
            // without exiting.
            if (!dbexists) {
                return;
            }
            DialogResult dr = MessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorCopyDatabase"), DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\General", "Question"), 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes) {
                // The copy normally goes to the database folder under HelpersWin.GetAppPath();
                // when IspProgramFilesFolder() is true and IsUserAdministrator() is false, it goes
                // to ProgramDataPath() instead, which is also stored as the property value.
                string destinationPath = Path.Combine(HelpersWin.GetAppPath(), "database");
                if(HelpersWin.IspProgramFilesFolder() && !HelpersWin.IsUserAdministrator()) {
                    destinationPath = HelpersWin.ProgramDataPath();
                    PropertyValue = destinationPath;
                }
                // A failed copy shows an error; the cleared path stays and the application keeps running.
                try {
                    File.Copy(Path.Combine(originalPath, "baccsdb.sdf"), Path.Combine(destinationPath, "baccsdb.sdf"), true);
                } catch (Exception ex) {
                    PropertyValue = null;
                    XtraMessageBox.Show(ex.Message);
                    return;
                }
            }
            SessionParameters.ProgramSettings.SaveProgramSettings();
            XtraMessageBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "DatabasePathEditorPathSet"));
            Application.Exit();
        }

        /// <summary>
        /// Both the ellipsis and the Redo button follow the read-only state.
        /// </summary>
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly) {
            base.SetRepositoryItemReadOnly(item, readOnly);
            foreach (EditorButton btn in ((RepositoryItemButtonEdit)item).Buttons) {
                btn.Enabled = !readOnly;
            }
        }

        #region IComplexViewItem Members

        /// <summary>
        /// Called by XAF for IComplexViewItem editors; stores the object space for BtnClear_Click.
        /// </summary>
        public void Setup(DevExpress.ExpressApp.IObjectSpace objectSpace, XafApplication application) {
            ObjectSpace = objectSpace;
        }
        #endregion
    }
}

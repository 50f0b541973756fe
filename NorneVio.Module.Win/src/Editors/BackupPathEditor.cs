/*
 * Edits the backup folder with two buttons: the default one only picks a new folder, while the
 * added ellipsis button picks a destination and moves the existing backup files (names matching
 * baccsdb*.sdf) there from the current folder. After a move the property points to the new folder,
 * and a message reports how many of the found files were moved. Read-only mode disables both
 * buttons.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorneVio.Module.Win.Editors {
    [PropertyEditor(typeof(String), "BackupPathEditor", false)]
    public class BackupPathEditor : DXPropertyEditor {

        public BackupPathEditor(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore() {
            // A new ButtonEdit comes with one default button, which becomes the plain folder
            // picker.
            DevExpress.XtraEditors.ButtonEdit editor = new ButtonEdit();
            editor.Properties.Buttons[0].ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "BackupPathEditorTooltip");
            editor.Properties.Buttons[0].Click += new System.EventHandler(BackupPathEditor_Click);
            EditorButton btnMove = new EditorButton(ButtonPredefines.Ellipsis);
            btnMove.ToolTip = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "BackupPathEditorTooltipMove");
            btnMove.Click += new System.EventHandler(MoveButton_Click);
            editor.Properties.Buttons.Add(btnMove);
            return editor;
        }

        private void MoveButton_Click(object sender, EventArgs e) {
            string originalPath = string.Empty;
            // A null or non-string value leaves originalPath empty, and the move branch below is
            // then skipped.
            if (PropertyValue is string) {
                originalPath = PropertyValue.ToString();
            }


            using (XtraFolderBrowserDialog fd = new XtraFolderBrowserDialog()) {
                fd.Title = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\General", "DialogSelectDestination");

                if (PropertyValue is string) {
                    fd.SelectedPath = PropertyValue.ToString();
                }
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel) {
                    // If the old folder no longer exists, nothing is moved and the property keeps
                    // its old value even though a folder was picked.
                    if (Directory.Exists(originalPath)) {
                        IEnumerable<String> backupFiles = Directory.EnumerateFiles(originalPath, "baccsdb*.sdf");
                        // The total is counted before any file is moved.
                        int total = backupFiles.Count();
                        int moved = 0;

                        DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm("Moving files...", null);
                        foreach (string file in backupFiles) {
                            // A file that cannot be moved, for example because the destination
                            // already holds a file of that name, is skipped and left out of the
                            // moved count.
                            try {
                                string destPath = Path.Combine(fd.SelectedPath, Path.GetFileName(file));
                                File.Move(file, destPath);
                                moved++;
                            } catch { }
                        }
                        // The new folder is stored even when some or all of the moves failed.
                        PropertyValue = fd.SelectedPath;
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                        string msg = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Settings", "BackupPathEditorSuccess");
                        // The localized text takes {0} as moved and {1} as total, e.g. 3 of 5; if
                        // the placeholders don't fit, the unformatted text is shown.
                        try {
                            msg = string.Format(msg, moved, total);
                        } catch { }

                        XtraMessageBox.Show(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Picks a folder without touching any files.
        /// </summary>
        private void BackupPathEditor_Click(object sender, EventArgs e) {
            using (XtraFolderBrowserDialog fd = new XtraFolderBrowserDialog()) {
                fd.Title = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\General", "DialogSelectDestination");

                if (PropertyValue is string) {
                    fd.SelectedPath = PropertyValue.ToString(); ;
                }
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel) {
                    PropertyValue = fd.SelectedPath;
                }
            }
        }

        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly) {
            base.SetRepositoryItemReadOnly(item, readOnly);
            // Both buttons follow the read-only state.
            foreach (EditorButton btn in ((RepositoryItemButtonEdit)item).Buttons) {
                btn.Enabled = !readOnly;
            }
        }
    }
}

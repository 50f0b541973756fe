/*
 * Lets a string property hold a folder path, typed by hand or picked in a folder dialog. The
 * button's click handler is attached to the repository item. It opens the dialog at the current
 * path and writes a confirmed choice back into the edit text. Read-only mode disables that button.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Windows.Forms;
namespace NorneVio.Module.Win.Editors {
    [PropertyEditor(typeof(string), "FolderBrowseEditor", false)]
    public class FolderBrowseEditor : DXPropertyEditor {
        public FolderBrowseEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        /// <summary>
        /// The dialog is disposed after use. Any result other than Cancel replaces the text; Cancel
        /// leaves the old path.
        /// </summary>
        private void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
            using (XtraFolderBrowserDialog folderBrowserDialog=new XtraFolderBrowserDialog()) {
                // Only a string value seeds the dialog's start folder; an empty property opens it
                // at its default.
                if (ControlValue is string) {
                    folderBrowserDialog.SelectedPath = ControlValue.ToString();
                }
                folderBrowserDialog.Description = "Select folder...";
                if (folderBrowserDialog.ShowDialog() != DialogResult.Cancel) {
                    ((ButtonEdit)sender).Text = folderBrowserDialog.SelectedPath;
                }
            }
        }
        protected override object CreateControlCore() {
            ButtonEdit editor = new ButtonEdit();
            // The check keeps the F4 shortcut assignment from failing when the edit has no button.
            if (editor.Properties.Buttons.Count > 0) {
                editor.Properties.Buttons[0].Shortcut = new KeyShortcut(Keys.F4);
            }
            return editor;
        }
        protected override RepositoryItem CreateRepositoryItem() {
            return new RepositoryItemButtonEdit();
        }
        protected override void SetupRepositoryItem(RepositoryItem item) {
            base.SetupRepositoryItem(item);
            ((RepositoryItemButtonEdit)item).ButtonClick += new ButtonPressedEventHandler(buttonEdit_ButtonClick);
        }
        protected override void SetRepositoryItemReadOnly(RepositoryItem item,bool readOnly) {
            base.SetRepositoryItemReadOnly(item,readOnly);
            ((RepositoryItemButtonEdit)item).Buttons[0].Enabled=!readOnly;
        }
    }
}

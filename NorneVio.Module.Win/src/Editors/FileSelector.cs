/*
 * Edits a string path through a button edit whose button opens a single-file open dialog with no
 * filter and puts the chosen path into the control's text. It is used only where the model names
 * the FileSelector editor, and read-only mode disables the button.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.IO;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors {
    [PropertyEditor(typeof(string), "FileSelector", false)]
    public class FileSelector : DXPropertyEditor {

        public FileSelector(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }

        void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
            using (OpenFileDialog ofd = new OpenFileDialog()) {
                ofd.Title = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogSelectFile");
                ofd.Multiselect = false;
                // Starts in the folder of the current value only when that value names an existing
                // file; otherwise the dialog uses its own default folder.
                if (PropertyValue != null && File.Exists(PropertyValue.ToString())) {
                    ofd.InitialDirectory = Path.GetDirectoryName(PropertyValue.ToString());
                }
                // Any result but Cancel writes the file name into the ButtonEdit that raised the
                // click.
                if (ofd.ShowDialog() != DialogResult.Cancel) {
                    ((ButtonEdit)sender).Text = ofd.FileName;
                }

            }
        }

        protected override object CreateControlCore() {
            return new DevExpress.XtraEditors.ButtonEdit();
        }

        protected override RepositoryItem CreateRepositoryItem() {
            return new RepositoryItemButtonEdit();
        }

        protected override void SetupRepositoryItem(RepositoryItem item) {
            base.SetupRepositoryItem(item);
            ((RepositoryItemButtonEdit)item).ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(buttonEdit_ButtonClick);
        }
        /// <summary>
        /// Disabling the browse button keeps the dialog from changing a read-only value.
        /// </summary>
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly) {
            base.SetRepositoryItemReadOnly(item, readOnly);
            ((RepositoryItemButtonEdit)item).Buttons[0].Enabled = !readOnly;
        }
    }
}

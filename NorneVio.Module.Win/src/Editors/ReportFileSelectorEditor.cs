/*
 * Edits a string path through a button edit whose button opens a single-file open dialog and
 * writes the chosen path into the text. The dialog filter is fixed in the constructor: report
 * files for InvoiceTemplateFilePath and all files for any other property.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors {
    [PropertyEditor(typeof(string), false)]
    public class ReportFileSelectorEditor : DXPropertyEditor {

        private string filter;

        public ReportFileSelectorEditor(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) {
            // Both filter strings come from the localized Messages\General group, so they must be
            // in valid OpenFileDialog filter syntax.
            if (model.PropertyName == "InvoiceTemplateFilePath") {
                filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterReportFiles");
            } else {
                filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterAllFiles");
            }

        }

        void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
            using (OpenFileDialog ofd = new OpenFileDialog()) {
                ofd.Title = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogSelectFile");
                ofd.Multiselect = false;
                ofd.Filter = filter;
                // Any result other than Cancel takes the file name; sender is the ButtonEdit that
                // raised the click.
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

        /// <summary>
        /// The click handler is attached to the repository item, so every control built from it
        /// opens the dialog.
        /// </summary>
        protected override void SetupRepositoryItem(RepositoryItem item) {
            base.SetupRepositoryItem(item);
            ((RepositoryItemButtonEdit)item).ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(buttonEdit_ButtonClick);
        }
        /// <summary>
        /// Disables the browse button in read-only mode so the dialog cannot change the value.
        /// </summary>
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly) {
            base.SetRepositoryItemReadOnly(item, readOnly);
            ((RepositoryItemButtonEdit)item).Buttons[0].Enabled = !readOnly;
        }
    }
}

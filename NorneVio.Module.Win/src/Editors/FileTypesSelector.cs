/*
 * Edits a BindingList<object> property with a token box whose drop-down opens on focus, on a mouse
 * press and after each token is added, so several file types can be picked in a row.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors
{
    /// <summary>
    /// The true argument makes this editor the default for BindingList&lt;object&gt; properties.
    /// </summary>
    [PropertyEditor(typeof(BindingList<object>), "FileTypesSelector", true)]
    public class FileTypesSelector : DXPropertyEditor
    {
        TokenEdit editor;

        public FileTypesSelector(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            editor = new TokenEdit();
            editor.Properties.DropDownShowMode = TokenEditDropDownShowMode.Outlook;
            editor.Properties.ShowDropDown = true;
            // With the List value type, the edit value holds the selected tokens as a list.
            editor.Properties.EditValueType = TokenEditValueType.List;
            editor.GotFocus += Editor_GotFocus;
            editor.MouseDown += Editor_MouseDown;
            editor.Properties.TokenAdded += Properties_TokenAdded;
            return editor;
        }

        private void Properties_TokenAdded(object sender, TokenEditTokenAddedEventArgs e)
        {
            // Reopening the popup after each token lets the user pick the next file type at once.
            editor.ShowPopup();
        }

        private void Editor_MouseDown(object sender, MouseEventArgs e)
        {
            editor.ShowPopup();
        }

        private void Editor_GotFocus(object sender, EventArgs e)
        {
            editor.ShowPopup();
        }
    }
}

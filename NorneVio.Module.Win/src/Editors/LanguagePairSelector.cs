/*
 * Shows a token edit for a list-valued property and offers one token per language from the
 * NPTradosProjectCreate object's AvailableLanguages. The drop-down reopens on focus, on click and
 * after each added token, so several languages can be picked in a row without opening it again by
 * hand.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using System.Collections.Generic;

namespace NorneVio.Module.Win.Editors {

    [PropertyEditor(typeof(List<object>), "LanguagePairSelector", true)]
    public class LanguagePairSelector : DevExpress.ExpressApp.Win.Editors.DXPropertyEditor {
        /// <summary>
        /// Created in CreateControlCore; the handlers below use it to reopen the popup.
        /// </summary>
        TokenEdit editor;

        public LanguagePairSelector(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore() {
            editor = new TokenEdit();
            editor.Properties.DropDownShowMode = TokenEditDropDownShowMode.Outlook;
            editor.Properties.ShowDropDown = true;
            // List mode makes the edit value a list of the selected tokens' values, which here are
            // Language objects.
            editor.Properties.EditValueType = TokenEditValueType.List;
            editor.GotFocus += new System.EventHandler(Editor_GotFocus);
            editor.MouseDown += new System.Windows.Forms.MouseEventHandler(Editor_MouseDown);
            editor.Properties.TokenAdded += new TokenEditTokenAddedEventHandler(Properties_TokenAdded);
            // Tokens are filled once, when the control is built; for any other current object the
            // list stays empty.
            if (View.CurrentObject is NPTradosProjectCreate) {
                foreach (Language lang in ((NPTradosProjectCreate)View.CurrentObject).AvailableLanguages) {
                    TokenEditToken tt = new TokenEditToken(lang.Name, lang);
                    editor.Properties.Tokens.Add(tt);
                }
            }

            return editor;
        }

        private void Properties_TokenAdded(object sender, TokenEditTokenAddedEventArgs e) {
            editor.ShowPopup();
        }

        private void Editor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            editor.ShowPopup();
        }

        private void Editor_GotFocus(object sender, System.EventArgs e) {
            editor.ShowPopup();
        }
    }
}

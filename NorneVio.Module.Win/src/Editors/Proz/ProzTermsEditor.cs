/*
 * Edits an entry's representative terms as comma-separated tokens. The edited string lives in
 * PropertyValue, and the term array lives on the WIWOEntry that is the view's current object.
 * Creating the control loads the entry's terms into tokens and the value, changing the current
 * object reloads them, and each store splits the string back into the array. Typed terms that are
 * not yet known become tokens, are appended to PropertyValue and are then copied to the control.
 */
using System;
using System.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Editors.Proz
{

    [PropertyEditor(typeof(string), "ProzTerms", false)] 
    public class ProzTermsEditor : DXPropertyEditor
    {
        private TokenEdit editor;

        /// <summary>
        /// Cached view object that ValueStored writes to; it is replaced whenever the view's
        /// current object changes.
        /// </summary>
        private WIWOEntry entry;
        public ProzTermsEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            editor = new TokenEdit();
            editor.Properties.EditMode = TokenEditMode.Manual;

            // The cast assumes the view shows WIWOEntry objects. ReadEntryValue must run after the
            // TokenEdit exists, because it adds tokens to it.
            entry = (WIWOEntry)View.CurrentObject;

            ReadEntryValue();

            View.CurrentObjectChanged += View_CurrentObjectChanged;

            ValueStored += (s, e) =>
            {
                if (PropertyValue != null)
                {
                    // Example: "alpha,beta" is stored as ["alpha","beta"], and a null value stores
                    // an empty array rather than null.
                    entry.representative_terms = PropertyValue.ToString().Split(',');
                }
                else
                {
                    entry.representative_terms = new string[] { };
                }

            };
            editor.ValidateToken += (s, e) =>
            {
                if (e.IsValid) return;
                if (editor.Properties.Tokens.FirstOrDefault(x => x.Description == e.Description) != null)
                {
                    return;
                }

                editor.Properties.Tokens.AddToken(e.Description, e.Description);

                if (PropertyValue == null || PropertyValue.ToString().IsNullOrWhiteSpace())
                {
                    base.PropertyValue += e.Description;
                }
                else if (!PropertyValue.ToString().Split(',').Contains(e.Description))
                {
                    base.PropertyValue += "," + e.Description;
                }
                e.IsValid = true;
                // Copying PropertyValue back keeps the control showing the joined string built
                // above.
                editor.EditValue = PropertyValue;       
            };

            return editor;
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            entry = (WIWOEntry)View.CurrentObject;
            ReadEntryValue();
        }

        private void ReadEntryValue()
        {
            // Null or empty terms leave PropertyValue unchanged here, and tokens added for earlier
            // objects are never removed, so the token list only grows.
            if (entry != null && entry.representative_terms != null && entry.representative_terms.Any())
            {
                foreach (string term in entry.representative_terms)
                {
                    if (editor.Properties.Tokens.FirstOrDefault(x => x.Description == term) == null)
                    {
                        editor.Properties.Tokens.AddToken(term, term);
                    }
                }

                PropertyValue = string.Join(",", entry.representative_terms);
            }
        }
    }
}

/*
 * Offers a token editor for string properties marked ProzDiscipline. It is pre-filled with the
 * discipline names from SessionParametersProz.GetProzDisciplinsSpecific, each name serving as both
 * the token value and its description. Typed text that matches no existing token becomes a new
 * token and is appended to the comma-separated edit value.
 */
using System;
using System.Linq;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;


namespace NorneVio.Module.Win.Editors.Proz
{
    [PropertyEditor(typeof(string), "ProzDiscipline", false)]
    public class ProzDisciplineEditor: DXPropertyEditor
    {
        public ProzDisciplineEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            var editor = new TokenEdit();
            editor.Properties.EditMode = TokenEditMode.Manual;

            var disciplines = SessionParametersProz.GetProzDisciplinsSpecific();
            // A null result leaves the token list empty, so only typed tokens can be chosen.
            if (disciplines != null)
            {
                foreach (var discipline in disciplines)
                {
                    editor.Properties.Tokens.AddToken(discipline.disc_spec_name, discipline.disc_spec_name);
                }
            }
            editor.ValidateToken += (s, e) =>
            {
                // Tokens already accepted pass through, and typed text whose description matches
                // an existing token is left unchanged.
                if (e.IsValid) return;
                if (editor.Properties.Tokens.FirstOrDefault(x => x.Description == e.Description) != null)
                {
                    return;
                }
                editor.Properties.Tokens.AddToken(e.Description, e.Description);
                // Example: with EditValue "Law" and typed "Medicine", the value becomes
                // "Law,Medicine". On an empty value the comma is skipped, so no leading separator
                // appears.
                if (editor.EditValue == null || editor.EditValue.ToString().IsNullOrWhiteSpace())
                {
                    editor.EditValue += e.Description;
                }
                else if (!editor.EditValue.ToString().Split(',').Any(x => x.Trim() == e.Description))
                {
                    editor.EditValue += "," + e.Description;
                }
                e.IsValid = true;
            }; 

            return editor;
        }
    }

}

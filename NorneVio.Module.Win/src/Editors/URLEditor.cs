/*
 * Edits a string property as an underlined web address, with a glyph button that opens it in a new
 * process. The control is a ButtonEdit. CreateRepositoryItem supplies a hyperlink edit that opens
 * on a single click and has text typing disabled.
 */
using System;
using System.Drawing;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Xpo;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using System.Windows.Forms;
using NorneVio.Module.Win.Helpers;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "URLEditor", false)]
    public class URLEditor : DXPropertyEditor
	{
        ButtonEdit editor;

        public URLEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            
        }

        protected override Object CreateControlCore()
        {
            editor = new ButtonEdit();
            editor.Properties.Appearance.Font = new Font(editor.Properties.Appearance.Font, FontStyle.Underline);
            EditorButton goTo = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
            goTo.ToolTip = "Go to URL-address";
            goTo.Click += Btn_Click;
            // Hides the ButtonEdit's built-in first button, so the glyph button added next is the
            // only one shown.
            editor.Properties.Buttons[0].Visible = false;
            editor.Properties.Buttons.Add(goTo);
            return editor;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemHyperLinkEdit { SingleClick = true, TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor };
        }

        private void Btn_Click(Object sender, EventArgs e)
        {
            if(NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(editor.Text))
            {
                return;
            }

            String url = editor.Text;

            if(!url.StartsWith("http"))
            {
                url = "http://" + url;
            }
          
            HelpersWin.StartProcess(url, true);
        }
    }
}

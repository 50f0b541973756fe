/*
 * Keeps one rich-text note on the dashboard in the DashboardNotepadText setting. The HTML is
 * loaded when the control loads and is written back by Save or when the editor loses focus.
 */
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using System;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Controls
{
    public partial class DashboardNotepad : UserControl
    {
        public DashboardNotepad()
        {
            InitializeComponent();
        }

        private void DashboardNotepad_Load(object sender, EventArgs e)
        {

            richEditControl1.HtmlText = AppSetting.GetStringValue("DashboardNotepadText", "");
        }
        public void Save()
        {
            AppSetting.SaveStringValue("DashboardNotepadText", richEditControl1.HtmlText);
        }

        private void richEditControl1_Leave(object sender, EventArgs e)
        {
            if (richEditControl1.HtmlText == null) return;

            // Past 4000 characters of HTML, the plain text is stored instead and cut to 4000 if
            // needed. For example, 5200 characters of HTML holding 1200 characters of text store
            // those 1200 without formatting.
            if (richEditControl1.HtmlText.Length > 4000)
            {
                if (richEditControl1.Text.Length < 4000)
                    AppSetting.SaveStringValue("DashboardNotepadText", richEditControl1.Text);
                else
                    AppSetting.SaveStringValue("DashboardNotepadText", NorneVio.Module.Helpers.Helpers.Truncate(richEditControl1.Text, 4000));
            }
            else
                AppSetting.SaveStringValue("DashboardNotepadText", richEditControl1.HtmlText);
        }
    }
}

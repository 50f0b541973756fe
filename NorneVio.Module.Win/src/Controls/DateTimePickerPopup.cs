/*
 * Hosts a calendar beside a grid of check buttons and keeps at most one button checked, through
 * one CheckedChanged handler that every button shares.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Popup;

namespace NorneVio.Module.Win.Controls {
    public partial class DateTimePickerPopup : UserControl {
        public DateTimePickerPopup() {
            InitializeComponent();
        }

        private void checkButton1_CheckedChanged(object sender, EventArgs e) {
            // Unchecking the other buttons re-enters this handler, which returns here, so the
            // clearing never cascades.
            if(!((CheckButton)sender).Checked)
                return;
            foreach(var c in Controls) {
                if(c != sender && c is CheckButton)
                    ((CheckButton)c).Checked = false;
            }
        }
    }
}

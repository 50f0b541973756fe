/*
 * Replaces the default DateTime property editor with a date edit whose calendar popup writes each
 * picked date straight into the property and scrolls by month on the mouse wheel. When the model's
 * display format shows a time, CreateControlCore adds a clock button (F3) that opens a context
 * menu of 48 half-hour times, and picking one replaces the time part of the current value.
 * SetupRepositoryItem sets the mask, calendar style and lower bound, and turns on time editing
 * under the same format test. Popup events attach the calendar handlers, and the wait flag
 * throttles wheel scrolling.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors {

    [PropertyEditor(typeof(DateTime), true)]
    public class DateEditor : DatePropertyEditor, IComplexViewItem {

        /// <summary>
        /// The control created by the base class, kept so the time menu and the handlers can reach
        /// it; it stays null if the base control is not a DateTimeEdit.
        /// </summary>
        private DateTimeEdit editor; //popup edit
        /// <summary>
        /// Built only for time-bearing formats and null otherwise; BtnTime_Click relies on the
        /// clock button existing only in that case.
        /// </summary>
        private ContextMenu contextMenuTime;
        private XafApplication app;
        /// <summary>
        /// Set after the first popup so the calendar's EditValueChanged handler is attached only
        /// once per editor.
        /// </summary>
        private bool subscribedPopupEvent;

        public DateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore() {
            editor = base.CreateControlCore() as DateTimeEdit;
            // Read-only views get the plain control with no popup hook and no clock button.
            if (editor != null && Model.AllowEdit) {
                editor.CanShowPopupOnEnter = true;
                editor.Properties.Popup += new System.EventHandler(Editor_Popup);
                if (Model.DisplayFormat != null) {
                    // A case-sensitive substring test, the same one SetupRepositoryItem uses to
                    // turn on time editing.
                    if (Model.DisplayFormat.Contains("hh") || Model.DisplayFormat.Contains(":g")) {
                        Image img = ImageLoader.Instance.GetImageInfo("other.time_16x16").Image;
                        EditorButton btnClock = new EditorButton(ButtonPredefines.Glyph, img, (SuperToolTip)null);
                        btnClock.ToolTip = "Select from predefined time values (F3)";
                        btnClock.Shortcut = new KeyShortcut(Keys.F3);
                        btnClock.Click += new System.EventHandler(BtnTime_Click);
                        editor.Properties.Buttons.Add(btnClock);
                        this.contextMenuTime = new ContextMenu();
                        // Builds 00:00 to 23:30 in 30-minute steps; column reaches 9 on every
                        // ninth pass, so 04:00, 08:00, 12:00, 16:00 and 20:00 each start a new
                        // column, giving six columns of eight.
                        int hour = 0;
                        int minutes = 0;
                        int column = 1;
                        for (int i = 0; i < 48; i++) {
                            MenuItem menuItem = contextMenuTime.MenuItems.Add(string.Format("{0:d2}:{1:d2}", hour, minutes), new System.EventHandler(ContextMenuItem_Click));
                            if (column == 9) { menuItem.BarBreak = true; column = 1; }
                            minutes = minutes + 30;
                            column++;
                            if (minutes == 60) { hour++; minutes = 0; }
                        }
                    }
                }
            }
            return editor;
        }

        protected override void SetupRepositoryItem(RepositoryItem item) {
            base.SetupRepositoryItem(item);
            RepositoryItemDateTimeEdit rep = (RepositoryItemDateTimeEdit)item;
            rep.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
            rep.AllowMouseWheel = true;
            rep.CalendarView = CalendarView.Classic;
            rep.VistaDisplayMode = DefaultBoolean.True;
            rep.ShowWeekNumbers = true;
            // The calendar and the mask cannot go below 1 January 1900.
            rep.MinValue = new DateTime(1900, 1, 1);
            if (Model.DisplayFormat != null) {
                if (Model.DisplayFormat.Contains("hh") || Model.DisplayFormat.Contains(":g")) {
                    rep.VistaEditTime = DefaultBoolean.True;
                }
            }
        }

        private void BtnTime_Click(object sender, EventArgs e) {
            if (editor != null) {
                // Opens the menu at the cursor, converted to the editor's own coordinates.
                contextMenuTime.Show(editor, editor.PointToClient(Cursor.Position));
            }
        }

        /// <summary>
        /// Does nothing when the property is null or not a DateTime, so a time cannot be picked
        /// before a date.
        /// </summary>
        private void ContextMenuItem_Click(object sender, EventArgs e) {
            if (this.PropertyValue is DateTime) {
                DateTime date = (DateTime)this.PropertyValue;
                MenuItem mi = (MenuItem)sender;
                // Menu texts are always "HH:mm" from the d2 format, so characters 0-1 hold the
                // hour and 3-4 the minutes.
                int hour = int.Parse(mi.Text.Substring(0, 2));
                int min = int.Parse(mi.Text.Substring(3, 2));
                if (editor != null) {
                    // Shifts by differences to keep the date and zero the seconds, e.g. 14:47:33
                    // with 09:30 picked: -14+9 hours gives 09:47:33, -47+30 minutes gives
                    // 09:30:33, -33 seconds gives 09:30:00; milliseconds are kept.
                    DateTime newDate = date.AddHours(-date.Hour + hour);
                    newDate = newDate.AddMinutes(-date.Minute + min);
                    PropertyValue = newDate.AddSeconds(-date.Second);
                }
            }
        }

        /// <summary>
        /// Runs on each popup: finds the popup's calendar, pushes every calendar change to the
        /// property as soon as it happens and hooks wheel scrolling.
        /// </summary>
        private void Editor_Popup(object sender, System.EventArgs e) {
            if (sender is DevExpress.Utils.Win.IPopupControl) {
                var popupControl = ((DevExpress.Utils.Win.IPopupControl)sender).PopupWindow as DevExpress.XtraEditors.Popup.PopupDateEditForm;
                CalendarControl c = popupControl != null ? popupControl.Calendar : null;

                if (!subscribedPopupEvent) {
                    c.EditValueChanged += new System.EventHandler((s1, e1) => { PropertyValue = c.EditValue; });
                    subscribedPopupEvent = true;
                }

                if (c != null) {
                    c.MouseWheel += new System.Windows.Forms.MouseEventHandler(C_MouseWheel);
                }
            }
        }

        /// <summary>
        /// Throttle flag, true for about 50 ms after a wheel step; set on the UI thread and cleared
        /// from a thread-pool task.
        /// </summary>
        private bool wait;
        private void C_MouseWheel(object sender, MouseEventArgs e) {
            var c = sender as DevExpress.XtraEditors.Popup.PopupCalendarControl;
            if (c != null) {
                // Only the month view scrolls here; other calendar views are left to the control.
                if (c.View == DateEditCalendarViewType.MonthInfo) {
                    // A positive delta moves forward one month, a negative one moves back, and
                    // zero does nothing.
                    if (e.Delta > 0) {
                        // Wheel events that arrive while wait is set are dropped, so a fast spin
                        // moves at most one month per 50 ms.
                        if (!wait) {
                            c.DateTime = c.DateTime.AddMonths(1);
                            wait = true;
                            System.Threading.Tasks.Task.Run(() => {
                                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0.05));
                                wait = false;
                            });
                        }
                    } else if (e.Delta < 0) {
                        if (!wait) {
                            c.DateTime = c.DateTime.AddMonths(-1);
                            wait = true;
                            System.Threading.Tasks.Task.Run(() => {
                                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0.05));
                                wait = false;
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by XAF for IComplexViewItem editors; only the application is kept.
        /// </summary>
        public void Setup(DevExpress.ExpressApp.IObjectSpace objectSpace, XafApplication application) {
            this.app = application;
        }

    }
}

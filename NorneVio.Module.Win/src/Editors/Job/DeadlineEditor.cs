/*
 * Extends the standard date editor for nullable deadlines with a clock button (also F3). The
 * button opens a context menu of preset deadline times loaded from UserCustomDeadline records.
 * Picking a preset rebuilds the value from the current object's Date, the preset's hour and
 * minute, and its day offset. Setup must run before the control is created, because
 * CreateControlCore reads app to load the presets. While the calendar popup is open, each calendar
 * change is written to PropertyValue, and the mouse wheel steps one month at a time, throttled by
 * a shared wait flag.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;

namespace NorneVio.Module.Win.Editors.Job
{
    /// <summary>
    /// Registered for DateTime? properties under the alias DeadlineEditor and not as the default
    /// editor, so it is used only where the model names it; IComplexViewItem is what lets XAF hand
    /// the application to Setup.
    /// </summary>
    [PropertyEditor(typeof(DateTime?), "DeadlineEditor", false)]
    public class DeadlineEditor : DatePropertyEditor, IComplexViewItem
    {
        DevExpress.ExpressApp.Win.Editors.DateTimeEdit editor;
        ContextMenu contextMenuTime;
        XafApplication app;
        /// <summary>
        /// wait stays true for about 50 ms after each month step and is cleared from a thread-pool
        /// task; subscribedPopupEvent keeps the calendar value handler from being attached again on
        /// later popups.
        /// </summary>
        bool isGetFocus = false, subscribedPopupEvent = false, wait = false;

        public DeadlineEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {}

        protected override object CreateControlCore()
        {
            // The base control is reused, so the mask, formats and limits set in
            // SetupRepositoryItem apply to it.
            editor = base.CreateControlCore() as DateTimeEdit;
            editor.CanShowPopupOnEnter = true;
            editor.Properties.Popup += Editor_Popup;
            Image img = ImageLoader.Instance.GetImageInfo("other.time_16x16").Image;
            var b = new EditorButton(ButtonPredefines.Glyph, img);
            b.ToolTip = "Select from predefined time values (F3)";
            b.Shortcut = new KeyShortcut(Keys.F3);
            b.Click += BtnTime_Click;
            editor.Properties.Buttons.Add(b);
            contextMenuTime = new ContextMenu();           
            // Presets are read through a fresh object space each time a control is created, so
            // later changes to UserCustomDeadline show up in newly opened views. Each menu item
            // keeps the record key in Tag so the click handler can reload the record.
            IObjectSpace timesOs = app.CreateObjectSpace();
            var times = timesOs.GetObjects<UserCustomDeadline>();
            foreach (var item in times)
            {
                var cmi = contextMenuTime.MenuItems.Add(item.Str, ContextMenuItem_Click);
                cmi.Tag = item.Id;
            }
            timesOs.Dispose();
            return editor;
        }

        void Editor_Popup(object sender, EventArgs e)
        {
            if (sender is IPopupControl ipc)
            {
                // The as-cast gives null when the popup is not a PopupDateEditForm.
                var calendar = (ipc.PopupWindow as PopupDateEditForm)?.Calendar;
                if (!subscribedPopupEvent)
                {
                    // Pushes every calendar change into the editor's value as it happens, without
                    // waiting for the popup to close.
                    calendar.EditValueChanged += new EventHandler((_s1, _e1) => { PropertyValue = calendar.EditValue; });
                    subscribedPopupEvent = true;
                }
                if (calendar != null) calendar.MouseWheel -= C_MouseWheel;
                if (calendar != null) calendar.MouseWheel += C_MouseWheel;
            }
           
        }

        void C_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the month view is scrolled here; in other calendar views this handler does
            // nothing.
            if (sender is PopupCalendarControl c && c.View == DateEditCalendarViewType.MonthInfo)
            {
                // A positive delta (wheel up) moves forward one month, e.g. 15 March to 15 April,
                // and AddMonths clamps the day, so 31 January becomes the last day of February.
                // Further wheel events in the next 50 ms are ignored while wait is true.
                if (e.Delta > 0 && !wait)
                {
                    c.DateTime = c.DateTime.AddMonths(1);
                    wait = true;
                    Task.Run(new Action(() => { System.Threading.Thread.Sleep(TimeSpan.FromSeconds(.05)); wait = false; }));
                    return;
                }
                // A negative delta moves back one month under the same 50 ms throttle.
                if (e.Delta < 0)
                {
                    if (!wait)
                    {
                        c.DateTime = c.DateTime.AddMonths(-1);
                        wait = true;
                        Task.Run(new Action(() => { System.Threading.Thread.Sleep(TimeSpan.FromSeconds(.05)); wait = false; }));
                        return;
                    }
                }
            }

        }


        void BtnTime_Click(object sender, EventArgs e)
        {
            if (editor != null)
            {
                // The cursor position is converted to editor coordinates, so the menu opens at the
                // pointer whether the button was clicked or F3 was pressed.
                contextMenuTime.Show(editor, editor.PointToClient(Cursor.Position));
            }
        }

        void ContextMenuItem_Click(object sender, EventArgs e)
        {
            // Presets apply only when the editor already holds a date; with a null value the click
            // does nothing, and dt itself is not used further.
            if (PropertyValue is DateTime dt)
            {
                if (editor != null)
                {
                    MenuItem mi = (MenuItem)sender;
                    if (mi.Tag is Guid)
                    {
                        Guid id = (Guid)mi.Tag;
                        // The record is reloaded by key because the menu item stores only its
                        // Guid.
                        IObjectSpace os = app.CreateObjectSpace();
                        UserCustomDeadline customDeadline = os.GetObjectByKey<UserCustomDeadline>(id);
                        using (os)
                        if (customDeadline != null)
                        {
                            if (View.CurrentObject is BusinessObjects.Doc.TranslationJob tj)
                            {
                                // The deadline is the object's Date with the preset's hour and
                                // minute, seconds zero, plus DaysAdded days; e.g. Date 10 May with
                                // a 17:30 preset and DaysAdded 2 gives 12 May 17:30.
                                DateTime deadline = new DateTime(tj.Date.Year, tj.Date.Month, tj.Date.Day, customDeadline.TimeValue.Hour, customDeadline.TimeValue.Minute, 0);
                                this.PropertyValue = deadline.AddDays(customDeadline.DaysAdded);
                                return;
                            }
                            // The same formula is used for assignments, projects and invoices; for
                            // a current object of any other type the value is left unchanged.
                            if (View.CurrentObject is BusinessObjects.Doc.TranslationAssignment ta)
                            {
                                DateTime deadline = new DateTime(ta.Date.Year, ta.Date.Month, ta.Date.Day, customDeadline.TimeValue.Hour, customDeadline.TimeValue.Minute, 0);
                                this.PropertyValue = deadline.AddDays(customDeadline.DaysAdded);
                                return;
                            }
                            if (View.CurrentObject is BusinessObjects.Doc.TranslationProject tp)
                            {
                                DateTime deadline = new DateTime(tp.Date.Year, tp.Date.Month, tp.Date.Day, customDeadline.TimeValue.Hour, customDeadline.TimeValue.Minute, 0);
                                this.PropertyValue = deadline.AddDays(customDeadline.DaysAdded);
                                return;
                            }
                            if (View.CurrentObject is BusinessObjects.Doc.Invoice inv)
                            {
                                DateTime deadline = new DateTime(inv.Date.Year, inv.Date.Month, inv.Date.Day, customDeadline.TimeValue.Hour, customDeadline.TimeValue.Minute, 0);
                                this.PropertyValue = deadline.AddDays(customDeadline.DaysAdded);
                                return;
                            }
                        }
                    }
                }
            }
            return;
        }

        protected override void SetupRepositoryItem(DevExpress.XtraEditors.Repository.RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            var rep = (RepositoryItemDateTimeEdit)item;

            // DateTimeAdvancingCaret with the g pattern edits the culture's short date and short
            // time, moving the caret to the next part as each one is typed.
            rep.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
            rep.DisplayFormat.FormatString = "g";
            rep.EditFormat.FormatString = "g";
            rep.EditMask = "g";
            rep.AllowMouseWheel = true;
            // Null input stays allowed so a deadline can be cleared, while MinValue rejects dates
            // before 1 January 1900.
            rep.AllowNullInput = DefaultBoolean.True;
            rep.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            rep.VistaDisplayMode = DefaultBoolean.True;
            rep.ShowWeekNumbers = true;
            rep.MinValue = new System.DateTime(1900, 1, 1);
            rep.VistaEditTime = DefaultBoolean.True;
        }        

        /// <summary>
        /// Must have run before CreateControlCore, which reads app to load the presets; the menu
        /// click handler also uses it.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.app = application;
        }
    }
}

/*
 * Lets a user keep and time a TimeSpan value, such as the edit time of a job. It works in a detail
 * view through a TimeSpanEdit control and in a grid through a repository item, and both get Start
 * and Stop buttons. While running, a one-second timer adds one second per tick. In a detail view
 * the second goes to the bound value; in a list it goes to the grid's current
 * TranslationJobDetail. Power events pause a running timer during sleep and restart it on wake.
 * Closing the view or disposing the control removes the power handler; disposing the control or
 * the grid's repository item also stops and releases the timer.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Core;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors.Job
{
    /// <summary>
    /// Registered for TimeSpan properties under the name TimeSpanEditor; the true argument makes it
    /// XAF's default editor for that type.
    /// </summary>
    [PropertyEditor(typeof(TimeSpan), "TimeSpanEditor", true)]
    public class TimeSpanEditor : DXPropertyEditor, IComplexViewItem, IGridInplaceEdit
    {

        /// <summary>
        /// Raises Elapsed every 1000 ms on a thread-pool thread, because no SynchronizingObject is
        /// set, so each tick must marshal to the UI thread before touching data.
        /// </summary>
        System.Timers.Timer timer;
        XafApplication app;

        DevExpress.XtraEditors.TimeSpanEdit editor;
        RepositoryItemTimeSpanEdit rep;

        private bool isGetFocus;
        private EditorButton btnTimerStart;
        private EditorButton btnTimerStop;
        /// <summary>
        /// Set on suspend when the timer is running, so that it is started again on resume, and
        /// cleared once it has been.
        /// </summary>
        private bool shouldResumeOnWakeUp = false;




        public TimeSpanEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        {

            // When no view is attached yet, View_Closing is never hooked, and only Editor_Disposed
            // removes the power-mode handler.
            if (View != null)
            {
                View.Closing += View_Closing;
            }

            this.timer = new System.Timers.Timer(1000);

            timer.AutoReset = true;
            timer.Elapsed += Timer_Elapsed;

            // SystemEvents is static, so this subscription keeps the editor reachable until
            // View_Closing or Editor_Disposed removes it.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new
           Microsoft.Win32.PowerModeChangedEventHandler
           (SystemEvents_PowerModeChanged);





        }

        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (timer == null)
                return;
            // Because counting is one second per tick, time spent asleep is not added: a value of
            // 00:10:05 at suspend continues from 00:10:05 after resume.
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                shouldResumeOnWakeUp = timer.Enabled;
                timer.Stop();
            }
            else if (e.Mode == Microsoft.Win32.PowerModes.Resume
                                && shouldResumeOnWakeUp)
            {
                timer.Start();
                shouldResumeOnWakeUp = false;
            }
        }
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (View == null && rep?.Tag == null)

                return;

            // Invoke runs the setter on the control's UI thread and blocks the timer thread until
            // it finishes; the type check skips a null or non-TimeSpan value.
            if (View is DevExpress.ExpressApp.DetailView)
            {
                Control.Invoke(new Action(() =>
                {
                    if (PropertyValue is TimeSpan) PropertyValue = ((TimeSpan)PropertyValue).Add(TimeSpan.FromSeconds(1));

                }));
                return;
            }

            // The current object is read on every tick, so selecting another row while the timer
            // runs moves the counting to that row.
            if (rep.Tag is DevExpress.ExpressApp.ListView)
            {
                DevExpress.ExpressApp.ListView listView = (DevExpress.ExpressApp.ListView)rep.Tag;

                if (listView.CurrentObject is TranslationJobDetail detail && listView.Control is GridControl grid)
                {
                    // These checks skip the tick when the list view or its grid has already been
                    // disposed, since invoking on a disposed control would fail.
                    if (listView.IsDisposed) return;

                    if (listView.Control == null) return;
                    if ((listView.Control as GridControl).IsDisposed)
                        return;
                    grid.Invoke(new Action(() =>
                    {
                        detail.EditTime = detail.EditTime.Add(TimeSpan.FromSeconds(1));
                    }));
                }

            }
        }
        void View_Closing(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new
                      Microsoft.Win32.PowerModeChangedEventHandler
                      (SystemEvents_PowerModeChanged);
            if (timer != null && timer.Enabled)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Stop starts disabled, so only Start can be clicked until the timer runs; the two click
        /// handlers then swap which button is enabled.
        /// </summary>
        private void CreateButtons(RepositoryItemTimeSpanEdit item)
        {
            if (item == null) return;

            btnTimerStart = new EditorButton();
            btnTimerStart.Kind = ButtonPredefines.Glyph;
            btnTimerStart.ImageOptions.Image = ImageLoader.Instance.GetImageInfo("other.start_16x16").Image;
            btnTimerStart.ToolTip = "Start timer";
            btnTimerStart.Click += BtnTimerStart_Click;
            item.Buttons.Add(btnTimerStart);


           btnTimerStop = new EditorButton();
            btnTimerStop.Kind = ButtonPredefines.Glyph;
            btnTimerStop.ImageOptions.Image = ImageLoader.Instance.GetImageInfo("other.stop_16x16").Image;
            btnTimerStop.ToolTip = "Stop timer";
            btnTimerStop.Enabled = false;
            btnTimerStop.Click += BtnTimerStop_Click;
            item.Buttons.Add(btnTimerStop);
        }

        private void BtnTimerStop_Click(object sender, EventArgs e)
        {
            if (timer == null) return;
            if (!timer.Enabled)
                return;

                timer.Stop();
            btnTimerStart.Enabled = true;
            btnTimerStop.Enabled = false;
        }

        private void BtnTimerStart_Click(object sender, EventArgs e)
        {
            if (timer == null) return;
            // A second Start is refused with a message, and the running count is left as it is.
            if (timer.Enabled)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Timer has already been started");
                return;
            }
            btnTimerStart.Enabled = false;
            btnTimerStop.Enabled = true;
            timer.Start();

        }

        /// <summary>
        /// The display and edit formats come from the model's DisplayFormat and EditMask, and
        /// UseMaskAsDisplayFormat makes the mask format the display format too.
        /// </summary>
        protected override object CreateControlCore()
        {
            editor = new DevExpress.XtraEditors.TimeSpanEdit();

            editor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            editor.Properties.DisplayFormat.FormatString = Model.DisplayFormat;
            editor.Properties.ReadOnly = false;
            editor.Properties.EditMask = Model.EditMask;
            editor.Properties.Mask.UseMaskAsDisplayFormat = true;



            // Any value stored through this editor marks the owning job or project as having its
            // edit time fixed.
            this.ValueStored += TimeSpanEditor_ValueStored;
            editor.Disposed += Editor_Disposed;
            CreateButtons(editor.Properties);
            return editor;




        }

        private void Editor_Disposed(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new
                      Microsoft.Win32.PowerModeChangedEventHandler
                      (SystemEvents_PowerModeChanged);
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Sets the flag only once; a null View or any other object type leaves everything
        /// unchanged.
        /// </summary>
        private void TimeSpanEditor_ValueStored(object sender, EventArgs e)
        {
            if (View?.CurrentObject is TranslationJob)
            {
                TranslationJob job = (TranslationJob)View.CurrentObject;
                if (job == null) return;
                if (job.EditTimeFixed) return;
                job.EditTimeFixed = true;
            }
            else if (View?.CurrentObject is TranslationProject)
            {
                TranslationProject project = (TranslationProject)View.CurrentObject;
                if (project == null) return;
                if (project.EditTimeFixed) return;
                project.EditTimeFixed = true;
            }
        }

        /// <summary>
        /// Grid cells use this repository item; Timer_Elapsed reads its Tag as the owning list
        /// view.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem()
        {
            rep = new RepositoryItemTimeSpanEdit();
            rep.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            rep.DisplayFormat.FormatString = Model.DisplayFormat;
            rep.EditMask = Model.EditMask; 

            rep.Mask.UseMaskAsDisplayFormat = true;

            rep.Disposed += Editor_Disposed;
            CreateButtons(rep);
            return rep;
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;

        }

        public object GridEditingObject
        {
            get;
            set;
            
        }

        public System.Windows.Forms.ControlBindingsCollection DataBindings { get; }




    }
}

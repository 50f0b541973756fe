// Stand-in for DevExpress.ExpressApp.Notifications (+ .Win) (reminders of ISupportNotifications objects): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base.General;

namespace DevExpress.ExpressApp.Notifications
{
    /// <summary>Finds the objects whose reminders are due; handlers may narrow the collection criteria.</summary>
    public class DefaultNotificationsProvider
    {
        public event EventHandler<DevExpress.Persistent.Base.General.CustomizeCollectionCriteriaEventArgs> CustomizeNotificationCollectionCriteria;

        public void OnCustomizeNotificationCollectionCriteria(DevExpress.Persistent.Base.General.CustomizeCollectionCriteriaEventArgs args)
        {
            EventHandler<DevExpress.Persistent.Base.General.CustomizeCollectionCriteriaEventArgs> handler = CustomizeNotificationCollectionCriteria;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// The due reminders: objects of the business classes that support notifications whose alarm time
        /// has come and that are not postponed, among those the handlers' criteria let through.
        /// </summary>
        public List<Notification> GetNotifications(XafApplication application)
        {
            var result = new List<Notification>();
            var seen = new HashSet<object>();
            foreach (ITypeInfo typeInfo in XafTypesInfo.Instance.PersistentTypes.Where(x => !x.IsAbstract && typeof(ISupportNotifications).IsAssignableFrom(x.Type)).ToList())
            {
                var args = new CustomizeCollectionCriteriaEventArgs(typeInfo.Type);
                OnCustomizeNotificationCollectionCriteria(args);
                IObjectSpace objectSpace = application.CreateObjectSpace(typeInfo.Type);
                foreach (ISupportNotifications item in objectSpace.GetObjects(typeInfo.Type, args.Criteria).OfType<ISupportNotifications>())
                {
                    if (item.AlarmTime.HasValue && item.AlarmTime.Value <= DateTime.Now && !item.IsPostponed && seen.Add(item))
                    {
                        result.Add(new Notification(item));
                    }
                }
            }
            return result;
        }
    }

    /// <summary>One reminder shown in the notifications window: the object it comes from, its message and time.</summary>
    [DomainComponent]
    public class Notification
    {
        private static int lastId;

        public Notification(object notificationSource)
        {
            ID = ++lastId;
            NotificationSource = notificationSource;
            ISupportNotifications source = notificationSource as ISupportNotifications;
            if (source != null)
            {
                Subject = source.NotificationMessage;
                AlarmTime = source.AlarmTime;
            }
        }

        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key]
        public int ID { get; private set; }

        [Browsable(false)]
        public object NotificationSource { get; private set; }

        public string Subject { get; private set; }
        public DateTime? AlarmTime { get; private set; }
    }

    public sealed class NotificationsModule : DevExpress.ExpressApp.ModuleBase
    {
        private readonly DefaultNotificationsProvider defaultNotificationsProvider = new DefaultNotificationsProvider();

        public NotificationsModule()
        {
            NotificationsRefreshInterval = TimeSpan.FromMinutes(5);
            ShowNotificationsWindow = true;
            AdditionalExportedTypes.Add(typeof(Notification));
        }

        public DefaultNotificationsProvider DefaultNotificationsProvider
        {
            get { return defaultNotificationsProvider; }
        }

        public TimeSpan NotificationsRefreshInterval { get; set; }
        public bool ShowNotificationsWindow { get; set; }
    }
}

namespace DevExpress.ExpressApp.Notifications.Win
{
    /// <summary>Controller of the notifications list: opening a notification shows a detail view of its source.</summary>
    public class WinNotificationsMessageListViewController : DevExpress.ExpressApp.ViewController
    {
        public WinNotificationsMessageListViewController()
        {
            TargetObjectType = typeof(DevExpress.ExpressApp.Notifications.Notification);
            TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            var process = Frame.GetController<DevExpress.ExpressApp.SystemModule.ListViewProcessCurrentObjectController>();
            if (process != null)
            {
                process.CustomProcessSelectedItem += Process_CustomProcessSelectedItem;
            }
        }

        protected override void OnDeactivated()
        {
            var process = Frame.GetController<DevExpress.ExpressApp.SystemModule.ListViewProcessCurrentObjectController>();
            if (process != null)
            {
                process.CustomProcessSelectedItem -= Process_CustomProcessSelectedItem;
            }
            base.OnDeactivated();
        }

        /// <summary>Opening a notification shows what CreateDetailView builds (null: it showed something itself).</summary>
        private void Process_CustomProcessSelectedItem(object sender, DevExpress.ExpressApp.SystemModule.CustomProcessListViewSelectedItemEventArgs e)
        {
            e.Handled = true;
            View view = CreateDetailView();
            if (view != null)
            {
                e.InnerArgs.ShowViewParameters.CreatedView = view;
            }
        }

        /// <summary>The notification focused in the list.</summary>
        protected DevExpress.ExpressApp.Notifications.Notification ViewCurrentObject
        {
            get
            {
                object current = View != null ? View.CurrentObject : null;
                DevExpress.ExpressApp.Notifications.Notification notification = current as DevExpress.ExpressApp.Notifications.Notification;
                if (notification == null && current != null)
                {
                    notification = new DevExpress.ExpressApp.Notifications.Notification(current);
                }
                return notification;
            }
        }

        /// <summary>Builds the detail view that opening a notification shows (null: nothing to show).</summary>
        protected virtual View CreateDetailView()
        {
            DevExpress.ExpressApp.Notifications.Notification notification = ViewCurrentObject;
            if (notification == null || notification.NotificationSource == null || Application == null)
            {
                return null;
            }
            IObjectSpace objectSpace = Application.CreateObjectSpace(notification.NotificationSource.GetType());
            View view = Application.CreateDetailView(objectSpace, objectSpace.GetObject(notification.NotificationSource), true);
            ProcessDetailView(view);
            return view;
        }

        protected virtual void ProcessDetailView(View view)
        {
        }
    }

    /// <summary>After logon, and then every NotificationsRefreshInterval, shows the due reminders in a window (a list of notifications).</summary>
    public sealed class NotificationsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        private System.Windows.Forms.Timer timer;
        private View shown;

        public NotificationsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Notifications.NotificationsModule));
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            application.LoggedOn += (s, e) =>
            {
                DevExpress.ExpressApp.Notifications.NotificationsModule module = application.Modules.FindModule<DevExpress.ExpressApp.Notifications.NotificationsModule>();
                if (module == null || timer != null) return;
                timer = new System.Windows.Forms.Timer { Interval = 3000 };
                timer.Tick += (s1, e1) =>
                {
                    // The reminders belong to the main window: they end with its form.
                    System.Windows.Forms.Form form = (application.MainWindow as DevExpress.ExpressApp.Win.WinWindow)?.Form;
                    if (application.MainWindow == null || application.MainWindow.IsDisposed || form == null || form.IsDisposed)
                    {
                        timer.Dispose();
                        timer = null;
                        return;
                    }
                    timer.Interval = (int)Math.Max(1000, Math.Min(int.MaxValue, module.NotificationsRefreshInterval.TotalMilliseconds));
                    ShowDue(application, module);
                };
                timer.Start();
            };
        }

        /// <summary>The reminders end with the application's modules.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The window here is only a list view of the due notifications, with no actions to dismiss
        /// or postpone a reminder, and nothing in this stub sets IsPostponed or clears AlarmTime;
        /// XAF's notifications window lets the user dismiss or snooze each reminder. So here a
        /// reminder that is still due shows up again on a later refresh once the previous window is
        /// closed.
        /// </summary>
        private void ShowDue(XafApplication application, DevExpress.ExpressApp.Notifications.NotificationsModule module)
        {
            if (!module.ShowNotificationsWindow || application.MainWindow == null || (shown != null && !shown.IsDisposed)) return;
            List<DevExpress.ExpressApp.Notifications.Notification> due = module.DefaultNotificationsProvider.GetNotifications(application);
            if (due.Count == 0) return;
            IObjectSpace objectSpace = application.CreateObjectSpace(typeof(DevExpress.ExpressApp.Notifications.Notification));
            NonPersistentObjectSpace nonPersistent = objectSpace as NonPersistentObjectSpace;
            if (nonPersistent != null)
            {
                nonPersistent.ObjectsGetting += (s, e) =>
                {
                    if (e.ObjectType == typeof(DevExpress.ExpressApp.Notifications.Notification)) e.Objects = due;
                };
            }
            ListView view = application.CreateListView(objectSpace, typeof(DevExpress.ExpressApp.Notifications.Notification), true);
            shown = view;
            application.ShowViewStrategy.ShowView(new ShowViewParameters(view) { TargetWindow = TargetWindow.NewWindow }, new ShowViewSource(application.MainWindow, null));
        }
    }
}

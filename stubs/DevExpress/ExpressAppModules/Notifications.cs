// Stand-in for DevExpress.ExpressApp.Notifications (+ .Win) (reminders of ISupportNotifications objects): only what NorneVio calls.
using System;
using DevExpress.ExpressApp;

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
    }

    /// <summary>One reminder shown in the notifications window: the object it comes from.</summary>
    public class Notification
    {
        public Notification(object notificationSource)
        {
            NotificationSource = notificationSource;
        }

        public object NotificationSource { get; private set; }
    }

    public sealed class NotificationsModule : DevExpress.ExpressApp.ModuleBase
    {
        private readonly DefaultNotificationsProvider defaultNotificationsProvider = new DefaultNotificationsProvider();

        public NotificationsModule()
        {
            NotificationsRefreshInterval = TimeSpan.FromMinutes(5);
            ShowNotificationsWindow = true;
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

    public sealed class NotificationsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public NotificationsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Notifications.NotificationsModule));
        }
    }
}

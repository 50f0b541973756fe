/*
 * Extends the security user with a linked contractor or customer, notification preferences,
 * GroupShare credentials and login-activity values. Assigning a contractor or customer during
 * editing switches notifications off, and changing the GroupShare login resets a token due time,
 * while loads and saves leave both untouched. A user can limit notifications to certain users.
 * That self-referencing many-to-many link is stored through two association collections, merged on
 * first read into LimitNotificationUsers, whose adds and removes are written back to them.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects
{
    [XafDisplayName("User")]
    
    public class PermissionPolicyUserEvvavo : PermissionPolicyUser
    {
        private Contractor fContractor;
        private Customer fCustomer;
        private bool fSendNotifications;
        private NotificationMethod fNotificationMethod;
        private string fEmail;
        private string fFirstName;
        private string fLastName;
        private string fGroupShareLogin;
        private string fGroupSharePassword;
        private bool fIsLoggedIn;
        private DateTime fLastActivityTime;

        public PermissionPolicyUserEvvavo(Session session) : base(session) { }

        [XafDisplayName("Associated contractor")]
        public Contractor Contractor
        {
            get { return fContractor; }
            set
            {
                SetPropertyValue("Contractor", ref fContractor, value);
                // The guard limits this to interactive edits: loading a stored user with a
                // contractor keeps its saved SendNotifications value, and setting Contractor to
                // null never turns notifications back on.
                if (!IsInvalidated && !IsDeleted && !IsLoading && !IsSaving && value != null)
                    SendNotifications = false;
            }
        }
        [XafDisplayName("Associated customer")]
        public Customer Customer
        {
            get { return fCustomer; }
            set
            {
                SetPropertyValue("Customer", ref fCustomer, value);
                // Same rule as Contractor: a non-null customer assigned during editing clears
                // SendNotifications.
                if (!IsInvalidated && !IsDeleted && !IsLoading && !IsSaving && value != null)
                    SendNotifications = false;
            }
        }
        [XafDisplayName("Receive notifications")]
        [ToolTip("When checked, this user will get notifications about actions performed by vendors and clients.")]
        public bool SendNotifications
        {
            get => fSendNotifications;
            set => SetPropertyValue(nameof(SendNotifications), ref fSendNotifications, value);
        }
        [XafDisplayName("Notification method")]
        [ToolTip("Specifies a way to send notifications to this user")]
        public NotificationMethod NotificationMethod
        {
            get => fNotificationMethod;
            set => SetPropertyValue(nameof(NotificationMethod), ref fNotificationMethod, value);
        }
        [XafDisplayName("E-mail")]
        public string Email
        {
            get => fEmail;
            set => SetPropertyValue(nameof(Email), ref fEmail, value);
        }
        [XafDisplayName("First name")]
        public string FirstName
        {
            get => fFirstName;
            set => SetPropertyValue(nameof(FirstName), ref fFirstName, value);
        }
        [XafDisplayName("Last name")]
        public string LastName
        {
            get => fLastName;
            set => SetPropertyValue(nameof(LastName), ref fLastName, value);
        }
        [XafDisplayName("GroupShare user login")]
        [VisibleInListView(false), VisibleInDashboards(false), VisibleInReports(false)]
        public string GroupShareLogin
        {
            get => fGroupShareLogin;
            set
            {
                SetPropertyValue(nameof(GroupShareLogin), ref fGroupShareLogin, value);
                // Every interactive assignment, even of an unchanged value, sets
                // SessionParametersUser.GroupShareTokenDue to the current time; loading users from
                // the database skips it.
                if (!IsInvalidated && !IsDeleted && !IsLoading && !IsSaving)
                    SessionParametersUser.GroupShareTokenDue = DateTime.Now;
            }
        }
        [XafDisplayName("GroupShare password")]
        [VisibleInListView(false), VisibleInDashboards(false), VisibleInReports(false)]
        public string GroupSharePassword
        {
            get => fGroupSharePassword;
            set
            {
                SetPropertyValue(nameof(GroupSharePassword), ref fGroupSharePassword, value);
                // GroupSharePasswordSet is computed from this field, so its change is raised here
                // for bound editors to refresh.
                RaisePropertyChangedEvent(nameof(GroupSharePasswordSet));
            }
        }
        /// <summary>
        /// IsLoggedIn and LastActivityTime are hidden from views and only store what callers
        /// assign.
        /// </summary>
        [Browsable(false)]
        public bool IsLoggedIn
        {
            get => fIsLoggedIn;
            set
            {
                SetPropertyValue(nameof(IsLoggedIn), ref fIsLoggedIn, value);
            }
        }
        [Browsable(false)]
        public DateTime LastActivityTime
        {
            get => fLastActivityTime;
            set
            {
                SetPropertyValue(nameof(LastActivityTime), ref fLastActivityTime, value);
            }
        }

        [NonPersistent]
        [XafDisplayName("Password set")]
        [VisibleInListView(false), VisibleInDashboards(false), VisibleInReports(false)]
        public bool GroupSharePasswordSet => !Helpers.Helpers.IsNullOrWhiteSpace(GroupSharePassword);
        /// <summary>
        /// Two collections under one association name form a many-to-many link from the user type
        /// to itself; each link shows up in Collection1 of one user and Collection2 of the other.
        /// </summary>
        [Association("User-LimitedNotificationUsers")]
        [Browsable(false)]
        public XPCollection<PermissionPolicyUserEvvavo> Collection1
        {
            get
            {
                return GetCollection<PermissionPolicyUserEvvavo>(nameof(Collection1));
            }
        }
        [Association("User-LimitedNotificationUsers")]
        [Browsable(false)]
        public XPCollection<PermissionPolicyUserEvvavo> Collection2
        {
            get
            {
                return GetCollection<PermissionPolicyUserEvvavo>(nameof(Collection2));
            }
        }
        /// <summary>
        /// Built once per object instance and kept, so later reads return the same merged
        /// collection.
        /// </summary>
        private XPCollection<PermissionPolicyUserEvvavo> _limitNotificationUsers;
        [XafDisplayName("Only notifications from users")]
        public XPCollection<PermissionPolicyUserEvvavo> LimitNotificationUsers
        {
            get
            {
                if (_limitNotificationUsers == null)
                {
                    // Starts from Collection1 and appends Collection2, so the list shows users
                    // linked in either direction.
                    _limitNotificationUsers = new XPCollection<PermissionPolicyUserEvvavo>((XPBaseCollection)Collection1);
                    _limitNotificationUsers.AddRange(Collection2);
                    // Subscribing after the fill keeps the initial AddRange from raising AfterAdd
                    // and writing Collection2 members into Collection1.
                    _limitNotificationUsers.CollectionChanged += _limitNotificationUsers_CollectionChanged;
                }
                return _limitNotificationUsers;
            }
        }
        private void _limitNotificationUsers_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                // A link can sit on either side, so a removal is applied to both collections.
                Collection1.Remove((PermissionPolicyUserEvvavo)e.ChangedObject);
                Collection2.Remove((PermissionPolicyUserEvvavo)e.ChangedObject);
            }
            else if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
            {
                // New links are stored only through Collection1. For example, when A adds B, B
                // lands in A's Collection1 and A lands in B's Collection2, so A appears in B's
                // merged list once that list is built.
                Collection1.Add((PermissionPolicyUserEvvavo)e.ChangedObject);
            }
        }
    }
}

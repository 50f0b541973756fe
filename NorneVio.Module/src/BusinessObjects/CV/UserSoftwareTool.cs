/*
 * Lists one piece of software a user works with, by application name and version. It is a child
 * record linked to the user through an XPO association, and its list is edited inline with new
 * rows at the bottom.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;

namespace NorneVio.Module.BusinessObjects.CV
{ 
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Software")]
    public class UserSoftwareTool : EntityBase
    {
        public UserSoftwareTool(Session session) : base(session)
        {
        }

        private string fApplicationName;
        private string fVersion;
        private User fUser;

        /// <summary>
        /// The application is free text up to 100 characters, not a fixed choice, so any program
        /// can be named.
        /// </summary>
        [XafDisplayName("Application")]
        [Size(100)]
        public string ApplicationName
        {
            get => fApplicationName;
            set => SetPropertyValue(nameof(ApplicationName), ref fApplicationName, value);
        }

        /// <summary>
        /// Version is text too, so values such as a year or a build string fit.
        /// </summary>
        [Size(100)]
        public string Version
        {
            get => fVersion;
            set => SetPropertyValue(nameof(Version), ref fVersion, value);
        }

        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}

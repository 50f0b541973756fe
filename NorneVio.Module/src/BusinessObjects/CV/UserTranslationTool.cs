/*
 * Records one translation tool a user works with, by application name and version. It is linked to
 * the user through an XPO association and edited inline in its list, with new rows at the bottom.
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
    [XafDisplayName("CAT Tools")]
    public class UserTranslationTool : EntityBase
    {
        public UserTranslationTool(Session session) : base(session)
        {
        }

        private string fApplicationName;
        private string fVersion;
        private User fUser;



        /// <summary>
        /// The tool is typed as text of up to 200 characters, not taken from the CATTool
        /// enumeration, so tools outside that list can be stored too.
        /// </summary>
        [XafDisplayName("Application")]
        [Size(200)]
        public string ApplicationName
        {
            get => fApplicationName;
            set => SetPropertyValue(nameof(ApplicationName), ref fApplicationName, value);
        }

        /// <summary>
        /// Version is free text up to 100 characters and is not checked against the application.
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

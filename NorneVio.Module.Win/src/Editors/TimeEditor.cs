/*
 * Edits a DateTime property as a time of day through a time editor. Input and display both use
 * hours and minutes on a 24-hour clock, so seconds are neither shown nor typed. Setup keeps the
 * application reference the framework passes in.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Config;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraEditors.ViewInfo;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Win.Editors
{
    [DevExpress.ExpressApp.Editors.PropertyEditor(typeof(System.DateTime), "TimeEditor", false)]
    public class TimeEditor : DXPropertyEditor, IComplexViewItem
    {
        XafApplication app;
        TimeEdit editor;
        bool isGetFocus;
        public TimeEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            editor = new TimeEdit();
            editor.Properties.ReadOnly = false;
            // HH:mm is a 24-hour pattern: 14:05 is typed and shown as 14:05, not 2:05. Because the
            // mask is also the display format, unfocused text looks the same as while editing.
            editor.Properties.EditMask = "HH:mm";
            editor.Properties.Mask.UseMaskAsDisplayFormat = true;
            return editor;
        }
        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTimeEdit();
        }
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
        }
        #region IComplexViewItem Members
        /// <summary>
        /// The object space argument is ignored; only the application is kept.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;
        }
        #endregion
    }
}

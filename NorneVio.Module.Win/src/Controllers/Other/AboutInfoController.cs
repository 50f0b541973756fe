/*
 * Makes hyperlinks in the About box clickable. After the AboutInfo detail view builds its
 * controls, every static text item's label gets a HyperlinkClick handler, and that handler passes
 * the clicked link to HelpersWin.StartProcess.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.XtraBars;
using NorneVio.Module.Win.Helpers;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;

namespace NorneVio.Module.Win.Controllers.Other
{
    public partial class AboutInfoController : ViewController<DetailView>
    {
        #region Controller events
        public AboutInfoController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(DevExpress.ExpressApp.SystemModule.AboutInfo);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // This has to run in OnViewControlsCreated, because the item labels do not exist
            // before the view's controls are created.
            foreach(var item in View.GetItems<StaticTextViewItem>())
            {
                item.Label.HyperlinkClick += new HyperlinkClickEventHandler((s, e) =>
                {
                    // e.Link holds the target of the clicked link as it is written in the static
                    // text.
                    HelpersWin.StartProcess(e.Link, true);
                });
            }
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }
        #endregion
    }
}

/*
 * Raises the Activated event of the view inside a document whenever that document tab becomes
 * active, which lets view controllers such as the tab refresher react to a tab coming back into
 * view. On the first suitable activation it also caps tab width in a tabbed layout.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;

namespace NorneVio.Module.Win.Controllers{
    public class MyWindowTemplateController : WinWindowTemplateController{
        private bool widthSet;

        protected override void OnDocumentActivated(DocumentEventArgs e)
        {
            base.OnDocumentActivated(e);
            if (e.Document != null && e.Document.Form != null && e.Document.Form is DevExpress.ExpressApp.Templates.IViewHolder)
            {
                View view = ((DevExpress.ExpressApp.Templates.IViewHolder)e.Document.Form).View;
                // A document form holding no view returns here, before the width step, so the
                // width cap waits for a later activation.
                if (view == null)
                {
                    return;
                }
                view.RaiseActivated();
            }

            // widthSet makes the cap apply only once per controller; nothing happens while the
            // document manager uses a non-tabbed view.
            if (!widthSet && DocumentManagerView is TabbedView)
            {
                ((TabbedView)DocumentManagerView).DocumentProperties.MaxTabWidth = 350;
                widthSet = true;
            }
        }

        public MyWindowTemplateController()
        {
        }

    }
}

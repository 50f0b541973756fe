/*
 * Makes list views shown in a lookup control or lookup window read-only; list views in any other
 * frame context keep their editing settings.
 */
using DevExpress.ExpressApp;

namespace NorneVio.Module.Controllers
{
    public class LookupListController : ViewController<ListView>
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            if (this.Frame.Context == TemplateContext.LookupControl
                || this.Frame.Context == TemplateContext.LookupWindow)
            {
                View.Editor.AllowEdit = false;
            }
        }
    }
}

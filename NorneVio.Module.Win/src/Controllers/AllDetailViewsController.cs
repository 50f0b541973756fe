/*
 * Adjusts every detail view once it is shown. It hides the open and save-as commands of the
 * rich-text editor controller. It captions the base-currency amount field as the ordinary amount
 * field's caption plus the session's default currency name. It restyles the layout so tabbed
 * groups wrap their headers over several lines and plain groups get a title style with a collapse
 * button. Action hiding runs on activation, while captions and layout wait until the view's
 * controls exist, because the layout control is only reachable then.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Office.Win;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controllers
{
    public class AllDetailViewsController : ViewController<DetailView>
    {
        private IContainer components;

        public AllDetailViewsController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            RichEditActionsController richEditActions = Frame.GetController<RichEditActionsController>();
            if (richEditActions != null)
            {
                // The "Unneed" key adds one entry to each action's activity list, and a single
                // false entry keeps the action hidden whatever other entries say.
                richEditActions.OpenAction.Active["Unneed"] = false;
                richEditActions.SaveAsAction.Active["Unneed"] = false;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            if(ObjectSpace is XPObjectSpace)
            {
                ViewItem vAmount = View.FindItem("Amount");
                string sAmount = string.Empty;
                if(vAmount != null)
                {
                    sAmount = vAmount.Caption;    
                }

                ViewItem vAmountBase = View.FindItem("AmountBase");
                // The caption changes only when both the amount caption and the currency name hold
                // text; for example "Amount" and "EUR" give "Amount (EUR)".
                if(vAmountBase != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(sAmount) && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.DefaulCurrencyName))
                {
                    vAmountBase.Caption = sAmount + " (" + SessionParametersUser.DefaulCurrencyName + ")";
                }
            }

            if (View.Control is XafLayoutControl)
            {
                XafLayoutControl layout = (XafLayoutControl)View.Control;
                // Paired with EndUpdate below, so all group changes are applied in one relayout
                // instead of one per property.
                layout.BeginUpdate();
                //Change Tabbed Groups
                foreach (TabbedGroup item in layout.Items.Where(x => x is TabbedGroup).ToList())
                {
                    item.MultiLine = DefaultBoolean.True;
                    item.HeaderAutoFill = DefaultBoolean.False;
                }
                //Change LayoutGroups
                foreach(LayoutGroup item in layout.Items.Where(x => x is LayoutGroup).ToList())
                {
                    item.ExpandButtonVisible = true;
                    item.GroupStyle = GroupStyle.Title;
                }
                layout.EndUpdate();
            }

        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Targets ContractorDefaultPrice views. Only when they are shown as a list inside a nested frame,
 * such as a parent object's detail view, it lets the standard clone action run even while that
 * list has unsaved changes.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.CloneObject;

namespace NorneVio.Module.Controllers.Spr {
    public partial class ContractorDefaultPriceController : ViewController {
        public ContractorDefaultPriceController() {
            InitializeComponent();
            TargetObjectType = typeof(ContractorDefaultPrice);
        }
        protected override void OnActivated() {
            base.OnActivated();
            if ((Frame is NestedFrame) && (View is ListView)) {
                CloneObjectViewController controller = Frame.GetController<CloneObjectViewController>();
                // The clone controller may be absent from the frame, so the setting is changed
                // only when it is found.
                if (controller != null) {
                    controller.AllowCloneWhenModified = true;
                }
            }
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }
    }
}

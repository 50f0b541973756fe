/*
 * When a detail view works on a non-persistent object space, this switches the frame's
 * modification handling to automatic rollback, so edits made in such views are dropped on closing
 * without a prompt to save.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPCancelModificationsController : ViewController<DetailView>
    {
        public NPCancelModificationsController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ModificationsController modificationsController = Frame.GetController<ModificationsController>();
                if (modificationsController != null)
                {
                    modificationsController.ModificationsHandlingMode = ModificationsHandlingMode.AutoRollback;
                }
            }
        }
    }
}

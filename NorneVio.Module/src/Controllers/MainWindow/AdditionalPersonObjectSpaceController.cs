/*
 * Gives the main window one extra object space that is added to every non-persistent object space
 * created while the window is active. This lets non-persistent objects from every such space work
 * through the same shared instance.
 */
using DevExpress.ExpressApp;

namespace NorneVio.Module.Controllers.MainWindow {
    public class AdditionalPersonObjectSpaceController : WindowController {
        private System.ComponentModel.IContainer components;

        public AdditionalPersonObjectSpaceController() : base() {
            TargetWindowType = WindowType.Main;
        }
        private IObjectSpace additionalObjectSpace;
        protected override void OnActivated() {
            base.OnActivated();
            Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
            // One instance is created per activation and shared by every non-persistent object
            // space created afterwards.
            additionalObjectSpace = Application.CreateObjectSpace();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
            Application.ObjectSpaceCreated -= Application_ObjectSpaceCreated;
            // The shared space is disposed here and cleared, so the next activation creates a
            // fresh one.
            if (additionalObjectSpace != null) {
                additionalObjectSpace.Dispose();
                additionalObjectSpace = null;
            }
        }
        private void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e) {
            if (e.ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)e.ObjectSpace).AdditionalObjectSpaces.Add(additionalObjectSpace);
            }
        }
    }
}

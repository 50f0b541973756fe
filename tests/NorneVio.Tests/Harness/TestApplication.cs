/*
 * The part the areas' small test applications share: business objects in a fresh SQLite file (through the SQL CE
 * stand-in, as the program keeps them locally), non-persistent objects in their own object spaces, messages collected
 * instead of shown (web mode), views shown in frames with the controllers that act on them, actions run as a click
 * runs them, and the newest popup accepted.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.Helpers;

namespace NorneVio.Tests.Harness
{
    public abstract class TestApplication : XafApplication
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "nornevio-test-" + Guid.NewGuid().ToString("N") + ".sdf");

        protected TestApplication()
        {
            ObjectSpaceProviders.Add(new XPObjectSpaceProvider(null, new SqlCeConnection("Data Source=" + file)));
            ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
            SessionParameters.app = this;
            SessionParameters.Web = true;
        }

        public List<string> Messages
        {
            get { return ShowViewStrategy.ShownMessages.Select(x => x.Message).ToList(); }
        }

        /// <summary>Shows the view in a frame with the controllers, which activate on it as in the program.</summary>
        public void Show(View view, params Controller[] controllers)
        {
            new Frame(this, TemplateContext.View, controllers).SetView(view);
        }

        /// <summary>Accepts the newest open popup (OK).</summary>
        public void Accept()
        {
            ShowViewStrategy.Windows.Last().GetController<DialogController>().AcceptAction.DoExecute();
        }

        public static void Run(Controller controller, string actionId)
        {
            ((SimpleAction)controller.Actions.First(x => x.Id == actionId)).DoExecute();
        }

        public static void Run(Controller controller, string actionId, string itemId)
        {
            var action = (SingleChoiceAction)controller.Actions.First(x => x.Id == actionId);
            action.DoExecute(action.Items.First(x => x.Id == itemId));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SessionParameters.Web = false;
                SessionParameters.app = null;
                foreach (IObjectSpaceProvider provider in ObjectSpaceProviders)
                    (provider as IDisposable)?.Dispose();
                try { File.Delete(file); } catch (Exception) { }
            }
            base.Dispose(disposing);
        }
    }
}

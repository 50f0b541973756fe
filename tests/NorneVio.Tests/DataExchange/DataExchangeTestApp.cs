/*
 * A small application for the data-exchange tests: business objects in a fresh SQLite file (through
 * the SQL CE stand-in, as the program keeps them locally), non-persistent objects in their own object
 * spaces, messages collected instead of shown (web mode), and views shown in frames with the
 * controllers that act on them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.Helpers;

namespace NorneVio.Tests.DataExchange
{
    public sealed class DataExchangeTestApp : XafApplication
    {
        private readonly string file = TempFile(".sdf");

        public DataExchangeTestApp()
        {
            ObjectSpaceProviders.Add(new XPObjectSpaceProvider(null, new SqlCeConnection("Data Source=" + file)));
            ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
            SessionParameters.app = this;
            SessionParameters.Web = true;
        }

        /// <summary>A new file name in the temporary folder.</summary>
        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "nornevio-exchange-" + Guid.NewGuid().ToString("N") + extension);
        }

        public List<string> Messages
        {
            get { return ShowViewStrategy.ShownMessages.Select(x => x.Message).ToList(); }
        }

        /// <summary>Shows the view in a frame with the controller, which activates on it as in the program.</summary>
        public T Show<T>(T controller, View view) where T : Controller
        {
            new Frame(this, TemplateContext.View, controller).SetView(view);
            return controller;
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

/*
 * A small application for the CAT-tool analysis import tests (TestApplication: a fresh SQLite file,
 * web-mode messages), the program's first-run reference data (CreateUserBaseData: the Default fuzzy
 * scheme, units, work types, analysis import settings), non-persistent objects in their own object
 * spaces with the main window's shared persistent space added to them
 * (AdditionalPersonObjectSpaceController, as in the program), and the popups the import opens: they
 * carry the controllers the program gives them (the results, direct-import and results-row
 * controllers) and wait for the test's answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.Controllers;
using NorneVio.Module.Controllers.MainWindow;
using NorneVio.Module.Controllers.NonPersistent.CATImport;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Controllers.NonPersistent;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Analysis
{
    public sealed class AnalysisTestApp : TestApplication
    {
        private readonly Queue<Action<Window>> answers = new Queue<Action<Window>>();
        private readonly Window mainWindow;

        public AnalysisTestApp()
        {
            ControllerTypes.Add(typeof(ImportCatToolsResultsController));
            ControllerTypes.Add(typeof(NPImportAnalysisResultsRowController));
            ControllerTypes.Add(typeof(NPImportAnalysisTradosDirectController));
            ControllerTypes.Add(typeof(NPImportAnalysisMemoQDirectController));
            ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = this;
            using (IObjectSpace os = CreateObjectSpace())
            {
                os.CreateObject<User>();
                os.CommitChanges();
                Helpers.CreateUserBaseData(os);
            }
            mainWindow = CreateWindow(TemplateContext.ApplicationWindow, new Controller[] { new AdditionalPersonObjectSpaceController() }, true);
        }

        /// <summary>The folder of the tests' input files.</summary>
        public static string Data(string name, [CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), "Data", name);
        }

        /// <summary>Shows the document's detail view in a frame with the import controllers (shared and Windows), as the program does.</summary>
        public ImportCatToolsController ShowDocument(IObjectSpace os, object document)
        {
            var controller = new ImportCatToolsController();
            var frame = new Frame(this, TemplateContext.View, controller, new ImportCatToolsControllerWin());
            frame.SetView(CreateDetailView(os, document));
            return controller;
        }

        /// <summary>
        /// Runs the import action's item; with "analysis" the file dialog that opens gets the tool and
        /// the file and is accepted.
        /// </summary>
        public void Import(ImportCatToolsController controller, string item, CATTool tool = CATTool.Trados, string fileName = null)
        {
            if (item == "analysis")
            {
                Answer(window =>
                {
                    var obj = (NPImportCATAnalysisFile)window.View.CurrentObject;
                    obj.CATTool = tool;
                    obj.File.FileName = Path.GetFileName(fileName);
                    obj.File.Content = File.ReadAllBytes(fileName);
                    Accept(window);
                });
            }
            SingleChoiceAction action = controller.ImportFromCatToolAction;
            action.DoExecute(action.Items.First(x => x.Id == item));
        }

        /// <summary>The next popup is answered as soon as it shows, before the code that showed it goes on, as a modal window is.</summary>
        public void Answer(Action<Window> answer)
        {
            answers.Enqueue(answer);
        }

        /// <summary>The newest open popup.</summary>
        public Window Popup
        {
            get { return ShowViewStrategy.Windows.Last(); }
        }

        /// <summary>Accepts a popup (OK), after choosing its current object when one is given.</summary>
        public static void Accept(Window window, object current = null)
        {
            if (current != null) window.View.CurrentObject = current;
            window.GetController<DialogController>().AcceptAction.DoExecute();
        }

        /// <summary>Accepts the newest open popup.</summary>
        public void Accept(object current = null)
        {
            Accept(Popup, current);
        }

        /// <summary>The editor of a detail view's collection property: its nested list view in a nested frame.</summary>
        public static ListPropertyEditor Nested(View view, string property)
        {
            return (ListPropertyEditor)((DetailView)view).FindItem(property);
        }

        protected override ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new Strategy(this);
        }

        /// <summary>Leaves popups open for the test, or answers the next one at once when an answer waits.</summary>
        private class Strategy : ShowViewStrategyBase
        {
            private readonly AnalysisTestApp app;

            public Strategy(AnalysisTestApp app) : base(app)
            {
                this.app = app;
            }

            protected override void ShowWindow(Window window, bool modal)
            {
                if (modal && app.answers.Count > 0) app.answers.Dequeue()(window);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mainWindow.Close();
                ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = null;
            }
            base.Dispose(disposing);
        }
    }
}

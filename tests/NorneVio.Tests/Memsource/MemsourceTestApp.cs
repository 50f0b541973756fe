/*
 * A small application for the Memsource tests: business objects in a fresh SQLite file (through the
 * SQL CE stand-in, as the program keeps them locally), non-persistent objects in their own object
 * spaces, messages collected instead of shown (web mode), application settings stored as the
 * program stores them (the token cache), and the tests' Memsource account on the stand-in
 * (MemsourceService on 127.0.0.1:18081), whose login and password the program's user holds. Popups
 * show their views with the program's Memsource list controllers, which fill them from the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Controllers.Memsource.NP;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;

namespace NorneVio.Tests.Memsource
{
    public sealed class MemsourceTestApp : TestApplication
    {
        /// <summary>An application whose user holds the login of the tests' account, with the given password (the right one by default).</summary>
        public MemsourceTestApp(string password = null)
        {
            ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = this;
            SessionParametersUser.MemsourceToken = null;
            SessionParametersUser.MemsourceTokenDue = DateTime.MinValue;

            // The lists of the popups fill themselves as in the program, whose frames get every controller.
            foreach (Type type in typeof(NPMemsourceJobListController).Assembly.GetTypes().Where(x => x.Namespace == typeof(NPMemsourceJobListController).Namespace && typeof(Controller).IsAssignableFrom(x)))
                ControllerTypes.Add(type);

            Service = StandIns.Host.Get<MemsourceService>();
            lock (typeof(MemsourceTestApp))
            {
                if (account == null) account = Service.AddUser(AccountLogin, AccountPassword, "PROJECT_MANAGER", "Petra", "Novak", "petra@agency.example");
            }
            Account = account;
            Login = AccountLogin;
            Password = AccountPassword;
            Mark = Guid.NewGuid().ToString("N").Substring(0, 8);
            SessionParametersUser.MemsourceUserName = Login;
            using (IObjectSpace os = CreateObjectSpace())
            {
                User user = os.CreateObject<User>();
                user.MemSourceLogin = Login;
                user.MemSourcePassword = password ?? Password;
                os.CommitChanges();
            }
        }

        private const string AccountLogin = "petra.novak";
        private const string AccountPassword = "Secret-2024";
        private static JObject account;

        public MemsourceService Service { get; private set; }

        /// <summary>Unique to this application, to tell the records a test makes from those of other tests.</summary>
        public string Mark { get; private set; }

        public string Login { get; private set; }
        public string Password { get; private set; }
        public JObject Account { get; private set; }

        /// <summary>Shows the view in a frame with the controller, which activates it as the program does.</summary>
        public T Show<T>(T controller, View view) where T : Controller
        {
            var frame = new Frame(this, TemplateContext.View, controller);
            frame.SetView(view);
            return controller;
        }

        /// <summary>The view of the newest open popup.</summary>
        public View Popup
        {
            get { return ShowViewStrategy.Windows.Last().View; }
        }

        /// <summary>
        /// The object of the newest popup's list that matches, looked for page by page as a user would (its
        /// list controller's Next page).
        /// </summary>
        public T Pick<T>(Func<T, bool> match)
        {
            Window window = ShowViewStrategy.Windows.Last();
            for (int page = 0; page < 20; page++)
            {
                T found = window.View.ObjectSpace.GetObjects<T>().FirstOrDefault(match);
                if (found != null) return found;
                ActionBase next = window.Controllers.SelectMany(x => x.Actions).FirstOrDefault(x => x.Id.EndsWith("PageNext"));
                if (next == null) break;
                ((SimpleAction)next).DoExecute();
            }
            return default(T);
        }

        /// <summary>Accepts the newest open popup (OK), after choosing its current object when one is given.</summary>
        public void Accept(object current = null)
        {
            Accept(ShowViewStrategy.Windows.Last(), current);
        }

        private static void Accept(Window window, object current)
        {
            if (current != null) window.View.CurrentObject = current;
            window.GetController<DialogController>().AcceptAction.DoExecute();
        }

        /// <summary>
        /// The next popup is accepted as soon as it shows, before the code that showed it goes on, as a user
        /// would accept a modal window of the program.
        /// </summary>
        public void AcceptNextPopup(object current = null)
        {
            modalAnswers.Enqueue(window => Accept(window, current));
        }

        /// <summary>As AcceptNextPopup, after filling the popup's view as the user would.</summary>
        public void AcceptNextPopup(Action<View> fill)
        {
            modalAnswers.Enqueue(window => { fill(window.View); Accept(window, null); });
        }

        private readonly Queue<Action<Window>> modalAnswers = new Queue<Action<Window>>();

        protected override ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new Strategy(this);
        }

        /// <summary>Shows a popup's view (its controls made), then leaves it open for the test or answers it at once when an answer waits.</summary>
        private class Strategy : ShowViewStrategyBase
        {
            private readonly MemsourceTestApp app;

            public Strategy(MemsourceTestApp app) : base(app)
            {
                this.app = app;
            }

            protected override void ShowWindow(Window window, bool modal)
            {
                window.View?.CreateControls();
                if (modal && app.modalAnswers.Count > 0) app.modalAnswers.Dequeue()(window);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = null;
                SessionParametersUser.MemsourceUserName = null;
                SessionParametersUser.MemsourceToken = null;
                SessionParametersUser.MemsourceTokenDue = DateTime.MinValue;
            }
            base.Dispose(disposing);
        }
    }
}

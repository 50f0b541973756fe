/*
 * A small application for the ProZ.com tests: business objects in a fresh SQLite file (through the
 * SQL CE stand-in, as the program keeps them locally), non-persistent objects in their own object
 * spaces, the application registered as the module's Setup does (AppSetting reads it), the
 * controllers a test names in every window it opens, messages collected instead of
 * shown (web mode), a main window that keeps its caption, and the ProZ.com stand-in reset with the
 * program's session signed in to its first account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.Persistent.Base;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;

namespace NorneVio.Tests.Proz
{
    public class CaptionTemplate : IWindowTemplate
    {
        public string Caption { get; private set; }
        public bool IsSizeable { get; set; }
        public IActionContainer DefaultContainer { get { return null; } }
        public ICollection<IActionContainer> GetContainers() { return new List<IActionContainer>(); }
        public void SetView(View view) { }
        public void SetCaption(string caption) { Caption = caption; }
        public void SetStatus(ICollection<string> statusMessages) { }
    }

    /// <summary>
    /// Popups of the Windows Forms program are modal: the call that shows one returns after the
    /// user closed it. Here the answer queued for the next popup runs before the call returns.
    /// </summary>
    public class ModalShowViewStrategy : ShowViewStrategyBase
    {
        public ModalShowViewStrategy(XafApplication application) : base(application)
        {
        }

        public Queue<Action<Window>> Answers { get; } = new Queue<Action<Window>>();

        protected override void ShowWindow(Window window, bool modal)
        {
            if (modal && Answers.Count > 0)
                Answers.Dequeue()(window);
        }
    }

    public sealed class ProzTestApp : TestApplication
    {
        public ProzTestApp(params Type[] controllerTypes)
        {
            foreach (Type type in controllerTypes)
                ControllerTypes.Add(type);
            ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = this;
            SessionParameters.CantCloseReason = string.Empty;
            Proz = StandIns.Host.Get<ProzService>();
            Proz.Reset();
            JObject tokens = SignIn(Proz.SignInUuid);
            Token = (string)tokens["access_token"];
            RefreshToken = (string)tokens["refresh_token"];
            SessionParametersUser.ProzAccessToken = Token;
            SessionParametersUser.ProZId = Proz.SignInUuid;
            SessionParameters.ProzConnected = true;
        }

        public ProzService Proz { get; private set; }

        /// <summary>The access token of the session, for the first account, and its refresh token.</summary>
        public string Token { get; private set; }
        public string RefreshToken { get; private set; }

        public ProzAccount Me
        {
            get { return Proz.Account(Proz.SignInUuid); }
        }

        /// <summary>Tokens for an account, as a browser sign-in and the token exchange would give them.</summary>
        public JObject SignIn(string uuid)
        {
            return SignIn(Proz, uuid);
        }

        public static JObject SignIn(ProzService proz, string uuid)
        {
            string before = proz.SignInUuid;
            proz.SignInUuid = uuid;
            string code = proz.IssueCode("YOUR_PROZ_CLIENT_ID", "http://localhost:40588/");
            proz.SignInUuid = before;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                string answer = client.UploadString(Helpers.ServiceAddress("ProzTokenUrl", null), "grant_type=authorization_code&code=" + code
                    + "&redirect_uri=" + Uri.EscapeDataString("http://localhost:40588/") + "&client_id=YOUR_PROZ_CLIENT_ID&client_secret=YOUR_PROZ_CLIENT_SECRET");
                return JObject.Parse(answer);
            }
        }

        /// <summary>A database of the whole program whose first User is signed in to the stand-in's first account (fresh stand-in state).</summary>
        public static LocalDatabase ConnectedDatabase(ProzService proz, Action<User> change = null)
        {
            proz.Reset();
            var db = new LocalDatabase();
            using (HeadlessApp app = db.Start())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                User user = os.GetObjects<User>().First();
                user.ProzAccessToken = (string)SignIn(proz, proz.SignInUuid)["access_token"];
                user.ProzAccessTokenDue = DateTime.Now.AddDays(10);
                user.ProzId = proz.SignInUuid;
                change?.Invoke(user);
                os.CommitChanges();
            }
            return db;
        }

        /// <summary>Shows the view in a window with the controller, which activates it as the program does.</summary>
        public T Show<T>(T controller, View view) where T : Controller
        {
            Window window = CreateWindow(TemplateContext.View, new Controller[] { controller }, false, true);
            window.SetView(view);
            return controller;
        }

        /// <summary>
        /// Gives every action of the window's controllers its node in the application model, as
        /// the framework does (the program reads Action.Model); the stand-in leaves it unset.
        /// </summary>
        protected override Window CreateWindowCore(TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
        {
            var actions = (ModelNode)Model.ActionDesign.Actions;
            foreach (ActionBase action in controllers.SelectMany(x => x.Actions).Where(x => x.Model == null))
                action.Model = (IModelAction)(object)(actions.FindChild(action.Id) ?? actions.AddNode(typeof(IModelAction), action.Id));
            return base.CreateWindowCore(context, controllers, isMain, activateControllersImmediately);
        }

        /// <summary>The window (popup or not) opened last by showing a view, or null.</summary>
        public Window Popup
        {
            get { return ShowViewStrategy.Windows.LastOrDefault(); }
        }

        protected override ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new ModalShowViewStrategy(this);
        }

        /// <summary>What the user does in the next popup before it closes, e.g. w => app.AcceptPopup().</summary>
        public void WhenPopup(Action<Window> answer)
        {
            ((ModalShowViewStrategy)ShowViewStrategy).Answers.Enqueue(answer);
        }

        /// <summary>Presses OK in the popup shown last.</summary>
        public void AcceptPopup()
        {
            Popup.GetController<DialogController>().AcceptAction.DoExecute();
        }

        /// <summary>A main window whose template keeps the caption the program sets.</summary>
        public CaptionTemplate OpenMainWindow()
        {
            MainWindow = new Window(this, TemplateContext.ApplicationWindow, null, true, true);
            var template = new CaptionTemplate();
            MainWindow.SetTemplate(template);
            return template;
        }

        /// <summary>A user of the program linked to the account of the session's token.</summary>
        public User NewUser(IObjectSpace os)
        {
            User user = os.CreateObject<User>();
            user.FirstName = "Ana";
            user.ProzAccessToken = Token;
            user.ProzAccessTokenDue = DateTime.Now.AddDays(10);
            user.ProzId = Proz.SignInUuid;
            return user;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ValueManager.GetValueManager<XafApplication>("evvavoApplication").Value = null;
                SessionParameters.ProzConnected = false;
                SessionParametersUser.ProzAccessToken = null;
                SessionParametersUser.ProZId = null;
            }
            base.Dispose(disposing);
        }
    }
}

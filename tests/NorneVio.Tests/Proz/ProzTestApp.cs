/*
 * A small application for the ProZ.com tests: business objects in a fresh SQLite file (through the
 * SQL CE stand-in, as the program keeps them locally), non-persistent objects in their own object
 * spaces, messages collected instead of shown (web mode), and the ProZ.com stand-in reset with the
 * program's session signed in to its first account.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using Newtonsoft.Json.Linq;
using NorneVio.Module.Helpers;
using StandInServers;

namespace NorneVio.Tests.Proz
{
    public sealed class ProzTestApp : XafApplication
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "nornevio-proz-" + Guid.NewGuid().ToString("N") + ".sdf");

        public ProzTestApp()
        {
            ObjectSpaceProviders.Add(new XPObjectSpaceProvider(null, new SqlCeConnection("Data Source=" + file)));
            ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
            SessionParameters.app = this;
            SessionParameters.Web = true;
            SessionParameters.CantCloseReason = string.Empty;
            Proz = StandIns.Host.Get<ProzService>();
            Proz.Reset();
            Token = SignIn(Proz.SignInUuid);
            SessionParametersUser.ProzAccessToken = Token;
            SessionParametersUser.ProZId = Proz.SignInUuid;
            SessionParameters.ProzConnected = true;
        }

        public ProzService Proz { get; private set; }

        /// <summary>The access token of the session, for the first account.</summary>
        public string Token { get; private set; }

        public ProzAccount Me
        {
            get { return Proz.Account(Proz.SignInUuid); }
        }

        public List<string> Messages
        {
            get { return ShowViewStrategy.ShownMessages.Select(x => x.Message).ToList(); }
        }

        /// <summary>Tokens for an account, as a browser sign-in and the token exchange would give them.</summary>
        public string SignIn(string uuid)
        {
            string before = Proz.SignInUuid;
            Proz.SignInUuid = uuid;
            string code = Proz.IssueCode("YOUR_PROZ_CLIENT_ID", "http://localhost:40588/");
            Proz.SignInUuid = before;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                string answer = client.UploadString(Helpers.ServiceAddress("ProzTokenUrl", null), "grant_type=authorization_code&code=" + code
                    + "&redirect_uri=" + Uri.EscapeDataString("http://localhost:40588/") + "&client_id=YOUR_PROZ_CLIENT_ID&client_secret=YOUR_PROZ_CLIENT_SECRET");
                return (string)JObject.Parse(answer)["access_token"];
            }
        }

        /// <summary>Shows the view in a frame with the controller, which activates it as the program does.</summary>
        public T Show<T>(T controller, View view) where T : Controller
        {
            var frame = new Frame(this, TemplateContext.View, controller);
            frame.SetView(view);
            return controller;
        }

        /// <summary>Runs a simple action of the controller by its id.</summary>
        public static void Run(Controller controller, string actionId)
        {
            ((SimpleAction)controller.Actions.First(x => x.Id == actionId)).DoExecute();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SessionParameters.Web = false;
                SessionParameters.app = null;
                SessionParameters.ProzConnected = false;
                SessionParametersUser.ProzAccessToken = null;
                SessionParametersUser.ProZId = null;
                foreach (IObjectSpaceProvider provider in ObjectSpaceProviders)
                    (provider as IDisposable)?.Dispose();
                try { File.Delete(file); } catch (Exception) { }
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Connecting and disconnecting the user's Memsource account (User view actions of
 * MemsourceUserController): connecting logs in with the login and password the user holds and keeps
 * the token the service gave out; a wrong password is refused and reported; disconnecting forgets the
 * credentials and the token. Every other call logs in by itself with the first user's credentials.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Controllers.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using Xunit;

namespace NorneVio.Tests.Memsource
{
    public class MemsourceAccountTests
    {
        private static MemsourceUserController ShowUser(MemsourceTestApp app, IObjectSpace os)
        {
            User user = os.GetObjects<User>().Single();
            return app.Show(new MemsourceUserController(), app.CreateDetailView(os, user));
        }

        [Fact]
        public void ConnectKeepsTheServiceTokenAndDisconnectForgetsIt()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var controller = ShowUser(app, os);
                MemsourceTestApp.Run(controller, "UserMemsourceConnectAction");

                string token = AppSetting.GetStringValue("MemsourceToken", "");
                Assert.Equal((string)app.Account["id"], app.Service.Tokens[token]);
                Assert.Equal(token, SessionParametersUser.MemsourceToken);
                Assert.StartsWith("You've connected to Memsource!", app.Messages.Last());

                MemsourceTestApp.Run(controller, "UserMemsourceDisconnectAction");
                os.CommitChanges();

                Assert.Equal("", AppSetting.GetStringValue("MemsourceToken", "x"));
                using (IObjectSpace check = app.CreateObjectSpace())
                    Assert.Null(check.GetObjects<User>().Single().MemSourceLogin);
                Assert.Equal("You've disconnected from Memsource.", app.Messages.Last());
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndReported()
        {
            using (var app = new MemsourceTestApp("not-the-password"))
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                int tokens = app.Service.Tokens.Count;
                MemsourceTestApp.Run(ShowUser(app, os), "UserMemsourceConnectAction");

                Assert.Equal(tokens, app.Service.Tokens.Count);
                Assert.True(string.IsNullOrEmpty(AppSetting.GetStringValue("MemsourceToken", "")));
                Assert.StartsWith("Error while connecting to Memsource. Please check login and password", app.Messages.Last());
                // Calls that log in by themselves get no token either, and answer null.
                Assert.Null(HelpersMemsource.GetClients(os));
            }
        }
    }
}

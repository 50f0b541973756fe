/*
 * What the Trados tests share: the GroupShare stand-in (GroupShareService on 127.0.0.1:18081, under
 * /groupshare) that the user's SDLGroupShareServer setting points at, the settings filled in as on the
 * settings' Integrations tab, projects put on the server, and the rows of the program's popups.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;

namespace NorneVio.Tests.Trados
{
    internal static class TradosTestData
    {
        public static GroupShareService Server
        {
            get { return StandIns.Host.Get<GroupShareService>(); }
        }

        /// <summary>The user's GroupShare server, login and password set and saved, then read into the session as the settings view does.</summary>
        public static void Connect(HeadlessApp app, string login = GroupShareService.AdminUserName, string password = GroupShareService.AdminPassword)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(User)))
            {
                User user = os.GetObjects<User>().FirstOrDefault() ?? os.CreateObject<User>();
                user.SDLGroupShareServer = StandIns.Host.BaseAddress + "groupshare";
                user.SDLGroupShareLogin = login;
                user.SDLGroupSharePassword = password;
                os.CommitChanges();
                SessionParametersUser.FillData(user);
            }
            SessionParametersUser.GroupShareToken = null;
            SessionParametersUser.GroupShareTokenDue = DateTime.MinValue;
        }

        /// <summary>Runs the test on the program started on a fresh database, connected to the stand-in server.</summary>
        public static void Run(Action<HeadlessApp> test)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Connect(app);
                test(app);
            }
        }

        /// <summary>A project on the server from its standard template (en-US to de-DE and fr-FR), with a source file of the lines given.</summary>
        public static GroupShareService.GsProject Project(string name, params string[] lines)
        {
            GroupShareService.GsProject project = Server.NewProject(name + " " + Guid.NewGuid().ToString("N").Substring(0, 6), "Made by a test", Server.Organizations[0].UniqueId, Server.Templates[0].Id, new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc));
            Server.AddSourceFile(project, "manual.txt", string.Join("\n", lines));
            return project;
        }

        public static Language Language(IObjectSpace os, string name, string iso)
        {
            Language language = os.CreateObject<Language>();
            language.Name = name;
            language.Iso2 = iso;
            return language;
        }

        public static TranslationJob Job(IObjectSpace os, string customer, Language source, Language target)
        {
            TranslationJob job = os.CreateObject<TranslationJob>();
            job.Customer = os.CreateObject<Customer>();
            job.Customer.Name = customer;
            LanguageCombination pair = os.CreateObject<LanguageCombination>();
            pair.LanguageSource = source;
            pair.LanguageTarget = target;
            job.LanguageCombination = pair;
            return job;
        }

        /// <summary>Makes the object of the popup's list (or of a nested list) that matches the current one, as a click on its row does.</summary>
        public static T Pick<T>(ListView list, Func<T, bool> match)
        {
            T found = list.CollectionSource.List.OfType<T>().First(match);
            list.CurrentObject = found;
            return found;
        }

        public static ListPropertyEditor Nested(View view, string property)
        {
            return (ListPropertyEditor)((DetailView)view).FindItem(property);
        }
    }
}

/*
 * Shared steps of the security and portal tests: records made as Admin (who gets a password, so the
 * silent Admin logon is off, and in-app notifications, so Admin stands for the staff), then a logon
 * through the program's logon form as a user of the role concerned.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Security
{
    internal static class SecurityTestApp
    {
        public const string AdminPassword = "admin-pw";
        public const string Password = "pw";

        /// <summary>Runs fill as Admin in one object space and commits; Admin then needs AdminPassword.</summary>
        public static void Prepare(LocalDatabase db, Action<IObjectSpace> fill)
        {
            using (HeadlessApp app = db.Start(AdminPassword))
            using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
            {
                PermissionPolicyUserEvvavo admin = os.GetObjects<PermissionPolicyUserEvvavo>().Single(x => x.UserName == "Admin");
                admin.SetPassword(AdminPassword);
                admin.SendNotifications = true;
                admin.NotificationMethod = NotificationMethod.InApp;
                fill(os);
                os.CommitChanges();
            }
        }

        /// <summary>A user with the one role and password Password.</summary>
        public static PermissionPolicyUserEvvavo User(IObjectSpace os, string userName, string roleName)
        {
            PermissionPolicyUserEvvavo user = os.CreateObject<PermissionPolicyUserEvvavo>();
            user.UserName = userName;
            user.SetPassword(Password);
            user.Roles.Add(os.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", roleName)));
            return user;
        }

        /// <summary>The texts of the in-app notifications stored for Admin (the staff), read in a fresh object space.</summary>
        public static string[] StaffNotifications(HeadlessApp app)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(NorneVio.Module.BusinessObjects.Other.MyNotification)))
            {
                return os.GetObjects<NorneVio.Module.BusinessObjects.Other.MyNotification>()
                    .Where(x => x.User != null && x.User.UserName == "Admin").Select(x => x.NotificationMessage).ToArray();
            }
        }

        /// <summary>Runs the test logged on as the user, on a fresh database that prepare filled.</summary>
        public static void Run(Action<LocalDatabase> prepare, string userName, Action<HeadlessApp> test)
        {
            using (var db = new LocalDatabase())
            {
                prepare(db);
                using (HeadlessApp app = LogOn(db, userName))
                    test(app);
            }
        }

        /// <summary>Setup and Start with the logon form filled with the user's name and Password.</summary>
        public static HeadlessApp LogOn(LocalDatabase db, string userName)
        {
            HeadlessApp app = db.Create();
            app.LogonUserName = userName;
            app.LogonPasswords.Add(Password);
            app.Setup();
            app.Start();
            if (!app.IsLoggedOn)
            {
                string errors = string.Join("; ", app.LogonErrors.Select(x => x.Message));
                app.Dispose();
                throw new InvalidOperationException("Not logged on as " + userName + ": " + errors);
            }
            return app;
        }
    }
}

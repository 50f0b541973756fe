/*
 * Standard authentication that makes one silent sign-in attempt. On the first Authenticate call it
 * looks for a user named Admin whose password matches an empty string, and returns that user
 * without showing the logon form. Every later call, or a first attempt that finds no such user,
 * falls back to normal authentication.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo;
using System.Linq;
using NorneVio.Module.BusinessObjects;

namespace NorneVio.Win
{
    public class MyAuthenticationStandard :AuthenticationStandard
    {
        private bool adminChecked = false;

        /// <summary>
        /// Returns false until the first Authenticate call, so the silent attempt shows no form;
        /// after that, the form is shown only while no user is authenticated.
        /// </summary>
        public override bool AskLogonParametersViaUI
        {
            get
            {
                if (!adminChecked)
                    return false;
                else
                    return !Security.IsAuthenticated;
            }
        }

        public override object Authenticate(IObjectSpace objectSpace)
        {
            if (adminChecked)
                return base.Authenticate(objectSpace);
            adminChecked = true;

            AuthenticationStandardLogonParameters logonParameters = this.LogonParameters as AuthenticationStandardLogonParameters;
            if (logonParameters == null)
                return base.Authenticate(objectSpace);


            PermissionPolicyUserEvvavo user =
                objectSpace.GetObjects<PermissionPolicyUserEvvavo>().FirstOrDefault(x => x.UserName == "Admin");

            if (user != null && user.ComparePassword(string.Empty))
            {
                logonParameters.UserName = "Admin";
                logonParameters.Password = string.Empty;
                return user;
            }

            return base.Authenticate(objectSpace);
        }
    }
}

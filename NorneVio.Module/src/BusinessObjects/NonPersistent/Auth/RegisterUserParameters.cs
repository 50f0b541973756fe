/*
 * Form for registering a new user. It checks that the login is not taken, then hands creation to
 * the database updater. Validation rules require all four fields and restrict the e-mail format.
 * Process works on whichever object space it is passed, not on the linked one.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.Validation;
using System;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Auth
{
    /// <summary>
    /// ModelDefault sets the caption shown in the application model, and ImageName sets its icon.
    /// </summary>
    [DomainComponent, ModelDefault("Caption", "Register User"), ImageName("BO_User")]
    public class RegisterUserParameters : IObjectSpaceLink
    {
        IObjectSpace objectSpace;

        public RegisterUserParameters()
        {
        }

        [RuleRequiredField, XafDisplayName("User name (login)")]
        public string UserName { get; set; }

        [RuleRequiredField, XafDisplayName("First name")]
        public string FirstName { get; set; }

        [RuleRequiredField, XafDisplayName("Last name")]
        public string LastName { get; set; }

        /// <summary>
        /// The pattern accepts only lowercase letters, digits, underscore and hyphen, with
        /// dot-separated parts on each side of the @. The domain must end in a dot and 2 to 4
        /// letters, so a value containing an uppercase letter fails.
        /// </summary>
        [RuleRequiredField, RuleRegularExpression("^[_a-z0-9-]+(\\.[_a-z0-9-]+)*@[a-z0-9-]+(\\.[a-z0-9-]+)*(\\.[a-z]{2,4})$"), XafDisplayName("E-mail")]
        public string Email { get; set; }

        public void Process(IObjectSpace objectSpace)
        {
            // Looks for an existing PermissionPolicyUserEvvavo with exactly this UserName. The
            // Email value plays no part in the lookup.
            IAuthenticationStandardUser user = objectSpace.FindObject(typeof(PermissionPolicyUserEvvavo), new DevExpress.Data.Filtering.BinaryOperator("UserName", UserName)) as IAuthenticationStandardUser;
            // A match aborts with ArgumentException before anything is created.
            if (user != null)
                throw new ArgumentException("The login with the entered UserName or Email was already registered within the system");
            // Runs only when no user matched. The entered values are passed in, together with a
            // fixed false argument.
            DatabaseUpdate.Updater.CreateSecuritySystemUser(objectSpace, UserName, Email, FirstName, LastName, false);
        }
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get
            {
                return objectSpace;
            }

            set
            {
                objectSpace = value;
            }
        }
    }
}

// Stand-in for DevExpress.ExpressApp.Security (XAF security module: strategy, standard authentication): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Security
{
    /// <summary>Operation names used in permission checks (plain strings, as the callers also pass literals).</summary>
    public static class SecurityOperations
    {
        public const string Read = "Read";
        public const string Write = "Write";
        public const string Create = "Create";
        public const string Delete = "Delete";
        public const string Navigate = "Navigate";
        public const string ReadWriteAccess = Read + ";" + Write;
        public const string CRUDAccess = Create + ";" + Read + ";" + Write + ";" + Delete;
        public const string FullAccess = CRUDAccess + ";" + Navigate;
    }

    public interface ISecurityUser
    {
        string UserName { get; }
        bool IsActive { get; }
    }

    public interface ISecurityUserWithRoles : ISecurityUser
    {
        bool IsUserInRole(string roleName);
    }

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string userName, string message) : base(message)
        {
            UserName = userName;
        }

        public AuthenticationException(string userName) : this(userName, "Authentication failed for user '" + userName + "'.")
        {
        }

        public string UserName { get; private set; }
    }

    public class AuthenticationStandardLogonParameters
    {
        public AuthenticationStandardLogonParameters()
        {
        }

        public AuthenticationStandardLogonParameters(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>Base of the authentication kinds: holds the logon parameters and the user type.</summary>
    public abstract class AuthenticationBase
    {
        private object logonParameters;

        public Type UserType { get; set; }
        public Type LogonParametersType { get; set; }

        /// <summary>The security strategy this authentication belongs to (set by the strategy).</summary>
        public SecurityStrategy Security { get; set; }

        public virtual object LogonParameters
        {
            get
            {
                if (logonParameters == null && LogonParametersType != null)
                {
                    logonParameters = Activator.CreateInstance(LogonParametersType);
                }
                return logonParameters;
            }
            set { logonParameters = value; }
        }

        public virtual bool AskLogonParametersViaUI
        {
            get { return true; }
        }

        public virtual bool IsLogoffEnabled
        {
            get { return true; }
        }

        public abstract object Authenticate(IObjectSpace objectSpace);

        public virtual void ClearSecuredLogonParameters()
        {
        }
    }

    /// <summary>User name and password checked against the users stored in the object space.</summary>
    public class AuthenticationStandard : AuthenticationBase
    {
        public AuthenticationStandard()
        {
            LogonParametersType = typeof(AuthenticationStandardLogonParameters);
        }

        public AuthenticationStandard(Type userType, Type logonParametersType)
        {
            UserType = userType;
            LogonParametersType = logonParametersType ?? typeof(AuthenticationStandardLogonParameters);
        }

        public override object Authenticate(IObjectSpace objectSpace)
        {
            AuthenticationStandardLogonParameters parameters = LogonParameters as AuthenticationStandardLogonParameters;
            if (parameters == null)
            {
                throw new ArgumentException("Logon parameters of type " + typeof(AuthenticationStandardLogonParameters).Name + " are expected.");
            }
            string userName = parameters.UserName ?? string.Empty;
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("The user name must not be empty.");
            }
            object user = null;
            if (objectSpace != null && UserType != null)
            {
                user = objectSpace.FindObject(UserType, new DevExpress.Data.Filtering.BinaryOperator("UserName", userName));
            }
            DevExpress.Persistent.Base.Security.IAuthenticationStandardUser found = user as DevExpress.Persistent.Base.Security.IAuthenticationStandardUser;
            if (found == null || !found.ComparePassword(parameters.Password ?? string.Empty))
            {
                throw new AuthenticationException(userName, "Login failed for '" + userName + "'. Make sure your user name is correct and retype the password in the correct case.");
            }
            ISecurityUser securityUser = user as ISecurityUser;
            if (securityUser != null && !securityUser.IsActive)
            {
                throw new AuthenticationException(userName, "The user '" + userName + "' is not active.");
            }
            return user;
        }
    }

    /// <summary>Security strategy: keeps the authentication, the user and role types and the logged-on user.</summary>
    public class SecurityStrategy : DevExpress.ExpressApp.ISecurityStrategyBase
    {
        private AuthenticationBase authentication;

        public SecurityStrategy()
        {
        }

        public SecurityStrategy(Type userType, Type roleType, AuthenticationBase authentication)
        {
            UserType = userType;
            RoleType = roleType;
            Authentication = authentication;
        }

        public Type UserType { get; set; }
        public Type RoleType { get; set; }

        public AuthenticationBase Authentication
        {
            get { return authentication; }
            set
            {
                authentication = value;
                if (authentication != null)
                {
                    authentication.Security = this;
                    if (authentication.UserType == null)
                    {
                        authentication.UserType = UserType;
                    }
                }
            }
        }

        public object User { get; private set; }

        public string UserName
        {
            get
            {
                ISecurityUser securityUser = User as ISecurityUser;
                return securityUser != null ? securityUser.UserName : null;
            }
        }

        public bool IsAuthenticated
        {
            get { return User != null; }
        }

        public object LogonParameters
        {
            get { return Authentication != null ? Authentication.LogonParameters : null; }
        }

        public virtual void Logon(IObjectSpace objectSpace)
        {
            if (Authentication == null)
            {
                throw new InvalidOperationException("No authentication is set.");
            }
            User = Authentication.Authenticate(objectSpace);
        }

        public virtual void Logoff()
        {
            User = null;
        }

        public virtual bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject, string memberName)
        {
            return true;
        }
    }

    /// <summary>Security with permission-policy users and roles.</summary>
    public class SecurityStrategyComplex : SecurityStrategy
    {
        public SecurityStrategyComplex()
        {
        }

        public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication) : base(userType, roleType, authentication)
        {
        }

        public bool NewSecurityStrategyComplexV2 { get; set; }
        public bool SupportNavigationPermissionsForTypes { get; set; }
        public bool AllowAnonymousAccess { get; set; }

        /// <summary>
        /// Type-level check over the user's permission-policy roles: an administrative role grants
        /// everything; otherwise each operation (operations are ';'-separated) must be allowed by
        /// some role, through the nearest type permission that sets it or else the role's policy.
        /// Object and member permissions (criteria) are not evaluated. With nobody logged on, or a
        /// user that is not a permission-policy user, everything is granted.
        /// </summary>
        public override bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject, string memberName)
        {
            DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyUser user = User as DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyUser;
            if (user == null)
            {
                return true;
            }
            List<DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole> roles = user.Roles.Cast<DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole>().ToList();
            if (roles.Any(r => r.IsAdministrative))
            {
                return true;
            }
            string[] operations = (operation ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string op in operations)
            {
                string name = op.Trim();
                if (!roles.Any(r => IsGrantedByRole(r, objectType, name)))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsGrantedByRole(DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRoleBase role, Type objectType, string operation)
        {
            for (Type type = objectType; type != null; type = type.BaseType)
            {
                foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyTypePermissionObject permission in role.TypePermissions)
                {
                    if (permission.TargetType != type)
                    {
                        continue;
                    }
                    DevExpress.Persistent.Base.SecurityPermissionState? state = GetState(permission, operation);
                    if (state.HasValue)
                    {
                        return state.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow;
                    }
                }
            }
            switch (role.PermissionPolicy)
            {
                case DevExpress.Persistent.Base.SecurityPermissionPolicy.AllowAllByDefault:
                    return true;
                case DevExpress.Persistent.Base.SecurityPermissionPolicy.ReadOnlyAllByDefault:
                    return operation == SecurityOperations.Read || operation == SecurityOperations.Navigate;
                default:
                    return false;
            }
        }

        private static DevExpress.Persistent.Base.SecurityPermissionState? GetState(DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyTypePermissionObject permission, string operation)
        {
            switch (operation)
            {
                case SecurityOperations.Read:
                    return permission.ReadState;
                case SecurityOperations.Write:
                    return permission.WriteState;
                case SecurityOperations.Create:
                    return permission.CreateState;
                case SecurityOperations.Delete:
                    return permission.DeleteState;
                case SecurityOperations.Navigate:
                    return permission.NavigateState;
                default:
                    return null;
            }
        }
    }

    /// <summary>Switches on the security adapters of the object layer (nothing to switch on in this stand-in).</summary>
    public static class SecurityAdapterHelper
    {
        public static bool IsEnabled { get; private set; }

        public static void Enable()
        {
            IsEnabled = true;
        }
    }

    public static class EditModelPermission
    {
        public static bool AlwaysGranted { get; set; }
    }

    public sealed class SecurityModule : DevExpress.ExpressApp.ModuleBase
    {
        public SecurityModule()
        {
        }

        public Type UserType { get; set; }
        public Type RoleType { get; set; }
    }
}

namespace DevExpress.ExpressApp.Security.ClientServer
{
    /// <summary>Marker: the client-server security namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.Persistent.Base.Security
{
    public interface IAuthenticationStandardUser
    {
        string UserName { get; }
        bool ChangePasswordOnFirstLogon { get; set; }
        bool ComparePassword(string password);
        void SetPassword(string password);
    }
}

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

    /// <summary>The user name and password the logon form edits (the password typed hidden).</summary>
    [DevExpress.ExpressApp.DC.DomainComponent]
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

        [System.ComponentModel.PasswordPropertyText(true)]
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

        /// <summary>
        /// This base body does nothing, and AuthenticationStandard does not override it, so the
        /// typed password stays in the logon parameters after logon. In XAF this method clears the
        /// secured fields of the logon parameters, such as the password.
        /// </summary>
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

        /// <summary>
        /// In this stub it grants every request without looking at any permission, while the XAF
        /// security strategy checks the request against the logged-on user's permissions.
        /// SecurityStrategyComplex overrides it with its own checks.
        /// </summary>
        public virtual bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject, string memberName)
        {
            return true;
        }

        /// <summary>Whether the current user may do the operation on this object (Read, Write, Delete, Navigate; ';'-separated).</summary>
        public bool IsGrantedObject(object targetObject, string operation)
        {
            return targetObject == null || IsGranted(null, targetObject.GetType(), operation, targetObject, null);
        }

        /// <summary>Whether the current user may read (Read) or change (Write) the member of this object.</summary>
        public bool IsGrantedMember(object targetObject, string memberName, string operation)
        {
            return targetObject == null || IsGranted(null, targetObject.GetType(), operation, targetObject, memberName);
        }

        /// <summary>The objects of the list the current user may read, in their order.</summary>
        public IList<object> FilterReadable(System.Collections.IEnumerable objects)
        {
            List<object> result = new List<object>();
            if (objects == null)
            {
                return result;
            }
            foreach (object obj in objects)
            {
                if (obj != null && IsGrantedObject(obj, SecurityOperations.Read))
                {
                    result.Add(obj);
                }
            }
            return result;
        }

        /// <summary>
        /// Whether the navigation item with this path ("Application/NavigationItems/Items/Workspace/Items/Invoice_ListView")
        /// is shown; objectType is the type of the item's view, if any.
        /// </summary>
        public virtual bool IsGrantedNavigation(string itemPath, Type objectType)
        {
            return true;
        }

        public bool IsGrantedNavigation(string itemPath)
        {
            return IsGrantedNavigation(itemPath, null);
        }
    }

    /// <summary>Security with permission-policy users and roles.</summary>
    public class SecurityStrategyComplex : SecurityStrategy
    {
        private readonly Dictionary<string, DevExpress.Data.Filtering.CriteriaOperator> parsedCriteria = new Dictionary<string, DevExpress.Data.Filtering.CriteriaOperator>();
        private List<RoleRights> rights;
        private object rightsUser;

        public SecurityStrategyComplex()
        {
            SupportNavigationPermissionsForTypes = true;
        }

        public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication) : base(userType, roleType, authentication)
        {
            SupportNavigationPermissionsForTypes = true;
        }

        public bool NewSecurityStrategyComplexV2 { get; set; }
        public bool SupportNavigationPermissionsForTypes { get; set; }
        /// <summary>
        /// This stub's strategy only stores the value and never reads it, while in XAF it decides
        /// whether anonymous users can use the application.
        /// </summary>
        public bool AllowAnonymousAccess { get; set; }

        /// <summary>Logs on and reads the user's roles and permissions once (they hold until the next logon or ReloadPermissions).</summary>
        public override void Logon(IObjectSpace objectSpace)
        {
            base.Logon(objectSpace);
            ReloadPermissions();
        }

        public override void Logoff()
        {
            rights = null;
            rightsUser = null;
            base.Logoff();
        }

        /// <summary>Reads the roles and permissions of the logged-on user again (after they were edited).</summary>
        public void ReloadPermissions()
        {
            rightsUser = User;
            rights = RoleRights.Read(User as DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyUser);
        }

        /// <summary>The user's role rights; null when nobody (or no permission-policy user) is logged on.</summary>
        private List<RoleRights> Rights
        {
            get
            {
                if (!ReferenceEquals(rightsUser, User))
                {
                    ReloadPermissions();
                }
                return rights;
            }
        }

        /// <summary>
        /// Checks the operations (';'-separated; each must be granted) over the user's roles: a
        /// role grants an operation when it is administrative, or when its most specific answer
        /// allows it. Per role the answer comes from, in this order: member permissions naming
        /// the member (whose criteria the object fits), object permissions (whose criteria the
        /// object fits), the type permission of the type or its nearest base type that sets the
        /// operation, and the role's policy. Within one level a Deny beats an Allow; across roles
        /// any Allow wins. Without a target object, an object or member permission that allows
        /// the operation for some objects counts as granted (the objects are filtered one by one
        /// when read). Nobody logged on, a user that is not a permission-policy user, or a type
        /// that is not stored (non-persistent objects): everything is granted.
        /// </summary>
        public override bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject, string memberName)
        {
            List<RoleRights> roles = Rights;
            if (roles == null)
            {
                return true;
            }
            if (objectType == null && targetObject != null)
            {
                objectType = targetObject.GetType();
            }
            if (objectType == null || !IsSecuredType(objectType) || roles.Any(r => r.IsAdministrative))
            {
                return true;
            }
            foreach (string op in SplitOperations(operation))
            {
                if (!roles.Any(r => IsGrantedByRole(r, objectType, op, targetObject, memberName)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An explicit navigation permission for the path decides first (an allowed child item
        /// also shows its groups); then, with SupportNavigationPermissionsForTypes, the Navigate
        /// state of the item's type; then the role's policy (only DenyAllByDefault hides).
        /// </summary>
        public override bool IsGrantedNavigation(string itemPath, Type objectType)
        {
            List<RoleRights> roles = Rights;
            if (roles == null || roles.Any(r => r.IsAdministrative))
            {
                return true;
            }
            return roles.Any(r => IsNavigationGrantedByRole(r, itemPath ?? string.Empty, objectType));
        }

        private bool IsNavigationGrantedByRole(RoleRights role, string itemPath, Type objectType)
        {
            string path = itemPath.Trim('/');
            bool childAllowed = false;
            foreach (KeyValuePair<string, DevExpress.Persistent.Base.SecurityPermissionState?> permission in role.Navigation)
            {
                if (string.Equals(permission.Key, path, StringComparison.OrdinalIgnoreCase))
                {
                    if (permission.Value.HasValue)
                    {
                        return permission.Value.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow;
                    }
                }
                else if (path.Length > 0 && permission.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow
                    && permission.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                {
                    childAllowed = true;
                }
            }
            if (childAllowed)
            {
                return true;
            }
            if (SupportNavigationPermissionsForTypes && objectType != null)
            {
                DevExpress.Persistent.Base.SecurityPermissionState? state = role.TypeState(objectType, SecurityOperations.Navigate);
                if (state.HasValue)
                {
                    return state.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow;
                }
            }
            return role.Policy != DevExpress.Persistent.Base.SecurityPermissionPolicy.DenyAllByDefault;
        }

        /// <summary>Stored (XPO) classes are secured; non-persistent classes are not.</summary>
        private static bool IsSecuredType(Type type)
        {
            return typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(type) && !type.IsDefined(typeof(DevExpress.Xpo.NonPersistentAttribute), false);
        }

        private static IEnumerable<string> SplitOperations(string operation)
        {
            return (operation ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0);
        }

        private bool IsGrantedByRole(RoleRights role, Type objectType, string operation, object targetObject, string memberName)
        {
            List<TypeRights> types = role.TypesFor(objectType);
            if (!string.IsNullOrEmpty(memberName) && (operation == SecurityOperations.Read || operation == SecurityOperations.Write))
            {
                bool? memberAnswer = Combine(types.SelectMany(t => t.Members)
                    .Where(m => m.Members.Contains(memberName))
                    .Select(m => Answer(m.State(operation), m.Criteria, targetObject)));
                if (memberAnswer.HasValue)
                {
                    return memberAnswer.Value;
                }
            }
            if (operation != SecurityOperations.Create)
            {
                bool? objectAnswer = Combine(types.SelectMany(t => t.Objects).Select(o => Answer(o.State(operation), o.Criteria, targetObject)));
                if (objectAnswer.HasValue)
                {
                    return objectAnswer.Value;
                }
            }
            DevExpress.Persistent.Base.SecurityPermissionState? typeState = role.TypeState(objectType, operation);
            if (typeState.HasValue)
            {
                return typeState.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow;
            }
            switch (role.Policy)
            {
                case DevExpress.Persistent.Base.SecurityPermissionPolicy.AllowAllByDefault:
                    return true;
                case DevExpress.Persistent.Base.SecurityPermissionPolicy.ReadOnlyAllByDefault:
                    return operation == SecurityOperations.Read || operation == SecurityOperations.Navigate;
                default:
                    return false;
            }
        }

        /// <summary>
        /// What one member or object permission says for the target: null when it does not set the
        /// operation or the target does not fit its criteria. Without a target, a criteria-bound
        /// Allow counts (some objects are allowed) and a criteria-bound Deny does not.
        /// </summary>
        private bool? Answer(DevExpress.Persistent.Base.SecurityPermissionState? state, string criteria, object targetObject)
        {
            if (!state.HasValue)
            {
                return null;
            }
            bool allow = state.Value == DevExpress.Persistent.Base.SecurityPermissionState.Allow;
            if (string.IsNullOrWhiteSpace(criteria))
            {
                return allow;
            }
            if (targetObject == null)
            {
                return allow ? (bool?)true : null;
            }
            return Fits(criteria, targetObject) ? (bool?)allow : null;
        }

        /// <summary>No answers: null; any Deny: false; otherwise true.</summary>
        private static bool? Combine(IEnumerable<bool?> answers)
        {
            bool? result = null;
            foreach (bool? answer in answers)
            {
                if (answer == false)
                {
                    return false;
                }
                if (answer == true)
                {
                    result = true;
                }
            }
            return result;
        }

        private bool Fits(string criteria, object targetObject)
        {
            DevExpress.Data.Filtering.CriteriaOperator parsed;
            lock (parsedCriteria)
            {
                if (!parsedCriteria.TryGetValue(criteria, out parsed))
                {
                    try
                    {
                        parsed = DevExpress.Data.Filtering.CriteriaOperator.Parse(criteria);
                    }
                    catch (Exception)
                    {
                        parsed = null;
                    }
                    parsedCriteria[criteria] = parsed;
                }
            }
            if (ReferenceEquals(parsed, null))
            {
                return false;
            }
            try
            {
                return new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(parsed).Fit(targetObject);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static DevExpress.Persistent.Base.SecurityPermissionState? StateOf(string operation, DevExpress.Persistent.Base.SecurityPermissionState? read, DevExpress.Persistent.Base.SecurityPermissionState? write,
            DevExpress.Persistent.Base.SecurityPermissionState? create, DevExpress.Persistent.Base.SecurityPermissionState? delete, DevExpress.Persistent.Base.SecurityPermissionState? navigate)
        {
            switch (operation)
            {
                case SecurityOperations.Read:
                    return read;
                case SecurityOperations.Write:
                    return write;
                case SecurityOperations.Create:
                    return create;
                case SecurityOperations.Delete:
                    return delete;
                case SecurityOperations.Navigate:
                    return navigate;
                default:
                    return null;
            }
        }

        /// <summary>A role's rights, read from its permission objects at logon.</summary>
        private sealed class RoleRights
        {
            public bool IsAdministrative;
            public DevExpress.Persistent.Base.SecurityPermissionPolicy Policy;
            public readonly List<TypeRights> Types = new List<TypeRights>();
            public readonly List<KeyValuePair<string, DevExpress.Persistent.Base.SecurityPermissionState?>> Navigation = new List<KeyValuePair<string, DevExpress.Persistent.Base.SecurityPermissionState?>>();

            public static List<RoleRights> Read(DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyUser user)
            {
                if (user == null)
                {
                    return null;
                }
                List<RoleRights> result = new List<RoleRights>();
                foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole role in user.Roles)
                {
                    RoleRights rights = new RoleRights();
                    rights.IsAdministrative = role.IsAdministrative;
                    rights.Policy = role.PermissionPolicy;
                    foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyTypePermissionObject permission in role.TypePermissions)
                    {
                        TypeRights type = new TypeRights();
                        type.TypeFullName = permission.TargetTypeFullName;
                        type.Read = permission.ReadState;
                        type.Write = permission.WriteState;
                        type.Create = permission.CreateState;
                        type.Delete = permission.DeleteState;
                        type.Navigate = permission.NavigateState;
                        foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyObjectPermissionsObject objectPermission in permission.ObjectPermissions)
                        {
                            type.Objects.Add(new CriteriaRights(objectPermission.Criteria, objectPermission.ReadState, objectPermission.WriteState, objectPermission.DeleteState, objectPermission.NavigateState, null));
                        }
                        foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyMemberPermissionsObject memberPermission in permission.MemberPermissions)
                        {
                            type.Members.Add(new CriteriaRights(memberPermission.Criteria, memberPermission.ReadState, memberPermission.WriteState, null, null, memberPermission.Members));
                        }
                        rights.Types.Add(type);
                    }
                    foreach (DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyNavigationPermissionObject navigation in role.NavigationPermissions)
                    {
                        rights.Navigation.Add(new KeyValuePair<string, DevExpress.Persistent.Base.SecurityPermissionState?>((navigation.ItemPath ?? string.Empty).Trim('/'), navigation.NavigateState));
                    }
                    result.Add(rights);
                }
                return result;
            }

            /// <summary>The type rights for the type and its base types, most specific first.</summary>
            public List<TypeRights> TypesFor(Type objectType)
            {
                List<TypeRights> result = new List<TypeRights>();
                for (Type type = objectType; type != null; type = type.BaseType)
                {
                    string name = type.FullName;
                    result.AddRange(Types.Where(t => t.TypeFullName == name));
                }
                return result;
            }

            public DevExpress.Persistent.Base.SecurityPermissionState? TypeState(Type objectType, string operation)
            {
                foreach (TypeRights type in TypesFor(objectType))
                {
                    DevExpress.Persistent.Base.SecurityPermissionState? state = StateOf(operation, type.Read, type.Write, type.Create, type.Delete, type.Navigate);
                    if (state.HasValue)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        private sealed class TypeRights
        {
            public string TypeFullName;
            public DevExpress.Persistent.Base.SecurityPermissionState? Read, Write, Create, Delete, Navigate;
            public readonly List<CriteriaRights> Objects = new List<CriteriaRights>();
            public readonly List<CriteriaRights> Members = new List<CriteriaRights>();
        }

        /// <summary>An object or member permission: states under a criteria (members: the names it covers).</summary>
        private sealed class CriteriaRights
        {
            private readonly DevExpress.Persistent.Base.SecurityPermissionState? read, write, delete, navigate;

            public CriteriaRights(string criteria, DevExpress.Persistent.Base.SecurityPermissionState? read, DevExpress.Persistent.Base.SecurityPermissionState? write,
                DevExpress.Persistent.Base.SecurityPermissionState? delete, DevExpress.Persistent.Base.SecurityPermissionState? navigate, string members)
            {
                Criteria = criteria;
                this.read = read;
                this.write = write;
                this.delete = delete;
                this.navigate = navigate;
                Members = new HashSet<string>((members ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
            }

            public string Criteria { get; private set; }
            public HashSet<string> Members { get; private set; }

            public DevExpress.Persistent.Base.SecurityPermissionState? State(string operation)
            {
                return StateOf(operation, read, write, null, delete, navigate);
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
        private XafApplication application;

        public SecurityModule()
        {
        }

        public Type UserType { get; set; }
        public Type RoleType { get; set; }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            this.application = application;
        }

        /// <summary>The user and role lists of the security in use go to the Default navigation group.</summary>
        public override void CustomizeTypesInfo(DevExpress.ExpressApp.DC.ITypesInfo typesInfo)
        {
            base.CustomizeTypesInfo(typesInfo);
            SecurityStrategy security = application != null ? application.Security as SecurityStrategy : null;
            foreach (Type type in new[] { UserType ?? (security != null ? security.UserType : null), RoleType ?? (security != null ? security.RoleType : null) })
            {
                if (type != null)
                {
                    typesInfo.FindTypeInfo(type).AddAttribute(new DevExpress.Persistent.Base.NavigationItemAttribute("Default"));
                }
            }
        }

        /// <summary>A user who must change the password (ChangePasswordOnFirstLogon) is asked for a new one after logon.</summary>
        public override IList<DevExpress.ExpressApp.Actions.PopupWindowShowAction> GetStartupActions()
        {
            IList<DevExpress.ExpressApp.Actions.PopupWindowShowAction> actions = base.GetStartupActions();
            DevExpress.Persistent.Base.Security.IAuthenticationStandardUser user = SecuritySystem.CurrentUser as DevExpress.Persistent.Base.Security.IAuthenticationStandardUser;
            if (user != null && user.ChangePasswordOnFirstLogon)
            {
                DevExpress.ExpressApp.Actions.PopupWindowShowAction action = new DevExpress.ExpressApp.Actions.PopupWindowShowAction();
                action.Caption = "Change Password";
                action.CustomizePopupWindowParams += (s, e) => e.View = application.CreateDetailView(application.CreateObjectSpace(typeof(ChangePasswordOnLogonParameters)), new ChangePasswordOnLogonParameters());
                action.Execute += (s, e) =>
                {
                    ChangePasswordOnLogonParameters parameters = (ChangePasswordOnLogonParameters)e.PopupWindowViewCurrentObject;
                    using (IObjectSpace objectSpace = application.CreateObjectSpace(user.GetType()))
                    {
                        ChangePasswordController.SetPassword(objectSpace.GetObject(user), parameters.NewPassword, parameters.ConfirmPassword, false);
                        objectSpace.CommitChanges();
                    }
                };
                actions.Insert(0, action);
            }
            return actions;
        }
    }

    /// <summary>The new password, typed twice (asked after logon when the user must change it).</summary>
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class ChangePasswordOnLogonParameters
    {
        [System.ComponentModel.PasswordPropertyText(true)]
        public string NewPassword { get; set; }

        [System.ComponentModel.PasswordPropertyText(true)]
        public string ConfirmPassword { get; set; }
    }

    /// <summary>The current password and the new one typed twice (Change My Password).</summary>
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class ChangePasswordParameters
    {
        [System.ComponentModel.PasswordPropertyText(true)]
        public string OldPassword { get; set; }

        [System.ComponentModel.PasswordPropertyText(true)]
        public string NewPassword { get; set; }

        [System.ComponentModel.PasswordPropertyText(true)]
        public string ConfirmPassword { get; set; }
    }

    /// <summary>The password a user is given by Reset Password.</summary>
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class ResetPasswordParameters
    {
        [System.ComponentModel.PasswordPropertyText(true)]
        public string Password { get; set; }
    }

    /// <summary>
    /// Change My Password on the logged-on user's own detail view; Reset Password on a user, for
    /// those who may change users: the user must change it at the next logon. Both save at once.
    /// </summary>
    public class ChangePasswordController : ViewController
    {
        public ChangePasswordController()
        {
            ChangePasswordByUserAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this, "ChangePasswordByUser", DevExpress.Persistent.Base.PredefinedCategory.Edit) { Caption = "Change My Password", ImageName = "Action_ChangePassword" };
            ChangePasswordByUserAction.CustomizePopupWindowParams += (s, e) => e.View = Application.CreateDetailView(Application.CreateObjectSpace(typeof(ChangePasswordParameters)), new ChangePasswordParameters());
            ChangePasswordByUserAction.Execute += ChangePasswordByUserAction_Execute;
            ResetPasswordAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this, "ResetPassword", DevExpress.Persistent.Base.PredefinedCategory.Edit) { Caption = "Reset Password", ImageName = "Action_ResetPassword" };
            ResetPasswordAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            ResetPasswordAction.CustomizePopupWindowParams += (s, e) => e.View = Application.CreateDetailView(Application.CreateObjectSpace(typeof(ResetPasswordParameters)), new ResetPasswordParameters());
            ResetPasswordAction.Execute += ResetPasswordAction_Execute;
        }

        public DevExpress.ExpressApp.Actions.PopupWindowShowAction ChangePasswordByUserAction { get; private set; }
        public DevExpress.ExpressApp.Actions.PopupWindowShowAction ResetPasswordAction { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            Type type = View.ObjectTypeInfo != null ? View.ObjectTypeInfo.Type : null;
            bool users = type != null && typeof(DevExpress.Persistent.Base.Security.IAuthenticationStandardUser).IsAssignableFrom(type);
            object currentUser = SecuritySystem.CurrentUser;
            ChangePasswordByUserAction.Active["CurrentUser"] = users && View is DetailView && View.CurrentObject != null && currentUser != null
                && Equals(ObjectSpace.GetKeyValue(View.CurrentObject), ObjectSpace.GetKeyValue(currentUser));
            ResetPasswordAction.Active["Security"] = users && SecuritySystem.IsGranted(ObjectSpace, type, SecurityOperations.Write);
        }

        /// <summary>Sets the new password when it was typed the same twice; the user need not change it at logon any more.</summary>
        internal static void SetPassword(DevExpress.Persistent.Base.Security.IAuthenticationStandardUser user, string newPassword, string confirmPassword, bool changeOnLogon)
        {
            if ((newPassword ?? string.Empty) != (confirmPassword ?? string.Empty))
            {
                throw new UserFriendlyException("The passwords do not match.");
            }
            user.SetPassword(newPassword ?? string.Empty);
            user.ChangePasswordOnFirstLogon = changeOnLogon;
        }

        private void ChangePasswordByUserAction_Execute(object sender, DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventArgs e)
        {
            ChangePasswordParameters parameters = (ChangePasswordParameters)e.PopupWindowViewCurrentObject;
            DevExpress.Persistent.Base.Security.IAuthenticationStandardUser user = (DevExpress.Persistent.Base.Security.IAuthenticationStandardUser)View.CurrentObject;
            if (!user.ComparePassword(parameters.OldPassword ?? string.Empty))
            {
                throw new UserFriendlyException("The old password is wrong.");
            }
            SetPassword(user, parameters.NewPassword, parameters.ConfirmPassword, false);
            ObjectSpace.CommitChanges();
        }

        private void ResetPasswordAction_Execute(object sender, DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventArgs e)
        {
            string password = ((ResetPasswordParameters)e.PopupWindowViewCurrentObject).Password;
            SetPassword((DevExpress.Persistent.Base.Security.IAuthenticationStandardUser)View.CurrentObject, password, password, true);
            ObjectSpace.CommitChanges();
        }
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

// Stand-in for DevExpress.Persistent.BaseImpl.PermissionPolicy (security users, roles and their permission objects): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.Security;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl.PermissionPolicy
{
    /// <summary>
    /// A security user: name, active flag, a salted password hash, and roles. The password is
    /// kept as "salt$hash" (PBKDF2), never as text.
    /// </summary>
    [DefaultProperty(nameof(UserName))]
    public class PermissionPolicyUser : BaseObject, DevExpress.ExpressApp.Security.ISecurityUserWithRoles, IAuthenticationStandardUser
    {
        string userName = string.Empty;
        bool isActive = true;
        bool changePasswordOnFirstLogon;
        string storedPassword;

        public PermissionPolicyUser(Session session) : base(session) { }

        public string UserName
        {
            get => userName;
            set => SetPropertyValue(nameof(UserName), ref userName, value);
        }

        public bool IsActive
        {
            get => isActive;
            set => SetPropertyValue(nameof(IsActive), ref isActive, value);
        }

        public bool ChangePasswordOnFirstLogon
        {
            get => changePasswordOnFirstLogon;
            set => SetPropertyValue(nameof(ChangePasswordOnFirstLogon), ref changePasswordOnFirstLogon, value);
        }

        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public string StoredPassword
        {
            get => storedPassword;
            set => SetPropertyValue(nameof(StoredPassword), ref storedPassword, value);
        }

        [Association("PermissionPolicyUsers-PermissionPolicyRoles")]
        public XPCollection<PermissionPolicyRole> Roles => GetCollection<PermissionPolicyRole>(nameof(Roles));

        public bool IsUserInRole(string roleName)
        {
            return Roles.Any(r => string.Equals(r.Name, roleName, StringComparison.OrdinalIgnoreCase));
        }

        public void SetPassword(string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            StoredPassword = Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(Hash(password, salt));
        }

        /// <summary>An empty stored password accepts an empty password only.</summary>
        public bool ComparePassword(string password)
        {
            if (string.IsNullOrEmpty(storedPassword)) return string.IsNullOrEmpty(password);
            string[] parts = storedPassword.Split('$');
            if (parts.Length != 2) return false;
            byte[] expected = Convert.FromBase64String(parts[1]);
            byte[] actual = Hash(password, Convert.FromBase64String(parts[0]));
            return expected.Length == actual.Length && expected.Zip(actual, (a, b) => a == b).All(same => same);
        }

        static byte[] Hash(string password, byte[] salt)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password ?? string.Empty, salt, 10000))
            {
                return derive.GetBytes(32);
            }
        }
    }

    /// <summary>A role's rights: a default policy, an administrator flag, and per-type, navigation and member permissions.</summary>
    [DefaultProperty(nameof(Name))]
    public class PermissionPolicyRoleBase : BaseObject
    {
        string name;
        bool isAdministrative;
        bool canEditModel;
        SecurityPermissionPolicy permissionPolicy;

        public PermissionPolicyRoleBase(Session session) : base(session) { }

        public string Name
        {
            get => name;
            set => SetPropertyValue(nameof(Name), ref name, value);
        }

        public bool IsAdministrative
        {
            get => isAdministrative;
            set => SetPropertyValue(nameof(IsAdministrative), ref isAdministrative, value);
        }

        public bool CanEditModel
        {
            get => canEditModel;
            set => SetPropertyValue(nameof(CanEditModel), ref canEditModel, value);
        }

        public SecurityPermissionPolicy PermissionPolicy
        {
            get => permissionPolicy;
            set => SetPropertyValue(nameof(PermissionPolicy), ref permissionPolicy, value);
        }

        [Association("RolePermissions"), Aggregated]
        public XPCollection<PermissionPolicyTypePermissionObject> TypePermissions => GetCollection<PermissionPolicyTypePermissionObject>(nameof(TypePermissions));

        [Association("RoleNavigationPermissions"), Aggregated]
        public XPCollection<PermissionPolicyNavigationPermissionObject> NavigationPermissions => GetCollection<PermissionPolicyNavigationPermissionObject>(nameof(NavigationPermissions));

        /// <summary>The role's permission object for the type, made if there is none yet.</summary>
        public PermissionPolicyTypePermissionObject FindOrCreateTypePermission(Type targetType)
        {
            PermissionPolicyTypePermissionObject permission = TypePermissions.FirstOrDefault(p => p.TargetType == targetType);
            if (permission == null)
            {
                permission = new PermissionPolicyTypePermissionObject(Session);
                permission.TargetType = targetType;
                TypePermissions.Add(permission);
            }
            return permission;
        }

        /// <summary>Sets the state of each named operation ("Read;Write", SecurityOperations.*) for the type.</summary>
        public PermissionPolicyTypePermissionObject AddTypePermission(Type targetType, string operations, SecurityPermissionState? state)
        {
            PermissionPolicyTypePermissionObject permission = FindOrCreateTypePermission(targetType);
            permission.SetStates(operations, state);
            return permission;
        }

        public PermissionPolicyTypePermissionObject AddTypePermission<T>(string operations, SecurityPermissionState? state = SecurityPermissionState.Allow)
        {
            return AddTypePermission(typeof(T), operations, state);
        }

        /// <summary>Sets the operations for the type and for every loaded class derived from it.</summary>
        public void AddTypePermissionsRecursively<T>(string operations, SecurityPermissionState? state)
        {
            foreach (Type type in DerivedTypes(typeof(T)))
            {
                AddTypePermission(type, operations, state);
            }
        }

        public PermissionPolicyObjectPermissionsObject AddObjectPermission<T>(string operations, string criteria, SecurityPermissionState? state)
        {
            return FindOrCreateTypePermission(typeof(T)).AddObjectPermission(operations, criteria, state);
        }

        public PermissionPolicyMemberPermissionsObject AddMemberPermission<T>(string operations, string members, string criteria, SecurityPermissionState? state)
        {
            return FindOrCreateTypePermission(typeof(T)).AddMemberPermission(operations, members, criteria, state);
        }

        public PermissionPolicyNavigationPermissionObject AddNavigationPermission(string itemPath, SecurityPermissionState? state)
        {
            PermissionPolicyNavigationPermissionObject permission = NavigationPermissions.FirstOrDefault(p => p.ItemPath == itemPath);
            if (permission == null)
            {
                permission = new PermissionPolicyNavigationPermissionObject(Session);
                permission.ItemPath = itemPath;
                NavigationPermissions.Add(permission);
            }
            permission.NavigateState = state;
            return permission;
        }

        static IEnumerable<Type> DerivedTypes(Type baseType)
        {
            yield return baseType;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types)
                {
                    if (type != baseType && baseType.IsAssignableFrom(type) && type.IsClass) yield return type;
                }
            }
        }
    }

    public class PermissionPolicyRole : PermissionPolicyRoleBase
    {
        public PermissionPolicyRole(Session session) : base(session) { }

        [Association("PermissionPolicyUsers-PermissionPolicyRoles")]
        public XPCollection<PermissionPolicyUser> Users => GetCollection<PermissionPolicyUser>(nameof(Users));
    }

    /// <summary>A role's permissions for one type.</summary>
    public class PermissionPolicyTypePermissionObject : BaseObject, IPermissionPolicyTypePermissionObject
    {
        PermissionPolicyRoleBase role;
        string targetTypeFullName;
        SecurityPermissionState? readState, writeState, createState, deleteState, navigateState;

        public PermissionPolicyTypePermissionObject(Session session) : base(session) { }

        [Association("RolePermissions")]
        public PermissionPolicyRoleBase Role
        {
            get => role;
            set => SetPropertyValue(nameof(Role), ref role, value);
        }

        [Browsable(false)]
        public string TargetTypeFullName
        {
            get => targetTypeFullName;
            set => SetPropertyValue(nameof(TargetTypeFullName), ref targetTypeFullName, value);
        }

        [NonPersistent]
        public Type TargetType
        {
            get => ReportDataV2.FindType(targetTypeFullName);
            set => TargetTypeFullName = value?.FullName;
        }

        public SecurityPermissionState? ReadState { get => readState; set => SetPropertyValue(nameof(ReadState), ref readState, value); }
        public SecurityPermissionState? WriteState { get => writeState; set => SetPropertyValue(nameof(WriteState), ref writeState, value); }
        public SecurityPermissionState? CreateState { get => createState; set => SetPropertyValue(nameof(CreateState), ref createState, value); }
        public SecurityPermissionState? DeleteState { get => deleteState; set => SetPropertyValue(nameof(DeleteState), ref deleteState, value); }
        public SecurityPermissionState? NavigateState { get => navigateState; set => SetPropertyValue(nameof(NavigateState), ref navigateState, value); }

        [Association("TypePermissionObjects"), Aggregated]
        public XPCollection<PermissionPolicyObjectPermissionsObject> ObjectPermissions => GetCollection<PermissionPolicyObjectPermissionsObject>(nameof(ObjectPermissions));

        [Association("TypeMemberPermissions"), Aggregated]
        public XPCollection<PermissionPolicyMemberPermissionsObject> MemberPermissions => GetCollection<PermissionPolicyMemberPermissionsObject>(nameof(MemberPermissions));

        IEnumerable<IPermissionPolicyObjectPermissionsObject> IPermissionPolicyTypePermissionObject.ObjectPermissions => ObjectPermissions;

        IEnumerable<IPermissionPolicyMemberPermissionsObject> IPermissionPolicyTypePermissionObject.MemberPermissions => MemberPermissions;

        internal void SetStates(string operations, SecurityPermissionState? state)
        {
            foreach (string operation in SplitOperations(operations))
            {
                switch (operation.ToLowerInvariant())
                {
                    case "read": ReadState = state; break;
                    case "write": WriteState = state; break;
                    case "create": CreateState = state; break;
                    case "delete": DeleteState = state; break;
                    case "navigate": NavigateState = state; break;
                }
            }
        }

        internal static IEnumerable<string> SplitOperations(string operations)
        {
            return (operations ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(o => o.Trim()).Where(o => o.Length > 0);
        }

        public PermissionPolicyObjectPermissionsObject AddObjectPermission(string operations, string criteria, SecurityPermissionState? state)
        {
            PermissionPolicyObjectPermissionsObject permission = new PermissionPolicyObjectPermissionsObject(Session);
            permission.Criteria = criteria;
            foreach (string operation in SplitOperations(operations))
            {
                switch (operation.ToLowerInvariant())
                {
                    case "read": permission.ReadState = state; break;
                    case "write": permission.WriteState = state; break;
                    case "delete": permission.DeleteState = state; break;
                    case "navigate": permission.NavigateState = state; break;
                }
            }
            ObjectPermissions.Add(permission);
            return permission;
        }

        public PermissionPolicyMemberPermissionsObject AddMemberPermission(string operations, string members, string criteria, SecurityPermissionState? state)
        {
            PermissionPolicyMemberPermissionsObject permission = new PermissionPolicyMemberPermissionsObject(Session);
            permission.Members = members;
            permission.Criteria = criteria;
            foreach (string operation in SplitOperations(operations))
            {
                switch (operation.ToLowerInvariant())
                {
                    case "read": permission.ReadState = state; break;
                    case "write": permission.WriteState = state; break;
                }
            }
            MemberPermissions.Add(permission);
            return permission;
        }

        IPermissionPolicyObjectPermissionsObject IPermissionPolicyTypePermissionObject.AddObjectPermission(string operations, string criteria, SecurityPermissionState state)
        {
            return AddObjectPermission(operations, criteria, state);
        }

        IPermissionPolicyMemberPermissionsObject IPermissionPolicyTypePermissionObject.AddMemberPermission(string operations, string members, string criteria, SecurityPermissionState state)
        {
            return AddMemberPermission(operations, members, criteria, state);
        }
    }

    /// <summary>States that apply to the objects of a type matching Criteria.</summary>
    public class PermissionPolicyObjectPermissionsObject : BaseObject, IPermissionPolicyObjectPermissionsObject
    {
        PermissionPolicyTypePermissionObject typePermissionObject;
        string criteria;
        SecurityPermissionState? readState, writeState, deleteState, navigateState;

        public PermissionPolicyObjectPermissionsObject(Session session) : base(session) { }

        [Association("TypePermissionObjects")]
        public PermissionPolicyTypePermissionObject TypePermissionObject
        {
            get => typePermissionObject;
            set => SetPropertyValue(nameof(TypePermissionObject), ref typePermissionObject, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public string Criteria { get => criteria; set => SetPropertyValue(nameof(Criteria), ref criteria, value); }

        public SecurityPermissionState? ReadState { get => readState; set => SetPropertyValue(nameof(ReadState), ref readState, value); }
        public SecurityPermissionState? WriteState { get => writeState; set => SetPropertyValue(nameof(WriteState), ref writeState, value); }
        public SecurityPermissionState? DeleteState { get => deleteState; set => SetPropertyValue(nameof(DeleteState), ref deleteState, value); }
        public SecurityPermissionState? NavigateState { get => navigateState; set => SetPropertyValue(nameof(NavigateState), ref navigateState, value); }
    }

    /// <summary>States that apply to some members ("A; B") of a type's objects matching Criteria.</summary>
    public class PermissionPolicyMemberPermissionsObject : BaseObject, IPermissionPolicyMemberPermissionsObject
    {
        PermissionPolicyTypePermissionObject typePermissionObject;
        string members;
        string criteria;
        SecurityPermissionState? readState, writeState;

        public PermissionPolicyMemberPermissionsObject(Session session) : base(session) { }

        [Association("TypeMemberPermissions")]
        public PermissionPolicyTypePermissionObject TypePermissionObject
        {
            get => typePermissionObject;
            set => SetPropertyValue(nameof(TypePermissionObject), ref typePermissionObject, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public string Members { get => members; set => SetPropertyValue(nameof(Members), ref members, value); }

        [Size(SizeAttribute.Unlimited)]
        public string Criteria { get => criteria; set => SetPropertyValue(nameof(Criteria), ref criteria, value); }

        public SecurityPermissionState? ReadState { get => readState; set => SetPropertyValue(nameof(ReadState), ref readState, value); }
        public SecurityPermissionState? WriteState { get => writeState; set => SetPropertyValue(nameof(WriteState), ref writeState, value); }
    }

    /// <summary>Whether a navigation item (e.g. "Application/NavigationItems/Items/Default/Items/Invoice_ListView") is shown.</summary>
    public class PermissionPolicyNavigationPermissionObject : BaseObject
    {
        PermissionPolicyRoleBase role;
        string itemPath;
        SecurityPermissionState? navigateState;

        public PermissionPolicyNavigationPermissionObject(Session session) : base(session) { }

        [Association("RoleNavigationPermissions")]
        public PermissionPolicyRoleBase Role
        {
            get => role;
            set => SetPropertyValue(nameof(Role), ref role, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public string ItemPath { get => itemPath; set => SetPropertyValue(nameof(ItemPath), ref itemPath, value); }

        public SecurityPermissionState? NavigateState { get => navigateState; set => SetPropertyValue(nameof(NavigateState), ref navigateState, value); }
    }
}

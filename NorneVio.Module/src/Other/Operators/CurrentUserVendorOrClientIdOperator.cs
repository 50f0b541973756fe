/*
 * The criteria function CurrentUserVendorOrClientId(), used in the permission criteria of the
 * vendor and customer roles, for example "[Contractor.Id] = CurrentUserVendorOrClientId()". It
 * gives the Id of the Contractor linked to the logged-on security user or, when there is none, of
 * the linked Customer. A user with neither link, or no logged-on user, gives null, which matches
 * no record. Register must run once before any such criterion is evaluated.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;

namespace NorneVio.Module.Other.Operators
{
    public class CurrentUserVendorOrClientIdOperator : ICustomFunctionOperator
    {
        public const string OperatorName = "CurrentUserVendorOrClientId";

        private static readonly CurrentUserVendorOrClientIdOperator instance = new CurrentUserVendorOrClientIdOperator();

        /// <summary>
        /// Registers the function once; later calls do nothing.
        /// </summary>
        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(OperatorName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(instance);
            }
        }

        public string Name
        {
            get { return OperatorName; }
        }

        public object Evaluate(params object[] operands)
        {
            PermissionPolicyUserEvvavo user = SecuritySystem.CurrentUser as PermissionPolicyUserEvvavo;
            if (user == null)
                return null;
            if (user.Contractor != null)
                return user.Contractor.Id;
            if (user.Customer != null)
                return user.Customer.Id;
            return null;
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(Guid);
        }
    }
}

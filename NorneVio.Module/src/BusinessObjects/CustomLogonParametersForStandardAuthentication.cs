/*
 * Login parameters carry a DatabaseName chosen on the logon screen. The helper turns a database
 * name into an XPO connection string for a PostgreSQL server on localhost, then assigns it to the
 * application so later connections target that database.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo;
using System.Data.Common;

namespace NorneVio.Module.BusinessObjects
{
    [DevExpress.ExpressApp.DC.DomainComponent]
    [XafDisplayName(@"EvvaVo login")]
    
    public class CustomLogonParametersForStandardAuthentication : AuthenticationStandardLogonParameters, IDatabaseNameParameter
    {
        public string DatabaseName { get; set; }
    }

    public class MSSqlServerChangeDatabaseHelper
    {
        public static void UpdateDatabaseName(XafApplication application, string databaseName)
        {
            var builder = new DbConnectionStringBuilder();
            builder["XpoProvider"] = "Postgres";
            builder["User ID"] = "postgres";
            builder["Password"] = "<password>";
            builder["Host"] = "localhost";
            // A null name becomes an empty Database entry rather than an exception.
            builder["Database"] = databaseName ?? string.Empty;
            builder["Persist Security Info"] = "true";
            string connectionString = builder.ConnectionString;

            application.ConnectionString = connectionString;
        }
    }
}

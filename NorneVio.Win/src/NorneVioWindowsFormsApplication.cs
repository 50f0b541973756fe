/*
 * The Windows Forms XAF application that Program.Main creates. Its constructor lists the modules:
 * the DevExpress system and feature modules the code uses, NorneVioModule and the Windows Forms
 * NorneVioWindowsFormsModule. Stored reports are ReportDataV2Evvavo records. Security is the
 * complex strategy over PermissionPolicyUserEvvavo users and PermissionPolicyRole roles, signed in
 * by MyAuthenticationStandard with standard (user name and password) logon parameters. Data goes
 * through XPO over the connection that Program.PrepareDatabase assigns; non-persistent objects get
 * their own object spaces.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Win
{
    public class NorneVioWindowsFormsApplication : WinApplication
    {
        public NorneVioWindowsFormsApplication()
        {
            ApplicationName = "NorneVio";

            // Modules. The system modules come first, NorneVioModule and its Windows Forms module last,
            // so the program's controllers and model differences are applied over the DevExpress ones.
            Modules.Add(new DevExpress.ExpressApp.SystemModule.SystemModule());
            Modules.Add(new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.Security.SecurityModule());
            Modules.Add(new DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule());
            Modules.Add(new DevExpress.ExpressApp.AuditTrail.AuditTrailModule());
            Modules.Add(new DevExpress.ExpressApp.CloneObject.CloneObjectModule());
            Modules.Add(new DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule());
            Modules.Add(new DevExpress.ExpressApp.Validation.ValidationModule());
            Modules.Add(new DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule());
            Modules.Add(new DevExpress.ExpressApp.Chart.ChartModule());
            Modules.Add(new DevExpress.ExpressApp.Chart.Win.ChartWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.PivotGrid.PivotGridModule());
            Modules.Add(new DevExpress.ExpressApp.PivotGrid.Win.PivotGridWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.TreeListEditors.Win.TreeListEditorsWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.Scheduler.Win.SchedulerWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.Office.Win.OfficeWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.Notifications.NotificationsModule());
            Modules.Add(new DevExpress.ExpressApp.Notifications.Win.NotificationsWindowsFormsModule());
            Modules.Add(new DevExpress.ExpressApp.Dashboards.DashboardsModule());
            Modules.Add(new DevExpress.ExpressApp.Dashboards.Win.DashboardsWindowsFormsModule());

            DevExpress.ExpressApp.ReportsV2.ReportsModuleV2 reportsModule = new DevExpress.ExpressApp.ReportsV2.ReportsModuleV2();
            reportsModule.ReportDataType = typeof(ReportDataV2Evvavo);
            reportsModule.EnableInplaceReports = true;
            Modules.Add(reportsModule);
            Modules.Add(new DevExpress.ExpressApp.ReportsV2.Win.ReportsWindowsFormsModuleV2());

            Modules.Add(new NorneVio.Module.NorneVioModule());
            Modules.Add(new NorneVio.Module.Win.NorneVioWindowsFormsModule());

            // Security. MyAuthenticationStandard first tries a silent Admin sign-in with an empty
            // password; the logon form, when shown, edits AuthenticationStandardLogonParameters.
            MyAuthenticationStandard authentication = new MyAuthenticationStandard();
            authentication.UserType = typeof(PermissionPolicyUserEvvavo);
            authentication.LogonParametersType = typeof(AuthenticationStandardLogonParameters);
            Security = new SecurityStrategyComplex(typeof(PermissionPolicyUserEvvavo), typeof(PermissionPolicyRole), authentication);
        }

        /// <summary>
        /// Business objects are stored through XPO over the ADO.NET connection (or, when there is
        /// none, the connection string) that PrepareDatabase assigned. Non-persistent objects get a
        /// non-persistent object space.
        /// </summary>
        protected override void CreateDefaultObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args)
        {
            args.ObjectSpaceProviders.Add(new XPObjectSpaceProvider(args.ConnectionString, args.Connection));
            args.ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
        }
    }
}

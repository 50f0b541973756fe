/*
 * Holds process-wide static state in three classes. SessionParametersProz fetches marketplace
 * reference lists through ProzIntegration on first request and keeps them for the rest of the
 * process. SessionParametersUser copies a logged-in User's settings into static properties when
 * FillData is called. SessionParameters keeps application-wide flags, the XafApplication instance
 * and the program settings. Nothing here reads the database by itself, so user values are only as
 * current as the last FillData call, which must run after login before code reads them.
 */
using NorneVio.Module.BusinessObjects;
using Enums = NorneVio.Module.BusinessObjects.Enums;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

//Session* are constantly changing variables
//Sessions* are user specific variables, which are being filled at login
//Program* are global parameters which do not change
namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Each getter returns its cached list if one exists, and otherwise asks ProzIntegration and
    /// stores the result. A null result is not cached, so the next call fetches again, while an
    /// empty list is kept and returned from then on. The lists are never cleared here, and every
    /// caller receives the same list instance, so changes made to a returned list are seen by all
    /// later callers.
    /// </summary>
    public static class SessionParametersProz {
        /// <summary>
        /// Backing caches for the getters below; null means the list has not been fetched yet.
        /// </summary>
        static List<BusinessObjects.NonPersistent.ProzLanguage> ProzLanguages { get; set; }
        static List<BusinessObjects.NonPersistent.ProzSoftware> ProzSoftware { get; set; }
        static List<BusinessObjects.NonPersistent.ProzDisciplineGeneral> ProzDisciplinesGen { get; set; }
        static List<BusinessObjects.NonPersistent.ProzDiscipline> ProzDisciplines { get; set; }
        static List<BusinessObjects.NonPersistent.ProzLanguageService> ProzLanguageServices { get; set; }
        static List<BusinessObjects.NonPersistent.ProzCountry> ProzCountries { get; set; }
        public static List<BusinessObjects.NonPersistent.ProzLanguage> GetProzLanguages() {
            if (ProzLanguages != null) return ProzLanguages;
            ProzLanguages = ProzIntegration.GetLanguages();
            return ProzLanguages;
        }
        public static List<BusinessObjects.NonPersistent.ProzSoftware> GetProzSoftware() {
            if (ProzSoftware != null) return ProzSoftware;
            ProzSoftware = ProzIntegration.GetSoftware();
            return ProzSoftware;
        }
        public static List<BusinessObjects.NonPersistent.ProzDisciplineGeneral> GetProzDisciplinesGeneral() {
            if (ProzDisciplinesGen != null) return ProzDisciplinesGen;
            ProzDisciplinesGen = ProzIntegration.GetDisciplinesGen();
            return ProzDisciplinesGen;
        }
        public static List<BusinessObjects.NonPersistent.ProzDiscipline> GetProzDisciplinsSpecific() {
            if (ProzDisciplines != null) return ProzDisciplines;
            ProzDisciplines = ProzIntegration.GetDisciplines();
            return ProzDisciplines;
        }
        public static List<BusinessObjects.NonPersistent.ProzLanguageService> GetProzLanguageServices() {
            if (ProzLanguageServices != null) return ProzLanguageServices;
            ProzLanguageServices = ProzIntegration.GetLanguageServices();
            return ProzLanguageServices;
        }
        public static List<BusinessObjects.NonPersistent.ProzCountry> GetProzCountries() {
            if (ProzCountries != null) return ProzCountries;
            ProzCountries = ProzIntegration.GetCountriesDef();
            return ProzCountries;
        }
    }

    /// <summary>
    /// Until FillData runs, the strings here are null, the bools false, the decimals zero and the
    /// DateTimes default. Each later FillData with a non-null user overwrites nearly every value.
    /// </summary>
    public static class SessionParametersUser
    {
        //Account info
        public static string FirstName { get; set; }
        public static string LastName { get; set; }
        public static string CompanyName { get; set; }
        public static string Email { get; set; }
        public static string ProZId { get; set; }
        public static string ProzAccessToken { get; set; }

        //Invoicing
        public static string InvoiceFileName { get; set; }
        public static string JobNumberFormat { get; set; }
        public static string InvoiceNumberFormat { get; set; }
        public static string AssignmentNumberFormat { get; set; }
        public static string AssignmentPONumberFormat { get; set; }

        /// <summary>
        /// This and EarnAccountType below are both loaded from the user and stored independently;
        /// FillData does not reconcile them.
        /// </summary>
        public static Enums.EarningAccountingMethod EarningAccountingMethod { get; set; }
        public static Enums.NumberingSystem NumberingSystem { get; set; }
        public static Enums.NumberingSystem NumberingSystemInvoices { get; set; }

        public static bool InvoiceNumberResetEachYear { get; set; }
        public static bool InvoiceNumberResetEachMonth { get; set; }
        /// <summary>
        /// Nullable and copied as-is, so null here means the user record holds no reset date.
        /// </summary>
        public static DateTime? InvoiceNumberResetDate { get; set; }

        public static bool SchedulerAddInvoices { get; set; }
        public static string GoogleCalendarTextInvoice { get; set; }
        public static bool UseGoogleCalendarInvoice { get; set; }

        //true - account basis; false - cash basis
        public static bool EarnAccountType { get; set; }

        //Productivity view
        public static DateTime ProductivityDayStart { get; set; }
        public static DateTime ProductivityDayEnd { get; set; }

        //Calendar
        public static Enums.CalendarType CalendarType { get; set; }
        public static bool UseGoogleCalendar { get; set; }
        public static bool UseWorkLoadPlanner { get; set; }

        public static Enums.JobAllocationMethod ProductivityAllocationMethod { get; set; }
        public static bool JobNumberResetEachYear { get; set; }
        public static bool AssignmentNumberResetEachYear { get; set; }

        //Scheduler service
        public static bool UseScheduler { get; set; }
        public static bool UseSchedulerWorkloadPlannerSync { get; set; }

        //Productivity view
        public static decimal ProductivityMinCapacityEvenly { get; set; }
        public static decimal ProductivityCapacity { get; set; }
        public static bool ProductivityIncludeWeekends { get; set; }

        //Backup
        public static bool BackupOn { get; set; }
        public static string BackupPath { get; set; }

        //Email sender
        public static bool EmailSendCopy { get; set; }
        public static bool MailSenderAddSentWithEvvavo { get; set; }

        //Currency
        public static string DefaulCurrencyName { get; set; }

        public static string SetInvoiceVariant { get; set; }
        public static DateTime FinancialYearStart { get; set; }

        //Various
        public static bool DisablePricePickupMechanism { get; set; }

        //MemSource REST API
        public static string MemsourceUserName;
        /// <summary>
        /// Public fields rather than properties. FillData fills the user name and password but
        /// never sets MemsourceToken or MemsourceTokenDue, which keep whatever value was last
        /// assigned to them.
        /// </summary>
        public static string MemsourcePassword;
        public static string MemsourceToken { get; set; }
        public static DateTime MemsourceTokenDue { get; set; }

        public static bool ShowLanguagePairsAsCodes { get; set; }
        public static bool InvoiceItaly { get; set; }
        public static bool InvoicePoland { get; set; }
        /// <summary>
        /// FillData never assigns this, so it stays null unless other code sets it.
        /// </summary>
        public static DevExpress.Utils.ImageCollection FlagImages { get; set; }

        //Trados settings
        public static string TradosInstallPath { get; set; }
        public static string TradosProjectsPath { get; set; }

        //Trados GroupShare REST API
        public static string GroupShareServer { get; set; }
        public static string GroupShareUser { get; set; }
        public static string GroupSharePassword { get; set; }
        /// <summary>
        /// The token and its due time are not set by FillData, unlike the server, user and password
        /// above.
        /// </summary>
        public static string GroupShareToken { get; set; }
        public static DateTime GroupShareTokenDue { get; set; }

         /// <summary>
         /// Reset to false at the end of every FillData call, including calls with a null user.
         /// </summary>
         public static bool DeferredDataPurged { get; set; }
        /// <summary>
        /// Use alternative method for displaying assignments on Plan View: Project / Due Date / Language Pair
        /// </summary>
        public static bool UseAlternativeAssignmentsView { get; set; }
        public static bool AllowVendorsEditOnlyEmptyFields { get; set; }
        public static bool QuoteAlwaysCreateProjectOnAccept { get; set; }
        public static string QuoteDefaultPaymentTerms { get; set; }

        /// <summary>
        /// With a null user nothing is copied and all earlier values remain, except
        /// DeferredDataPurged. DefaulCurrencyName is set to null when the user has no Currency.
        /// </summary>
        public static void FillData(User user)
        {
            if (user != null)
            {
                FirstName = user.FirstName;
                LastName = user.LastName;
                CompanyName = user.CompanyName;
                Email = user.Email;
                ProZId = user.ProzId;
                ProzAccessToken = user.ProzAccessToken;
                SessionParameters.ProzConnected = user.ProzComConnected;

                InvoiceFileName = user.InvoiceFileName;
                JobNumberFormat = user.JobNumberFormat;

                EarningAccountingMethod = user.EarningAccountingMethod;
                NumberingSystem = user.NumberingSystem;
                NumberingSystemInvoices = user.NumberingSystemInvoices;
                InvoiceNumberResetEachYear = user.InvoiceNumberResetEachYear;
                InvoiceNumberResetEachMonth = user.InvoiceNumberResetEachMonth;
                InvoiceNumberResetDate = user.InvoiceNumberResetDate;
                InvoiceNumberFormat = user.InvoiceNumberFormat;
                AssignmentNumberFormat = user.AssignmentNumberFormat;
                AssignmentPONumberFormat = user.AssignmentPONumberFormat;

                SchedulerAddInvoices = user.SchedulerAddInvoices;
                GoogleCalendarTextInvoice = user.GoogleCalendarTextInvoice;
                UseGoogleCalendarInvoice = user.UseGoogleCalendarInvoice;

                //Earning
                EarnAccountType = user.EarnAccountType;

                //Productivity view
                ProductivityDayStart = user.ProductivityDayStart;
                ProductivityDayEnd = user.ProductivityDayEnd;

                //Calendar
                UseGoogleCalendar = user.UseGoogleCalendar;
                UseWorkLoadPlanner = user.UseWorkLoadPlanner;

                ProductivityAllocationMethod = user.ProductivityAllocationMethod;
                JobNumberResetEachYear = user.JobNumberResetEachYear;
                // The property names differ on the two sides here, so search by the User property
                // when tracing this setting.
                AssignmentNumberResetEachYear = user.AssignmentsResetNumberingEachYear;

                UseScheduler = user.UseScheduler;
                UseSchedulerWorkloadPlannerSync = user.UseSchedulerWorkloadPlannerSync;
                CalendarType = user.CalendarType;

                //Productivity view
                ProductivityMinCapacityEvenly = user.ProductivityMinCapacityEvenly;
                ProductivityCapacity = user.ProductivityCapacity;
                ProductivityIncludeWeekends = user.ProductivityIncludeWeekends;

                //Backup
                BackupOn = user.BackupOn;
                BackupPath = user.BackupPath;

                //Email sender
                EmailSendCopy = user.MailSenderSendCopy;
                MailSenderAddSentWithEvvavo = user.MailSenderAddSentWithEvvavo;

                SetInvoiceVariant = user.SetInvoiceVariant;
                FinancialYearStart = user.FinancialYearStart;

                //Memsource
                MemsourceUserName = user.MemSourceLogin;
                MemsourcePassword = user.MemSourcePassword;

                //Currency
                DefaulCurrencyName = user.Currency != null ? user.Currency.Name : null;

                TradosInstallPath = user.TradosInstallationPath;
                TradosProjectsPath = user.TradosFolder;

                //Trados GroupShare
                GroupShareServer = user.SDLGroupShareServer;
                GroupShareUser = user.SDLGroupShareLogin;
                GroupSharePassword = user.SDLGroupSharePassword;
                ShowLanguagePairsAsCodes = user.ShowLanguagePairsAsCodes;

                InvoicePoland = user.InvoicePoland;
                InvoiceItaly = user.InvoiceItaly;
                
                DisablePricePickupMechanism = user.DisablePricePickupMechanism;
                // The names also differ here and for EmailSendCopy (from MailSenderSendCopy) and
                // AllowVendorsEditOnlyEmptyFields (from AllowEditOnlyEmptyFields).
                UseAlternativeAssignmentsView = user.UseCategorizedAssignmentList;
                AllowVendorsEditOnlyEmptyFields = user.AllowEditOnlyEmptyFields;
                QuoteAlwaysCreateProjectOnAccept = user.QuoteAlwaysCreateProjectOnAccept;
                QuoteDefaultPaymentTerms = user.QuoteDefaultPaymentTerms;

                // This line sets the flag to true when the email matches one fixed address and
                // to false otherwise.
                IndividualFunctions.SeparatedNumeration = user.Email == "owner@mail.example";
            }
            // Sits outside the null check, so every call marks deferred data as not purged.
            DeferredDataPurged = false;
        }
    }

    /// <summary>
    /// Members are assigned directly by callers. Apart from the field initializers, nothing in this
    /// class gives them values.
    /// </summary>
    public static class SessionParameters
    {
        /// <summary>
        /// Public mutable field holding the running XafApplication; it is null until something
        /// assigns it.
        /// </summary>
        public static DevExpress.ExpressApp.XafApplication app;

        //Web
        public static bool Web { get; set; }
        public static string WebLicPath { get; set; }
        public static string WebAppPath { get; set; }
        public static string WebDomainName { get; set; }
        //ProZ
        public static bool ProzConnected;

        //Templates
        public static List<BusinessObjects.Other.CustomField> CustomFields { get; set; }

        //Global parameters
        public static ProgramSettings ProgramSettings { get; set; }

        //Version
        public static int DatabaseVersion = 3068;
        /// <summary>
        /// Plain static field with a false default, so any code in the process can change it.
        /// </summary>
        public static bool DatabaseUpdateRequired = false;

        public static bool RecreatingTransactions { get; set; }
        public static bool RecreatingTransactionsAllocateJobs { get; set; }
        public static bool CantClose { get; set; }
        public static string CantCloseReason { get; set; }
        public static string PrintedInvoiceName { get; set; }
        public static string CurrentVersion { get; set; }
        /// <summary>
        /// Not readonly, so any code can reassign it for the whole process.
        /// </summary>
        public static DateTime MinDatabaseDate = new DateTime(1753, 01, 01);
    }
}

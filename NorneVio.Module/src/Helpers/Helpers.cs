/*
 * Static helpers used across the app: locating the program and settings folders, extension checks
 * on strings and users, wiping a user's business data, opening links, and seeding the first User
 * record. GetSettingsPath builds on GetAppPath and swaps in a Documents subfolder when the program
 * sits under Program Files. ClearUserData needs an XPO-backed object space because it casts to
 * XPObjectSpace to reach the Session. It first clears the User record's default references, then
 * empties the audit tables, and then deletes business objects in committed batches. CreateUser
 * only adds a record when no User exists, so calling it repeatedly is harmless.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using System;
using System.Linq;
using System.Net.Mail;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.CV;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.BaseImpl;
using System.Windows.Forms;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
namespace NorneVio.Module.Helpers {
    public static partial class Helpers {
        private static Exception ProcessExceptionLastException;

        /// <summary>
        /// Returns path to currently executing program
        /// </summary>
        /// <returns>path to EvvaVo program</returns>
        public static string GetAppPath() {
            // The AppDomain base directory is normally the folder holding the executable, and it
            // usually ends with a path separator.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Collapses every doubled backslash of a folder path into one, keeping the leading pair of
        /// a network path: \\server\\share\\x gives \\server\share\x.
        /// </summary>
        public static string CollapseDoubledBackslashes(string folder) {
            return (folder.StartsWith(@"\\") ? @"\" : "") + folder.Replace(@"\\", @"\");
        }

        /// <summary>
        /// If the program runs from the Program Files directory, returns a path to program settings in the MyDocuments directory
        /// </summary>
        /// <returns>Path where settings are saved</returns>
        public static string GetSettingsPath() {
            var appPath = GetAppPath();
            // Any exception is swallowed. If it happens before the reassignment, the program
            // folder is returned. If CreateDirectory fails, the Documents-based path is still
            // returned even though the folder may not exist.
            try {
                var progFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                var progFiles86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                // This is a case-sensitive substring test, so "C:\Program Files\EvvaVo\" matches
                // "C:\Program Files". The x86 folder also contains the plain Program Files path as
                // a prefix, so it matches the first test as well. An empty folder path (Mono on
                // Linux has no Program Files) matches nothing.
                if ((progFiles.Length > 0 && appPath.Contains(progFiles)) || (progFiles86.Length > 0 && appPath.Contains(progFiles86))) {
                    appPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    appPath = System.IO.Path.Combine(appPath, "EvvaVo");
                    if (!System.IO.Directory.Exists(appPath)) System.IO.Directory.CreateDirectory(appPath);
                }
            } catch {
            }
            return appPath;
        }

        /// <summary>
        /// Checks if the string contains only whitespace (space, tab, etc.) or is empty
        /// </summary>
        /// <param name="theString">String for check</param>
        /// <returns>True, if the string contains only whitespace or is empty</returns>
        public static bool IsNullOrWhiteSpace(this string theString) {
            // As an extension method this can be called on a null reference without throwing. An
            // empty string skips the loop and returns true, and so does "\t \n".
            if (theString == null)
                return true;
            foreach (char c in theString) {
                if (!Char.IsWhiteSpace(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the selected string is a valid e-mail address
        /// </summary>
        /// <param name="email">String for check</param>
        /// <returns>True, if the string is a valid e-mail address</returns>
        public static bool IsValidEmailAddress(this string email) {
            if (email == null) return false;
            try {
                var mAddress = new MailAddress(email);
                return mAddress.Address == email;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Checks if the given user has Vendor or Customer role assigned.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static bool IsVendorOrCustomer(this PermissionPolicyUserEvvavo user) {
            // A null user counts as neither role instead of throwing.
            if (user == null) return false;
            if (user.IsUserInRole("Vendor") || user.IsUserInRole("Customer")) return true;
            return false;
        }

        /// <summary>
        /// Cut off the end of the inserted string at the specified length
        /// </summary>
        /// <param name="value">Source string</param>
        /// <param name="maxLength">Desired string length</param>
        public static string Truncate(this string value, int maxLength) {
            if (String.IsNullOrEmpty(value)) return value;
            // "Invoice" with maxLength 3 gives "Inv". A negative maxLength reaches Substring and
            // throws ArgumentOutOfRangeException.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Delete all user data
        /// </summary>
        public static void ClearUserData(IObjectSpace ospace) {
            // Only the first User is touched, and it is kept. Its default references are nulled so
            // that the records deleted below are no longer pointed to by the user.
            var user = ospace.GetObjects<User>().ToList().FirstOrDefault();
            if (user != null) {
                user.Currency = null;
                user.DefaultFuzzyTypeSet = null;
                user.DefaultLanguageCombination = null;
                user.DefaultTax = null;
                user.DefaultUnit = null;
                user.DefaultWorkType = null;
                user.SDLGroupShareWorkTypeTranslation = null;
                user.SDLGroupShareWorkTypeFinalization = null;
                user.SDLGroupShareWorkTypeReview = null;
                user.CurrencyRateDownload1 = null;
                user.CurrencyRateDownload2 = null;
                user.CurrencyRateDownload3 = null;
                user.DefaultChecklistJob = null;
                user.DefaultChecklistAssignments = null;
                user.DefaultChecklistProjects = null;
                user.DefaultAnalysisImportSettings = null;
            }
            // Committing here saves the cleared references before the purge and the raw SQL run.
            ospace.CommitChanges();
            var s = ((XPObjectSpace)ospace).Session;
            try {
                // XPO can keep deleted records as marked rows, and PurgeDeletedObjects removes
                // them physically. A failure here is ignored and the wipe continues.
                s.PurgeDeletedObjects();
            } catch {
            }
            // Audit tables are emptied with raw SQL only in local mode or on the NpgSql network
            // engine. Other network engines keep their audit rows.
            if (!SessionParameters.ProgramSettings.NetworkMode || SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql) {
                //Delete all audit data
                try {
                    s.ExecuteNonQuery("DELETE FROM XPWeakReference");
                    s.ExecuteNonQuery("DELETE FROM AuditDataItemPersistent");
                    s.ExecuteNonQuery("DELETE FROM AuditedObjectWeakReference");
                    // Any failure in the three deletes or the commit is ignored, so some audit
                    // tables may still hold rows afterwards.
                    s.CommitTransaction();
                } catch {
                }
            }

            // The raw SQL bypassed the object space, so it is reloaded before objects are fetched
            // for deletion.
            ospace.Refresh();
            // Deletions run in batches, each ended by a commit. Records that refer to others, such
            // as documents, payments and assignments, go first. Jobs, projects, customers,
            // languages, units and currencies follow in later batches. Reordering types between
            // batches can leave a commit deleting rows that are still referenced.
            ospace.Delete(ospace.GetObjects<AppSetting>());
            ospace.Delete(ospace.GetObjects<AnalysisImportSettings>());
            ospace.Delete(ospace.GetObjects<UserReference>());
            ospace.Delete(ospace.GetObjects<UserLanguage>());
            ospace.Delete(ospace.GetObjects<RegMutualExchange>());
            ospace.Delete(ospace.GetObjects<RegEarning>());
            ospace.Delete(ospace.GetObjects<InternalFileAttachment>());
            ospace.Delete(ospace.GetObjects<MailSenderMessage>());
            ospace.Delete(ospace.GetObjects<MyNotification>());
            ospace.Delete(ospace.GetObjects<Workflow>());
            ospace.Delete(ospace.GetObjects<ProzJobPosting>());
            ospace.Delete(ospace.GetObjects<TranslationMemory>());
            ospace.Delete(ospace.GetObjects<TranslationTermbase>());
            ospace.Delete(ospace.GetObjects<Checklist>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<EmailAccount>());
            ospace.Delete(ospace.GetObjects<PlannerException>());
            ospace.Delete(ospace.GetObjects<FileType>());
            ospace.Delete(ospace.GetObjects<PredefinedTaskSet>());
            ospace.Delete(ospace.GetObjects<CreditNote>());
            ospace.Delete(ospace.GetObjects<PaymentOut>());
            ospace.Delete(ospace.GetObjects<Payment>());
            ospace.Delete(ospace.GetObjects<TranslationAssignment>());
            ospace.Delete(ospace.GetObjects<Invoice>());
            ospace.Delete(ospace.GetObjects<Quote>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<TranslationJob>());
            ospace.Delete(ospace.GetObjects<TranslationProject>());
            ospace.Delete(ospace.GetObjects<Expense>());
            ospace.Delete(ospace.GetObjects<IncomeOther>());
            ospace.Delete(ospace.GetObjects<CurrencyRate>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<LocalizableString>());
            ospace.Delete(ospace.GetObjects<MessageTemplate>());
            ospace.Delete(ospace.GetObjects<ExpenseType>());
            ospace.Delete(ospace.GetObjects<ExpenseCategory>());
            ospace.Delete(ospace.GetObjects<Contractor>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<CustomerDefaultRate>());
            ospace.Delete(ospace.GetObjects<WorkingField>());
            ospace.Delete(ospace.GetObjects<DefaultPrice>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<WorkingFieldCategory>());
            ospace.Delete(ospace.GetObjects<Employee>());
            ospace.CommitChanges();

            // Customers are committed on their own before their categories and language
            // combinations are removed.
            ospace.Delete(ospace.GetObjects<Customer>());
            ospace.CommitChanges();
            ospace.Delete(ospace.GetObjects<CustomerCategory>());
            ospace.Delete(ospace.GetObjects<LanguageCombination>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<Language>());
            ospace.Delete(ospace.GetObjects<FuzzyTypeKit>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<FuzzyType>());
            ospace.Delete(ospace.GetObjects<PaymentMethod>());
            ospace.Delete(ospace.GetObjects<Tax>());
            ospace.Delete(ospace.GetObjects<MyEvent>());
            ospace.Delete(ospace.GetObjects<Resource>());
            ospace.Delete(ospace.GetObjects<WorkingType>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<Unit>());
            ospace.CommitChanges();

            ospace.Delete(ospace.GetObjects<Currency>());
            ospace.Delete(ospace.GetObjects<Country>());
            ospace.Delete(ospace.GetObjects<BlueBoard>());
            ospace.CommitChanges();

            ospace.CommitChanges();

            // Stored files go last, after the attachments and other records that may refer to
            // them.
            ospace.Delete(ospace.GetObjects<FileData>());
            ospace.CommitChanges();
        }

        /// <summary>
        /// Try to start the process. If it is a web page, try it using Internet Explorer.
        /// </summary>
        /// <param name="process">Name of link for opening</param>
        /// <param name="isWebPage">Is it a web link?</param>
        /// <returns>True if the process is started.</returns>
        public static bool StartProcess(string process, bool isWebPage) {
            try {
                // On .NET Framework this call uses the shell, so a URL or document opens in its
                // associated program. A missing association or file raises Win32Exception. Other
                // exception types are not caught and reach the caller.
                System.Diagnostics.Process.Start(process);
                return true;
            } catch (System.ComponentModel.Win32Exception) {
                if (isWebPage) {
                    try {
                        // Only web links get this second attempt, passing the link to IExplore.exe
                        // as an argument. Any failure here returns false.
                        System.Diagnostics.Process.Start("IExplore.exe", process);
                        return true;
                    } catch (Exception) {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Upper first character of word
        /// </summary>
        /// <param name="input">Input word</param>
        /// <returns>First character of word is uppered.</returns>
        public static string FirstCharToUpper(this string input) {
            if (String.IsNullOrEmpty(input)) return input;
            // Only the first character is upper-cased, using the current culture, and the rest is
            // kept as is: "invoice" becomes "Invoice".
            return input.First().ToString().ToUpper() + input.Substring(1);
        }

        /// <summary>
        /// Get currency of the current user
        /// </summary>
        /// <returns>Name of user base currency</returns>
        public static string GetUserBaseCurrencyName(IObjectSpace os) {
            // This reads the first User only. It returns an empty string when there is no user or
            // no currency is set.
            var user = os.GetObjects<User>().FirstOrDefault();
            if (user != null && user.Currency != null) return user.Currency.Name;
            return "";
        }

        /// <summary>
        /// Create new User with initial values
        /// </summary>
        /// <param name="ObjectSpace"></param>
        public static void CreateUser(IObjectSpace ObjectSpace) {
            // The guard makes the method a no-op once any User row exists, so only one default
            // user is ever seeded here.
            if (ObjectSpace.GetObjectsCount(typeof(User), null) > 0) return;
            var user = ObjectSpace.CreateObject<User>();
            user.SetInvoiceAccent = "Blue";
            user.SetInvoiceVariant = "Invoice v1";
            user.SetInvoiceSubscription = "Thank you for cooperation!";
            user.EarningAccountingMethod = EarningAccountingMethod.JobBased;
            user.DatabaseVersion = SessionParameters.DatabaseVersion;
            user.SendErrorInformation = true;
            user.MailSenderAddSentWithEvvavo = true;
            user.GoogleCalendarTextInvoice = "Payment over invoice {0} dated {1} for {3} ({4} {5})";
            // The "d4" format zero-pads to four digits, so number 7 becomes "0007" and 12345 stays
            // "12345".
            user.InvoiceNumberFormat = "{0:d4}";
            user.JobNumberFormat = "{0:d4}";
            user.AssignmentNumberFormat = "{0:d4}";
            user.InvoiceFileName = "{0}";
            user.EarnAccountType = true;
            user.ProductivityCapacity = 2500;
            user.UseScheduler = false;
            user.UseWorkLoadPlanner = true;
            // The date part is fixed at 1 January of the current year. The hours 8:00 and 18:00
            // give a ten-hour working day.
            user.ProductivityDayStart = new DateTime(DateTime.Now.Year, 1, 1, 8, 0, 0);
            user.ProductivityDayEnd = new DateTime(DateTime.Now.Year, 1, 1, 18, 0, 0);
            // The financial year starts at midnight on 1 January of the year the user is created.
            user.FinancialYearStart = new DateTime(DateTime.Now.Year, 1, 1);
            user.CurrencyRateDownloadSource = CurrencyRatesSource.CentralBank;
            // The new user is saved only by this commit. Without it the object would stay in the
            // object space alone.
            ObjectSpace.CommitChanges();
        }
    }
}

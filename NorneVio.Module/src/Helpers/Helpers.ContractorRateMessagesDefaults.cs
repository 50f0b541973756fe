/*
 * Picks a contractor's rate for a job, shifts dates off weekends, emails exception reports, shows
 * messages and dialogs, and resolves default fuzzy schemes and analysis-import settings.
 * GetContractorDefaultRate reads candidate ContractorDefaultPrice rows through the XPO session and
 * scores them against the requested job attributes. It then scales the winning row by a percentage
 * factor built from the fuzzy scheme and unit adjustments. ProcessException builds a report text
 * on a background task and hands it to SendMessageViaMailgun, which posts it over REST. The dialog
 * helpers choose between a WinForms message box and XAF popup views by SessionParameters.Web, and
 * the Detect methods return the first setting found along an object's own, project, customer,
 * contractor or user defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using Npgsql;
using RestSharp;
using RestSharp.Authenticators;
using static System.Environment;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {
        /// <summary>
        /// Returns null when the date is unusable or there is no contractor or user, 0 when no
        /// candidate row exists, and otherwise the best row's RateValue scaled by resultFactor/100.
        /// </summary>
        public static decimal? GetContractorDefaultRate(Session session, Contractor contractor, Currency currency,
            FuzzyTypeKit fuzzyTypeKit, FuzzyType fuzzyType, Unit unit, WorkingType workType,
            LanguageCombination languageCombination, WorkingField workField, DateTime date)
        {
            // Years before 1800 are treated as an unset date, for example DateTime.MinValue, so no
            // rate is computed.
            if (date.Year < 1800) return null;
            if (contractor == null) return null;

            // The first User in the session supplies the fallback fuzzy scheme; without any user
            // the method gives up with null.
            var user = session.Query<User>().FirstOrDefault();
            if (user == null) return null;

            // resultFactor is a percentage: 100 leaves the rate unchanged, and the final return
            // divides by 100.
            var resultFactor = (decimal) 100.00;

            // The fuzzy scheme falls back from the argument to the contractor default, then the
            // user default, then a kit named "Default", then any kit at all.
            if (fuzzyTypeKit == null) fuzzyTypeKit = contractor.DefaultFuzzyTypeSet;
            if (fuzzyTypeKit == null) fuzzyTypeKit = user.DefaultFuzzyTypeSet;
            if (fuzzyTypeKit == null) fuzzyTypeKit = session.Query<FuzzyTypeKit>().FirstOrDefault(x => x.Name == "Default");
            if (fuzzyTypeKit == null) fuzzyTypeKit = session.Query<FuzzyTypeKit>().FirstOrDefault();

            WorkingFieldCategory workFieldCategory = null;
            if (workField != null) workFieldCategory = workField.Category;

            // When the kit has no row for the requested fuzzy type, resultFactor stays at 100.
            if (fuzzyType != null && fuzzyTypeKit != null)
            {
                var fuzzyTolerance = fuzzyTypeKit.FuzzyTypeKitDetailCollection
                    .FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.Id == fuzzyType.Id);
                if (fuzzyTolerance != null) resultFactor = fuzzyTolerance.Factor;
            }

            // Find all rates that are in any way suitable for us
            // Filter by contractors, exact work and unit, currency and date
            List<ContractorDefaultPrice> contractorDefaultPriceList = null;
            // In strict mode a row must match contractor, work type, unit and currency exactly.
            // Otherwise any row of the contractor that shares at least one of five attributes is a
            // candidate, and the scoring below picks among them.
            if (SessionParametersUser.DisablePricePickupMechanism)
            {
                contractorDefaultPriceList = session.Query<ContractorDefaultPrice>()
                    .Where(x => x.DateActive <= date)
                    .Where(x => x.Contractor == contractor && x.WorkType == workType && x.Unit == unit &&
                                x.Currency == currency).ToList();
            }
            else
            {
                contractorDefaultPriceList = session.Query<ContractorDefaultPrice>()
                    .Where(x => x.DateActive <= date)
                    .Where(x => x.Contractor == contractor)
                    .Where(x => x.WorkType == workType || x.Unit == unit || x.Currency == currency ||
                                x.LanguageCombination == languageCombination || x.WorkFieldCategory == workFieldCategory)
                    .ToList();
            }


            // If there is no exact unit filter, use the base unit (LH, SourceWordsAfterFactor)
            if (contractorDefaultPriceList.Count == 0 && unit != null && unit.BaseUnit != null)
            {
                // This second query runs only when the first found nothing and the unit has a base
                // unit; it repeats the same query with the base unit in place of the unit.
                if (SessionParametersUser.DisablePricePickupMechanism)
                {
                    contractorDefaultPriceList = session.Query<ContractorDefaultPrice>()
                        .Where(x => x.DateActive <= date)
                        .Where(x => x.Contractor == contractor && x.WorkType == workType && x.Unit == unit.BaseUnit &&
                                    x.Currency == currency).ToList();
                }
                else
                {
                    contractorDefaultPriceList = session.Query<ContractorDefaultPrice>()
                        .Where(x => x.DateActive <= date)
                        .Where(x => x.Contractor == contractor)
                        .Where(x => x.WorkType == workType || x.Unit == unit.BaseUnit || x.Currency == currency ||
                                    x.LanguageCombination == languageCombination ||
                                    x.WorkFieldCategory == workFieldCategory).ToList();
                }
            }

            // Each candidate gets a score. Weights: currency 3, fuzzy type 2, work type 2, and
            // unit, language combination and field category 1 each.
            var rateScoreList = new Dictionary<ContractorDefaultPrice, int>();

            foreach (var cdp in contractorDefaultPriceList)
            {
                int rateScore = 0;
                // Example: a row matching currency and work type scores 5 and beats a row matching
                // fuzzy type, language and field category, which scores 4.
                if (cdp.Currency == currency) rateScore+= 3;
                if (cdp.FuzzyType == fuzzyType) rateScore+= 2;
                if (cdp.WorkType == workType) rateScore+= 2;
                // A row priced in the requested unit or in its base unit earns the unit point; a
                // row without a unit does not.
                if (cdp.Unit != null && cdp.Unit == unit) rateScore++;
                else if (cdp.Unit != null && cdp.Unit == unit?.BaseUnit) rateScore++;
                if (cdp.LanguageCombination == languageCombination) rateScore++;
                if (cdp.WorkFieldCategory == workFieldCategory) rateScore++;
                rateScoreList.Add(cdp, rateScore);
            }

            // Default rate was not found
            if (!rateScoreList.Any()) return 0;

            // Calculate the best rate
            // 1. Sort by best score
            // 2. Take the best one
            // 3. Retrieve the ContractorDefaultRate
            var rateScoreItem = rateScoreList.OrderByDescending(x => x.Value).ThenByDescending(x => x.Key.DateActive).First();
            // Among equally scored rows the one with the latest DateActive wins.
            var bestRate = rateScoreItem.Key;


            // We still need some correction e.g. if RM was not found fuzzy rate was used by default
            // So we need to return the factor as 100 as RM rate doesn't need any adjustment
            if (bestRate.FuzzyType == fuzzyType) resultFactor = 100;

            //We still need to convert base unit to parent unit if we are requesting the base unit only
            if (unit != null && unit.BaseUnit != null && bestRate.Unit == unit.BaseUnit)
            {
                // The row is priced in the base unit, so the factor is multiplied by the unit's
                // AdjustmentFactor. Example: factor 100, AdjustmentFactor 2 and RateValue 0.10
                // give 0.10 * 200 / 100 = 0.20.
                resultFactor *= unit.AdjustmentFactor;
                // Switching unit to the base unit makes the next block see bestRate.Unit == unit
                // and skip, so the unit adjustment is applied only once.
                unit = unit.BaseUnit;
            }

            // We still need to adjust rate according to unit settings
            if (unit != null && bestRate.Unit != null && bestRate.Unit != unit && !SessionParametersUser.DisablePricePickupMechanism)
            {
                // This is reached only in broad mode, when the winning row is priced in another
                // unit. A work-type-specific weight of the requested unit overrides its general
                // AdjustmentFactor.
                var ceilFactor = unit.AdjustmentFactor;
                if (workType != null && unit.UnitWeightCollection.Any())
                {
                    // The first weight entry for the work type is used; if none matches, the
                    // unit's general factor is kept.
                    var unitWeight = unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType == workType);
                    if (unitWeight != null) ceilFactor = unitWeight.AdjustmentFactor;
                }

                resultFactor *= ceilFactor;
            }

            // Worked example: RateValue 0.10, fuzzy factor 30 and a unit weight of 2 give 0.10 *
            // 60 / 100 = 0.06.
            return bestRate.RateValue * resultFactor / 100;
        }

        /// <summary>
        /// Moves a weekend date forward to Monday and keeps the time of day. Saturday plus 2 is
        /// already Monday, so the Sunday check then does nothing.
        /// </summary>
        public static DateTime GetDateNotWeekend(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                date = date.AddDays(2);
            }

            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(1);
            }

            return date;
        }

        /// <summary>
        /// Only Sunday moves, one day forward to Monday; Saturday stays.
        /// </summary>
        public static DateTime GetDateNotSunday(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(1);
            }

            return date;
        }

        /// <summary>
        /// Moves a weekend date backward to Friday: Saturday minus 1, Sunday minus 2. A Saturday
        /// becomes Friday and so never reaches the Sunday check.
        /// </summary>
        public static DateTime GetDateNotWeekendCounter(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                date = date.AddDays(-1);
            }

            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(-2);
            }

            return date;
        }

        /// <summary>
        /// Only Sunday moves, one day back to Saturday.
        /// </summary>
        public static DateTime GetDateNotSundayCounter(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        /// <summary>
        /// Sends a multipart POST to the messages resource with basic authentication, to a fixed
        /// recipient. It returns true whenever Execute returns without throwing; the response
        /// itself is not inspected.
        /// </summary>
        public static bool SendMessageViaMailgun(string subject, string text, string attachment = null, string cc = null, bool asHtml = false)
        {
            var client = new RestClient();
            client.BaseUrl = new Uri(ServiceAddress("MailgunApiUrl", "https://api.mailgun.net/v3"));
            client.Authenticator = new HttpBasicAuthenticator("api", "key-YOUR_MAILGUN_API_KEY");
            RestRequest request = new RestRequest();
            // The UrlSegment parameter fills the {domain} placeholder in Resource.
            request.AddParameter("domain", "mailer.example", ParameterType.UrlSegment);
            request.Resource = "{domain}/messages";
            request.AddParameter("from", "postmaster@mailer.example");
            request.AddParameter("to", "support@mailer.example");
            // The cc field is only added when a non-blank value is given.
            if (!IsNullOrWhiteSpace(cc)) request.AddParameter("cc", cc);
            request.AddParameter("subject", subject);
            // asHtml chooses whether the body is sent as the html field or the text field.
            if (asHtml) request.AddParameter("html", text);
            else request.AddParameter("text", text);
            // An attachment path that is blank or points to a missing file is ignored silently,
            // and the mail is sent without it.
            if (!IsNullOrWhiteSpace(attachment) && File.Exists(attachment))
            {
                request.AddFile("attachment", attachment);
            }

            request.Method = Method.POST;
            try
            {
                client.Execute(request);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Null and Npgsql exceptions are never reported. A new report is also dropped when it comes
        /// less than two seconds after the last one recorded (ProcessExceptionLastTime).
        /// </summary>
        public static void ProcessException(this Exception e, string additionalInfo = null)
        {
            // Report the exception if possible
            if (e == null) return;
            if (e is NpgsqlException) return;
            if (ProcessExceptionLastException != null && DateTime.Now - ProcessExceptionLastTime <  TimeSpan.FromSeconds(2))
                return;
            // The exception is recorded before the background task starts, so a second call made
            // right away already sees it.
            ProcessExceptionLastException = e;
            ProcessExceptionLastTime = DateTime.Now;

            // The report is built and sent on a thread-pool task, so the caller is not blocked.
            // The send result and any failure inside the task are not observed.
            Task.Run(() =>
            {
                // The user fields and the version are read when the task runs, not when the
                // exception happened.
                var userName = SessionParametersUser.FirstName + " " + SessionParametersUser.LastName;
                var emailFrom = SessionParametersUser.Email;
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // The header line holds the user's name, email and the executing assembly's
                // version, followed by any additional info between separator lines.
                var reportHeader = userName + " - " + emailFrom + " (version " + version + ")";
                reportHeader += NewLine;

                if (!IsNullOrWhiteSpace(additionalInfo))
                {
                    reportHeader += "----------------------" + NewLine + "Additional info:" + NewLine +
                                 additionalInfo + "----------------------";
                }

                var emailBody = reportHeader;
                emailBody += e.Message + NewLine;
                emailBody += e.StackTrace;

                // At most two levels of inner exceptions are written out; deeper ones are left
                // out.
                if (e.InnerException != null)
                {
                    emailBody += NewLine + NewLine + "Inner exception 1" + NewLine;
                    emailBody += e.InnerException.Message + NewLine;
                    emailBody += e.InnerException.StackTrace + NewLine + NewLine + NewLine;
                    if (e.InnerException.InnerException != null)
                    {
                        emailBody += "Inner exception 2" + NewLine;
                        emailBody += e.InnerException.InnerException.Message + NewLine;
                        emailBody += e.InnerException.InnerException.StackTrace;
                    }
                }

                // The subject carries the current date as yyyyMMdd and the type name of the first
                // inner exception if there is one, otherwise of the exception itself.
                var subject = "Exception " + DateTime.Now.ToString("yyyyMMdd");
                if (e.InnerException != null)
                    subject += " (" + e.InnerException.GetType().Name + ")";
                else
                    subject += " (" + e.GetType().Name + ")";

                SendMessageViaMailgun(subject, emailBody);
            });
        }


        // timer, focusDelegate, focus and closeView are accepted from the callers that pass them;
        // they do not change what is shown.
        public static void ShowMessage(XafApplication app, string message, InformationType infoType = InformationType.None,
            string messagePath = null, string messageId = null, bool autoCloseOnWeb = true,
            bool? timer = null, Action focusDelegate = null, bool focus = false, bool closeView = false)
        {
            // Nothing is shown when the message, the path and the id are all blank.
            if (IsNullOrWhiteSpace(message) && IsNullOrWhiteSpace(messagePath) && IsNullOrWhiteSpace(messageId)) return;

            var messageText = message;

            // A non-blank messageId takes precedence over the message and is localized from
            // messagePath and messageId.
            if (!IsNullOrWhiteSpace(messageId))
                messageText = CaptionHelper.GetLocalizedText(messagePath, messageId);
            // The desktop branch shows a modal box. Only Error and Warning get their own icon;
            // every other InformationType shows Asterisk.
            if (!SessionParameters.Web)
            {
                var icon = MessageBoxIcon.Asterisk; // for InformationType.None
                if (infoType == InformationType.Error)
                    icon = MessageBoxIcon.Error;
                else if (infoType == InformationType.Warning) icon = MessageBoxIcon.Warning;
                XtraMessageBox.Show(messageText, "Message", MessageBoxButtons.OK, icon);
            }
            else
            {
                var mo = new MessageOptions();
                mo.Message = messageText;
                mo.Type = infoType;
                // The web toast closes after 7 seconds, or after 70 seconds when autoCloseOnWeb is
                // false.
                mo.Duration = 7000;
                mo.Web.CanCloseOnClick = true;
                mo.Web.Position = InformationPosition.Top;
                if (!autoCloseOnWeb) mo.Duration = 70*1000;
                app.ShowViewStrategy.ShowMessage(mo);
            }
        }

        /// <summary>
        /// Creates a warning message object in its own object space, commits it, and shows it in a
        /// popup detail view.
        /// </summary>
        public static void ShowMessageNotSaved(XafApplication app)
        {
            var objectSpace = app.CreateObjectSpace(typeof(NPSimpleMessage));
            var simpleMessage = objectSpace.CreateObject<NPSimpleMessage>();
            simpleMessage.Icon = InformationType.Warning;
            simpleMessage.Message = CaptionHelper.GetLocalizedText("Messages", "NotSaved");
            objectSpace.CommitChanges();
            var detailView = app.CreateDetailView(objectSpace, simpleMessage);
            app.ShowViewStrategy.ShowViewInPopupWindow(detailView);
        }

        /// <summary>
        /// answer is only set by the OK delegate. The method returns whatever answer holds when
        /// ShowViewInPopupWindow returns, so null if OK has not run by then. The object space is
        /// owned by the detail view and is released when the popup view closes.
        /// </summary>
        public static string ShowDialogOneString(XafApplication app, string message)
        {
            string answer = null;

            var objectSpace = app.CreateObjectSpace(typeof(DialogOneString));
            {
                var dlg = objectSpace.CreateObject<DialogOneString>();
                var detailView = app.CreateDetailView(objectSpace, dlg);
                detailView.Caption = message;
                app.ShowViewStrategy.ShowViewInPopupWindow(detailView,
                    okDelegate: () =>
                    {
                        answer = dlg.StringValue;
                    });
            }

            return answer;
        }

        /// <summary>
        /// Pre-fills the value with 100. okAction is invoked with the entered value only on OK;
        /// cancelling calls nothing.
        /// </summary>
        public static void ShowDialogInteger(XafApplication app, string message, Action<int> okAction)
        {
            var objectSpace = app.CreateObjectSpace(typeof(DialogInteger));
            var dlg = objectSpace.CreateObject<DialogInteger>();
            dlg.Value = 100;
            var detailView = app.CreateDetailView(objectSpace, dlg);
            detailView.Caption = message;
            app.ShowViewStrategy.ShowViewInPopupWindow(detailView,
                okDelegate: () =>
                {
                    okAction.Invoke(dlg.Value);
                });
        }

        /// <summary>
        /// On desktop the Yes/No box is modal, and null actions are skipped through ?.Invoke. On
        /// the web the actions are passed to a popup with Yes and No buttons.
        /// </summary>
        public static void ShowDialogQuestion(XafApplication app, string message, Action okAction,
            Action cancelAction = null)
        {
            if (!SessionParameters.Web)
            {
                if (XtraMessageBox.Show(message, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                    okAction?.Invoke();
                else
                    cancelAction?.Invoke();
            }
            else
            {
                var objectSpace = app.CreateObjectSpace(typeof(DialogYesNo));
                var dlg = objectSpace.CreateObject<DialogYesNo>();
                dlg.ConfirmationMessage = message;
                dlg.ID = 1;
                var detailView = app.CreateDetailView(objectSpace, dlg);
                detailView.Caption = "Confirmation";
                app.ShowViewStrategy.ShowViewInPopupWindow(detailView, okAction, cancelAction, "Yes", "No");
            }
        }

        /// <summary>
        /// Type checks run in order: TranslationJob, TranslationAssignment, Quote,
        /// TranslationProject. Any other type returns null, and so does a null source when no user
        /// exists.
        /// </summary>
        public static FuzzyTypeKit DetectDefaultFuzzyKit(object sourceObject, Session session)
        {
            if (sourceObject == null)
            {
                var user = session.Query<User>().FirstOrDefault();
                if (user != null)
                {
                    return user.DefaultFuzzyTypeSet;
                }
            }
            else
            {
                // A job's fallback chain is its own scheme, then its big project, then its
                // customer, then its user.
                if (sourceObject is TranslationJob)
                {
                    var job = (TranslationJob) sourceObject;
                    FuzzyTypeKit fuzzyScheme = job.FuzzyScheme;
                    if (fuzzyScheme == null && job.TranslationProjectBig != null)
                        fuzzyScheme = job.TranslationProjectBig.FuzzyScheme;
                    if (fuzzyScheme == null && job.Customer != null)
                        fuzzyScheme = job.Customer.DefaultFuzzyTypeSet;
                    if (fuzzyScheme == null && job.User != null) fuzzyScheme = job.User.DefaultFuzzyTypeSet;
                    return fuzzyScheme;
                }

                // An assignment's fallback chain is its own scheme, then its contractor, then its
                // user.
                if (sourceObject is TranslationAssignment)
                {
                    var ta = (TranslationAssignment) sourceObject;
                    FuzzyTypeKit fuzzyScheme = ta.FuzzyScheme;
                    if (fuzzyScheme == null && ta.Contractor != null) fuzzyScheme = ta.Contractor.DefaultFuzzyTypeSet;
                    if (fuzzyScheme == null && ta.User != null) fuzzyScheme = ta.User.DefaultFuzzyTypeSet;
                    return fuzzyScheme;
                }

                // A quote's fallback chain is its own scheme, then its customer, then its user.
                if (sourceObject is Quote)
                {
                    var quote = (Quote) sourceObject;
                    FuzzyTypeKit fuzzyScheme = quote.FuzzyScheme;
                    if (fuzzyScheme == null && quote.Customer != null) fuzzyScheme = quote.Customer.DefaultFuzzyTypeSet;
                    if (fuzzyScheme == null && quote.User != null) fuzzyScheme = quote.User.DefaultFuzzyTypeSet;
                    return fuzzyScheme;
                }

                if (sourceObject is TranslationProject)
                {
                    var project = (TranslationProject) sourceObject;
                    FuzzyTypeKit fuzzyScheme = project.FuzzyScheme;
                    if (fuzzyScheme == null && project.Customer != null)
                        fuzzyScheme = project.Customer.DefaultFuzzyTypeSet;
                    if (fuzzyScheme == null && project.User != null) fuzzyScheme = project.User.DefaultFuzzyTypeSet;
                    return fuzzyScheme;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same type order and fallback pattern as DetectDefaultFuzzyKit, except for
        /// assignments and quotes.
        /// </summary>
        public static AnalysisImportSettings DetectDefaultAnalysisImportSettings(object sourceObject, Session session)
        {
            if (sourceObject == null)
            {
                var user = session.Query<User>().FirstOrDefault();
                if (user != null)
                {
                    return user.DefaultAnalysisImportSettings;
                }
            }
            else
            {
                if (sourceObject is TranslationJob)
                {
                    var job = (TranslationJob) sourceObject;
                    AnalysisImportSettings analysisImportSettings = job.AnalysisImportSettings;
                    if (analysisImportSettings == null && job.TranslationProjectBig != null)
                        analysisImportSettings = job.TranslationProjectBig.AnalysisImportSettings;
                    if (analysisImportSettings == null && job.Customer != null)
                        analysisImportSettings = job.Customer.DefaultAnalysisImportSettings;
                    if (analysisImportSettings == null && job.User != null) analysisImportSettings = job.User.DefaultAnalysisImportSettings;
                    return analysisImportSettings;
                }

                // An assignment's own settings are not consulted. It tries its contractor's
                // default, then recurses into its job's chain; the recursion ends there because
                // the job branch does not recurse.
                if (sourceObject is TranslationAssignment)
                {
                    var ta = (TranslationAssignment) sourceObject;
                    AnalysisImportSettings analysisImportSettings = null;
                    if (ta.Contractor != null) analysisImportSettings = ta.Contractor.DefaultAnalysisImportSettings;
                    if (analysisImportSettings == null && ta.TranslationJob != null) analysisImportSettings = DetectDefaultAnalysisImportSettings(ta.TranslationJob, session);
                    return analysisImportSettings;
                }

                // A quote has no own settings here; it tries the customer default, then the user
                // default.
                if (sourceObject is Quote)
                {
                    var quote = (Quote) sourceObject;
                    AnalysisImportSettings analysisImportSettings = null;
                    if (quote.Customer != null) analysisImportSettings = quote.Customer.DefaultAnalysisImportSettings;
                    if (analysisImportSettings == null && quote.User != null) analysisImportSettings = quote.User.DefaultAnalysisImportSettings;
                    return analysisImportSettings;
                }

                if (sourceObject is TranslationProject)
                {
                    var project = (TranslationProject) sourceObject;
                    var analysisImportSettings = project.AnalysisImportSettings;
                    if (analysisImportSettings == null && project.Customer != null)
                        analysisImportSettings = project.Customer.DefaultAnalysisImportSettings;
                    if (analysisImportSettings == null && project.User != null) analysisImportSettings = project.User.DefaultAnalysisImportSettings;
                    return analysisImportSettings;
                }
            }

            return null;
        }
    }
}

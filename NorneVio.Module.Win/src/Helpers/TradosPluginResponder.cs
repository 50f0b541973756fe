/*
 * Exposes the desktop app's data to a plugin over WCF. Every call except JobExists uses
 * Control.Invoke to run its work on the main window's UI thread, and there opens its own XAF
 * object space. The create calls turn a JSON job description into a new quote or job, or gather
 * linked jobs into a new invoice. They match the description's customer, currency, field, project
 * and languages against stored records, then show the new object in a detail view for review. The
 * list calls turn stored objects into small plugin-side objects and return them as JSON.
 * Application must be set before any call, since every method reaches the app through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Interfaces;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using Newtonsoft.Json;

namespace NorneVio.Module.Win.Helpers
{
 
    /// <summary>
    /// With a single instance and single concurrency, one shared responder handles one call at a
    /// time. IncludeExceptionDetailInFaults sends exception details back to the client as faults,
    /// including exceptions rethrown out of Invoke.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, UseSynchronizationContext = true, ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    public class TradosPluginResponder: ITradosPluginResponder 
    {
        
        

        // PUBLIC PROPERTIES
        //
        public XafApplication Application { get; set; }
        
        // PUBLIC METHODS 
        //
        public bool CheckService()
        {
            return false;
        }

        public bool JobExists(string id)
        {
            // Runs on the calling thread without Invoke, and disposes its object space before
            // returning.
            using (var os = Application.CreateObjectSpace())
            {
                // Compares the link id with exact string equality, so a null id matches any job
                // that has no linked project.
                if (os.GetObjects<TranslationJob>().FirstOrDefault(x => x.LinkedCatToolProjectId == id) != null)
                {
                    return true;
                }
                return false;
            }
        }

        public KeyValuePair<bool, string> CreateQuote(string projectInfoSerialized)
        {
            // Control.Invoke blocks until the delegate finishes on the UI thread and returns its
            // value as object. An exception thrown inside the delegate propagates out of Invoke to
            // this caller.
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<KeyValuePair<bool, string>>(() => this.CreateQuoteSync(projectInfoSerialized)));
            if (result is KeyValuePair<bool, string> parsedResult)
            {
                return parsedResult;
            }
            // Reached only when Invoke returns something other than a bool/string pair.
            return new KeyValuePair<bool, string>(false, "Unknown error");
        }

        private KeyValuePair<bool, string> CreateQuoteSync(string projectInfoSerialized)
        {
            // On success the object space is not disposed, because the detail view opened at the
            // end of this method is built on it.
            IObjectSpace osNew = this.Application.MainWindow.Application.CreateObjectSpace();
            TradosPluginJobDomain projectInfo = null;
            // Any deserialization error is swallowed, so malformed JSON and the JSON literal null
            // both end in the "Wrong parameters" result below.
            try
            {
               projectInfo  = JsonConvert.DeserializeObject<TradosPluginJobDomain>(projectInfoSerialized);
            }
            catch
            {}
            
            if (projectInfo == null)
            {
                osNew.Dispose();
                return new KeyValuePair<bool, string>(false, "Wrong parameters");
            }

            Quote domain = osNew.CreateObject<Quote>();
            IList<Customer> customers = osNew.GetObjects<Customer>();
            // CustomerId takes precedence: when it is present but matches no customer, the quote
            // stays without a customer and CustomerName is not tried.
            if (projectInfo.CustomerId.HasValue)
            {
                Customer foundCustomer = customers.FirstOrDefault(x => x.Id == projectInfo.CustomerId.Value);
                if (foundCustomer != null)
                {
                    domain.Customer = foundCustomer;
                }
            }
            else if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(projectInfo.CustomerName))
            {
                // An exact Name match wins, and NameShort is tried only after that fails. For
                // example, "ACME" with no customer named "ACME" still matches a customer whose
                // NameShort is "ACME".
                Customer foundCustomer = customers.FirstOrDefault(x => x.Name == projectInfo.CustomerName);
                if (foundCustomer == null)
                {
                    foundCustomer = customers.FirstOrDefault(x => x.NameShort == projectInfo.CustomerName);
                }
                if (foundCustomer != null)
                {
                    domain.Customer = foundCustomer;
                }
            }

            // The fallback to the first user's currency applies only when a CurrencyId is given
            // but has no matching key. With no CurrencyId at all, the quote's currency is left
            // untouched.
            if (projectInfo.CurrencyId.HasValue)
            {
                Currency foundCurrency = osNew.GetObjectByKey<Currency>(projectInfo.CurrencyId.Value);
                if (foundCurrency == null)
                {
                    User firstUser = osNew.GetObjects<User>().FirstOrDefault();
                    if (firstUser != null && firstUser.Currency != null)
                    {
                        foundCurrency = firstUser.Currency;
                    }

                    if (foundCurrency != null)
                    {
                        domain.Currency = foundCurrency;
                    }
                }
                else
                {
                    domain.Currency = foundCurrency;
                }
            }
            if (projectInfo.ProjectId.HasValue)
            {
                TranslationProject foundTranslationProject = osNew.GetObjects<TranslationProject>().FirstOrDefault(x => x.Id == projectInfo.ProjectId.Value);
                if (foundTranslationProject != null)
                {
                    domain.TranslationProject = foundTranslationProject;
                }
            }
           

            domain.JobTitle = projectInfo.Name;
            domain.Notes = projectInfo.Notes;
            domain.TradosProjectId = projectInfo.TradosProjectId;
            domain.TradosProjectFilePath = projectInfo.TradosProjectFile;
            // "D" is the long date pattern of the current culture, so the stored DeliveryDate text
            // depends on the machine's regional settings.
            if (projectInfo.Term.HasValue)
            {
                domain.DeliveryDate = projectInfo.Term.Value.ToString("D");
            }
            // The view is created before the analysis import, and the same domain object and its
            // FuzzyScheme are passed to the import before the view is shown.
            DetailView detailView = Application.CreateDetailView(osNew, domain);

            HelpersTrados.PrepareAnalysisImport(Application, projectInfo.Analysis, domain, domain.FuzzyScheme);
            
            // A ShowViewSource with null frame and controller lets the show strategy pick where
            // the new view opens.
            Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView), new ShowViewSource(null, null));
            return new KeyValuePair<bool, string>(true, string.Empty);
        }

        public KeyValuePair<bool, string> CreateJob(string projectInfoSerialized)
        {
            // Follows the same steps as CreateQuoteSync, but inline, for a TranslationJob: the
            // same deserialization, customer rules and currency fallback. It also resolves a
            // working field and a language pair and assigns a document number.
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<KeyValuePair<bool, string>>(() =>
            {
                IObjectSpace osNew = this.Application.MainWindow.Application.CreateObjectSpace();
                TradosPluginJobDomain projectInfo = null;
                try
                {
                    projectInfo = JsonConvert.DeserializeObject<TradosPluginJobDomain>(projectInfoSerialized);
                }
                catch
                {
                }

                if (projectInfo == null)
                {
                    osNew.Dispose();
                    return new KeyValuePair<bool, string>(false, "Wrong parameters");
                }

                TranslationJob domain = osNew.CreateObject<TranslationJob>();
                IList<Customer> customers = osNew.GetObjects<Customer>();
                if (projectInfo.CustomerId.HasValue)
                {
                    Customer foundCustomer = customers.FirstOrDefault(x => x.Id == projectInfo.CustomerId.Value);
                    if (foundCustomer != null)
                    {
                        domain.Customer = foundCustomer;
                    }
                }
                else if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(projectInfo.CustomerName))
                {
                    Customer foundCustomer = customers.FirstOrDefault(x => x.Name == projectInfo.CustomerName);
                    if (foundCustomer == null)
                    {
                        foundCustomer = customers.FirstOrDefault(x => x.NameShort == projectInfo.CustomerName);
                    }
                    if (foundCustomer != null)
                    {
                        domain.Customer = foundCustomer;
                    }
                }

                if (projectInfo.CurrencyId.HasValue)
                {
                    Currency foundCurrency = osNew.GetObjectByKey<Currency>(projectInfo.CurrencyId.Value);
                    if (foundCurrency == null)
                    {
                        User firstUser = osNew.GetObjects<User>().FirstOrDefault();
                        if (firstUser != null && firstUser.Currency != null)
                        {
                            foundCurrency = firstUser.Currency;
                        }

                        if (foundCurrency != null)
                        {
                            domain.Currency = foundCurrency;
                        }
                    }
                    else
                    {
                        domain.Currency = foundCurrency;
                    }
                }

                // An unknown FieldId leaves the job's field unchanged rather than failing the
                // call.
                if (projectInfo.FieldId.HasValue)
                {
                    WorkingField foundWorkingField = osNew.GetObjectByKey<WorkingField>(projectInfo.FieldId.Value);
                    if (foundWorkingField != null)
                    {
                        domain.Field = foundWorkingField;
                    }
                }

                if (projectInfo.ProjectId.HasValue)
                {
                    BusinessObjects.Doc.TranslationProject foundTranslationProject = osNew.GetObjects<BusinessObjects.Doc.TranslationProject>().FirstOrDefault(x => x.Id == projectInfo.ProjectId.Value);
                    if (foundTranslationProject != null)
                    {
                        domain.TranslationProjectBig = foundTranslationProject;
                    }
                }

                // Only the first target language is used. For source en and targets [de, fr], the
                // job gets the en→de pair and fr is ignored.
                if (projectInfo.SourceLanguage != null && projectInfo.TargetLanguages != null && projectInfo.TargetLanguages.Any())
                {
                    // The helper names say the language and pair are created when absent. Both
                    // calls work in osNew, so the results belong to the same object space as the
                    // job.
                    Language sourceLanguage = NorneVio.Module.Helpers.Helpers.CreateLanguageByIsoIfNotExist(osNew, projectInfo.SourceLanguage.LanguageName, projectInfo.SourceLanguage.Iso);

                    Language targetLanguage = NorneVio.Module.Helpers.Helpers.CreateLanguageByIsoIfNotExist(osNew, projectInfo.TargetLanguages[0].LanguageName, projectInfo.TargetLanguages[0].Iso);

                    LanguageCombination pair = NorneVio.Module.Helpers.Helpers.CreateLanguagePairIfNotExist(osNew, sourceLanguage, targetLanguage);
                    // CommitChanges saves every pending change in osNew, which at this point
                    // includes the new job object as well as any languages or pair added above.
                    osNew.CommitChanges();
                    domain.LanguageCombination = pair;
                }

                // Runs after the customer is resolved, because the customer and the job's Id are
                // inputs to the number.
                domain.DocNum = TranslationJob.GetNewNumber(domain.Session, domain.Customer, domain.Id);
                domain.Date = projectInfo.Date;
                domain.Term = projectInfo.Term;

                domain.ProjectName = projectInfo.Name;
                domain.Notes = projectInfo.Notes;
                // Storing the plugin's project id here is what lets JobExists and CreateInvoice
                // find this job later.
                domain.LinkedCatToolProjectId = projectInfo.TradosProjectId;
                domain.LinkedCatTool = BusinessObjects.Enums.CATTool.Trados;
                domain.LinkedCatToolFilePath = projectInfo.TradosProjectFile;

                DetailView detailView = Application.CreateDetailView(osNew, domain);
                HelpersTrados.PrepareAnalysisImport(Application, projectInfo.Analysis, domain, domain.FuzzyScheme);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView), new ShowViewSource(null, null));
                return new KeyValuePair<bool, string>(true, string.Empty);
            }));
            if (result is KeyValuePair<bool, string> parsedResult)
            {
                return parsedResult;
            }
            return new KeyValuePair<bool, string>(false, "Unknown error");
        }

        public KeyValuePair<bool, string> CreateInvoice(string projectId)
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<KeyValuePair<bool, string>>(() =>
            {
                IObjectSpace osNew = this.Application.MainWindow.Application.CreateObjectSpace();
                // Collects every job linked to the given project id, so several jobs created from
                // one plugin project all go into one invoice.
                List<TranslationJob> jobs = osNew.GetObjects<TranslationJob>().Where(x => x.LinkedCatToolProjectId == projectId).ToList();
                // Where(...).ToList() never yields null, so only the empty case leads to the
                // message returned to the plugin.
                if (jobs == null || !jobs.Any())
                {
                    osNew.Dispose();
                    return new KeyValuePair<bool, string>(false, "Can't create an invoice over selected project because no translation job exists for the selected project. Please create a job first.");
                }
               
                Invoice invoice = osNew.CreateObject<Invoice>();
                // The invoice is built in the same object space as the jobs and is shown without
                // being committed here.
                invoice.CreateOnBasisOfTranslationProject(jobs);
                DetailView detailView = Application.CreateDetailView(osNew, invoice);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(detailView), new ShowViewSource(null, null));
                return new KeyValuePair<bool, string>(true, string.Empty);
            }));
            if (result is KeyValuePair<bool, string> parsedResult)
            {
                return parsedResult;
            }
            return new KeyValuePair<bool, string>(false, "Unknown error");
        }

        public string GetProjects()
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    // ToList forces the projection while the object space is still open. A
                    // customer-less project yields a null CustomerId in the JSON.
                    return JsonConvert.SerializeObject(os.GetObjects<TranslationProject>().Select(x =>
                        new TradosPluginProjectDomain
                        {
                            Id = x.Id,
                            Term = x.Term,
                            Name = x.ProjectName,
                            Date = x.Date,
                            Description = x.Description,
                            CustomerId = x.Customer?.Id
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            // An empty string, rather than an empty JSON array, is returned only when Invoke gives
            // back a non-string.
            return string.Empty;
        }

        public string GetCustomers()
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                { 
                    // Each customer becomes an Id, a Name and a ShortName taken from NameShort,
                    // serialized as a JSON list.
                    return JsonConvert.SerializeObject(os.GetObjects<Customer>().Select(x =>
                        new TradosPluginCustomerDomain
                        {
                            Id = x.Id,
                            Name = x.Name,
                            ShortName = x.NameShort
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            return string.Empty;
        }

        public string GetServiceTypes()
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    return JsonConvert.SerializeObject(os.GetObjects<WorkingType>().Select(x =>
                        new TradosPluginServiceDomain
                        {
                            Id = x.Id,
                            Name = x.Name
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            return string.Empty;
        }

        public string GetCurrencies()
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    return JsonConvert.SerializeObject(os.GetObjects<Currency>().Select(x =>
                        new TradosPluginCurrencyDomain
                        {
                            Id = x.Id,
                            Name = x.Name
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            return string.Empty;
        }

        public string GetFields()
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    // CategoryName is null for fields without a category.
                    return JsonConvert.SerializeObject(os.GetObjects<WorkingField>().Select(x =>
                        new TradosPluginFieldDomain
                        {
                            Id = x.Id,
                            Name = x.Name,
                            CategoryName = x.Category?.Name
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            return string.Empty;
        }

        public string GetJobs(int page)
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<string>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    // Pages hold 25 jobs, newest Date first. Page 1 skips 0 and page 3 skips 50.
                    // LINQ's Skip treats a negative count as zero, so page 0 or below returns the
                    // first 25 like page 1.
                    return JsonConvert.SerializeObject(os.GetObjects<TranslationJob>().OrderByDescending(x => x.Date)
                        .Skip((page - 1) * 25).Take(25).Select(x =>
                        new TradosPluginJobDomain
                        {
                            Term = x.Term,
                            Name = x.ProjectName,
                            Date = x.Date,
                            EvvavoJobId = x.Id,
                            EvvavoNumber = x.Number,
                            Notes = x.Notes,
                            CustomerName = x.Customer?.Name
                        }).ToList());
                }
            }));
            if (result is string parsedResult)
            {
                return parsedResult;
            }
            return string.Empty;
        }

        public bool LinkProjectWithJob(Guid id, string projectId, string projectPath)
        {
            var result = ((Control)this.Application.MainWindow.Template).Invoke(new Func<bool>(() =>
            {
                using (IObjectSpace os = this.Application.CreateObjectSpace())
                {
                    // id is the job's key, as sent back in EvvavoJobId by GetJobs. A missing key
                    // makes the call return false without changes.
                    TranslationJob job = os.GetObjectByKey<TranslationJob>(id);
                    if (job != null)
                    {
                        // An existing link on the job is overwritten, and the change is committed
                        // at once, unlike the create calls.
                        job.LinkedCatToolProjectId = projectId;
                        job.LinkedCatTool = BusinessObjects.Enums.CATTool.Trados;
                        job.LinkedCatToolFilePath = projectPath;
                        os.CommitChanges();
                        return true;
                    }
                }
                return false;
            }));
            // Treats any non-bool result from Invoke as failure.
            return result is bool && (bool) result;
        }
    }
}

/*
 * Seeds an agency database with sample data in one pass over a single object space. CreateDemoData
 * first builds reference records: tax, languages and pairs, work fields, a currency rate, payment
 * methods and default prices. It then builds customers, managers and freelancers, and commits
 * them. Next it generates projects and their jobs and commits again, because the later queries
 * read back committed jobs. Finally it adds assignments, yearly invoices per customer and
 * currency, and random full payments. The private helpers share the two name arrays and each make
 * their own Random.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Static holder for the demo-data routine; it keeps no state between calls apart from the two
    /// read-only name arrays.
    /// </summary>
    public static class HelpersDemoData
    {
        /// <summary>
        /// Pool of 21 first names; customer contacts and freelancers draw an index from it
        /// independently of the surname, so repeated name combinations are possible.
        /// </summary>
        private static readonly string[] _names = {"James", "John", "David", "Christopher", "Michael", "Richard", "Mark", "Kevin", "Steven", "Thomas", "Brian",
                                                        "Emilie","Mary","Lisa","Michelle","Patricia","Maria","Donna","Linda","Susan","Margaret"};

        /// <summary>
        /// Pool of 21 surnames, sampled independently of _names with its own random index.
        /// </summary>
        private static readonly string[] _surnames = {"Smith", "Anderson", "Johnson", "Williams", "Jones", "Brown", "Davis", "Jackson", "Lee", "Wright", "Rodriguez",
                                                            "Lopez", "Turner", "Walker", "Harris", "Thompson", "Garcia", "Parker", "Phillips", "Evans", "Taylor"};

        /// <summary>
        /// Shared generator for the demo data, so calls made in quick succession get distinct values.
        /// </summary>
        private static readonly Random _random = new Random();

        /// <summary>
        /// Runs the whole seeding in a fixed order. Reference data comes first, then parties, then
        /// the first commit. Projects and jobs follow, then the second commit; assignments and
        /// invoices come before the third commit, and payments before the last. Each later phase
        /// looks up objects that an earlier phase created, so the phases must not be reordered.
        /// </summary>
        public static void CreateDemoData(IObjectSpace os)
        {
            // User
            
            User user = os.GetObjects<User>().FirstOrDefault();
            // With no User record the method returns before touching anything, so nothing at all
            // is created.
            if (user == null)
                return;

            user.DisablePricePickupMechanism = false;
            // Every existing Language, including ones only pending in this object space, is
            // deleted before the languages below are created again.
            os.Delete(os.GetObjects<Language>(null, true));
            // Additional
            var usd = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "USD");
            var eur = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
            // USD becomes the user's currency, which is why USD jobs later get a currency rate of
            // 1.
            user.Currency = usd;
            
            var wordsUnit = os.GetObjects<Unit>().FirstOrDefault(x => x.Name == "Words");
            var hoursUnit = os.GetObjects<Unit>().FirstOrDefault(x => x.Name == "Hours");

            var matchesFuzzType = os.GetObjects<FuzzyType>().FirstOrDefault(x => x.Name == "No match");
            var repFuzzType = os.GetObjects<FuzzyType>().FirstOrDefault(x => x.Name == "Repetitions");
            var transWorkingType = os.GetObjects<WorkingType>().FirstOrDefault(x => x.Name == "Translation");
            var proofreadingWorkingType = os.GetObjects<WorkingType>().FirstOrDefault(x => x.Name == "Proofreading");

            var tax = os.CreateObject<Tax>();
            tax.Id = Guid.NewGuid();
            tax.Name = "VAT";
            tax.Rate = 20;
            tax.Save();

            // Languages
            
            var enLang = Helpers.CreateLanguageByIsoIfNotExist(os, "English", "en-us", Flags.us);
            var ruLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Russian", "ru-ru", Flags.ru);
            var deLang = Helpers.CreateLanguageByIsoIfNotExist(os, "German", "de-de", Flags.de);
            var itLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Italian", "it-it", Flags.Italy);
            var cnLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Chinese", "zh-cn", Flags.China);
            var nlLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Dutch", "nl-nl", Flags.Netherlands);
            var frLang = Helpers.CreateLanguageByIsoIfNotExist(os, "French", "fr-fr", Flags.France);
            var inLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Hindi", "hi-in", Flags.India);
            var esLang = Helpers.CreateLanguageByIsoIfNotExist(os, "Spanish", "es-es", Flags.Spain);

            // Only the English-Russian and English-Hindi pairs are kept in variables, because they
            // receive pair-specific default prices below; the other six pairs are created only for
            // their side effect.
            var enRuLangCombination = Helpers.CreateLanguagePairIfNotExist(os, enLang, ruLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, deLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, itLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, cnLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, nlLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, frLang);
            var enHiLangCombination = Helpers.CreateLanguagePairIfNotExist(os, enLang, inLang);
            Helpers.CreateLanguagePairIfNotExist(os, enLang, esLang);

            // Categories

            var technical = os.CreateObject<WorkingFieldCategory>();
            technical.Id = Guid.NewGuid();
            technical.Name = "Technical";

            var it = os.CreateObject<WorkingFieldCategory>();
            it.Id = Guid.NewGuid();
            it.Name = "IT";

            var general = os.CreateObject<WorkingFieldCategory>();
            general.Id = Guid.NewGuid();
            general.Name = "General";

            technical.Save();
            it.Save();
            general.Save();

            // Working fields

            var drawings = os.CreateObject<WorkingField>();
            drawings.Id = Guid.NewGuid();
            drawings.Name = "Drawings";
            drawings.Category = technical;

            var machineManuals = os.CreateObject<WorkingField>();
            machineManuals.Id = Guid.NewGuid();
            machineManuals.Name = "Machine manuals";
            machineManuals.Category = technical;

            var localization = os.CreateObject<WorkingField>();
            localization.Id = Guid.NewGuid();
            localization.Name = "Software localization";
            localization.Category = it;

            var website = os.CreateObject<WorkingField>();
            website.Id = Guid.NewGuid();
            website.Name = "Website";
            website.Category = it;

            var letters = os.CreateObject<WorkingField>();
            letters.Id = Guid.NewGuid();
            letters.Name = "Letters";
            letters.Category = general;

            var generalField = os.CreateObject<WorkingField>();
            // This work field is the only one given no Category.
            generalField.Id = Guid.NewGuid();
            generalField.Name = "General";

            drawings.Save();
            machineManuals.Save();
            localization.Save();
            website.Save();
            letters.Save();
            generalField.Save();

            // Currency rates

            var currRate = os.CreateObject<CurrencyRate>();
            currRate.Id = Guid.NewGuid();
            currRate.Currency = eur;
            // The EUR rate of 1.2 is the same value that EUR jobs are given directly further down.
            currRate.Rate = (decimal)1.2;
            currRate.Date = new DateTime(2014, 1, 1);
            currRate.Save();

            // Payment methods
            
            var wire = os.CreateObject<PaymentMethod>();
            wire.Id = Guid.NewGuid();
            wire.Currency = eur;
            wire.Name = "Wire";
            wire.Details = "Bank account in EUR";

            var skrill = os.CreateObject<PaymentMethod>();
            skrill.Id = Guid.NewGuid();
            skrill.Currency = usd;
            skrill.Name = "Skrill";
            skrill.Details = "email@email.com";

            wire.Save();
            skrill.Save();

            // Default prices

            CreateDefPrice(os, usd, (decimal)0.13, transWorkingType);
            CreateDefPrice(os, usd, (decimal)30, proofreadingWorkingType);
            CreateDefPrice(os, eur, (decimal)0.12, transWorkingType);
            CreateDefPrice(os, eur, (decimal)25, proofreadingWorkingType);
            CreateDefPrice(os, usd, (decimal)0.11, transWorkingType, enRuLangCombination);
            CreateDefPrice(os, usd, (decimal)27, proofreadingWorkingType, enRuLangCombination);
            CreateDefPrice(os, eur, (decimal)0.1, transWorkingType, enRuLangCombination);
            CreateDefPrice(os, eur, (decimal) 24, proofreadingWorkingType, enRuLangCombination);
            CreateDefPrice(os, usd, (decimal)0.08, transWorkingType, enHiLangCombination);
            CreateDefPrice(os, usd, (decimal)25, proofreadingWorkingType, enHiLangCombination);
            CreateDefPrice(os, eur, (decimal)0.07, transWorkingType, enHiLangCombination);
            CreateDefPrice(os, eur, (decimal)22, proofreadingWorkingType, enHiLangCombination);

            // Customers

            CreateCustomer(os, "Euro-Soft Inc.", "ESoft", "Address in USA");
            CreateCustomer(os, "Capital Languages", "CapL", "Address in Norway");
            CreateCustomer(os, "Light Point Technologies", "LPoint", "Address in Belgium");
            CreateCustomer(os, "Tomorrow Solutions", "ESoft", "Address in Italy");
            CreateCustomer(os, "Words Global", "Words", "Address in Spain");
            CreateCustomer(os, "MixTrans Ltd.", "Mix", "Address in Germany");
            CreateCustomer(os, "Splash words", "Splash", "Address in Brazil");

            // Contractors

            var cManager1 = os.CreateObject<Contractor>();
            cManager1.ContractorType = ContractorType.Contractor;
            cManager1.Name = "Manager 1 (David)";
            cManager1.Save();

            var cManager2 = os.CreateObject<Contractor>();
            cManager2.ContractorType = ContractorType.Contractor;
            cManager2.Name = "Manager 2 (Alice)";
            cManager2.Save();

            var cManager3 = os.CreateObject<Contractor>();
            cManager3.ContractorType = ContractorType.Contractor;
            cManager3.Name = "Manager 3 (Eugene)";
            cManager3.Save();

            // Creates three freelancers per language pair known to the object space, pending ones
            // included. With only the eight pairs above, that gives 24 freelancers.
            foreach (var lang in os.GetObjects<LanguageCombination>(null, true).ToList())
            {
                for (int i = 0; i < 3; i++)
                {
                    CreateContractor(os, lang, proofreadingWorkingType, transWorkingType, hoursUnit);
                }
            }
            // First commit: customers, contacts, managers, freelancers and the reference data are
            // stored before projects start reading them back.
            os.CommitChanges();

            // Projects

            for (int i = 0; i < 9; i++)
            {
                // All nine projects use English as the source language, so every job's pair is
                // English to some other language.
                CreateProject(os, enLang);
            }

            // Job Summaries And Assignments

            Random rnd = new Random();
            
            // Fuzzy types used for job details, excluding three named match kinds.
            List<FuzzyType> matches = os.GetObjects<FuzzyType>(null, true).Where(x => x.Name != "Repetitions" && x.Name != "Context Match" && x.Name != "Perfect Match").ToList();
            List<Customer> customers = os.GetObjects<Customer>(null, true).ToList();
            foreach (var project in os.GetObjects<TranslationProject>(null, true))
            {
                int jobCount = rnd.Next(5, 31);
                for (int i = 0; i < jobCount; i++)
                {
                    TranslationJob job = os.CreateObject<TranslationJob>();
                    job.Date = GetRandomDate(project.Date);
                    job.TranslationProjectBig = project;
                    var targetLang = project.TargetLanguageCollection[rnd.Next(0, project.TargetLanguageCollection.Count)];
                    // Every target language is one of the eight non-English languages created
                    // above, so the pair returned matches a pair that already has freelancers.
                    job.LanguageCombination = Helpers.CreateLanguagePairIfNotExist(os, project.SourceLanguage, targetLang);
                    job.Currency = rnd.Next(0, 2) == 0 ? usd : eur;
                    // Picks one of the customer's contacts at random; customers made by
                    // CreateCustomer have three, so the index is 0 to 2.
                    job.CustomerContact = job.Customer.EmployeeCollection[rnd.Next(0, job.Customer.EmployeeCollection.Count)];
                    // Term and delivery date both fall three days after the job date, and the PO
                    // date equals the job date.
                    job.Term = job.Date.AddDays(3);
                    job.DeliveryDate = job.Term;
                    job.PODate = job.Date;
                    job.PONumber = "PO-" + job.Number;
                    job.Status = ProjectStatus.Processing;
                    if (job.Currency == eur)
                    {
                        job.CurrencyRate = (decimal)1.2;
                    }
                    else
                    {
                        job.CurrencyRate = 1;
                    }

                    // rnd.Next(6) returns 0 to 5 and 0 becomes 3, so each job gets one to five
                    // details. Three is the most likely count because both 0 and 3 map to it.
                    int qty = rnd.Next(6);
                    if (qty == 0)
                        qty = 3;
                    for (int j = 0; j < qty; j++)
                    {
                        TranslationJobDetail det = os.CreateObject<TranslationJobDetail>();
                        det.Id = Guid.NewGuid();
                        det.TranslationProject = job;
                        det.WorkingType = transWorkingType;
                        det.Unit = wordsUnit;
                        det.FuzzyType = matches[rnd.Next(0, matches.Count)];
                        // Quantity is a whole number of words from 0 to 9999.
                        det.Quantity = (decimal) rnd.Next(10000);
                        job.TranslationJobDetailCollection.Add(det);
                    }
                    job.Save();
                }
            }
            // Second commit. GetObjects without the in-transaction flag, used below, queries
            // stored data, so the jobs must be committed first to be found.
            os.CommitChanges();
            // Create random assignments
            foreach (var job in os.GetObjects<TranslationJob>())
            {
                // Jobs that draw 1 out of 0 to 3 are skipped, so about three in four jobs get an
                // assignment.
                if (rnd.Next(0, 4) == 1)
                    continue;
                TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                assignment.Date = job.Date;
                assignment.Term = job.Term;
                assignment.TranslationJob = job;
                assignment.Status = ProjectAssignmentStatus.Delivered;
                // Candidates are freelancers that have a ContractorLanguage entry for the job's
                // pair. Distinct keeps a contractor with several such entries from being counted
                // more than once.
                var contractors =
                    os.GetObjects<ContractorLanguage>(null, true).Where(x => x.Language == job.LanguageCombination).Select(x => x.Contractor).Where(
                        x => x.ContractorType == ContractorType.Freelancer).Distinct().ToList();
                assignment.Contractor = contractors[rnd.Next(0, contractors.Count)];
                // LoadJobData fills the assignment details from the job, and GetPrice is then
                // called on each of those details.
                assignment.LoadJobData(null);
                foreach (var detail in assignment.TranslationAssignmentDetailCollection)
                {
                    detail.GetPrice();
                }
            }

            // Invoices

            int docNum = 1;
            foreach (var customer in customers)
            {

                // Matches jobs by customer Id against jobs read back after the second commit.
                List<TranslationJob> jobs =
                    os.GetObjects<TranslationJob>().Where(x => x.Customer.Id == customer.Id).ToList();
                if (!jobs.Any())
                    continue;

                // Makes one invoice per customer, year and currency. For example, a customer with
                // USD and EUR jobs in one year and only USD jobs in the next gets three invoices.
                foreach (int year in jobs.Select(x => x.Date.Year).Distinct())
                {
                    foreach (var grouped in
                        jobs.Where(x => x.Date.Year == year).GroupBy(x => x.Currency))
                    {
                        Invoice invoice = os.CreateObject<Invoice>();
                        invoice.Id = Guid.NewGuid();
                        // The invoice is filled from the grouped jobs first. Date, number and term
                        // are then set, and only after that are DetectCurrencyRate and
                        // CalculateAmountDetails called.
                        invoice.CreateOnBasisOfTranslationProject(grouped.ToList());
                        // Each invoice is dated the last day of its year, and its term is 30 days
                        // later, in the following January.
                        invoice.Date = new DateTime(year, 12, 31);
                        invoice.DocNum = docNum;
                        docNum++;
                        invoice.Term = invoice.Date.AddDays(30);
                        invoice.DetectCurrencyRate();
                        invoice.CalculateAmountDetails();
                        invoice.Save();
                    }
                }
            }
            // Third commit: assignments and invoices are stored, so the invoice query below finds
            // them with their calculated amounts.
            os.CommitChanges();
            var rnd2 = new Random();


            // Payment numbers start at 1 and form a separate sequence from invoice numbers.
            var paymentDocNum = 1;
            foreach (var invoice in os.GetObjects<Invoice>().ToList())
            {
                // Roughly half of the invoices are skipped and stay unpaid.
                if (rnd2.Next(2) == 0)
                    continue;
                var payment = os.CreateObject<Payment>();
                payment.Id = Guid.NewGuid();
                payment.DocNum = paymentDocNum;
                paymentDocNum++;
                // Each payment falls 15 days after the invoice date, inside the 30-day term.
                payment.Date = invoice.Date.AddDays(15);
                payment.Customer = invoice.Customer;
                payment.Currency = invoice.Currency;
                payment.Amount = invoice.Amount;
                // Pays the whole invoice in the invoice's own currency, so the detail rate is 1
                // and both amounts equal the invoice amount. The detail is built directly on the
                // XPO session, so os must be an XPObjectSpace or the cast throws
                // InvalidCastException.
                payment.PaymentDetailCollection.Add(new PaymentDetail(((XPObjectSpace)os).Session) { Id = Guid.NewGuid(), Payment = payment, Invoice = invoice, Amount = invoice.Amount, CurrencyRate = 1, AmountInvoiceCurrency = invoice.Amount });
                payment.Save();
            }
            // Final commit, which stores the payments.
            os.CommitChanges();
        }

        /// <summary>
        /// Creates and saves one default price with a fixed active date. A null lang leaves the
        /// price without a language pair.
        /// </summary>
        private static void CreateDefPrice(IObjectSpace os, Currency cur, decimal rate, WorkingType wt, LanguageCombination lang = null)
        {
            var defPrice = os.CreateObject<DefaultPrice>();
            defPrice.Id = Guid.NewGuid();
            defPrice.Currency = cur;
            defPrice.RateValue = rate;
            defPrice.WorkType = wt;
            defPrice.LanguageCombination = lang;
            defPrice.DateActive = new DateTime(2010, 1, 1);
            defPrice.Save();
        }

        /// <summary>
        /// Builds a customer on the XPO session with three randomly named contacts and returns it
        /// unsaved; the caller's commit stores it.
        /// </summary>
        private static Customer CreateCustomer(IObjectSpace os, string name, string nameShort, string address)
        {
            Customer cust = new Customer(((XPObjectSpace)os).Session)
            {
                Id = Guid.NewGuid(),
                Name = name,
                NameShort = nameShort,
                Address = address,
                FirstContact = GetRandomDate(DateTime.Today.AddYears(-3)),
                WebPortal = "www." + nameShort + ".com",
                Round = 2,
                StandardTerm = 30,
                WebPortalLogin = "login",
                WebPortalPassword = "password",
                InvoicingDetails = "Important notes",
                VAT = GenerateVatNumber()
            };

            Random rand = _random;

            for (int i = 0; i < 3; i++)
            {
                var employee = os.CreateObject<Employee>();
                int nameIndex = rand.Next(0, _names.Length);
                int surnameIndex = rand.Next(0, _surnames.Length);
                employee.FirstName = _names[nameIndex];
                employee.LastName = _surnames[surnameIndex];
                // Contact emails join the lower-cased first name, an underscore and the surname,
                // with the short customer name as the domain, so two contacts with the same random
                // name get the same address.
                employee.Email = employee.FirstName.ToLower() + "_" + employee.LastName.ToLower() + "@" + nameShort.ToLower() + ".com";
                cust.EmployeeCollection.Add(employee);
            }
            return cust;
        }

        /// <summary>
        /// Creates one freelancer tied to a single language pair and gives them a per-word
        /// translation rate and an hourly proofreading rate.
        /// </summary>
        private static void CreateContractor(IObjectSpace os, LanguageCombination lang, WorkingType proofreadingWorkingType, WorkingType transWorkingType, Unit hoursUnit)
        {
            Random rnd = _random;

            var contractor = os.CreateObject<Contractor>();
            var nameIndex = rnd.Next(0, _names.Length);
            var surnameIndex = rnd.Next(0, _surnames.Length);
                // Name holds the first name only; the surname goes in LastName.
                contractor.Name = _names[nameIndex];
            contractor.LastName = _surnames[surnameIndex];
            contractor.Email = contractor.Name.ToLower() + "_" + contractor.LastName.ToLower() + "@mail.com";
            // The freelancer's native language is the pair's target language.
            contractor.NativeLanguage = lang.LanguageTarget;
            contractor.ContractorType = ContractorType.Freelancer;
            var contLang = os.CreateObject<ContractorLanguage>();
            contLang.Language = lang;
            contractor.ContractorLanguageCollection.Add(contLang);
            var contractorDefaultPrice = os.CreateObject<ContractorDefaultPrice>();
            contractorDefaultPrice.DateActive = new DateTime(2010, 1, 1);
            contractorDefaultPrice.WorkType = transWorkingType;
            double rd;
            // Keeps drawing until the value lies between 0.02 and 0.07, a 5 percent chance per
            // draw, so about 20 draws on average.
            do {
                rd = rnd.NextDouble();
            } while (rd < 0.02 || rd > 0.07);
            // Rounds to cents away from zero, for example 0.0451 to 0.05 and 0.065 to 0.07, so
            // rates run from 0.02 to 0.07.
            contractorDefaultPrice.RateValue = (decimal)Math.Round(rd, 2, MidpointRounding.AwayFromZero);
            contractor.ContractorDefaultPriceCollection.Add(contractorDefaultPrice);

            var contractorDefaultPriceHours = os.CreateObject<ContractorDefaultPrice>();
            contractorDefaultPriceHours.DateActive = new DateTime(2010, 1, 1);
            contractorDefaultPriceHours.WorkType = proofreadingWorkingType;
            // Next excludes its upper bound, so the hourly rate is a whole value from 12 to 18.
            contractorDefaultPriceHours.RateValue = (decimal)rnd.Next(12, 19);
            contractorDefaultPriceHours.Unit = hoursUnit;
            contractor.ContractorDefaultPriceCollection.Add(contractorDefaultPriceHours);
            contractor.Save();
        }

        /// <summary>
        /// Creates one project on random data read back from the object space and returns it.
        /// </summary>
        private static TranslationProject CreateProject(IObjectSpace os, Language sl)
        {
            List<WorkingField> wfs = os.GetObjectsQuery<WorkingField>(true).ToList();
            List<Customer> cs = os.GetObjectsQuery<Customer>(true).ToList();
            var tls = os.GetObjectsQuery<Language>(true).Where(x => x.Id != sl.Id).ToList();
            // Only managers, with type Contractor, can be responsible persons, so at least one
            // must exist before this runs.
            List<Contractor> responsiblePersons = os.GetObjects<Contractor>(null, true).Where(x => x.ContractorType == ContractorType.Contractor).ToList();
            Random rnd = _random;
            var project = os.CreateObject<TranslationProject>();
            project.Customer = cs[rnd.Next(0, cs.Count)];
            // Project dates fall within the last five years, and jobs take dates from the project
            // date onward.
            project.Date = GetRandomDate(DateTime.Today.AddYears(-5));
            project.Field = wfs[rnd.Next(0, wfs.Count)];
            // Uses project.DocNum as it stands right after CreateObject.
            project.Description = string.Format("Project {0}", project.DocNum);
            project.ProjectName = project.Description;
            project.SourceLanguage = sl;
            project.ResponsiblePerson = responsiblePersons[rnd.Next(0, responsiblePersons.Count)];
            int targetCount = rnd.Next(1, tls.Count);
            for (int i = 0; i <= targetCount; i++)
            {
                var rndTl = tls[rnd.Next(0, tls.Count)];
                project.TargetLanguageCollection.Add(rndTl);
                // Each chosen language is removed from tls, so a project never lists the same
                // target language twice.
                tls.Remove(rndTl);
            }
            project.Save();
            return project;
        }

        /// <summary>
        /// Returns "VAT_" followed by nine random digits, for example 13 characters in all.
        /// </summary>
        private static string GenerateVatNumber()
        {
            var rnd = _random;
            string str = "VAT_";
            for (int i = 0; i < 9; i++)
            {
                str += rnd.Next(10);
            }
            return str;
        }

        /// <summary>
        /// Returns a random date on or after minDate and before now, retrying until both hold.
        /// </summary>
        private static DateTime GetRandomDate(DateTime minDate)
        {
            int year, month, day;
            DateTime result;
            do
            {
                var rnd = _random;
                // Next excludes the upper bound, so the year ranges from minDate.Year to the year
                // before the current one.
                year = rnd.Next(minDate.Year, DateTime.Today.Year);
                month = rnd.Next(1, 13);
                // Days only go up to 27, so every month, February included, gives a valid date.
                day = rnd.Next(1, 28);
                result = new DateTime(year, month, day);
            } while (!(result >= minDate && result < DateTime.Now));
            return result;
        }
    }
}

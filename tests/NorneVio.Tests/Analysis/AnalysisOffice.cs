/*
 * The documents an analysis is imported into, over the program's first-run reference data: a customer
 * with a rate of 0.10 per word for translation and a contractor with a price of 0.06 per word, a job
 * for the customer, an assignment of that job to the contractor and a quote for the customer. The
 * user's default analysis import settings get the unit Words (the first-run data leaves it empty);
 * whether lines are written per fuzzy band or as one weighted total is up to each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Tests.Analysis
{
    public sealed class AnalysisOffice
    {
        public AnalysisOffice(IObjectSpace os)
        {
            Os = os;
            User = os.GetObjects<User>().Single();
            Words = os.GetObjects<Unit>().Single(x => x.Name == "Words");
            Translation = os.GetObjects<WorkingType>().Single(x => x.Name == "Translation");
            Usd = os.GetObjects<Currency>().Single(x => x.Name == "USD");
            Settings = User.DefaultAnalysisImportSettings;
            Settings.DefaultUnit = Words;

            Customer = os.CreateObject<Customer>();
            Customer.Name = "Acme GmbH";
            CustomerDefaultRate rate = os.CreateObject<CustomerDefaultRate>();
            rate.Customer = Customer;
            rate.DateActive = new DateTime(2020, 1, 1);
            rate.WorkType = Translation;
            rate.Unit = Words;
            rate.Currency = Usd;
            rate.RateValue = 0.10m;

            Contractor = os.CreateObject<Contractor>();
            Contractor.Name = "Lena Ivanova";
            ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
            price.Contractor = Contractor;
            price.DateActive = new DateTime(2020, 1, 1);
            price.WorkType = Translation;
            price.Unit = Words;
            price.Currency = Usd;
            price.RateValue = 0.06m;
            os.CommitChanges();
        }

        public IObjectSpace Os { get; private set; }
        public User User { get; private set; }
        public Unit Words { get; private set; }
        public WorkingType Translation { get; private set; }
        public Currency Usd { get; private set; }
        public AnalysisImportSettings Settings { get; private set; }
        public Customer Customer { get; private set; }
        public Contractor Contractor { get; private set; }

        public TranslationJob Job()
        {
            TranslationJob job = Os.CreateObject<TranslationJob>();
            job.Customer = Customer;
            job.Currency = Usd;
            return job;
        }

        public TranslationAssignment Assignment()
        {
            TranslationAssignment assignment = Os.CreateObject<TranslationAssignment>();
            assignment.TranslationJob = Job();
            assignment.Contractor = Contractor;
            assignment.Currency = Usd;
            return assignment;
        }

        public Quote Quote()
        {
            Quote quote = Os.CreateObject<Quote>();
            quote.Customer = Customer;
            quote.Currency = Usd;
            return quote;
        }

        /// <summary>A language pair by the languages' codes in the first-run data (en_us, de_de ...).</summary>
        public LanguageCombination Pair(string source, string target)
        {
            LanguageCombination pair = Helpers.CreateLanguagePairIfNotExist(Os,
                Helpers.CreateLanguageByIsoIfNotExist(Os, source, source), Helpers.CreateLanguageByIsoIfNotExist(Os, target, target));
            Os.CommitChanges();
            return pair;
        }

        /// <summary>A job's task lines as (fuzzy type, quantity, rate), in their order.</summary>
        public static List<Tuple<string, decimal, decimal>> Lines(TranslationJob job)
        {
            return job.TranslationJobDetailCollection.OrderBy(x => x.Sort)
                .Select(x => Tuple.Create(x.FuzzyType?.Name, x.Quantity, x.Rate)).ToList();
        }

        /// <summary>An assignment's task lines as (fuzzy type, quantity, rate), in their order.</summary>
        public static List<Tuple<string, decimal, decimal>> Lines(TranslationAssignment assignment)
        {
            return assignment.TranslationAssignmentDetailCollection.OrderBy(x => x.Sort)
                .Select(x => Tuple.Create(x.FuzzyType?.Name, x.Quantity, x.Rate)).ToList();
        }

        public static Tuple<string, decimal, decimal> Line(string fuzzyType, decimal quantity, decimal rate)
        {
            return Tuple.Create(fuzzyType, quantity, rate);
        }
    }
}

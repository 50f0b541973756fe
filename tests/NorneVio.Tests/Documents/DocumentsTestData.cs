/*
 * Records the document tests make in their database: a customer, jobs with task rows, the seeded
 * reference data (currencies, work types, units) looked up by name.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Documents
{
    internal static class DocumentsTestData
    {
        public static Customer Customer(IObjectSpace os, string name)
        {
            Customer customer = os.CreateObject<Customer>();
            customer.Name = name;
            return customer;
        }

        public static WorkingType WorkType(IObjectSpace os, string name)
        {
            WorkingType type = os.CreateObject<WorkingType>();
            type.Name = name;
            return type;
        }

        /// <summary>A job of the customer with one task row per (work type, quantity, rate).</summary>
        public static TranslationJob Job(IObjectSpace os, Customer customer, params object[] tasks)
        {
            TranslationJob job = os.CreateObject<TranslationJob>();
            job.Customer = customer;
            for (int i = 0; i + 2 < tasks.Length; i += 3)
            {
                TranslationJobDetail task = os.CreateObject<TranslationJobDetail>();
                task.TranslationProject = job;
                task.WorkingType = (WorkingType)tasks[i];
                task.Quantity = Convert.ToDecimal(tasks[i + 1]);
                task.Rate = Convert.ToDecimal(tasks[i + 2]);
                task.Amount = task.Quantity * task.Rate;
            }
            return job;
        }

        public static Language Language(IObjectSpace os, string name)
        {
            Language language = os.CreateObject<Language>();
            language.Name = name;
            return language;
        }

        public static LanguageCombination Pair(IObjectSpace os, Language source, Language target)
        {
            LanguageCombination pair = os.CreateObject<LanguageCombination>();
            pair.LanguageSource = source;
            pair.LanguageTarget = target;
            return pair;
        }

        /// <summary>The list window of T with these objects (by key) selected.</summary>
        public static Window ListWith<T>(HeadlessApp app, params Guid[] ids)
        {
            Window list = app.ShowList<T>();
            app.Select(list, ids.Select(x => (object)list.View.ObjectSpace.GetObjectByKey<T>(x)).ToArray());
            return list;
        }
    }
}

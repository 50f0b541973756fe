/*
 * Records the document tests make in their database: a customer, jobs with task rows, invoices and
 * supplier invoices, the seeded reference data (currencies, work types, units) looked up by name.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Helpers that take an IObjectSpace only create objects and leave committing to the caller.
    /// Helpers that take a HeadlessApp open their own object space, commit it, and hand back keys
    /// or windows.
    /// </summary>
    internal static class DocumentsTestData
    {
        public static Customer Customer(IObjectSpace os, string name)
        {
            Customer customer = os.CreateObject<Customer>();
            customer.Name = name;
            return customer;
        }

        public static Contractor Contractor(IObjectSpace os, string name)
        {
            Contractor contractor = os.CreateObject<Contractor>();
            contractor.Name = name;
            return contractor;
        }

        /// <summary>Jobs of Acme without tasks, each set up further by <paramref name="setUp"/> (job, index).</summary>
        public static Guid[] Jobs(HeadlessApp app, int count, Action<TranslationJob, int> setUp = null)
        {
            // Every job shares one new customer and is committed in a single CommitChanges. A
            // count of zero still commits that customer and returns an empty array.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                Customer acme = Customer(os, "Acme");
                var jobs = new TranslationJob[count];
                for (int i = 0; i < count; i++)
                {
                    jobs[i] = Job(os, acme);
                    // setUp runs before the commit with indexes 0 to count-1, so whatever it sets
                    // is saved together with the jobs.
                    setUp?.Invoke(jobs[i], i);
                }
                os.CommitChanges();
                // The keys are given on commit.
                return jobs.Select(x => x.Id).ToArray();
            }
        }

        /// <summary>The detail window of a new job of the customer (stored first), as the user opens it.</summary>
        public static Window NewJobOf(HeadlessApp app, string customer)
        {
            Guid customerId;
            // The customer is committed in its own object space first, so the job window's
            // separate object space can load it by key.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
            {
                customerId = Customer(os, customer).Id;
                os.CommitChanges();
            }
            // The job is new and unsaved; the customer is fetched through the window's object
            // space so both objects live in the same object space.
            Window detail = app.ShowDetail(typeof(TranslationJob));
            ((TranslationJob)detail.View.CurrentObject).Customer = detail.View.ObjectSpace.GetObjectByKey<Customer>(customerId);
            return detail;
        }

        /// <summary>Invoices of Acme (one line each), in EUR; Acme's invoicing contact Ann has an e-mail.</summary>
        public static Guid[] Invoices(HeadlessApp app, params decimal[] amounts)
        {
            // All invoices share one customer and one contact flagged for invoicing, and
            // everything is committed together in one CommitChanges.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
            {
                Customer acme = Customer(os, "Acme");
                Employee contact = os.CreateObject<Employee>();
                contact.Customer = acme;
                contact.FirstName = "Ann";
                contact.Email = "ann@acme.example";
                contact.Invoicing = true;
                // FirstOrDefault leaves Currency null if no currency named EUR exists in the
                // seeded data.
                Currency eur = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                var invoices = new Invoice[amounts.Length];
                // Each amount becomes one invoice with a single line of quantity 1 and a price
                // equal to the amount. With no amounts, only the customer and contact are saved.
                for (int i = 0; i < amounts.Length; i++)
                {
                    invoices[i] = os.CreateObject<Invoice>();
                    invoices[i].Customer = acme;
                    invoices[i].Currency = eur;
                    InvoiceDetail line = os.CreateObject<InvoiceDetail>();
                    line.Invoice = invoices[i];
                    line.Description = "Translation";
                    line.Quantity = 1;
                    line.Price = amounts[i];
                }
                os.CommitChanges();
                return invoices.Select(x => x.Id).ToArray();
            }
        }

        /// <summary>Supplier invoices of Jana (one line each, numbered J-0, J-1, ...), in EUR.</summary>
        public static Guid[] SupplierInvoices(HeadlessApp app, params decimal[] amounts)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(InvoiceIn)))
            {
                Contractor jana = Contractor(os, "Jana");
                Currency eur = os.GetObjects<Currency>().FirstOrDefault(x => x.Name == "EUR");
                var invoices = new InvoiceIn[amounts.Length];
                for (int i = 0; i < amounts.Length; i++)
                {
                    invoices[i] = os.CreateObject<InvoiceIn>();
                    invoices[i].Contractor = jana;
                    invoices[i].Currency = eur;
                    // Numbers follow the argument index, so the third amount gives "J-2".
                    invoices[i].Number = "J-" + i;
                    InvoiceInDetail line = os.CreateObject<InvoiceInDetail>();
                    line.Invoice = invoices[i];
                    // Supplier invoice lines take the amount directly, with no quantity or price.
                    line.Amount = amounts[i];
                }
                os.CommitChanges();
                return invoices.Select(x => x.Id).ToArray();
            }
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
            // Tasks are read as triples of work type, quantity and rate. The i + 2 bound drops a
            // trailing incomplete group, so seven values give two tasks, and no values give a job
            // with no tasks.
            for (int i = 0; i + 2 < tasks.Length; i += 3)
            {
                TranslationJobDetail task = os.CreateObject<TranslationJobDetail>();
                task.TranslationProject = job;
                // The first value of each triple must be a WorkingType, or the cast throws.
                // Quantity and rate may be any type Convert.ToDecimal accepts.
                task.WorkingType = (WorkingType)tasks[i];
                task.Quantity = Convert.ToDecimal(tasks[i + 1]);
                task.Rate = Convert.ToDecimal(tasks[i + 2]);
                // Amount is set here as quantity times rate, so (type, 100, 0.12) gives 12.00.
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
            // The selected objects are fetched from the list's own object space, so they are the
            // same instances the list view shows.
            Window list = app.ShowList<T>();
            app.Select(list, ids.Select(x => (object)list.View.ObjectSpace.GetObjectByKey<T>(x)).ToArray());
            return list;
        }
    }
}

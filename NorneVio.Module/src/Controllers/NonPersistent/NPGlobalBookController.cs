/*
 * Supplies the combined book of documents. Whenever a non-persistent object space asks for
 * NPGlobalBook objects, it reads every credit note, expense, other income, invoice, incoming
 * invoice, payment, outgoing payment, quote, translation assignment, translation job and
 * translation project, and wraps each in one NPGlobalBook row. While active, the window controller
 * hooks every new NonPersistentObjectSpace, and the getter ignores requests for other types. Each
 * row keeps a reference to its source document plus shared columns such as ID, date, number, type,
 * party, amounts and currency. Some kinds also fill term, volume and responsible person.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPGlobalBookController : WindowController
    {
        public NPGlobalBookController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The subscription is made at application level, so any object space created after
            // activation gets hooked; it is removed in OnDeactivated.
            Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
        }

        private void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            // Only non-persistent object spaces can serve NPGlobalBook, so other object spaces are
            // not hooked.
            if(e.ObjectSpace is NonPersistentObjectSpace)
            {
                (e.ObjectSpace as NonPersistentObjectSpace).ObjectsGetting += NPGlobalBookController_ObjectsGetting;
            }
        }

        private void NPGlobalBookController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // The same handler sees requests for every non-persistent type, so anything other than
            // NPGlobalBook is left for other handlers.
            if(e.ObjectType!= typeof(NPGlobalBook))
            {
                return;
            }

            var list = new List<NPGlobalBook>();
            // Source documents are read and rows are created through one object space: the
            // requesting one, or a newly created one only when the sender is of another kind.
            var os = (IObjectSpace)null;
            if (sender is NonPersistentObjectSpace)
            {
                os = (sender as NonPersistentObjectSpace);
            }
            else
            {
                os = Application.CreateObjectSpace();
            }
            // The loop order sets the row order: credit notes, expenses, other income, invoices,
            // incoming invoices, payments, outgoing payments, quotes, assignments, jobs, then
            // projects. Rows are not sorted here.
            foreach (var item in os.GetObjects<CreditNote>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                // Kinds with a numeric DocNum show it zero-padded to six digits, e.g. 42 becomes
                // 000042. Invoices, incoming invoices, quotes, assignments and jobs use their own
                // Number text instead.
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.CreditNote;
                // A missing customer gives an empty Party rather than null.
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.CreditNote = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<BusinessObjects.Doc.Expense>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.Expense;
                // Expenses and other income copy the Payee or Payer text directly, with no
                // empty-string substitution.
                npGlobalBook.Party = item.Payee;
                npGlobalBook.Expense = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;
                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<IncomeOther>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.Income;
                npGlobalBook.Party = item.Payer;
                npGlobalBook.IncomeOther = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<Invoice>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                // Term is filled only for invoices, incoming invoices, assignments, jobs and
                // projects; other kinds leave it at its default.
                npGlobalBook.Term = item.Term;
                npGlobalBook.Number = item.Number;
                npGlobalBook.DocumentType = DocumentType.Invoice;
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.Invoice = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<InvoiceIn>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Term = item.Term;
                npGlobalBook.Number = item.Number;
                npGlobalBook.DocumentType = DocumentType.InvoiceIn;
                // Supplier-side documents name the contractor by FullName, while customer-side
                // ones use the customer's Name.
                npGlobalBook.Party = item.Contractor == null ? string.Empty : item.Contractor.FullName;
                npGlobalBook.InvoiceIn = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;              
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<Payment>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.Payment;
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.Payment = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<PaymentOut>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.PaymentOut;
                npGlobalBook.Party = item.Contractor == null ? string.Empty : item.Contractor.FullName;
                npGlobalBook.PaymentOut = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;                
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<Quote>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Number = item.Number;
                npGlobalBook.DocumentType = DocumentType.Quote;
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.Quote = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;
                // ResponsiblePerson stays null when the quote has no responsible person.
                npGlobalBook.ResponsiblePerson = item.ResponsiblePerson?.FullName;
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<TranslationAssignment>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Term = item.Term;
                npGlobalBook.Number = item.Number;
                npGlobalBook.DocumentType = DocumentType.TranslationAssignment;
                npGlobalBook.Party = item.Contractor == null ? string.Empty : item.Contractor.FullName;
                npGlobalBook.TranslationAssignment = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency =item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;
                // Volume is the assignment's WeightQuantity; project rows sum it over their jobs.
                npGlobalBook.Volume = item.WeightQuantity;
                // Assignments take the responsible person of their translation job, and stay null
                // when either link is missing.
                npGlobalBook.ResponsiblePerson = item.TranslationJob?.ResponsiblePerson?.FullName;
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<TranslationJob>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date= item.Date;
                npGlobalBook.Term = item.Term;
                npGlobalBook.Number = item.Number;
                npGlobalBook.DocumentType = DocumentType.TranslationJob;
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.TranslationJob = item;
                
                npGlobalBook.Amount = item.Amount;
                npGlobalBook.Currency = item.Currency;
                npGlobalBook.AmountBase = item.AmountBase;
                npGlobalBook.Volume = item.WeightQuantity;
                npGlobalBook.ResponsiblePerson = item.ResponsiblePerson?.FullName;
                list.Add(npGlobalBook);
            }
            foreach (var item in os.GetObjects<TranslationProject>())
            {
                var npGlobalBook = os.CreateObject<NPGlobalBook>();
                npGlobalBook.ID = item.Id;
                npGlobalBook.Date = item.Date;
                npGlobalBook.Term = item.Term;
                npGlobalBook.Number = item.DocNum.ToString("d6");
                npGlobalBook.DocumentType = DocumentType.TranslationProject;
                npGlobalBook.Party = item.Customer == null ? string.Empty : item.Customer.Name;
                npGlobalBook.TranslationProject = item;
                
                npGlobalBook.Amount = item.Amount;
                // Unlike the other kinds, a project row takes its currency from the project's User
                // and reuses Amount as AmountBase.
                npGlobalBook.Currency = item.User.Currency;
                npGlobalBook.AmountBase = item.Amount;
                // An empty job collection gives 0; jobs of 1200 and 800 give 2000.
                npGlobalBook.Volume = item.TranslationJobCollection.Sum(x => x.WeightQuantity);
                npGlobalBook.ResponsiblePerson = item.ResponsiblePerson?.FullName;
                list.Add(npGlobalBook);
            }
            // All rows are committed once, after every kind has been read, and then handed back as
            // the object list.
            os.CommitChanges();
            e.Objects = list;
        }

        protected override void OnDeactivated()
        {
            // Stops hooking object spaces created from now on.
            Application.ObjectSpaceCreated -= Application_ObjectSpaceCreated;
            base.OnDeactivated();
        }
    }
}

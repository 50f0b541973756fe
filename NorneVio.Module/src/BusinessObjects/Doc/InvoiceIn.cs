/*
 * Holds an incoming supplier invoice and keeps its money fields consistent through a chain of
 * recalculations. Every property setter raises Changed, and InvoiceIn_Changed sends each change
 * into the chain. The chain runs Discount → AmountDiscount → CalculateTaxes → CalculateAmount →
 * CalculateAmountBase → CalculateAmountDue. Adding or removing item lines or payment lines
 * re-enters the same chain through AmountNet or the paid/due step. OnLoaded copies the stored
 * attachment into a non-persistent upload holder. DoTransactions rebuilds the register entries,
 * turns a new upload into an attachment, and OnDeleting removes payment lines and notifications.
 */
namespace NorneVio.Module.BusinessObjects.Doc {

	using System;
	using System.Linq;
	using System.ComponentModel;
	using System.Collections.Generic;
	using DevExpress.ExpressApp;
	using DevExpress.Xpo;
	using DevExpress.ExpressApp.DC;
	using DevExpress.ExpressApp.Utils;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Persistent.Base.General;
	using DevExpress.ExpressApp.Model;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.ExpressApp.Security;
	using DevExpress.Persistent.Validation;
	using NorneVio.Module.Helpers;
	using NorneVio.Module.BusinessObjects.Base;
	using NorneVio.Module.BusinessObjects.Spr;
	using NorneVio.Module.BusinessObjects.NonPersistent;
	using NorneVio.Module.BusinessObjects.Enums;
	using NorneVio.Module.BusinessObjects.Reg;
	using NorneVio.Module.BusinessObjects.Other;

	[DefaultClassOptions]
	[NavigationItem("Workspace")]
	[DefaultProperty("Str")]
	[XafDisplayName("Invoice incoming")]
	[ImageName("doc.invoicein")]
	public class InvoiceIn :EntityBase {

		public InvoiceIn(Session session)
			: base(session) {
			// The uploaded file lives in a non-persistent property. Without this flag, choosing a
			// file alone would not mark the invoice as modified, so nothing would be saved.
			session.IsObjectModifiedOnNonPersistentPropertyChange = true;
			// The upload holder is never null after construction. OnLoaded writes into it without
			// checking.
			this.InvoiceFileUpload = new NPFileData();
			this.InvoiceInDetailCollection.CollectionChanged += InvoiceInDetailCollection_CollectionChanged;
			this.PaymentOutDetailCollection.CollectionChanged += PaymentOutDetailCollection_CollectionChanged; ;
			this.Changed += InvoiceIn_Changed;
		}
		void InvoiceIn_Changed(Object sender, ObjectChangeEventArgs e) {
			// Changes made while isRestrictedForEditing is set, changes with no property name and
			// changes on a deleted object leave the derived fields untouched.
			if (isRestrictedForEditing || Helpers.IsNullOrWhiteSpace(e.PropertyName) || this.IsDeleted) return;
			if (e.PropertyName == "Date") {
				DetermineTerm();
			}
			else if (e.PropertyName == "Contractor") {
				// NewValue is null when the contractor is cleared. Every default below is then
				// skipped, and DetermineTerm returns at once.
				Contractor newContractor = (Contractor)e.NewValue;
				DetermineTerm();
				// The currency is filled only when empty, so a currency already chosen survives a
				// contractor change. A tax, by contrast, is replaced whenever the new contractor
				// has a default for it, and kept when it has none.
				if (newContractor != null && newContractor.DefaultCurrency != null && this.Currency == null) {
					// This assignment raises Changed again, which looks up the rate for the new
					// currency.
					Currency = newContractor.DefaultCurrency;
				}
				if (newContractor != null && newContractor.DefaultTax1 != null) { Tax1 = newContractor.DefaultTax1; }
				if (newContractor != null && newContractor.DefaultTax2 != null) { Tax2 = newContractor.DefaultTax2; }
				if (newContractor != null && newContractor.DefaultTax3 != null) { Tax3 = newContractor.DefaultTax3; }
			}
			else if (e.PropertyName == "Currency") {
				DetectCurrencyRate();
			}
			else if (e.PropertyName == "AmountNet" || e.PropertyName == "Tax1" || e.PropertyName == "Tax2" || e.PropertyName == "Tax3") {
				CalculateTaxes();
			}
			else if (e.PropertyName == "Discount") {
				// The discount is rounded half away from zero. For example, AmountNet 200 with
				// Discount 5 gives AmountDiscount 10.00, and 333.33 at 1.5 gives 4.999995, rounded
				// to 5.00.
				AmountDiscount = Math.Round(AmountNet * Discount / 100, 2, MidpointRounding.AwayFromZero);
				CalculateTaxes();
			}
			else if (e.PropertyName == "AmountTax1" || e.PropertyName == "AmountTax2" || e.PropertyName == "AmountTax3") {
				CalculateAmount();
			}
			else if (e.PropertyName == "Amount" || e.PropertyName == "CurrencyRate") {
				CalculateAmountBase();
			}
			else if (e.PropertyName == "InvoiceType") {
				// Switching the type clears the field that belongs to the other kind of party.
				// Clearing Contractor re-enters this handler with a null contractor.
				if (InvoiceType == IncomingInvoiceType.External) {
					Contractor = null;
				}
				else if (InvoiceType == IncomingInvoiceType.FromContractor) {
					Party = string.Empty;
				}
			}
		}
		[NonPersistent]
		[XafDisplayName("Full number")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInReports(false)]
		[VisibleInDashboards(false)]
		public string Str {
			// The format string comes from the localized captions. Its placeholders receive the
			// number, the short date, the amount with two decimals and the currency name, which is
			// null when there is no currency.
			get {
				return string.Format(CaptionHelper.GetLocalizedText(@"Captions\doc", "InvoiceInStr"), Number, Date.ToString("d"), Amount.ToString("n2"), Currency == null ? null : Currency.Name);
			}
		}

		#region Fields

		/// <summary>
		/// A new date recomputes the payment term from the contractor's default rule.
		/// </summary>
		private DateTime fDate;
		public DateTime Date {
			get { return fDate; }
			set { SetPropertyValue("Date", ref fDate, value); }
		}
		private string fNumber;
		[RuleRequiredField]
		public string Number {
			get { return fNumber; }
			set { SetPropertyValue("Number", ref fNumber, value); }
		}
		/// <summary>
		/// Stays null unless a contractor is set, because DetermineTerm fills it only then. The
		/// user may still overwrite it afterwards.
		/// </summary>
		private DateTime? fTerm;
		[XafDisplayName("Payment term")]
		public DateTime? Term {
			get { return fTerm; }
			set { SetPropertyValue("Term", ref fTerm, value); }
		}
		/// <summary>
		/// ImmediatePostData sends an edit to the handler at once, so the opposite party field is
		/// cleared while the view is still open.
		/// </summary>
		private IncomingInvoiceType fInvoiceType;
		[XafDisplayName("Invoice type")]
		[ImmediatePostData]
		public IncomingInvoiceType InvoiceType {
			get { return fInvoiceType; }
			set { SetPropertyValue("InvoiceType", ref fInvoiceType, value); }
		}
		private Contractor fContractor;
		[XafDisplayName("Contractor")]
		[Association]
		public Contractor Contractor {
			get { return fContractor; }
			set { SetPropertyValue("Contractor", ref fContractor, value); }
		}
		/// <summary>
		/// A free-text party, cleared when the type becomes Internal.
		/// </summary>
		private string fParty;
		[XafDisplayName("Party")]
		[EditorAlias("InvoicePartyEditor")]
		public string Party {
			get { return fParty; }
			set { SetPropertyValue("Party", ref fParty, value); }
		}
		private Currency fCurrency;
		[Association]
		public Currency Currency {
			get { return fCurrency; }
			set { SetPropertyValue("Currency", ref fCurrency, value); }
		}
		/// <summary>
		/// Edited in the UI. It receives the stored file in OnLoaded, and DoTransactions turns new
		/// content into an InternalFileAttachment.
		/// </summary>
		private NPFileData fInvoiceFileUpload;
		[NonPersistent]
		[XafDisplayName("Invoice file")]
		[VisibleInDashboards(false)]
		[VisibleInReports(false)]
		[VisibleInListView(false)]
		public NPFileData InvoiceFileUpload {
			get { return fInvoiceFileUpload; }
			set { SetPropertyValue("InvoiceFileUpload", ref fInvoiceFileUpload, value); }
		}
		private InternalFileAttachment fInvoiceFile;
		[XafDisplayName("Invoice file")]
		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		[VisibleInDashboards(false)]
		[VisibleInReports(false)]
		[VisibleInLookupListView(false)]
		[Association(@"Attachments-InvoicesIn")]
		[NonCloneable]
		public InternalFileAttachment InvoiceFile {
			get { return fInvoiceFile; }
			set { SetPropertyValue("InvoiceFile", ref fInvoiceFile, value); }
		}
		/// <summary>
		/// True only when the persisted attachment has non-empty content. An upload not yet saved
		/// through DoTransactions does not count.
		/// </summary>
		[XafDisplayName("File attached")]
		public bool FileAttached {
			get {
				if (InvoiceFile != null && InvoiceFile.File != null && InvoiceFile.File.Content != null && InvoiceFile.File.Content.Length > 0)
					return true;
				else
					return false;
			}
		}
		private string fNotes;
		[XafDisplayName("Notes")]
		[Size(2000)]
		public string Notes {
			get { return fNotes; }
			set { SetPropertyValue("Notes", ref fNotes, value); }
		}
		private string fNotesPayment;
		[XafDisplayName("Notes about payment")]
		[Size(2000)]
		public string NotesPayment {
			get { return fNotesPayment; }
			set { SetPropertyValue("NotesPayment", ref fNotesPayment, value); }
		}
		/// <summary>
		/// Set by CalculateAmountNet from the item lines or typed directly. Either way, the change
		/// recomputes all three tax amounts.
		/// </summary>
		private decimal fAmountNet;
		[XafDisplayName("Amount net")]
		public decimal AmountNet {
			get { return fAmountNet; }
			set { SetPropertyValue("AmountNet", ref fAmountNet, value); }
		}
		private decimal fDiscount;
		[XafDisplayName("Discount percent")]
		public decimal Discount {
			get { return fDiscount; }
			set { SetPropertyValue("Discount", ref fDiscount, value); }
		}
		private decimal fAmountDiscount;
		[XafDisplayName("Amount discount")]
		public decimal AmountDiscount {
			get { return fAmountDiscount; }
			set { SetPropertyValue("AmountDiscount", ref fAmountDiscount, value); }
		}
		private Tax fTax1;
		[Association(@"InvoiceIn-Tax1")]
		[XafDisplayName("Tax 1")]
		[ImmediatePostData]
		public Tax Tax1 {
			get { return fTax1; }
			set { SetPropertyValue("Tax1", ref fTax1, value); }
		}
		private decimal fAmountTax1;
		[XafDisplayName("Tax 1 amount")]
		public decimal AmountTax1 {
			get { return fAmountTax1; }
			set { SetPropertyValue("AmountTax1", ref fAmountTax1, value); }
		}
		private Tax fTax2;
		[Association(@"InvoiceIn-Tax2")]
		[XafDisplayName("Tax 2")]
		[ImmediatePostData]
		public Tax Tax2 {
			get { return fTax2; }
			set { SetPropertyValue("Tax2", ref fTax2, value); }
		}
		private decimal fAmountTax2;
		[XafDisplayName("Tax 2 amount")]
		public decimal AmountTax2 {
			get { return fAmountTax2; }
			set { SetPropertyValue("AmountTax2", ref fAmountTax2, value); }
		}
		private Tax fTax3;
		[Association(@"InvoiceIn-Tax3")]
		[XafDisplayName("Tax 3")]
		[ImmediatePostData]
		public Tax Tax3 {
			get { return fTax3; }
			set { SetPropertyValue("Tax3", ref fTax3, value); }
		}
		private decimal fAmountTax3;
		[XafDisplayName("Tax 3 amount")]
		[VisibleInListView(false)]
		public decimal AmountTax3 {
			get { return fAmountTax3; }
			set { SetPropertyValue("AmountTax3", ref fAmountTax3, value); }
		}
		/// <summary>
		/// Changing it directly, or through CalculateAmount, recomputes AmountBase and then
		/// AmountPaid and AmountDue.
		/// </summary>
		private decimal fAmount;
		public decimal Amount {
			get { return fAmount; }
			set { SetPropertyValue("Amount", ref fAmount, value); }
		}
		/// <summary>
		/// Filled by DetectCurrencyRate when the currency changes. A manual edit reaches the
		/// handler at once and recomputes AmountBase.
		/// </summary>
		private decimal fCurrencyRate;
		[XafDisplayName("Currency rate")]
		[ImmediatePostData]
		[EditorAlias("CurrencyRateEditor")]
		public decimal CurrencyRate {
			get { return fCurrencyRate; }
			set { SetPropertyValue("CurrencyRate", ref fCurrencyRate, value); }
		}
		private decimal fAmountBase;
		[XafDisplayName("Amount (base cur)")]
		public decimal AmountBase {
			get { return fAmountBase; }
			set { SetPropertyValue("AmountBase", ref fAmountBase, value); }
		}
		/// <summary>
		/// Always recomputed by CalculateAmountDue as the sum of the payment lines in invoice
		/// currency.
		/// </summary>
		private decimal fAmountPaid;
		[XafDisplayName("Paid")]
		public decimal AmountPaid {
			get { return fAmountPaid; }
			set { SetPropertyValue("AmountPaid", ref fAmountPaid, value); }
		}
		/// <summary>
		/// Amount minus AmountPaid. It goes negative when payments exceed the total.
		/// </summary>
		private decimal fAmountDue;
		[XafDisplayName("Due")]
		public decimal AmountDue {
			get { return fAmountDue; }
			set { SetPropertyValue("AmountDue", ref fAmountDue, value); }
		}
		#endregion

		#region Collections
		[Association, XafDisplayName("Invoice items"), Aggregated, VisibleInDashboards(false)]
		public XPCollection<InvoiceInDetail> InvoiceInDetailCollection {
			get { return GetCollection<InvoiceInDetail>("InvoiceInDetailCollection"); }
		}
		[Association, XafDisplayName("Payments"), Browsable(false), VisibleInDashboards(false)]
		public XPCollection<PaymentOutDetail> PaymentOutDetailCollection {
			get { return GetCollection<PaymentOutDetail>("PaymentOutDetailCollection"); }
		}
		[Association, Aggregated, VisibleInDashboards(false)]
		[XafDisplayName("Book (earnings)")]
		public XPCollection<RegMutualExchange> RegMutualExchangeCollection {
			get { return GetCollection<RegMutualExchange>("RegMutualExchangeCollection"); }
		}
		[Association, Aggregated, VisibleInDashboards(false)]
		[XafDisplayName("Book (mutual exchanges)")]
		public XPCollection<RegEarning> RegEarningCollection {
			get { return GetCollection<RegEarning>("RegEarningCollection"); }
		}
		#endregion

		#region Non-Pesistent Collections
		/// <summary>
		/// Rebuilt on every read. Payment lines without a payment are skipped, and a payment split
		/// over several lines appears once.
		/// </summary>
		[NonPersistent]
		[XafDisplayName("Linked payments")]
		[VisibleInDashboards(false)]
		public List<PaymentOut> LinkedPayments {
			get { return PaymentOutDetailCollection.Where(x => x.PaymentOut != null).Select(x => x.PaymentOut).Distinct().ToList(); }
		}
		#endregion

		/// <summary>
		/// Runs only for newly created invoices. Setting Date here raises Changed, but no term is
		/// set yet because no contractor exists.
		/// </summary>
		public override void AfterConstruction() {
			Date = DateTime.Now;
			PermissionPolicyUserEvvavo u = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
			if (u != null && (u.IsUserInRole("Vendor") && u.Contractor != null)) {
				// The contractor is fetched again by key in this invoice's session, since XPO
				// references must belong to the same session as the object. Setting it applies the
				// contractor's term, currency and tax defaults.
				this.Contractor = this.Session.GetObjectByKey<Contractor>(u.Contractor.Id);
			}
		}
		/// <summary>
		/// For example, an invoice dated the 15th of a month with 10 days gets a term on the 25th
		/// under DaysFromInvoiceDate. Under MonthDay the term is the 11th of the next month, and
		/// under SecondMonthDay the 11th of the month after that. Any other rule leaves Term
		/// unchanged.
		/// </summary>
		private void DetermineTerm() {
			if (Contractor == null) return;
			DateTime defaultDate = new DateTime(Date.Year, Date.Month, 1);
			if (Contractor.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.DaysFromInvoiceDate) {
				Term = Date.AddDays(Contractor.DefaultInvoiceDueDateDays);
			}
			else if (Contractor.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.MonthDay) {
				DateTime tempDate = defaultDate.AddMonths(1);
				// Rebuilds the first day of the following month. Taking the year from tempDate
				// carries a December invoice into January of the next year.
				tempDate = new DateTime(tempDate.Year, defaultDate.AddMonths(1).Month, 1);
				Term = tempDate.AddDays(Contractor.DefaultInvoiceDueDateDays);
			}
			else if (Contractor.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.SecondMonthDay) {
				DateTime tempDate = defaultDate.AddMonths(2);
				tempDate = new DateTime(tempDate.Year, defaultDate.AddMonths(2).Month, 1);
				Term = tempDate.AddDays(Contractor.DefaultInvoiceDueDateDays);
			}
		}
		/// <summary>
		/// Copies the stored content array and name into the holder. DoTransactions later compares
		/// the holder's array with the stored one to detect a new upload.
		/// </summary>
		protected override void OnLoaded() {
			base.OnLoaded();
			if (InvoiceFile != null) {
				InvoiceFileUpload.Content = InvoiceFile.File.Content;
				InvoiceFileUpload.FileName = InvoiceFile.File.FileName;
			}
		}

		#region Calculations
		/// <summary>
		/// Sums the line amounts, giving 0 for an empty item list. Setting AmountNet starts the tax
		/// and total chain.
		/// </summary>
		public void CalculateAmountNet() {
			AmountNet = InvoiceInDetailCollection.Sum(x => x.Amount);
		}
		/// <summary>
		/// Each tax is computed independently on the same base, with 2 passed as the number of
		/// decimals, and a missing tax yields zero. The total is then rebuilt.
		/// </summary>
		private void CalculateTaxes() {
			decimal tempBase = this.AmountNet + this.AmountDiscount;
			if (Tax1 != null) { AmountTax1 = Tax1.CalculateTaxAmount(tempBase, 2); }
			else AmountTax1 = decimal.Zero;
			if (Tax2 != null) { AmountTax2 = Tax2.CalculateTaxAmount(tempBase, 2); }
			else AmountTax2 = decimal.Zero;
			if (Tax3 != null) { AmountTax3 = Tax3.CalculateTaxAmount(tempBase, 2); }
			else AmountTax3 = decimal.Zero;
			CalculateAmount();
		}
		/// <summary>
		/// Sums net, discount and all three taxes, rounded half away from zero to 2 decimals. It
		/// then continues to the base-currency amount and the due amount.
		/// </summary>
		private void CalculateAmount() {
			Amount = Math.Round(AmountNet + AmountDiscount + AmountTax1 + AmountTax2 + AmountTax3, 2, MidpointRounding.AwayFromZero);
			CalculateAmountBase();
		}
		/// <summary>
		/// Reacts only to adding and removing payment lines. Editing the amount of an existing line
		/// does not recompute AmountPaid here.
		/// </summary>
		void PaymentOutDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e) {
			if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd || e.CollectionChangedType == XPCollectionChangedType.AfterRemove) {
				CalculateAmountDue();
			}
		}
		void InvoiceInDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e) {
			if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd || e.CollectionChangedType == XPCollectionChangedType.AfterRemove) {
				CalculateAmountNet();
			}
		}
		/// <summary>
		/// For example, Amount 500 with payment lines of 200 and 150 gives AmountPaid 350 and
		/// AmountDue 150. With no payment lines, AmountDue equals Amount.
		/// </summary>
		public void CalculateAmountDue() {
			AmountPaid = this.PaymentOutDetailCollection.Sum(x => x.AmountInvoiceCurrency);
			AmountDue = this.Amount - this.AmountPaid;
		}
		/// <summary>
		/// The rate is looked up for the invoice Date and the currency. With no currency, the
		/// previous rate stays, and assigning a rate recomputes AmountBase.
		/// </summary>
		public void DetectCurrencyRate() {
			if (Currency != null) {
				CurrencyRate = Helpers.GetCurrencyRateById(Session, Date, Currency.Id);
			}
		}
		/// <summary>
		/// For example, Amount 100.00 at rate 1.23456 gives 123.456, stored as 123.46.
		/// </summary>
		private void CalculateAmountBase() {
			int decimals = 2;
			AmountBase = Math.Round(Amount * CurrencyRate, decimals, MidpointRounding.AwayFromZero);
			CalculateAmountDue();
		}
		#endregion

		#region Transactions

		/// <summary>
		/// Deletes the previous earning and mutual-exchange entries first, so saving the invoice
		/// again replaces them rather than adding duplicates.
		/// </summary>
		public override void DoTransactions() {
			if (this.RegEarningCollection.Any()) Session.Delete(this.RegEarningCollection);
			if (this.RegMutualExchangeCollection.Any()) Session.Delete(this.RegMutualExchangeCollection);
			// An earning entry is written only under invoice-based accounting and only for a
			// positive total. It is booked with negated amounts and linked to a predefined expense
			// type when that type exists.
			if (SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.InvoiceBased) {
				if (Amount > 0) {
					RegEarning regEarning = new RegEarning(this.Session) {
						Id = Guid.NewGuid(),
						Date = this.Date,
						InvoiceIn = this,
						Amount = -this.Amount,
						Currency = this.Currency,
						AmountBase = -this.AmountBase,
					};
					// QueryInTransaction also sees objects created or changed in the current unit
					// of work, not only committed rows.
					ExpenseType exp = Session.QueryInTransaction<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationExpense);
					if (exp != null) regEarning.ExpenseIncomeType = exp;
					this.RegEarningCollection.Add(regEarning);
				}
			}
			// The mutual-exchange entry is written under every method except Cash. It records the
			// full amount against the contractor.
			if (SessionParametersUser.EarningAccountingMethod != EarningAccountingMethod.PaymentBased) {
				RegMutualExchange regMutualExchange = new RegMutualExchange(this.Session) {
					Id = Guid.NewGuid(),
					Date = this.Date,
					InvoiceIn = this,
					Contractor = this.Contractor,
					Amount = this.Amount,
					Currency = this.Currency,
					AmountBase = this.AmountBase,
					PartyType = PartyType.Contractor,
				};
				this.RegMutualExchangeCollection.Add(regMutualExchange);
			}
			// Each distinct assignment referenced by the item lines recomputes its paid amount
			// once, even when several lines point to it.
			foreach (TranslationAssignment assignment in InvoiceInDetailCollection.Where(x => x.TranslationAssignment != null).Select(x => x.TranslationAssignment).Distinct().ToList()) {
				assignment.CalculateAmountPaid();
			}
			if (InvoiceFileUpload != null && InvoiceFileUpload.Content != null && InvoiceFileUpload.Content.Length > 0) {
				// The content arrays are compared by reference, not byte by byte. After OnLoaded
				// the holder shares the stored array, so an unchanged file creates no new
				// attachment, while any fresh upload does.
				if (InvoiceFile == null || InvoiceFile.File == null || InvoiceFileUpload.Content != InvoiceFile.File.Content) {
					InternalFileAttachment att = new InternalFileAttachment(Session);
					FileData fileData = new FileData(Session);
					fileData.Content = InvoiceFileUpload.Content;
					fileData.FileName = InvoiceFileUpload.FileName;
					att.File = fileData;
					// The new attachment gets the predefined invoice file type and the current
					// time, then replaces the invoice's attachment reference.
					att.FileType = Session.GetObjectByKey<FileType>(PredefinedData.IdFileTypeInvoice);
					att.Date = DateTime.Now;
					InvoiceFile = att;
				}
			}
		}
		protected override void OnDeleting() {
			// The distinct payments are collected before their lines are deleted, because
			// afterwards they can no longer be reached through this collection.
			List<PaymentOut> linkedPayments = this.PaymentOutDetailCollection.Where(x => x.PaymentOut != null).Select(x => x.PaymentOut).Distinct().ToList();
			this.Session.Delete(this.PaymentOutDetailCollection);
			if (linkedPayments != null) {
				foreach (PaymentOut ipo in linkedPayments) {
					// Each payment recomputes its undistributed amount once its lines to this
					// invoice are gone.
					ipo.CalculateAmountUndistributed();
				}
			}
			// Notifications pointing to this invoice are deleted along with it.
			List<MyNotification> notifications = Session.Query<MyNotification>().Where(x => x.InvoiceIn == this).ToList();
			if (notifications.Any()) Session.Delete(notifications);
		}
		#endregion
	}
}

/*
 * Represents a line billed to a client for a translation job. A rate from the customer's default
 * price list is adjusted by a percentage discount or markup into RateWithDiscountMarkup. That rate
 * is multiplied by Quantity and rounded into Amount, which is pushed up to the job's total. The
 * Changed handler chains the steps: work type to default unit and rate, unit to rate, rate or
 * discount to adjusted rate, adjusted rate or quantity to amount, and amount to job recalculation.
 * New lines start with the unit of the first User record the query returns. Report-only properties
 * add up to two taxes from the customer, and the first tax falls back to that user's default.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
	[DefaultListViewOptions(true, NewItemRowPosition.Top), VisibleInReports(true), VisibleInDashboards(true)]
	[XafDisplayName("Translation job receivable"), FriendlyKeyProperty("Sort"), XafDefaultProperty("Str"), ImageName("doc.receivable")]
	public class TranslationJobReceivable : EntityBase
	{
		/// <summary>
		/// Same lookup as for payables, but keyed on the customer. It uses the job's fuzzy scheme,
		/// or the customer's default fuzzy type set when the job has none.
		/// </summary>
		public void DetectRate()
		{
			if (TranslationJob == null) { return; }

			if (Unit != null && Unit.FlatRate)
			{
				Rate = 1;
			}
			else
			{
				try
				{
          var fuzzy = TranslationJob.FuzzyScheme ?? TranslationJob.Customer?.DefaultFuzzyTypeSet;
          var rate = Helpers.Helpers.GetCustomerDefaultRate(Session, TranslationJob.Customer, TranslationJob.Currency, fuzzy, null, Unit, WorkType, TranslationJob.LanguageCombination, TranslationJob.Field, TranslationJob.Date);
					if (rate != null)
					{
						Rate = rate.Value;
					}
				}
				catch { }
			}
		}

		private void CalculateRateWithDiscount()
		{
			// Negative percentages discount and positive ones mark up. Example: Rate 0.10 with -10
			// gives 0.09, and with +15 gives 0.115. With 0 the result equals Rate.
			RateWithDiscountMarkup = Rate + Rate * DiscountMarkup / 100;
			CalculateAmount();
		}

		public void CalculateAmount()
		{
			// The adjusted rate is used only when it is positive. A zero or negative result, such
			// as from a -100 % discount, falls back to the plain Rate.
			var rate = Rate;
			if (RateWithDiscountMarkup > 0)
			{
				rate = RateWithDiscountMarkup;
			}

			// For a flat-rate unit, Amount is the rate itself, with no Quantity factor and no
			// rounding.
			if (Unit != null && Unit.FlatRate)
			{
				Amount = rate;
				return;
			}

			var round = 2;
			if (TranslationJob != null && TranslationJob.Customer != null)
			{
				round = TranslationJob.Customer.Round;
			}
			// Example: 0.09 × 2,345 at 2 digits gives 211.05.
			Amount = Math.Round(rate * Quantity, round, MidpointRounding.AwayFromZero);

			if (TranslationJob != null)
			{
				TranslationJob.CalculateAmount();
			}
		}

		public override void AfterConstruction()
		{
			// Takes the first User the query returns, with no ordering. Setting Unit raises
			// Changed, but DetectRate returns at once because no job is set yet.
			var user = new XPQuery<User>(Session).FirstOrDefault();
			if (user != null)
			{
				if (user.DefaultUnit != null)
				{
					Unit = user.DefaultUnit;
				}
			}
		}

		#region NonPersistent
		/// <summary>
		/// Builds the display text like the payable's, with the work type name added after the sort
		/// number.
		/// </summary>
		[VisibleInReports(false), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		public string Str
		{
			get
			{
				var list = new List<string>();
				if (TranslationJob != null)
				{
					list.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationJob") + " " + TranslationJob.Number);
				}
				if (Sort > 0)
				{
					list.Add("#" + Sort);
				}
				if (WorkType != null)
				{
					list.Add(WorkType.Name);
				}
				if (Quantity > 0)
				{
					list.Add(Quantity.ToString("n2"));
				}
				if (Unit != null)
				{
					list.Add(Unit.Name);
				}
				return string.Join(" / ", list);
			}
		}

		[NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 1 name")]
		public virtual string Tax1Name
		{
			get
			{
				// Tries the customer's first default tax, then the first user's default tax, and
				// otherwise returns an empty string, matching the source the Tax amount uses.
				if (TranslationJob?.Customer?.DefaultTax1 != null)
				{
					return TranslationJob.Customer.DefaultTax1.Name;
				}

				var user = new XPQuery<User>(Session).FirstOrDefault();
				if (user?.DefaultTax != null)
				{
					return user.DefaultTax.Name;
				}
				return string.Empty;
			}
		}

		[NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 1 amount")]
		public virtual decimal Tax
		{
			get
			{
				// Rounding digits come from the customer's Round, or 2 without a customer. The tax
				// is computed on Amount. The user's default tax is also used when the job has no
				// customer.
				if (TranslationJob == null) { return 0; }
				var round = (short)2;
				if (TranslationJob.Customer != null)
				{
					round = TranslationJob.Customer.Round;
					if (TranslationJob.Customer.DefaultTax1 != null)
					{
						return TranslationJob.Customer.DefaultTax1.CalculateTaxAmount(Amount, round);
					}
				}
				var user = new XPQuery<User>(Session).FirstOrDefault();
				if (user != null && user.DefaultTax != null)
				{
					return user.DefaultTax.CalculateTaxAmount(Amount, round);
				}
				return 0;
			}
		}

		[NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 2 name")]
		public virtual string Tax2Name
		{
			get
			{
				if (TranslationJob?.Customer?.DefaultTax2 != null)
				{
					return TranslationJob.Customer.DefaultTax2.Name;
				}
				return string.Empty;
			}
		}

		[NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 2 amount")]
		public virtual decimal Tax2
		{
			get
			{
				// Unlike Tax, there is no fallback to the user's default tax; without a customer
				// second tax the result is 0.
				if (TranslationJob == null) { return 0; }
				var round = (short)2;
				if (TranslationJob.Customer != null)
				{
					round = TranslationJob.Customer.Round;
					if (TranslationJob.Customer.DefaultTax2 != null)
					{
						return TranslationJob.Customer.DefaultTax2.CalculateTaxAmount(Amount, round);
					}
				}
				return 0;
			}
		}

		[NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true)]
		[XafDisplayName("Amount with default tax")]
		public virtual decimal AmountWithTax
		{
			// Amount plus both taxes; each tax is 0 when its source is missing.
			get { return Amount + Tax + Tax2; }
		}
		#endregion

		#region Properties

		[Association, RuleRequiredField, XafDisplayName("Translation job")]
		public TranslationJob TranslationJob
		{
			get => fTranslationJob;
			set
			{
				SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value);
				// Sort is numbered only on interactive assignment, so the stored Sort survives
				// loading and saving.
				if (value != null && !IsLoading && !IsSaving)
				{
					Sort = TranslationJob.TranslationJobReceivableCollection.Count;
				}
			}
		}
		private TranslationJob fTranslationJob;

		public int Sort
		{
			get => fSort;
			set => SetPropertyValue(nameof(Sort), ref fSort, value);
		}
		private int fSort;

		[Association, RuleRequiredField, XafDisplayName("Work type")]
		public WorkingType WorkType
		{
			get => fWorkType;
			set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
		}
		private WorkingType fWorkType;

		[Association, RuleRequiredField]
		public Unit Unit
		{
			get => fUnit;
			set => SetPropertyValue(nameof(Unit), ref fUnit, value);
		}
		private Unit fUnit;

		[XafDisplayName("Price")]
		public decimal Rate
		{
			get => fRate;
			set => SetPropertyValue(nameof(Rate), ref fRate, value);
		}
		private decimal fRate;

		[XafDisplayName("Discount/markup")]
		public decimal DiscountMarkup
		{
			get => fDiscountMarkup;
			set => SetPropertyValue(nameof(DiscountMarkup), ref fDiscountMarkup, value);
		}
		private decimal fDiscountMarkup;

		[XafDisplayName("Rate with discount/markup")]
		public decimal RateWithDiscountMarkup
		{
			get => fRateWithDiscountMarkup;
			set => SetPropertyValue(nameof(RateWithDiscountMarkup), ref fRateWithDiscountMarkup, value);
		}
		private decimal fRateWithDiscountMarkup;

		public decimal Quantity
		{
			get => fQuantity;
			set => SetPropertyValue(nameof(Quantity), ref fQuantity, value);
		}
		private decimal fQuantity;

		public decimal Amount
		{
			get => fAmount;
			set => SetPropertyValue(nameof(Amount), ref fAmount, value);
		}
		private decimal fAmount;

		[Size(1000)]
		public string Notes
		{
			get => fNotes;
			set => SetPropertyValue(nameof(Notes), ref fNotes, value);
		}
		private string fNotes;

		#endregion

		public TranslationJobReceivable(DevExpress.Xpo.Session session) : base(session)
		{
			Changed += TranslationJobReceivable_Changed;
		}

		private void TranslationJobReceivable_Changed(object sender, ObjectChangeEventArgs e)
		{
			if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) { return; }

			if (e.PropertyName == $"{nameof(this.WorkType)}")
			{
				// A default unit is filled in only when none is set. That assignment runs the Unit
				// branch below, which may set Quantity and detect the rate, before DetectRate runs
				// again here.
				if (e.NewValue != null && Unit == null)
				{
					Unit = WorkType.DefaultUnit;
				}
				DetectRate();
			}
			else if (e.PropertyName == $"{nameof(this.Unit)}")
			{
				if (e.NewValue != null)
				{
					if (Unit.FlatRate)
					{
						Quantity = 1;
					}
					DetectRate();
				}
			}
			else if (e.PropertyName == $"{nameof(this.Rate)}" || e.PropertyName == $"{nameof(this.DiscountMarkup)}")
			{
				// A Rate change recomputes the adjusted rate. A new RateWithDiscountMarkup then
				// raises its own Changed, so the amount is reached from both paths.
				CalculateRateWithDiscount();
			}
			else if (e.PropertyName == $"{nameof(this.RateWithDiscountMarkup)}" || e.PropertyName == $"{nameof(this.Quantity)}")
			{
				CalculateAmount();
			}
			else if (e.PropertyName == $"{nameof(this.Amount)}")
			{
				if (TranslationJob != null)
				{
					TranslationJob.CalculateAmount();
				}
			}
		}
	}
}

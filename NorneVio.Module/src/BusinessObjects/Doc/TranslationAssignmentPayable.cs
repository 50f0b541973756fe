/*
 * Represents a line of what is owed to a contractor for a translation assignment. Work type, unit,
 * rate and quantity produce a rounded amount, which is then pushed up to the assignment's total.
 * The Changed handler chains these steps: choosing an assignment sets Sort and a default unit, and
 * choosing a work type or unit looks up a rate. A rate or quantity change recalculates Amount, and
 * an Amount change makes the assignment recalculate. Each setter raises Changed again, so one edit
 * can cascade through several steps; for example, a new Unit can set Quantity and Rate.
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
  [XafDisplayName("Translation assignment payable"), FriendlyKeyProperty("Sort"), XafDefaultProperty("Str"), ImageName("doc.receivable")]
  public class TranslationAssignmentPayable : EntityBase
	{
		/// <summary>
		/// A flat-rate unit always gets Rate 1. Otherwise the contractor's default rate is looked
		/// up by the assignment's currency, fuzzy kit, unit, work type, language combination, field
		/// and date. Rate keeps its old value when no rate is found or the lookup throws.
		/// </summary>
		public void DetectRate()
		{
      if (TranslationAssignment == null) { return; }
      if (TranslationAssignment != null && Unit != null && Unit.FlatRate)
      {
        Rate = 1;
      }
      else
      {
        try
        {
          var rate = Helpers.Helpers.GetContractorDefaultRate(Session, TranslationAssignment.Contractor, TranslationAssignment.Currency, Helpers.Helpers.DetectDefaultFuzzyKit(TranslationAssignment, Session), null, Unit, WorkType, TranslationAssignment.TranslationJob?.LanguageCombination, TranslationAssignment.TranslationJob?.Field, TranslationAssignment.Date);
          if (rate != null)
          {
            Rate = rate.Value;
          }
        }
        catch { }
      }
		}

		/// <summary>
		/// A flat-rate unit leaves Amount as entered and returns before the assignment is notified.
		/// Otherwise Amount is Rate times Quantity, rounded to the customer's Round digits (2 when
		/// there is no customer) with midpoints away from zero. Example: 0.125 × 1,234 = 154.25,
		/// which stays 154.25 at 2 digits and becomes 154.3 at 1 digit.
		/// </summary>
		public void CalculateAmount()
		{
			if (Unit != null && Unit.FlatRate) { return; }

			var round = 2;
			if(TranslationAssignment != null && TranslationAssignment.TranslationJob != null && TranslationAssignment.TranslationJob.Customer != null)
			{
				round = TranslationAssignment.TranslationJob.Customer.Round;
			}
			Amount = Math.Round(Rate * Quantity, round, MidpointRounding.AwayFromZero);

			if (TranslationAssignment != null)
			{
				TranslationAssignment.CalculateAmount();
			}
		}

    [VisibleInReports(false), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public string Str
    {
      get
      {
        var list = new List<string>();
        if(TranslationAssignment != null)
        {
          list.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationAssignment") + " " + TranslationAssignment.Number);
        }
        if(Sort > 0)
        {
          list.Add("#" + Sort);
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

    #region Properties

    [Association, RuleRequiredField, XafDisplayName("Translation assignment")]
		public TranslationAssignment TranslationAssignment
    {
      get => fTranslationAssignment;
      set => SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value);
    }
    private TranslationAssignment fTranslationAssignment;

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

		public TranslationAssignmentPayable(DevExpress.Xpo.Session session) : base(session)
		{
			Changed += TranslationAssignmentPayable_Changed;
		}

		private void TranslationAssignmentPayable_Changed(object sender, ObjectChangeEventArgs e)
		{
			if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) { return; }
			
			if (e.PropertyName == $"{nameof(this.TranslationAssignment)}")
			{
				if(this.TranslationAssignment != null)
				{
					// The line is numbered by how many payable lines the assignment holds at the
					// moment this one is attached.
					Sort = this.TranslationAssignment.TranslationAssignmentPayableCollection.Count;
					// Unit is replaced only when the contractor has a default unit; otherwise the
					// current unit stays.
					if(this.TranslationAssignment.Contractor != null && this.TranslationAssignment.Contractor.DefaultUnit != null)
					{
						Unit = this.TranslationAssignment.Contractor.DefaultUnit;
					}
				}
			}
			else if(e.PropertyName == $"{nameof(this.WorkType)}")
			{
				// Clearing the work type leaves Rate and Amount unchanged.
				if(e.NewValue != null)
				{
					DetectRate();
				}
			}
			else if (e.PropertyName == $"{nameof(this.Unit)}")
			{
				if (e.NewValue != null)
				{
          // A flat-rate unit forces Quantity 1, and DetectRate then sets Rate to 1.
          if (Unit.FlatRate)
          {
            Quantity = 1;
          }
					DetectRate();
				}
			}
			else if (e.PropertyName == $"{nameof(this.Rate)}" || e.PropertyName == $"{nameof(this.Quantity)}")
			{
				CalculateAmount();
			}
			else if (e.PropertyName == $"{nameof(this.Amount)}")
			{
				// Amount changes also come from CalculateAmount itself, so the assignment total
				// follows every recalculated line.
				if (TranslationAssignment != null)
				{
					TranslationAssignment.CalculateAmount();
				}
			}
		}
	}
}

/*
 * Records how much of a translation assignment's amount a supplier invoice line covers. Choosing
 * an assignment fills Amount with the assignment amount minus the Amount values already on that
 * assignment's invoice lines. Any change to Amount makes the parent invoice recompute its net
 * amount. Both reactions run from the Changed handler subscribed in the constructor. They are
 * skipped while editing is restricted, for deleted objects, and for events without a property
 * name.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
  [XafDisplayName("Invoice incoming item")]
  public class InvoiceInDetail : EntityBase
	{
		public InvoiceInDetail(DevExpress.Xpo.Session session) : base(session)
		{
		  Changed += InvoiceInDetail_Changed;
		}

		private void InvoiceInDetail_Changed(object sender, ObjectChangeEventArgs e)
		{
			if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) { return; }

			if (e.PropertyName == $"{nameof(this.TranslationAssignment)}" && e.NewValue != null)
			{
				// Example: an assignment of 500 whose invoice lines already total 300 gives 200.
				// Because this is a setter, the new Amount raises Changed again and reaches the
				// branch below, so the invoice is recalculated too.
				Amount = TranslationAssignment.Amount - TranslationAssignment.InvoiceInDetailCollection.Where(x => x != this).Sum(x => x.Amount);
			}
			else if (e.PropertyName == $"{nameof(this.Amount)}" && Invoice != null)
			{
				Invoice.CalculateAmountNet();
			}
		}

		#region Properties

		[Association, XafDisplayName("Invoice"), RuleRequiredField]
		public InvoiceIn Invoice
		{
			get => fInvoice;
			set => SetPropertyValue(nameof(Invoice), ref fInvoice, value);
		}
		private InvoiceIn fInvoice;

		/// <summary>
		/// The lookup offers only assignments whose Contractor matches the Contractor of this
		/// line's invoice.
		/// </summary>
		[Association, XafDisplayName("Assignment"), DataSourceCriteria(@"Contractor='@This.Invoice.Contractor'")]
		public TranslationAssignment TranslationAssignment
		{
			get => fTranslationAssignment; set => SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value);
		}
		private TranslationAssignment fTranslationAssignment;

    [XafDisplayName("Description")]
    [Size(1000)]
    public string Description
    {
      get => fDescription;
      set => SetPropertyValue(nameof(Description), ref fDescription, value);
    }
    private string fDescription;

    public decimal Amount
    {
      get => fAmount;
      set => SetPropertyValue(nameof(Amount), ref fAmount, value);
    }
    private decimal fAmount;

		#endregion
	}
}

/*
 * Backs a batch invoicing screen. ReadInitialData loads the saved PDF folder and flag and sets a
 * year-end limit date. FillData queries sent translation jobs that are not fully invoiced, up to
 * that date, and turns each customer and currency pair into one NPBatchInvoicingEntry row.
 * SaveSettings writes the folder and flag back. FillData reads through the object space that XAF
 * passes in through IObjectSpaceLink, so it works only after that link is set, and every setter
 * raises PropertyChanged so bound editors refresh.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
	[DomainComponent()]
	[ImageName("other.batchinvoicing")]
	[XafDisplayName("Batch invoicing")]
	public class NPBatchInvoicing:IObjectSpaceLink,IXafEntityObject,INotifyPropertyChanged
	{
		private IObjectSpace objectSpace;

		private DateTime fInvoiceDate;

        private DateTime? fLimitDate;

        private bool fGeneratePDF;

        private String fFilePath;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		public NPBatchInvoicing()
		{
			// The invoice date defaults to today. The list starts empty, so FillData's Clear never
			// meets null.
			this.InvoiceDate=DateTime.Today;
			this.JobCollection=new List<NPBatchInvoicingEntry>();
		}

		[DevExpress.ExpressApp.Data.Key()]
		[Browsable(false)]
		public Int32 ID { get; set; }

		[XafDisplayName("Date of invoices to create")]
		public DateTime InvoiceDate
		{
			get {return fInvoiceDate;}
			set 
			{
				fInvoiceDate=value;
				OnPropertyChanged("InvoiceDate");
			}
		}

        [XafDisplayName("Limit included jobs by date")]
        public DateTime? LimitDate
        {
            get {return fLimitDate ;}
            set 
            {
                fLimitDate = value;
                OnPropertyChanged("LimitDate");
            }
        }

        [XafDisplayName("Generate PDF files")]
        public Boolean GeneratePDF
        {
            get { return fGeneratePDF; }
            set
            {
                fGeneratePDF = value;
                OnPropertyChanged("GeneratePDF");
            }
        }

        [EditorAlias("FolderBrowseEditor")]
        [XafDisplayName("Folder to save generated PDF files")]
        public String FilePath
        {
            get { return fFilePath; }
            set
            {
                fFilePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        [XafDisplayName("The following invoices will be created. You can delete unneeded rows and adjust payment term for each invoice:")]
		public List<NPBatchInvoicingEntry> JobCollection { get; set; }

		public void ReadInitialData()
		{
            // Falls back to c:\ and to no PDF generation when nothing is stored yet. Each call
            // resets LimitDate to 31 December of the current year.
            this.FilePath = NorneVio.Module.BusinessObjects.Other.AppSetting.GetStringValue("BatchInvoicingSaveDir", @"c:\");
            this.GeneratePDF = NorneVio.Module.BusinessObjects.Other.AppSetting.GetBoolValue("BatchInvoicingGeneratePDF", false);
            this.LimitDate = new DateTime(DateTime.Now.Year, 12, 31);
		}

		public void SaveSettings()
		{
			// Only the folder and the PDF flag persist; the dates and the generated rows are not
			// saved.
			NorneVio.Module.BusinessObjects.Other.AppSetting.SaveStringValue("BatchInvoicingSaveDir",this.FilePath);
            NorneVio.Module.BusinessObjects.Other.AppSetting.SaveBoolValue("BatchInvoicingGeneratePDF", this.GeneratePDF);
		}

		public void FillData()
		{
			// Clearing first makes FillData repeatable: calling it again after LimitDate changes
			// replaces the rows instead of appending to them.
			this.JobCollection.Clear();
			// The filter runs before ToArray and grouping runs in memory afterwards. With
			// LimitDate null the lifted comparison is false, so no job qualifies. Example: three
			// sent EUR jobs for one customer with amounts 100, 200 and 50 become one row with Jobs
			// 3 and Amount 350. A job's full Amount is summed even when part of it is already
			// invoiced.
			var jobs = from c in objectSpace.GetObjects<NorneVio.Module.BusinessObjects.Doc.TranslationJob>().Where(x=>x.Date<=LimitDate  && x.InvoicedAmount<x.Amount && x.Status==NorneVio.Module.BusinessObjects.Enums.ProjectStatus.Sent).ToArray()
				group c by new {c.Customer,c.Currency} into g
				select g;
			foreach (var job in jobs)
			{
				// Invoice.DetectTerm computes Term from DateTime.Now and the customer, not from
				// InvoiceDate, so editing InvoiceDate leaves Term unchanged.
				NPBatchInvoicingEntry row=new NPBatchInvoicingEntry
				{
					CustomerId=job.Key.Customer.Id,
					Customer=job.Key.Customer.Name,
					CurrencyId=job.Key.Currency.Id,
					Currency=job.Key.Currency.Name,
					Jobs=job.Count(),
					Amount=job.Sum(x=>x.Amount),
					Term= NorneVio.Module.BusinessObjects.Doc.Invoice.DetectTerm(DateTime.Now, job.Key.Customer)
				};
				this.JobCollection.Add(row);
			}
		}

		#region IXafEntityObject
		void IXafEntityObject.OnCreated()
		{}

		void IXafEntityObject.OnLoaded()
		{}

		void IXafEntityObject.OnSaving()
		{}
		#endregion


		#region IObjectSpaceLink
		IObjectSpace IObjectSpaceLink.ObjectSpace
		{
			get { return objectSpace; }
			set { objectSpace = value; }
		}
		#endregion

        #region Property Change Event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

using System;
using System.Linq;

namespace NorneVio.Module.Controllers.EInvoice.Ixmenix
{
    partial class SloveniaInvoiceController
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.ExpressApp.Actions.SimpleAction SloveniaGenerateInvoice;

        public SloveniaInvoiceController()
        {
            InitializeComponent();
            TargetObjectType = typeof(BusinessObjects.Doc.Invoice);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Hide
            if (!Helpers.SessionParametersUser.CompanyName.Contains("SAMPLE TRADING CO")&&!System.Diagnostics.Debugger.IsAttached)
            {
                Active["Hidden"] = false;
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void SloveniaGenerateInvoice_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            System.Collections.Generic.List<BusinessObjects.Doc.Invoice> invoices = new System.Collections.Generic.List<BusinessObjects.Doc.Invoice>();
            foreach (object obj in View.SelectedObjects)
            {
                BusinessObjects.Doc.Invoice ord = Helpers.Helpers.GetSelectedObjectByType<BusinessObjects.Doc.Invoice>(obj, ObjectSpace);
                if ((ord != null)&&(ord.Customer!=null))
                {
                    invoices.Add(ord);
                }
            }

            var user = ObjectSpace.GetObjects<BusinessObjects.User>().FirstOrDefault();
            if(user==null) { return; }

            // Package
            EInvoices.Ixmenix.Package package = new EInvoices.Ixmenix.Package();

            // Head
            package.Head = new EInvoices.Ixmenix.PackageHead();
            package.Head.Program = "EvvaVo";
            package.Head.ProgramVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            package.Head.ProgramAuthor = "John Sample";
            package.Head.VersionXML = "1.00";

            // Identification
            package.Identification = new EInvoices.Ixmenix.PackageIdentification();
            package.Identification.Company = user.CompanyName;
            package.Identification.Key = user.CompanyName;

            // Body
            package.Body = new EInvoices.Ixmenix.PackageDocument[invoices.Count];
            int j = 0;
            foreach(var i in invoices)
            {
                if (i.Customer == null) { continue; }

                EInvoices.Ixmenix.PackageDocument doc = new EInvoices.Ixmenix.PackageDocument();
                doc.DocumentType = EInvoices.Ixmenix.PackageDocumentDocumentType.IssuedInvoice;
                if(i.Customer.CountryRef != null && i.Customer.CountryRef.Name == user.Country)
                {
                    doc.Market = EInvoices.Ixmenix.TMarket.Domac;
                } else
                {
                    doc.Market = EInvoices.Ixmenix.TMarket.EU;
                }
                // The serializer writes an optional value only when its Specified flag is set.
                doc.MarketSpecified = true;
                doc.DocumentNumber = i.Number;
                doc.DocumentDate = i.Date;
                doc.DocumentDateSpecified = true;
                doc.ServGoodsDate = i.Date;
                doc.ServGoodsDateSpecified = true;
                doc.BalancePeriod = new EInvoices.Ixmenix.TBalancePeriod();
                doc.BalancePeriod.Month = i.Date.ToString("MM");
                doc.BalancePeriod.Year = i.Date.ToString("yyyy");
                doc.BookingDate = i.Date;
                doc.BookingDateSpecified = true;
                doc.DueDate = i.Term;
                doc.DueDateSpecified = true;
                doc.Partner = new EInvoices.Ixmenix.TPartner();
                doc.Partner.Code = i.Customer.Code;
                doc.Partner.Title1 = i.Customer.Name;
                doc.Partner.Address = i.Customer.Address;
                doc.Partner.Place = i.Customer.City;
                doc.Partner.Country = i.Customer.CountryRef == null ? string.Empty : i.Customer.CountryRef.Code;
                doc.Partner.VATNumber = i.Customer.VAT;
                doc.Partner.VATStatus = EInvoices.Ixmenix.TVATStatus.Taxpayer;
                doc.Partner.VATStatusSpecified = true;
                doc.Partner.TaxCode = i.Customer.TaxNumber;
                doc.Currency = i.Currency.Name;
                doc.DocumentAmount = i.Amount;
                doc.DocumentAmountSpecified = true;

                System.Collections.Generic.List<EInvoices.Ixmenix.PackageDocumentAccountingEntry> ae = new System.Collections.Generic.List<EInvoices.Ixmenix.PackageDocumentAccountingEntry>();
                if(i.Tax1 != null && i.Tax1.Rate > 0)
                {
                    // document amount
                    EInvoices.Ixmenix.PackageDocumentAccountingEntry ae0 = new EInvoices.Ixmenix.PackageDocumentAccountingEntry();
                    ae0.EntryType = EInvoices.Ixmenix.PackageDocumentAccountingEntryEntryType.GrossAmount;
                    ae0.Item7 = i.Amount;
                    ae0.Item7ElementName = EInvoices.Ixmenix.Item7ChoiceType.Debit;
                    ae0.TaxationAmount = 0;
                    ae0.TaxationAmountSpecified = true;
                    ae0.Currency = i.Currency.Name;
                    ae0.Item8 = i.AmountBase;
                    ae0.Item8ElementName = EInvoices.Ixmenix.Item8ChoiceType.DebitInCurr;
                    ae.Add(ae0);

                    // tax
                    EInvoices.Ixmenix.PackageDocumentAccountingEntry ae1 = new EInvoices.Ixmenix.PackageDocumentAccountingEntry();
                    ae1.EntryType = EInvoices.Ixmenix.PackageDocumentAccountingEntryEntryType.VATStandardRate;
                    ae1.Item7 = i.AmountTax1;
                    ae1.Item7ElementName = EInvoices.Ixmenix.Item7ChoiceType.Credit;
                    ae1.TaxationAmount = i.AmountWithDiscount;
                    ae1.TaxationAmountSpecified = true;
                    ae1.Currency = i.Currency.Name;
                    ae1.Item8 = Math.Round(i.AmountTax1 * i.CurrencyRate,2,MidpointRounding.AwayFromZero);
                    ae1.Item8ElementName = EInvoices.Ixmenix.Item8ChoiceType.CreditInCurr;
                    if (i.Customer.CountryRef != null)
                    {
                        ae1.Country = i.Customer.CountryRef.Code;
                    }
                    ae.Add(ae1);

                    // base
                    EInvoices.Ixmenix.PackageDocumentAccountingEntry ae2 = new EInvoices.Ixmenix.PackageDocumentAccountingEntry();
                    ae2.EntryType = EInvoices.Ixmenix.PackageDocumentAccountingEntryEntryType.BaseStandardRate;
                    ae2.Item7 = i.AmountWithDiscount;
                    ae2.Item7ElementName = EInvoices.Ixmenix.Item7ChoiceType.Credit;
                    ae2.TaxationAmount = i.AmountWithDiscount;
                    ae2.TaxationAmountSpecified = true;
                    ae2.Currency = i.Currency.Name;
                    ae2.Item8 = Math.Round(i.AmountWithDiscount * i.CurrencyRate, 2, MidpointRounding.AwayFromZero);
                    ae2.Item8ElementName = EInvoices.Ixmenix.Item8ChoiceType.CreditInCurr;
                    if (i.Customer.CountryRef != null)
                    {
                        ae2.Country = i.Customer.CountryRef.Code;
                    }
                    ae.Add(ae2);
                }
                else if((i.Tax1 == null)||((i.Tax1 != null) && (i.Tax1.Rate == 0)))
                {

                    // free tax
                    EInvoices.Ixmenix.PackageDocumentAccountingEntry ae1 = new EInvoices.Ixmenix.PackageDocumentAccountingEntry();
                    ae1.EntryType = EInvoices.Ixmenix.PackageDocumentAccountingEntryEntryType.ExemptSuppliesServiceToEU;
                    ae1.Item7 = i.AmountWithDiscount;
                    ae1.Item7ElementName = EInvoices.Ixmenix.Item7ChoiceType.Credit;
                    ae1.TaxationAmount = i.AmountWithDiscount;
                    ae1.TaxationAmountSpecified = true;
                    ae1.Currency = i.Currency.Name;
                    ae1.Item8 = Math.Round(i.AmountWithDiscount * i.CurrencyRate, 2, MidpointRounding.AwayFromZero);
                    ae1.Item8ElementName = EInvoices.Ixmenix.Item8ChoiceType.CreditInCurr;
                    if (i.Customer.CountryRef != null)
                    {
                        ae1.Country = i.Customer.CountryRef.Code;
                    }
                    ae.Add(ae1);
                }
                doc.AccountingEntry = ae.ToArray();

                package.Body[j] = doc;
                j++;
            }         

            GenerateFile(package, string.Join("_",invoices.Select(x => x.DocNum).Distinct()));
        }

        public virtual void GenerateFile(EInvoices.Ixmenix.Package package, string number)
        {

        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SloveniaGenerateInvoice = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // SloveniaGenerateInvoice
            // 
            this.SloveniaGenerateInvoice.Caption = "Generate E-Invoice";
            this.SloveniaGenerateInvoice.Category = "Edit";
            this.SloveniaGenerateInvoice.ConfirmationMessage = null;
            this.SloveniaGenerateInvoice.Id = "SloveniaGenerateInvoice";
            this.SloveniaGenerateInvoice.ImageName = "doc.invoiceslo";
            this.SloveniaGenerateInvoice.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.SloveniaGenerateInvoice.ToolTip = null;
            this.SloveniaGenerateInvoice.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.SloveniaGenerateInvoice_Execute);
            // 
            // SloveniaInvoiceController
            // 
            this.Actions.Add(this.SloveniaGenerateInvoice);

        }

        #endregion
        #endregion
    }
}

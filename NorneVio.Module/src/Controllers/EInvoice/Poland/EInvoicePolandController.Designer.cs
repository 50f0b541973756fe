using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.EInvoices.PolandFA;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Controllers.EInvoice.Poland
{
    partial class EInvoicePolandController
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SingleChoiceAction InvoicePolandAction;

        public EInvoicePolandController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Invoice);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Hide
            if (!SessionParametersUser.InvoicePoland)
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

        private void InvoicePolandAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if(e.SelectedChoiceActionItem.Id == "settings")
            {
                IObjectSpace os = Application.CreateObjectSpace();

                UserPoland ms = os.GetObjects<UserPoland>().FirstOrDefault();
                if(ms == null)
                {
                    ms = os.CreateObject<UserPoland>();
                    os.CommitChanges();
                }
                DevExpress.ExpressApp.DetailView dv = Application.CreateDetailView(os, ms);
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv);
            }
            else if (e.SelectedChoiceActionItem.Id == "generate")
            {
                GenerateInvoice();
            }
        }

        private void GenerateInvoice()
        {
            User u = ObjectSpace.GetObjects<User>().FirstOrDefault();
            UserPoland up = ObjectSpace.GetObjects<UserPoland>().FirstOrDefault();
         
            if (u == null || up == null)        
            {
                Helpers.Helpers.ShowMessage(Application, "User settings were not found. Please open application settings and setup e-invoicing parameters.", DevExpress.ExpressApp.InformationType.Warning, null, null, true);
                return;
            }

            List<Invoice> invoices = new List<Invoice>();
            foreach (object obj in View.SelectedObjects)
            {
                Invoice ord = Helpers.Helpers.GetSelectedObjectByType<Invoice>(obj, ObjectSpace);
                if ((ord != null)&&(ord.Customer!=null))
                {
                    invoices.Add(ord);
                }
            }

            if (invoices.Count == 0)
            {
                return;
            }

            if (invoices.Select(x => x.Customer).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, "Please select invoices only for one customer.", DevExpress.ExpressApp.InformationType.Warning, null, null, true);
                return;
            }

            // Naglowek
            JPK res = new JPK();
            JPKNaglowek header = new JPKNaglowek();
            res.Naglowek = header;
            header.KodFormularza = new TNaglowekKodFormularza();
            header.KodFormularza.kodSystemowy = "JPK_FA (1)";
            header.KodFormularza.wersjaSchemy = "1-0";
            header.WariantFormularza = 1;
            header.CelZlozenia = 1;
            header.DataWytworzeniaJPK = DateTime.Now;
            header.DataOd = invoices.Min(x => x.Date);
            header.DataDo = invoices.Max(x => x.Date);
            header.DomyslnyKodWaluty = currCode_Type.PLN;
            header.KodUrzedu = up.TaxOfficeCode;

            // Podmiot1
            res.Podmiot1 = new JPKPodmiot1();
            res.Podmiot1.IdentyfikatorPodmiotu = new TIdentyfikatorOsobyNiefizycznej();
            res.Podmiot1.IdentyfikatorPodmiotu.NIP = u.TaxId;
            res.Podmiot1.IdentyfikatorPodmiotu.PelnaNazwa = u.FullName;
            res.Podmiot1.IdentyfikatorPodmiotu.REGON = up.Regon;

            res.Podmiot1.AdresPodmiotu = new TAdresPolski();
            res.Podmiot1.AdresPodmiotu.KodKraju = TKodKraju.PL;
            res.Podmiot1.AdresPodmiotu.Wojewodztwo = up.AddressState;
            res.Podmiot1.AdresPodmiotu.Powiat = up.AddressRegion;
            res.Podmiot1.AdresPodmiotu.Gmina = up.AddressCommunity;
            res.Podmiot1.AdresPodmiotu.Ulica = up.AddressStreet;
            res.Podmiot1.AdresPodmiotu.NrDomu = up.AddressHouse;
            res.Podmiot1.AdresPodmiotu.NrLokalu = up.AddressFlat;
            res.Podmiot1.AdresPodmiotu.Miejscowosc = up.AddressCity;
            res.Podmiot1.AdresPodmiotu.KodPocztowy = up.AddressZip;
            res.Podmiot1.AdresPodmiotu.Poczta = up.AddressPostOffice;

            // Faktura
            List<JPKFaktura> faktury = new List<JPKFaktura>();
            foreach (Invoice inv in invoices)
            {
                JPKFaktura f = new JPKFaktura();

                f.P_1 = inv.Date;
                f.P_2A = inv.Number;

                f.P_3A = inv.Customer.Name;
                f.P_3B = inv.Customer.Address;
                f.P_3C = u.CompanyName;
                f.P_3D = u.Address;
                f.P_4B = inv.Customer.VAT;

                if ((inv.Tax1!=null)&&(inv.Tax1.Rate >= 20))
                {
                    f.P_13_1 = inv.AmountDetails;
                    f.P_14_1 = inv.AmountTax1;
                }

                if ((inv.Tax1 != null) && (inv.Tax1.Rate > 5) && (inv.Tax1.Rate < 20))
                {
                    f.P_13_2 = inv.AmountDetails;
                    f.P_14_2 = inv.AmountTax1;
                }

                if ((inv.Tax1 != null) && (inv.Tax1.Rate <= 5))
                {
                    f.P_13_3 = inv.AmountDetails;
                    f.P_14_3 = inv.AmountTax1;
                }

                if (inv.Tax1 == null)
                {
                    f.P_13_7 = inv.AmountDetails;
                    f.P_13_7Specified = true;
                }

                f.P_15 = inv.Amount;

                if (u.EarningAccountingMethod == BusinessObjects.Enums.EarningAccountingMethod.PaymentBased)
                {
                    f.P_16 = true;
                }
                else
                {
                    f.P_16 = false;
                }
                f.P_17 = false;
                f.P_18 = false;
                f.P_19 = up.VATFree;
                f.P_19A = up.VATFreeReason;
                f.P_19B = up.VATFreeReason2;
                f.P_19C = up.VATFreeReason3;
                
                f.P_22A = DateTime.MinValue;

                f.RodzajFaktury = JPKFakturaRodzajFaktury.VAT;

                // Zalezkowa
                if (inv.AdvanceInvoice&&(inv.Tax1!=null))
                {
                    var zalickowa = inv.PaymentDetailCollection.Sum(x => x.AmountInvoiceCurrency);
                    f.ZALZaplata = zalickowa;
                    f.ZALPodatek = Math.Round(zalickowa * inv.Tax1.Rate / (100 + inv.Tax1.Rate), 2, MidpointRounding.AwayFromZero);
                }

                faktury.Add(f);
            }
            res.Faktura = faktury.ToArray();

            // FakturaCtrl
            res.FakturaCtrl = new JPKFakturaCtrl();
            res.FakturaCtrl.LiczbaFaktur = invoices.Count.ToString();
            res.FakturaCtrl.WartoscFaktur = Math.Round(invoices.Sum(x => x.Amount), 2, MidpointRounding.AwayFromZero);

            res.StawkiPodatku = new JPKStawkiPodatku();

            // FakturaWiersz
            List<JPKFakturaWiersz> wiersze = new List<JPKFakturaWiersz>();
            int liczbaWierszy = 0;
            decimal wartoscWierszy = 0;
            foreach (Invoice inv in invoices)
            {
                foreach (NPInvoicePrintRow row in inv.RowsToPrint)
                {
                    JPKFakturaWiersz wiersz = new JPKFakturaWiersz();
                    wiersz.P_2B = inv.Number;
                    wiersz.P_7 = row.Description;
                    wiersz.P_8A = row.Unit.NameL1;
                    wiersz.P_8BSpecified = true;
                    wiersz.P_8B = row.Quantity;
                    wiersz.P_8BSpecified = true;
                    wiersz.P_9A = Math.Round(row.Price, 2, MidpointRounding.AwayFromZero);
                    wiersz.P_9ASpecified = true;

                    if (inv.Tax1 != null)
                    {
                        wiersz.P_9B = Math.Round(row.AmountWithTaxes, 2, MidpointRounding.AwayFromZero);
                        wiersz.P_9BSpecified = true;
                    }

                    if (row.DiscountPercent != 0)
                    {
                        wiersz.P_10 = Math.Round(row.PriceWithoutDiscount * row.DiscountPercent / 100, 2, MidpointRounding.AwayFromZero);
                        wiersz.P_10Specified = true;
                    }

                    wiersz.P_11 = row.Amount;
                    wiersz.P_11Specified = true;
                    wiersz.P_11A = Math.Round(row.AmountWithTaxes, 2, MidpointRounding.AwayFromZero);
                    wiersz.P_11ASpecified = true;
                    wiersze.Add(wiersz);

                    liczbaWierszy++;
                    wartoscWierszy += row.AmountWithTaxes;
                }
            }
            res.FakturaWiersz = wiersze.ToArray();

            // FakturaWierszCtrl
            res.FakturaWierszCtrl = new JPKFakturaWierszCtrl();
            res.FakturaWierszCtrl.LiczbaWierszyFaktur = liczbaWierszy.ToString();
            res.FakturaWierszCtrl.WartoscWierszyFaktur = Math.Round(wartoscWierszy, 2, MidpointRounding.AwayFromZero);

            GenerateInvoiceGenerateFile(res, invoices[0].Number);
        }

        public virtual void GenerateInvoiceGenerateFile(JPK res, string number)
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
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.InvoicePolandAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // InvoicePolandAction
            // 
            this.InvoicePolandAction.Caption = "E-Invoices (Poland)";
            this.InvoicePolandAction.Category = "Edit";
            this.InvoicePolandAction.ConfirmationMessage = null;
            this.InvoicePolandAction.Id = "InvoicePolandAction";
            this.InvoicePolandAction.ImageName = "doc.invoicepl";
            choiceActionItem1.Caption = "E-invoice settings";
            choiceActionItem1.Id = "settings";
            choiceActionItem1.ImageName = "Actions_Settings";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Generate";
            choiceActionItem2.Id = "generate";
            choiceActionItem2.ImageName = "ModelEditor_GenerateContent";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            this.InvoicePolandAction.Items.Add(choiceActionItem1);
            this.InvoicePolandAction.Items.Add(choiceActionItem2);
            this.InvoicePolandAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.InvoicePolandAction.ShowItemsOnClick = true;
            this.InvoicePolandAction.ToolTip = null;
            this.InvoicePolandAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.InvoicePolandAction_Execute);
            // 
            // EInvoicePolandController
            // 
            this.Actions.Add(this.InvoicePolandAction);

        }

        #endregion
        #endregion
    }
}

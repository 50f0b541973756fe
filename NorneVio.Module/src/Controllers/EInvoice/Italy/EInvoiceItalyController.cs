/*
 * Builds an Italian electronic invoice object tree from one selected invoice and exposes it
 * through a two-choice action on invoice views. The action handler sends "settings" to a popup
 * editor for the single seller-settings record and "generate" to GenerateInvoice. GenerateInvoice
 * reads two records: the first User (name, contacts, address) and the first UserItaly (country,
 * VAT, tax id, tax regime, REA data). It fills the header from these records and the customer. It
 * then fills one body per invoice from its discount, taxes, details, printable rows and payment
 * terms. The finished tree goes to GenerateInvoiceGenerateFile, an overridable hook that receives
 * it with the seller tax id and the invoice number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.EInvoices.Italy;


namespace NorneVio.Module.Controllers.EInvoice.Italy
{
    public partial class EInvoiceItalyController : ViewController
    {
        /// <summary>
        /// The designer method creates the action with its "settings" and "generate" items. Setting
        /// TargetObjectType makes the framework activate this controller only for views whose
        /// objects are Invoice.
        /// </summary>
        public EInvoiceItalyController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Invoice);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // In XAF, setting any key of Active to false deactivates the controller, so the action
            // stays hidden unless the user's InvoiceItaly session flag is on.
            if (!SessionParametersUser.InvoiceItaly)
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
        /// <summary>
        /// Dispatches on the item Id assigned in InitializeComponent. Any other Id falls through
        /// and does nothing.
        /// </summary>
        private void InvoiceItalyAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "settings")
            {
                // A separate object space keeps the popup's edits and commit apart from the
                // current view's object space.
                var os = Application.CreateObjectSpace();
                // Only the first UserItaly record is used here and by GenerateInvoice. When none
                // exists, one is created and committed at once, so the popup always edits a stored
                // record.
                var oUser = os.GetObjects<UserItaly>().FirstOrDefault();
                if (oUser == null)
                {
                    oUser = os.CreateObject<UserItaly>();
                    os.CommitChanges();
                }
                var dv = Application.CreateDetailView(os, oUser, true);
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv);
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "generate")
            {
                GenerateInvoice();
            }
        }

        /// <summary>
        /// Requires exactly one selected invoice with a customer, plus stored User and UserItaly
        /// records. It fills a FatturaElettronicaType with one header and one body per collected
        /// invoice, then passes it to GenerateInvoiceGenerateFile.
        /// </summary>
        private void GenerateInvoice()
        {
            if (View.SelectedObjects.Count != 1)
            {
                Helpers.Helpers.ShowMessage(Application, "Please select exactly one invoice");
                return;
            }
            // Both records are read through the view's object space; without either one, the user
            // is told to open the settings first.
            var oUser = ObjectSpace.GetObjects<User>().FirstOrDefault();
            var oUserItaly = ObjectSpace.GetObjects<UserItaly>().FirstOrDefault();
            if (oUser == null || oUserItaly == null)
            {
                Helpers.Helpers.ShowMessage(Application, "User settings were not found. Please open application settings and setup e-invoicing parameters.");
                return;
            }
            var invoices = new List<Invoice>();
            foreach (var o in View.SelectedObjects)
            {
                // Selected items are resolved to Invoice through the helper. Items that resolve to
                // null or have no Customer are skipped here without a message.
                var invoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(o, ObjectSpace);
                if (invoice != null && invoice.Customer != null)
                {
                    invoices.Add(invoice);
                }
            }
            if (invoices.Select(x => x.Customer).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, "Please select invoices only for one customer.");
                return;
            }
            // When the one selected invoice was skipped above, the list is empty and the method
            // returns silently.
            if (invoices.Count != 1)
            {
                return;
            }
            var invoice1 = invoices[0];
            var oCustomer = invoice1.Customer;
            var res = new FatturaElettronicaType();
            var fatturaHeader = new FatturaElettronicaHeaderType();
            res.FatturaElettronicaHeader = fatturaHeader;
            fatturaHeader.DatiTrasmissione = new DatiTrasmissioneType();
            fatturaHeader.DatiTrasmissione.FormatoTrasmissione = FormatoTrasmissioneType.FPR12;
            fatturaHeader.DatiTrasmissione.IdTrasmittente = new IdFiscaleType();
            // The seller's own country and VAT form the transmitter id. The same pair is reused
            // below as the seller's IdFiscaleIVA.
            fatturaHeader.DatiTrasmissione.IdTrasmittente.IdPaese = oUserItaly.CountryId;
            fatturaHeader.DatiTrasmissione.IdTrasmittente.IdCodice = oUserItaly.VAT;
            fatturaHeader.DatiTrasmissione.ProgressivoInvio = "ef_" + string.Join("_", invoices.Select(x => x.DocNum));
            // The country code must equal "IT" exactly. Such a customer gets its AddressCode, or
            // "0000000" when that is blank. A customer with any other country, or none, keeps an
            // empty value and gets "XXXXXXX" below.
            if (oCustomer.CountryRef != null && oCustomer.CountryRef.Code == "IT")
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(oCustomer.AddressCode))
                {
                    fatturaHeader.DatiTrasmissione.CodiceDestinatario = "0000000";
                }
                else
                {
                    fatturaHeader.DatiTrasmissione.CodiceDestinatario = oCustomer.AddressCode;
                }
            }
            if (Helpers.Helpers.IsNullOrWhiteSpace(fatturaHeader.DatiTrasmissione.CodiceDestinatario))
            {
                fatturaHeader.DatiTrasmissione.CodiceDestinatario = "XXXXXXX";
            }
            fatturaHeader.DatiTrasmissione.ContattiTrasmittente = new ContattiTrasmittenteType();
            fatturaHeader.DatiTrasmissione.ContattiTrasmittente.Email = oUser.Email;
            // Plus signs, spaces and hyphens are stripped, so "+39 06-1234" becomes "39061234". A
            // null phone stays null through the null-conditional operator.
            fatturaHeader.DatiTrasmissione.ContattiTrasmittente.Telefono = oUser.Phone?.Replace("+", "").Replace(" ", "").Replace("-", "");
            fatturaHeader.CedentePrestatore = new CedentePrestatoreType();
            fatturaHeader.CedentePrestatore.DatiAnagrafici = new DatiAnagraficiCedenteType();
            fatturaHeader.CedentePrestatore.DatiAnagrafici.IdFiscaleIVA = new IdFiscaleType();
            fatturaHeader.CedentePrestatore.DatiAnagrafici.IdFiscaleIVA.IdPaese = oUserItaly.CountryId;
            fatturaHeader.CedentePrestatore.DatiAnagrafici.IdFiscaleIVA.IdCodice = oUserItaly.VAT;
            fatturaHeader.CedentePrestatore.DatiAnagrafici.CodiceFiscale = oUserItaly.TaxId;
            fatturaHeader.CedentePrestatore.DatiAnagrafici.Anagrafica = new AnagraficaType();
            // ItemsElementName and Items are parallel arrays, so each name kind pairs with the
            // string at the same index: Nome with FirstName, Cognome with LastName. Both arrays
            // must keep the same order and length.
            fatturaHeader.CedentePrestatore.DatiAnagrafici.Anagrafica.ItemsElementName = new ItemsChoiceType[]{
                ItemsChoiceType.Nome,
                ItemsChoiceType.Cognome
            };
            fatturaHeader.CedentePrestatore.DatiAnagrafici.Anagrafica.Items = new string[]{
                oUser.FirstName,
                oUser.LastName
            };
            fatturaHeader.CedentePrestatore.DatiAnagrafici.RegimeFiscale = oUserItaly.TaxSystemType;
            fatturaHeader.CedentePrestatore.Sede = new IndirizzoType();
            fatturaHeader.CedentePrestatore.Sede.Indirizzo = oUser.Address;
            fatturaHeader.CedentePrestatore.Sede.CAP = oUser.Zip;
            fatturaHeader.CedentePrestatore.Sede.Comune = oUser.City;
            fatturaHeader.CedentePrestatore.Sede.Provincia = oUser.State;
            fatturaHeader.CedentePrestatore.Sede.Nazione = oUserItaly.CountryId;
            // The REA registration block is emitted only when an index number is present. The
            // office, capital, shareholder and liquidation values are then copied as they are,
            // even if blank.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(oUserItaly.ReaIndexNumber))
            {
                fatturaHeader.CedentePrestatore.IscrizioneREA = new IscrizioneREAType();
                fatturaHeader.CedentePrestatore.IscrizioneREA.Ufficio = oUserItaly.ReaOffice;
                fatturaHeader.CedentePrestatore.IscrizioneREA.NumeroREA = oUserItaly.ReaIndexNumber;
                fatturaHeader.CedentePrestatore.IscrizioneREA.CapitaleSociale = oUserItaly.ReaShareCapital;
                fatturaHeader.CedentePrestatore.IscrizioneREA.SocioUnico = oUserItaly.ReaShareholderEn;
                fatturaHeader.CedentePrestatore.IscrizioneREA.StatoLiquidazione = oUserItaly.ReaLiqStateEn;
            }
            fatturaHeader.CedentePrestatore.RiferimentoAmministrazione = oUserItaly.AdministrationReference;
            fatturaHeader.CessionarioCommittente = new CessionarioCommittenteType();
            fatturaHeader.CessionarioCommittente.DatiAnagrafici = new DatiAnagraficiCessionarioType();
            fatturaHeader.CessionarioCommittente.DatiAnagrafici.IdFiscaleIVA = new IdFiscaleType();
            if (oCustomer.CountryRef != null && !Helpers.Helpers.IsNullOrWhiteSpace(oCustomer.CountryRef.Code))
            {
                fatturaHeader.CessionarioCommittente.Sede = new IndirizzoType();
                fatturaHeader.CessionarioCommittente.Sede.Nazione = oCustomer.CountryRef.Code.ToUpper();
            }
            // A customer with a TaxNumber is identified by that fiscal code alone. Otherwise the
            // VAT code is used, with the upper-cased country code as IdPaese when one exists.
            if (Helpers.Helpers.IsNullOrWhiteSpace(oCustomer.TaxNumber))
            {
                fatturaHeader.CessionarioCommittente.DatiAnagrafici.IdFiscaleIVA.IdCodice = oCustomer.VAT;
                if (oCustomer.CountryRef != null && !Helpers.Helpers.IsNullOrWhiteSpace(oCustomer.CountryRef.Code))
                {
                    fatturaHeader.CessionarioCommittente.DatiAnagrafici.IdFiscaleIVA.IdPaese = oCustomer.CountryRef.Code.ToUpper();
                }
            }
            else
            {
                fatturaHeader.CessionarioCommittente.DatiAnagrafici.CodiceFiscale = oCustomer.TaxNumber;
            }
            fatturaHeader.CessionarioCommittente.DatiAnagrafici.Anagrafica = new AnagraficaType();
            fatturaHeader.CessionarioCommittente.DatiAnagrafici.Anagrafica.ItemsElementName = new ItemsChoiceType[]{
                ItemsChoiceType.Denominazione
            };
            fatturaHeader.CessionarioCommittente.DatiAnagrafici.Anagrafica.Items = new string[]{
                oCustomer.Name
            };
            // The buyer address comes from the customer record. Indirizzo ends up holding Street,
            // because that assignment comes later, and Nazione is set only when a country code
            // exists.
            fatturaHeader.CessionarioCommittente.Sede = new IndirizzoType();
            fatturaHeader.CessionarioCommittente.Sede.Indirizzo = oCustomer.Address;
            fatturaHeader.CessionarioCommittente.Sede.CAP = oCustomer.Zip;
            fatturaHeader.CessionarioCommittente.Sede.Comune = oCustomer.City;
            fatturaHeader.CessionarioCommittente.Sede.Provincia = oCustomer.State;
            fatturaHeader.CessionarioCommittente.Sede.Indirizzo = oCustomer.Street;
            fatturaHeader.CessionarioCommittente.Sede.NumeroCivico = oCustomer.House;
            if (oCustomer.CountryRef != null && !Helpers.Helpers.IsNullOrWhiteSpace(oCustomer.CountryRef.Code))
            {
                fatturaHeader.CessionarioCommittente.Sede.Nazione = oCustomer.CountryRef.Code.ToUpper();
            }

            // Each collected invoice yields one body, and after the checks above there is exactly
            // one.
            var fatturaBody = new List<FatturaElettronicaBodyType>();
            foreach (var oInvoice in invoices)
            {
                var body = new FatturaElettronicaBodyType();
                body.DatiGenerali = new DatiGeneraliType();
                body.DatiGenerali.DatiGeneraliDocumento = new DatiGeneraliDocumentoType();
                // The document type is always TD01. The currency is read through Currency.Name, so
                // an invoice without a Currency throws a NullReferenceException here.
                body.DatiGenerali.DatiGeneraliDocumento.TipoDocumento = TipoDocumentoType.TD01;
                body.DatiGenerali.DatiGeneraliDocumento.Divisa = oInvoice.Currency.Name;
                body.DatiGenerali.DatiGeneraliDocumento.Data = oInvoice.Date;
                body.DatiGenerali.DatiGeneraliDocumento.Numero = oInvoice.Number;
                // A positive AmountDiscount becomes an SC entry with a percentage of Amount. For
                // example, 50 on 1000 gives Percentuale 5.00 and Importo 50. A negative value
                // becomes an MG entry with both negated to positive. If Amount is zero, the
                // decimal division throws a DivideByZeroException.
                if (oInvoice.AmountDiscount != 0)
                {
                    if (oInvoice.AmountDiscount > 0)
                    {
                        body.DatiGenerali.DatiGeneraliDocumento.ScontoMaggiorazione = new ScontoMaggiorazioneType[]{
                            new ScontoMaggiorazioneType(){
                                Tipo = TipoScontoMaggiorazioneType.SC,
                                Percentuale = Math.Round(oInvoice.AmountDiscount / oInvoice.Amount * 100.0m,2),
                                Importo = oInvoice.AmountDiscount
                            }
                        };
                    }
                    else
                    {
                        body.DatiGenerali.DatiGeneraliDocumento.ScontoMaggiorazione = new ScontoMaggiorazioneType[]{
                            new ScontoMaggiorazioneType(){
                                Tipo = TipoScontoMaggiorazioneType.MG,
                                Percentuale = Math.Round(-oInvoice.AmountDiscount / oInvoice.Amount * 100.0m,2),
                                Importo = -oInvoice.AmountDiscount
                            }
                        };
                    }
                }
                body.DatiGenerali.DatiGeneraliDocumento.ImportoTotaleDocumento = oInvoice.Amount;
                // The first of Tax1, Tax2 and Tax3 with a negative rate becomes the single
                // withholding entry; any later one is ignored. Its rate is negated, so -20 becomes
                // AliquotaRitenuta 20.00. Its amount is rounded half away from zero.
                if (oInvoice.Tax1 != null && oInvoice.Tax1.Rate < 0)
                {
                    var ritenuta = new DatiRitenutaType();
                    ritenuta.TipoRitenuta = TipoRitenutaType.RT02;
                    ritenuta.ImportoRitenuta = Math.Round(oInvoice.AmountTax1, 2, MidpointRounding.AwayFromZero);
                    ritenuta.AliquotaRitenuta = -Math.Round(oInvoice.Tax1.Rate, 2, MidpointRounding.AwayFromZero);
                    ritenuta.CausalePagamento = CausalePagamentoType.A;
                    body.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta = ritenuta;
                }
                else
                {
                    if (oInvoice.Tax2 != null && oInvoice.Tax2.Rate < 0)
                    {
                        var ritenuta = new DatiRitenutaType();
                        ritenuta.TipoRitenuta = TipoRitenutaType.RT02;
                        ritenuta.ImportoRitenuta = Math.Round(oInvoice.AmountTax2, 2, MidpointRounding.AwayFromZero);
                        ritenuta.AliquotaRitenuta = -Math.Round(oInvoice.Tax2.Rate, 2, MidpointRounding.AwayFromZero);
                        ritenuta.CausalePagamento = CausalePagamentoType.A;
                        body.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta = ritenuta;
                    }
                    else
                    {
                        if (oInvoice.Tax3 != null && oInvoice.Tax3.Rate < 0)
                        {
                            var ritenuta = new DatiRitenutaType();
                            ritenuta.TipoRitenuta = TipoRitenutaType.RT02;
                            ritenuta.ImportoRitenuta = Math.Round(oInvoice.AmountTax3, 2, MidpointRounding.AwayFromZero);
                            ritenuta.AliquotaRitenuta = -Math.Round(oInvoice.Tax3.Rate, 2, MidpointRounding.AwayFromZero);
                            ritenuta.CausalePagamento = CausalePagamentoType.A;
                            body.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta = ritenuta;
                        }
                    }
                }
                // The row counter advances for every detail, so each reference carries the
                // detail's one-based position in InvoiceDetailCollection. Only details whose
                // translation job has a PO number add an entry. The PO date falls back to the
                // job's Date when PODate is null.
                var orders = new List<DatiDocumentiCorrelatiType>();
                var row = 0;
                foreach (var detail in oInvoice.InvoiceDetailCollection)
                {
                    row++;
                    if (detail.TranslationJob != null && !Helpers.Helpers.IsNullOrWhiteSpace(detail.TranslationJob.PONumber))
                    {
                        orders.Add(new DatiDocumentiCorrelatiType()
                        {
                            RiferimentoNumeroLinea = new string[] { row.ToString() },
                            IdDocumento = detail.TranslationJob.PONumber,
                            Data = detail.TranslationJob.PODate ?? detail.TranslationJob.Date
                        });
                    }
                }
                // The purchase-order element is left null rather than set to an empty array when
                // no detail has a PO number.
                if (orders.Any())
                {
                    body.DatiGenerali.DatiOrdineAcquisto = orders.ToArray();
                }
                body.DatiBeniServizi = new DatiBeniServiziType();
                var rows = new List<DettaglioLineeType>();
                // Lines come from RowsToPrint sorted by Sort. NumeroLinea uses each row's ID, not
                // its position, unlike the order references above.
                foreach (var rowToPrint in oInvoice.RowsToPrint.OrderBy(x => x.Sort))
                {
                    var row1 = new DettaglioLineeType();
                    row1.NumeroLinea = rowToPrint.ID.ToString();
                    // The line type follows the sign of the invoice discount: AC when positive, SC
                    // when negative. It is left unset when the discount is zero.
                    if (oInvoice.AmountDiscount > 0)
                    {
                        row1.TipoCessionePrestazione = TipoCessionePrestazioneType.AC;
                    }
                    if (oInvoice.AmountDiscount < 0)
                    {
                        row1.TipoCessionePrestazione = TipoCessionePrestazioneType.SC;
                    }
                    row1.Descrizione = rowToPrint.Description;
                    row1.Quantita = rowToPrint.Quantity;
                    row1.QuantitaSpecified = true;
                    // The localized unit name is preferred, falling back to Name. A row without a
                    // Unit throws a NullReferenceException.
                    row1.UnitaMisura = rowToPrint.Unit.NameL1 ?? rowToPrint.Unit.Name;
                    row1.PrezzoUnitario = rowToPrint.Price;
                    row1.PrezzoTotale = rowToPrint.Amount;
                    // Only Tax1 sets the line VAT rate. The two-argument Math.Round on decimal
                    // uses banker's rounding, unlike the AwayFromZero rounding used for amounts.
                    if (oInvoice.Tax1 != null)
                    {
                        row1.AliquotaIVA = Math.Round(oInvoice.Tax1.Rate, 2);
                    }
                    // Lines are flagged as subject to withholding when Tax2 or Tax3 has a negative
                    // rate. Tax1 is not checked here, although it can produce the DatiRitenuta
                    // block above.
                    if (invoice1.Tax2 != null && invoice1.Tax2.Rate < 0)
                    {
                        row1.Ritenuta = RitenutaType.SI;
                    }
                    else
                    {
                        if (invoice1.Tax3 != null && invoice1.Tax3.Rate < 0)
                        {
                            row1.Ritenuta = RitenutaType.SI;
                        }
                    }
                    rows.Add(row1);
                }
                body.DatiBeniServizi.DettaglioLinee = rows.ToArray();
                // Each tax with a positive rate adds one summary entry, and each entry uses the
                // full AmountDetails as its taxable base. For example, Tax1 at 22 with
                // AmountDetails 1000 and AmountTax1 220 gives 22.00, 1000.00 and 220.00.
                // Negative-rate taxes appear only as withholding.
                var taxes = new List<DatiRiepilogoType>();
                if (oInvoice.Tax1 != null && oInvoice.Tax1.Rate > 0)
                {
                    var tax = new DatiRiepilogoType();
                    tax.AliquotaIVA = Math.Round(oInvoice.Tax1.Rate, 2);
                    tax.ImponibileImporto = Math.Round(oInvoice.AmountDetails, 2, MidpointRounding.AwayFromZero);
                    tax.Imposta = Math.Round(oInvoice.AmountTax1, 2, MidpointRounding.AwayFromZero);
                    tax.EsigibilitaIVA = EsigibilitaIVAType.I;
                    taxes.Add(tax);
                }
                if (oInvoice.Tax2 != null && oInvoice.Tax2.Rate > 0)
                {
                    var tax = new DatiRiepilogoType();
                    tax.AliquotaIVA = Math.Round(oInvoice.Tax2.Rate > 0 ? oInvoice.Tax2.Rate : -oInvoice.Tax2.Rate, 2);
                    tax.ImponibileImporto = Math.Round(oInvoice.AmountDetails, 2, MidpointRounding.AwayFromZero);
                    tax.Imposta = Math.Round(oInvoice.AmountTax2, 2, MidpointRounding.AwayFromZero);
                    tax.EsigibilitaIVA = EsigibilitaIVAType.I;
                    taxes.Add(tax);
                }
                if (oInvoice.Tax3 != null && oInvoice.Tax3.Rate > 0)
                {
                    var tax = new DatiRiepilogoType();
                    tax.AliquotaIVA = Math.Round(oInvoice.Tax3.Rate > 0 ? oInvoice.Tax3.Rate : -oInvoice.Tax3.Rate, 2);
                    tax.ImponibileImporto = Math.Round(oInvoice.AmountDetails, 2, MidpointRounding.AwayFromZero);
                    tax.Imposta = Math.Round(oInvoice.AmountTax3, 2, MidpointRounding.AwayFromZero);
                    tax.EsigibilitaIVA = EsigibilitaIVAType.I;
                    taxes.Add(tax);
                }
                body.DatiBeniServizi.DatiRiepilogo = taxes.ToArray();
                // There is one payment block with a single detail for the whole Amount, rounded
                // half away from zero and due on Term. Advance invoices use TP03; all others use
                // TP02.
                body.DatiPagamento = new DatiPagamentoType[]{
                    new DatiPagamentoType(){
                        CondizioniPagamento = oInvoice.AdvanceInvoice ? CondizioniPagamentoType.TP03 : CondizioniPagamentoType.TP02,
                        DettaglioPagamento = new DettaglioPagamentoType[]
                        {
                            new DettaglioPagamentoType(){
                                // Modalità Pagamento = Bonifico (Attenzione: indicarlo solo sul primo DettaglioPagamento)
                                ModalitaPagamento = ModalitaPagamentoType.MP05,
                                ImportoPagamento = Math.Round(oInvoice.Amount, 2, MidpointRounding.AwayFromZero),
                                DataScadenzaPagamento = oInvoice.Term
                            }
                        }
                    }
                };
                fatturaBody.Add(body);
            }
            // The seller tax id and the first invoice number are passed along with the tree for
            // naming or writing the output.
            res.FatturaElettronicaBody = fatturaBody.ToArray();
            GenerateInvoiceGenerateFile(res, oUserItaly.TaxId, invoices[0].Number);
        }
        /// <summary>
        /// Receives the completed invoice tree, the seller's tax id and the invoice number. The
        /// body here is empty, so producing output requires an override in a derived controller.
        /// </summary>
        public virtual void GenerateInvoiceGenerateFile(FatturaElettronicaType res, string taxId, string number)
        {
        }
    }
}

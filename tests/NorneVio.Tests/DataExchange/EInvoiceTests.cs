/*
 * E-invoices, run from the program's start: "E-Invoices (Italy)" > "Generate" (FatturaPA),
 * "E-Invoices (Poland)" > "Generate" (JPK_FA) and "Generate E-Invoice" (Slovenia, IXMENIX) on an
 * invoice of the invoice list. The controllers build the document from the invoice, its customer and
 * the user's settings; their Windows module sides write it with the XML serializer to a file in the
 * folder the user picks and report the path. The file is read back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.EInvoices.Italy;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    /// <summary>
    /// Each test runs the program more than once on one local database: MakeInvoice stores the data
    /// in one run, and Generate makes the file in another. Files go to a folder of their own, which
    /// the constructor makes and Dispose deletes with everything in it.
    /// </summary>
    public class EInvoiceTests : IDisposable
    {
        private readonly LocalDatabase db = new LocalDatabase();
        /// <summary>
        /// A new name for each instance keeps the files of different tests apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "nornevio-einvoices-" + Guid.NewGuid().ToString("N"));

        public EInvoiceTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            db.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Starts the program on the data, shows the invoice list with the invoice selected, runs the
        /// action (and choice item), answering the folder dialog; returns the file reported as saved.
        /// </summary>
        private string Generate(Guid invoiceId, string actionId, string itemId)
        {
            // A new start of the program on the same database, so the invoice is read as it was
            // saved, not taken from the run that made it.
            using (HeadlessApp app = db.Start())
            {
                // The invoice list, as ShowList makes it, but with the invoice lines loaded first: the
                // XPO stand-in links a line to its invoice only when the line is loaded before it
                // (real XPO reads an invoice's lines from the store on first use).
                IObjectSpace os = app.CreateObjectSpace(typeof(Invoice));
                os.GetObjects<InvoiceDetail>();
                // Show returns the window whose list carries the actions.
                Window list = app.Show(app.CreateListView(os, typeof(Invoice), true));
                // The actions work on the selected invoice, which is fetched from the same object
                // space as the list.
                app.Select(list, os.GetObjectByKey<Invoice>(invoiceId));
                // Sets the folder as the answer to the dialog the Windows side opens before it
                // saves.
                app.AnswerFile(folder);
                app.Execute(list, actionId, itemId);
                // The last message is the save report. For example, "Successfully saved to
                // /tmp/a.xml." gives "/tmp/a.xml" once the prefix and the final dot are cut off.
                string saved = app.Messages.Last();
                Assert.StartsWith("Successfully saved to ", saved);
                return saved.Substring("Successfully saved to ".Length).TrimEnd('.');
            }
        }

        /// <summary>What the tests compare the files with.</summary>
        private class Made
        {
            /// <summary>
            /// Number and CustomerAddress are read after the commit, as the program works them out.
            /// The tests compare the files with these values instead of building the values again.
            /// </summary>
            public Guid Id;
            public string Number;
            public string CustomerAddress;
        }

        /// <summary>
        /// In a first run of the program: the seller's settings (as settings adds to them), a customer in
        /// the given country and an invoice to it of two lines (1000 words at 0.10 and 2 hours at 30.00,
        /// net 160.00) with the given tax.
        /// </summary>
        private Made MakeInvoice(string countryCode, string countryName, decimal taxRate, Action<IObjectSpace, User> settings)
        {
            using (HeadlessApp app = db.Start())
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
            {
                // The first user record in the database holds the seller's settings.
                User user = os.GetObjects<User>().First();
                user.CompanyName = "Studio Rossi";
                user.FirstName = "Anna";
                user.LastName = "Rossi";
                user.Email = "anna@rossi.example";
                user.Phone = "+39 06-1234";
                user.Address = "Via Roma 1";
                user.Zip = "00100";
                user.City = "Roma";
                user.State = "RM";
                user.TaxId = "1234567890";
                user.Country = countryName;
                // The country settings come after the common ones, so they can change them, as the
                // Slovenian cases do with the company name.
                settings(os, user);

                Country country = os.CreateObject<Country>();
                country.Code = countryCode;
                country.Name = countryName;
                Customer customer = os.CreateObject<Customer>();
                customer.Name = "Words Ltd";
                customer.Code = "WL";
                customer.CountryRef = country;
                customer.VAT = "IT0987654321";
                customer.Street = "Via Verdi";
                customer.House = "5";
                customer.Zip = "20100";
                customer.City = "Milano";
                customer.State = "MI";

                Currency eur = os.CreateObject<Currency>();
                eur.Name = "EUR";
                Tax tax = os.CreateObject<Tax>();
                tax.Name = "VAT " + taxRate;
                tax.Rate = taxRate;
                Unit words = os.CreateObject<Unit>();
                words.Name = "words";
                Unit hours = os.CreateObject<Unit>();
                hours.Name = "hours";
                // Only hours has NameL1. The Italian file writes "ore" for that line and "words"
                // for the other, and the Polish file has a unit only on the hours line.
                hours.NameL1 = "ore";

                Invoice invoice = os.CreateObject<Invoice>();
                invoice.Customer = customer;
                invoice.Currency = eur;
                invoice.Date = new DateTime(2024, 3, 1);
                invoice.DocNum = 7;
                invoice.Term = new DateTime(2024, 3, 31);
                invoice.Tax1 = tax;
                // A rate of 1 makes the amounts in currency equal to the base amounts; the
                // tax-free test changes it to 2.
                invoice.CurrencyRate = 1;
                InvoiceDetail first = os.CreateObject<InvoiceDetail>();
                first.Invoice = invoice;
                first.Description = "Translation";
                first.Quantity = 1000;
                first.Price = 0.1m;
                first.Unit = words;
                InvoiceDetail second = os.CreateObject<InvoiceDetail>();
                second.Invoice = invoice;
                second.Description = "Proofreading";
                second.Quantity = 2;
                second.Price = 30m;
                second.Unit = hours;
                // Worked amounts: 1000 × 0.10 = 100 and 2 × 30 = 60, so net is 160. At 22 % the
                // tax is 35.20 and the total 195.20; at 23 % the tax is 36.80 and the total
                // 196.80.
                os.CommitChanges();
                return new Made { Id = invoice.Id, Number = invoice.Number, CustomerAddress = customer.Address };
            }
        }

        private static XElement Only(XContainer parent, string name)
        {
            // Matches by local name in any namespace. Single throws if the element is missing or
            // repeated, so each lookup also checks that the element appears once.
            return parent.Descendants().Single(x => x.Name.LocalName == name);
        }

        private static string Text(XContainer parent, string name)
        {
            return Only(parent, name).Value;
        }

        /// <summary>A number written without trailing zeros (195.20 as 195.2); other text as it is.</summary>
        private static string Number(XElement element)
        {
            decimal number;
            // Text that starts with "0" but not "0." stays as it is, so codes such as
            // "01234567890" keep their zeros. "195.20" becomes "195.2" and "160.00" becomes "160",
            // while text that does not parse, such as "00-850", stays unchanged.
            return decimal.TryParse(element.Value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number)
                && (!element.Value.StartsWith("0") || element.Value.StartsWith("0.")) ? number.ToString("0.####", CultureInfo.InvariantCulture) : element.Value;
        }

        /// <summary>The values of the element's children, numbers as Number gives them.</summary>
        private static string[] Values(XElement element)
        {
            // The children come in document order, so the compared arrays also check the order of
            // the elements.
            return element.Elements().Select(Number).ToArray();
        }

        [Fact]
        public void ItalianInvoiceHoldsTheSellerCustomerLinesTaxesAndTotal()
        {
            Made invoice = MakeInvoice("IT", "Italy", 22, (os, user) =>
            {
                // The Italian action needs InvoiceItaly on and a UserItaly record.
                user.InvoiceItaly = true;
                UserItaly italy = os.CreateObject<UserItaly>();
                italy.CountryId = "IT";
                italy.VAT = "01234567890";
                italy.TaxId = "RSSNNA80A01H501U";
                italy.TaxSystemType = RegimeFiscaleType.RF19;
            });

            string file = Generate(invoice.Id, "InvoiceItalyAction", "generate");

            // The file name is built from the country, the UserItaly tax code and the invoice
            // number.
            Assert.Equal(Path.Combine(folder, "ITRSSNNA80A01H501U_" + invoice.Number + ".xml"), file);
            XDocument xml = XDocument.Load(file);
            Assert.Equal(XName.Get("FatturaElettronica", FatturaPANamespace.Uri), xml.Root.Name);
            Assert.Equal("FPR12", (string)xml.Root.Attribute("versione"));
            XElement header = Only(xml, "FatturaElettronicaHeader");
            XElement seller = Only(header, "CedentePrestatore");
            XElement buyer = Only(header, "CessionarioCommittente");
            // An Italian customer without its own recipient code gets "0000000".
            Assert.Equal("0000000", Text(header, "CodiceDestinatario"));
            // "ef_" followed by DocNum 7.
            Assert.Equal("ef_7", Text(header, "ProgressivoInvio"));
            // Only the digits of the user's phone are kept.
            Assert.Equal("39061234", Text(header, "Telefono"));
            // The seller's VAT identifier is the UserItaly country and number, not the user's
            // TaxId.
            Assert.Equal(new[] { "IT", "01234567890" }, Only(seller, "IdFiscaleIVA").Elements().Select(x => x.Value));
            Assert.Equal("RSSNNA80A01H501U", Text(seller, "CodiceFiscale"));
            Assert.Equal(new[] { "Anna", "Rossi" }, Only(seller, "Anagrafica").Elements().Select(x => x.Value));
            Assert.Equal("RF19", Text(seller, "RegimeFiscale"));
            Assert.Equal("Via Roma 1", Text(seller, "Indirizzo"));
            Assert.Equal(new[] { "IT", "IT0987654321" }, Only(buyer, "IdFiscaleIVA").Elements().Select(x => x.Value));
            Assert.Equal("Words Ltd", Text(buyer, "Denominazione"));
            // The buyer's seat is the customer's street, house, zip, city and state, followed by
            // its country code.
            Assert.Equal(new[] { "Via Verdi", "5", "20100", "Milano", "MI", "IT" }, Only(buyer, "Sede").Elements().Select(x => x.Value));

            XElement body = Only(xml, "FatturaElettronicaBody");
            // Amounts and rates as the schema writes them: two decimals; quantities and prices two to eight.
            Assert.Equal(new[] { "TD01", "EUR", "2024-03-01", invoice.Number, "195.20" }, Only(body, "DatiGeneraliDocumento").Elements().Select(x => x.Value));
            var lines = body.Descendants().Where(x => x.Name.LocalName == "DettaglioLinee").ToList();
            // Each line holds its number, description, quantity, unit, price, amount and VAT rate.
            // The Translation line shows 1000 × 0.10 = 100.00.
            Assert.Equal(new[] { "1", "Translation", "1000.00", "words", "0.10", "100.00", "22.00" }, lines[0].Elements().Select(x => x.Value));
            Assert.Equal(new[] { "2", "Proofreading", "2.00", "ore", "30.00", "60.00", "22.00" }, lines[1].Elements().Select(x => x.Value));
            // One summary for the one rate: 22 % of 160.00 net is 35.20, with the VAT charge mode
            // I.
            Assert.Equal(new[] { "22.00", "160.00", "35.20", "I" }, Only(body, "DatiRiepilogo").Elements().Select(x => x.Value));
            // Payment is due on the invoice's Term, for the full 195.20.
            Assert.Equal(new[] { "MP05", "2024-03-31", "195.20" }, Only(body, "DettaglioPagamento").Elements().Select(x => x.Value));
            Assert.Equal("TP02", Text(body, "CondizioniPagamento"));
        }

        [Fact]
        public void PolishInvoiceFileHoldsTheTaxpayerInvoiceLinesAndControlSums()
        {
            Made invoice = MakeInvoice("PL", "Poland", 23, (os, user) =>
            {
                user.InvoicePoland = true;
                UserPoland poland = os.CreateObject<UserPoland>();
                poland.Regon = "123456785";
                poland.AddressState = "mazowieckie";
                poland.AddressRegion = "Warszawa";
                poland.AddressCommunity = "Warszawa";
                poland.AddressStreet = "Prosta";
                poland.AddressHouse = "20";
                poland.AddressCity = "Warszawa";
                poland.AddressZip = "00-850";
                poland.AddressPostOffice = "Warszawa";
            });

            string file = Generate(invoice.Id, "InvoicePolandAction", "generate");

            // The Polish file name is "JPK_FA_" followed by the invoice number.
            Assert.Equal(Path.Combine(folder, "JPK_FA_" + invoice.Number + ".xml"), file);
            XDocument xml = XDocument.Load(file);
            XNamespace jpk = "http://jpk.mf.gov.pl/wzor/2016/03/09/03095/";
            XNamespace etd = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/";
            Assert.Equal(jpk + "JPK", xml.Root.Name);
            XElement header = xml.Root.Element(jpk + "Naglowek");
            Assert.Equal("JPK_FA (1)", (string)header.Element(jpk + "KodFormularza").Attribute("kodSystemowy"));
            // Both period dates equal the invoice date, and the default currency is written as PLN
            // even though the invoice is in EUR.
            Assert.Equal(new[] { "2024-03-01", "2024-03-01", "PLN", "NotSpecified" },
                new[] { "DataOd", "DataDo", "DomyslnyKodWaluty", "KodUrzedu" }.Select(x => header.Element(jpk + x).Value));
            XElement taxpayer = xml.Root.Element(jpk + "Podmiot1");
            // The identifier holds the user's TaxId, company name and the UserPoland Regon, in
            // that order.
            Assert.Equal(new[] { "1234567890", "Studio Rossi", "123456785" }, Values(taxpayer.Element(jpk + "IdentyfikatorPodmiotu")));
            Assert.Equal(etd + "NIP", taxpayer.Element(jpk + "IdentyfikatorPodmiotu").Elements().First().Name);
            // The country code PL comes first, then the UserPoland address fields in their order.
            Assert.Equal(new[] { "PL", "mazowieckie", "Warszawa", "Warszawa", "Prosta", "20", "Warszawa", "00-850", "Warszawa" },
                Values(taxpayer.Element(jpk + "AdresPodmiotu")));

            XElement faktura = xml.Root.Element(jpk + "Faktura");
            // The buyer's name and address come from the customer, the seller's from the user, and
            // P_4B is the customer's VAT.
            Assert.Equal(new[] { "2024-03-01", invoice.Number, "Words Ltd", invoice.CustomerAddress, "Studio Rossi", "Via Roma 1", "IT0987654321" },
                new[] { "P_1", "P_2A", "P_3A", "P_3B", "P_3C", "P_3D", "P_4B" }.Select(x => faktura.Element(jpk + x).Value));
            // The net amount at the basic rate and its tax.
            Assert.Equal(new[] { "160", "36.8", "196.8" }, new[] { "P_13_1", "P_14_1", "P_15" }.Select(x => Number(faktura.Element(jpk + x))));
            Assert.Equal("VAT", faktura.Element(jpk + "RodzajFaktury").Value);
            // Control sums: one invoice, with gross 196.8.
            Assert.Equal(new[] { "1", "196.8" }, Values(xml.Root.Element(jpk + "FakturaCtrl")));

            var lines = xml.Root.Elements(jpk + "FakturaWiersz").ToList();
            // The first line has no unit entry. It holds 100 net and 123 gross (100 plus 23 %);
            // the second line holds 60 and 73.8.
            Assert.Equal(new[] { invoice.Number, "Translation", "1000", "0.1", "123", "100", "123" }, Values(lines[0]));
            Assert.Equal(new[] { invoice.Number, "Proofreading", "ore", "2", "30", "73.8", "60", "73.8" }, Values(lines[1]));
            // Two lines, and the gross sum 123 + 73.8 = 196.8.
            Assert.Equal(new[] { "2", "196.8" }, Values(xml.Root.Element(jpk + "FakturaWierszCtrl")));
        }

        [Fact]
        public void SlovenianInvoicePackageHoldsTheDocumentPartnerAndAccountingEntries()
        {
            // The action is there for one company only (SloveniaInvoiceController).
            Made invoice = MakeInvoice("SI", "Slovenia", 22, (os, user) => user.CompanyName = "SAMPLE TRADING CO");

            // The Slovenian action has no choice item, so no item id is passed.
            string file = Generate(invoice.Id, "SloveniaGenerateInvoice", null);

            // This file is named from DocNum, not from Number.
            Assert.Equal(Path.Combine(folder, "Invoice_7.xml"), file);
            XDocument xml = XDocument.Load(file);
            Assert.Equal("Package", xml.Root.Name.LocalName);
            Assert.Equal("SAMPLE TRADING CO", Text(Only(xml, "Identification"), "Company"));
            XElement document = Only(xml, "Document");
            // Elements are looked up in the Document's own namespace; the document amount is the
            // gross 195.2.
            Assert.Equal(new[] { "IssuedInvoice", "Domac", invoice.Number, "2024-03-01", "2024-03-31", "EUR", "195.2" },
                new[] { "DocumentType", "Market", "DocumentNumber", "DocumentDate", "DueDate", "Currency", "DocumentAmount" }
                    .Select(x => Number(document.Element(document.Name.Namespace + x))));
            XElement partner = Only(document, "Partner");
            // The partner's country comes from the customer's country code.
            Assert.Equal(new[] { "WL", "Words Ltd", invoice.CustomerAddress, "Milano", "SI", "IT0987654321", "Taxpayer" },
                new[] { "Code", "Title1", "Address", "Place", "Country", "VATNumber", "VATStatus" }.Select(x => Text(partner, x)));
            var entries = document.Descendants().Where(x => x.Name.LocalName == "AccountingEntry").ToList();
            // Three entries: the gross amount, and the tax and base at the standard rate.
            Assert.Equal(new[] { "GrossAmount", "VATStandardRate", "BaseStandardRate" }, entries.Select(x => Text(x, "EntryType")));
            Assert.Equal("195.2", Number(Only(entries[0], "Debit")));
            // 35.2 + 160 = 195.2, so the credits balance the gross debit.
            Assert.Equal(new[] { "35.2", "160" }, new[] { Number(Only(entries[1], "Credit")), Number(Only(entries[2], "Credit")) });
            // With a rate of 1, the amounts in currency equal the base amounts.
            Assert.Equal(new[] { "195.2", "35.2", "160" }, new[] { Number(Only(entries[0], "DebitInCurr")), Number(Only(entries[1], "CreditInCurr")), Number(Only(entries[2], "CreditInCurr")) });
        }

        [Fact]
        public void SlovenianTaxFreeInvoiceHoldsItsBaseAndItsCurrencyValue()
        {
            Made invoice = MakeInvoice("SI", "Slovenia", 0, (os, user) => user.CompanyName = "SAMPLE TRADING CO");
            // A separate run changes the rate to 2 after the invoice has been stored.
            using (HeadlessApp app = db.Start())
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
            {
                os.GetObjectByKey<Invoice>(invoice.Id).CurrencyRate = 2;
                os.CommitChanges();
            }

            XDocument xml = XDocument.Load(Generate(invoice.Id, "SloveniaGenerateInvoice", null));

            XElement entry = Only(xml, "AccountingEntry");
            // With a tax of 0 there is a single entry of this type and no tax entry.
            Assert.Equal("ExemptSuppliesServiceToEU", Text(entry, "EntryType"));
            // Credit is the base 160; CreditInCurr is 160 × 2 = 320 at rate 2.
            Assert.Equal(new[] { "160", "320" }, new[] { Number(Only(entry, "Credit")), Number(Only(entry, "CreditInCurr")) });
        }
    }
}

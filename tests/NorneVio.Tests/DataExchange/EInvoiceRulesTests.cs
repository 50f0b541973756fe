/*
 * Rules the e-invoice controllers rest on, read from the document they build (before the Windows side
 * writes it): each country's action shows only with its own setting on, the Italian recipient code
 * and withholding, the Polish tax-rate bands.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.EInvoice.Italy;
using NorneVio.Module.Controllers.EInvoice.Poland;
using NorneVio.Module.EInvoices.Italy;
using NorneVio.Module.EInvoices.PolandFA;
using NorneVio.Module.Helpers;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    /// <summary>
    /// The tests change static settings in SessionParametersUser, so the constructor turns both
    /// countries on and Dispose turns them off again. Each test has one application and one object
    /// space, and both are disposed with it.
    /// </summary>
    public class EInvoiceRulesTests : IDisposable
    {
        /// <summary>
        /// Keeps the FatturaPA document the controller built instead of writing a file, so the test
        /// can read its fields.
        /// </summary>
        private class Italy : EInvoiceItalyController
        {
            public FatturaElettronicaType Document;

            public override void GenerateInvoiceGenerateFile(FatturaElettronicaType res, string taxId, string number)
            {
                Document = res;
            }
        }

        /// <summary>
        /// Keeps the JPK document the controller built instead of writing a file.
        /// </summary>
        private class Poland : EInvoicePolandController
        {
            public JPK Document;

            public override void GenerateInvoiceGenerateFile(JPK res, string number)
            {
                Document = res;
            }
        }

        private readonly DataExchangeTestApp app = new DataExchangeTestApp();
        private readonly IObjectSpace os;

        public EInvoiceRulesTests()
        {
            os = app.CreateObjectSpace();
            // With both settings on, each action is active unless a test turns its setting off.
            SessionParametersUser.InvoiceItaly = true;
            SessionParametersUser.InvoicePoland = true;
        }

        public void Dispose()
        {
            // The settings are static and would outlive this instance, so both are turned off.
            SessionParametersUser.InvoiceItaly = false;
            SessionParametersUser.InvoicePoland = false;
            // The object space is disposed before the application that made it.
            os.Dispose();
            app.Dispose();
        }

        /// <summary>The user's settings (both countries) and an invoice of one line, net 100, to a customer in the country.</summary>
        private Invoice MakeInvoice(string countryCode, string addressCode, params decimal?[] taxRates)
        {
            // Each controller reads its own country's settings record, so both are made;
            // UserPoland needs no fields for these tests.
            os.CreateObject<User>().CompanyName = "Studio";
            UserItaly italy = os.CreateObject<UserItaly>();
            italy.CountryId = "IT";
            italy.TaxId = "TAXID";
            os.CreateObject<UserPoland>();
            Customer customer = os.CreateObject<Customer>();
            customer.Name = "Customer";
            customer.AddressCode = addressCode;
            // With a null country code, the customer gets no Country at all.
            if (countryCode != null)
            {
                customer.CountryRef = os.CreateObject<Country>();
                customer.CountryRef.Code = countryCode;
            }
            Invoice invoice = os.CreateObject<Invoice>();
            invoice.Customer = customer;
            invoice.Currency = os.CreateObject<Currency>();
            invoice.Currency.Name = "EUR";
            // A null rate makes no Tax, and the taxes keep the order of the rates. For (22, -20),
            // Tax1 has rate 22 and Tax2 has rate -20. For (null), the array holds one null.
            Tax[] taxes = taxRates.Select(x => x == null ? null : os.CreateObject<Tax>()).ToArray();
            for (int i = 0; i < taxes.Length; i++)
                if (taxes[i] != null) taxes[i].Rate = taxRates[i].Value;
            // ElementAtOrDefault gives null when fewer rates are passed, which leaves that tax
            // slot empty.
            invoice.Tax1 = taxes.ElementAtOrDefault(0);
            invoice.Tax2 = taxes.ElementAtOrDefault(1);
            InvoiceDetail line = os.CreateObject<InvoiceDetail>();
            line.Invoice = invoice;
            line.Quantity = 1;
            // One unit at 100 gives net 100, the base that every amount below is checked against.
            line.Price = 100;
            line.Unit = os.CreateObject<Unit>();
            line.Unit.Name = "page";
            // The data is committed so the controllers work on saved objects.
            os.CommitChanges();
            return invoice;
        }

        [Theory]
        [InlineData(true, false, true, false)]
        [InlineData(false, true, false, true)]
        public void EachCountrysActionShowsOnlyWithItsOwnSetting(bool italy, bool poland, bool italyActive, bool polandActive)
        {
            // These values replace the constructor's both-on settings for this case.
            SessionParametersUser.InvoiceItaly = italy;
            SessionParametersUser.InvoicePoland = poland;
            Invoice invoice = MakeInvoice("IT", null, 22m);

            Italy italian = app.Show(new Italy(), app.CreateDetailView(os, invoice));
            Poland polish = app.Show(new Poland(), app.CreateDetailView(os, invoice));

            // Active.ResultValue is true only if nothing deactivates the controller. With one
            // setting on, only that country's controller is active.
            Assert.Equal(new[] { italyActive, polandActive }, new[] { italian.Active.ResultValue, polish.Active.ResultValue });
        }

        [Theory]
        [InlineData("IT", null, "0000000")]
        [InlineData("IT", "M5UXCR1", "M5UXCR1")]
        [InlineData("DE", "M5UXCR1", "XXXXXXX")]
        [InlineData(null, null, "XXXXXXX")]
        public void ItalianRecipientCodeIsTheCustomersOwnOnlyInItaly(string country, string addressCode, string expected)
        {
            // An Italian customer with no code gets "0000000" and one with a code keeps its code.
            // A customer outside Italy, or with no country, gets "XXXXXXX" even if it has a code.
            Italy controller = app.Show(new Italy(), app.CreateDetailView(os, MakeInvoice(country, addressCode, 22m)));

            // "generate" is the choice item of the action.
            DataExchangeTestApp.Run(controller, "InvoiceItalyAction", "generate");

            Assert.Equal(expected, controller.Document.FatturaElettronicaHeader.DatiTrasmissione.CodiceDestinatario);
        }

        [Fact]
        public void ItalianNegativeTaxIsAWithholdingAndFlagsTheLines()
        {
            // A second tax of -20 is added next to the 22 VAT.
            Italy controller = app.Show(new Italy(), app.CreateDetailView(os, MakeInvoice("IT", null, 22m, -20m)));

            DataExchangeTestApp.Run(controller, "InvoiceItalyAction", "generate");

            FatturaElettronicaBodyType body = controller.Document.FatturaElettronicaBody.Single();
            DatiRitenutaType withholding = body.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta;
            // The negative tax becomes the withholding. On the 100 net, the amount is -20, and the
            // rate is 20, written without its sign.
            Assert.Equal(new object[] { TipoRitenutaType.RT02, -20m, 20m }, new object[] { withholding.TipoRitenuta, withholding.ImportoRitenuta, withholding.AliquotaRitenuta });
            Assert.Equal(RitenutaType.SI, body.DatiBeniServizi.DettaglioLinee.Single().Ritenuta);
            // The summary has a single entry, for 22 only, because the withholding does not count
            // as a VAT rate.
            Assert.Equal(22m, body.DatiBeniServizi.DatiRiepilogo.Single().AliquotaIVA);
        }

        [Theory]
        [InlineData(23, "P_13_1")]
        [InlineData(8, "P_13_2")]
        [InlineData(5, "P_13_3")]
        [InlineData(null, "P_13_7")]
        public void PolishNetAmountGoesToTheBandOfTheTaxRate(int? rate, string band)
        {
            // The cast lets a null rate pass as decimal?, which makes an invoice with no tax.
            Poland controller = app.Show(new Poland(), app.CreateDetailView(os, MakeInvoice("PL", null, (decimal?)rate)));

            DataExchangeTestApp.Run(controller, "InvoicePolandAction", "generate");

            JPKFaktura invoice = controller.Document.Faktura.Single();
            foreach (string name in new[] { "P_13_1", "P_13_2", "P_13_3", "P_13_7" })
                Assert.Equal(name == band ? 100m : 0m, (decimal)typeof(JPKFaktura).GetProperty(name).GetValue(invoice));
            // The serializer writes P_13_7 only when P_13_7Specified is true, and that flag is set
            // only in the no-tax case.
            Assert.Equal(rate == null, invoice.P_13_7Specified);
        }
    }
}

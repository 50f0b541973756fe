/*
 * An invoice's totals come from its lines through the business objects' own change chain:
 * line amount = quantity x price, net = sum of lines, tax from the invoice's tax, gross = net + taxes.
 */
using System.Linq;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Checks totals computed in the business objects themselves, with no application or window.
    /// Objects are made in a UnitOfWork that is never committed, and each total is read right after
    /// the property change that should update it. Amounts are rounded to two decimals at each step,
    /// as the traced figures show.
    /// </summary>
    public class InvoiceTotalsTests
    {
        [Fact]
        public void InvoiceTotalsFollowItsLinesAndTax()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                Tax vat = new Tax(uow) { Name = "VAT", Rate = 20 };
                Invoice invoice = new Invoice(uow);
                invoice.Tax1 = vat;

                // 3 x 12.345 = 37.035, kept as 37.04.
                InvoiceDetail first = new InvoiceDetail(uow) { Invoice = invoice, Quantity = 3, Price = 12.345m };
                InvoiceDetail second = new InvoiceDetail(uow) { Invoice = invoice, Quantity = 2, Price = 100m };

                Assert.Equal(37.04m, first.Amount);
                // 37.04 + 2 x 100 = 237.04.
                Assert.Equal(237.04m, invoice.AmountDetails);
                // 20% of 237.04 is 47.408, which gives 47.41.
                Assert.Equal(47.41m, invoice.AmountTax1);
                // 237.04 + 47.41 = 284.45.
                Assert.Equal(284.45m, invoice.Amount);

                // Removing a line from the collection alone updates the totals: the tax becomes
                // 20% of 37.04 = 7.408, so 7.41, and the gross becomes 44.45.
                invoice.InvoiceDetailCollection.Remove(second);
                Assert.Equal(37.04m, invoice.AmountDetails);
                Assert.Equal(44.45m, invoice.Amount);
            }
        }

        [Fact]
        public void SupplierInvoiceTotalFollowsAnEditedThirdTaxAmount()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                InvoiceIn invoice = new InvoiceIn(uow);
                new InvoiceInDetail(uow) { Invoice = invoice, Amount = 100m };
                Assert.Equal(100m, invoice.Amount);

                // The third tax is typed as an amount rather than taken from a rate, and the total
                // follows it: 100 + 7 = 107.
                invoice.AmountTax3 = 7m;
                Assert.Equal(107m, invoice.Amount);
            }
        }

        [Fact]
        public void PrintedRowTaxIsTheRateOfTheRowAmount()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                Invoice invoice = new Invoice(uow);
                invoice.Tax1 = new Tax(uow) { Name = "VAT", Rate = 8.1m };
                new InvoiceDetail(uow) { Invoice = invoice, Quantity = 1, Price = 100m };

                NPInvoicePrintRow row = invoice.RowsToPrint.Single();
                // 8.1% of the row's 100 is 8.10, so the row reads 108.10 with taxes.
                Assert.Equal(8.10m, row.Tax1Amount);
                Assert.Equal(108.10m, row.AmountWithTaxes);
            }
        }

        [Fact]
        public void PrintedJobRowShowsThePriceBeforeDiscount()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                TranslationJob job = new TranslationJob(uow);
                // A DiscountMarkup of -10 lowers the 0.10 rate by 10% to 0.09, and 1000 x 0.09 =
                // 90. The printed row still shows 0.10 as the price before discount.
                new TranslationJobDetail(uow) { TranslationProject = job, Quantity = 1000, Rate = 0.10m, DiscountMarkup = -10 };
                Invoice invoice = new Invoice(uow);
                new InvoiceDetail(uow) { Invoice = invoice, TranslationJob = job };

                NPInvoicePrintRow row = invoice.RowsToPrint.Single();
                Assert.Equal(0.10m, row.PriceWithoutDiscount);
                Assert.Equal(0.09m, row.Price);
                Assert.Equal(90m, row.Amount);
            }
        }
    }
}

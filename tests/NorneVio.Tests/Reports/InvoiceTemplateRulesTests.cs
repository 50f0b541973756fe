/*
 * The rules the invoice PDF jobs rest on (HelpersReports): the template is the customer's, else the
 * user's invoice variant, else "Invoice v1", and no report comes out when no stored report has that
 * name; the PDF's file name follows the user's pattern ({0} number, {1} date, {2} customer code or
 * short name, {3} category code, {4} the PO number of the first job), falls back to the number for a
 * pattern string.Format refuses, and has the characters a file name can't hold replaced by "_".
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Reports;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class InvoiceTemplateRulesTests
    {
        [Theory]
        [InlineData("Invoice v8", "Invoice v3", typeof(Invoice_v8))]
        [InlineData("  ", "Invoice v3", typeof(Invoice_v3))]
        [InlineData(null, null, typeof(Invoice_v1))]
        [InlineData("Invoice v9", null, null)]
        public void InvoiceIsPrintedWithTheCustomersElseTheUsersElseTheFirstTemplate(string customerTemplate, string userVariant, Type expected)
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Customer customer = os.CreateObject<Customer>();
                customer.Name = "Acme Ltd";
                customer.DefaultInvoiceTemplate = customerTemplate;
                Invoice invoice = ReportsTestApp.Invoice(os, customer, ReportsTestApp.Currency(os, "EUR"), null, new DateTime(2024, 3, 1), "Translation", 1, 100);
                os.CommitChanges();

                SessionParametersUser.SetInvoiceVariant = userVariant;
                try
                {
                    XtraReport report = HelpersReports.GenerateInvoice(invoice);
                    Assert.Equal(expected, report?.GetType());
                }
                finally
                {
                    SessionParametersUser.SetInvoiceVariant = null;
                }
            }
        }

        [Theory]
        [InlineData(null, "15_7")]
        [InlineData(" ", "15_7")]
        [InlineData("{2}-{0}", "K12-15_7")]
        [InlineData("{3}_{0}_{4}", "EU_15_7_PO-9")]
        [InlineData("{0} {1:yyyy-MM-dd}", "15_7 2024-03-01")]
        [InlineData("{0} {5}", "15_7")]
        public void InvoiceFileNameFollowsThePattern(string pattern, string expected)
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                Customer customer = new Customer(uow) { Name = "Kappa", Code = "K12", NameShort = "KAP" };
                customer.Category = new CustomerCategory(uow) { Code = "EU" };
                TranslationJob job = new TranslationJob(uow) { PONumber = "PO-9" };

                SessionParametersUser.InvoiceFileName = pattern;
                try
                {
                    Assert.Equal(expected, HelpersReports.GetReportFileName(customer, "15/7", new DateTime(2024, 3, 1), job));
                }
                finally
                {
                    SessionParametersUser.InvoiceFileName = null;
                }
            }
        }

        [Fact]
        public void InvoiceFileNameTakesTheShortNameWithoutACode()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                Customer customer = new Customer(uow) { Name = "Kappa", NameShort = "KAP" };
                SessionParametersUser.InvoiceFileName = "{2}-{0}{4}";
                try
                {
                    Assert.Equal("KAP-7", HelpersReports.GetReportFileName(customer, "7", new DateTime(2024, 3, 1), null));
                }
                finally
                {
                    SessionParametersUser.InvoiceFileName = null;
                }
            }
        }
    }
}

using System;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;
using Xunit.Abstractions;
namespace NorneVio.Tests.Mail
{
    public class DebugTmp
    {
        private readonly ITestOutputHelper o;
        public DebugTmp(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Numbers()
        {
            using (MailTestApp app = new MailTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Customer customer = os.CreateObject<Customer>();
                Invoice invoice = os.CreateObject<Invoice>();
                o.WriteLine("new " + invoice.Number + " " + invoice.DocNum);
                invoice.Customer = customer;
                o.WriteLine("cust " + invoice.Number + " " + invoice.DocNum + " " + NorneVio.Module.Helpers.SessionParametersUser.NumberingSystemInvoices);
                os.CommitChanges();
                o.WriteLine("commit " + invoice.Number);
                IObjectSpace os2 = app.CreateObjectSpace();
                var i2 = os2.GetObject(invoice);
                o.WriteLine("loaded " + i2.Number + " " + i2.DocNum);
            }
        }
    }
}

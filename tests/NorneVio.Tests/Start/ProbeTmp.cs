using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;
using Xunit.Abstractions;

namespace NorneVio.Tests.Start
{
    public class ProbeTmp
    {
        private readonly ITestOutputHelper output;
        public ProbeTmp(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Probe()
        {
            var sw = Stopwatch.StartNew();
            using (var db = new LocalDatabase(programFolder: true))
            {
                using (HeadlessApp app = db.Start())
                {
                    output.WriteLine("started " + sw.ElapsedMilliseconds + " ms; file " + db.File + " exists " + File.Exists(db.File) + " size " + new FileInfo(db.File).Length);
                    output.WriteLine("ProductVersion " + System.Windows.Forms.Application.ProductVersion + "; mode " + app.DatabaseUpdateMode);
                    output.WriteLine("caption " + app.Caption + "; status " + string.Join("|", app.MainTemplate.Status));
                    output.WriteLine("messages " + string.Join("|", app.Messages) + "; exceptions " + string.Join("|", app.Exceptions.Select(x => x.Message)));
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    {
                        output.WriteLine("users " + os.GetObjects<PermissionPolicyUserEvvavo>().Count + ", User " + os.GetObjects<User>().Count + ", currencies " + os.GetObjects<Currency>().Count + ", modinfo " + string.Join(",", os.GetObjects<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>().Select(x => x.Name + "=" + x.Version)));
                        os.CreateObject<Customer>().Name = "Kept";
                        os.CommitChanges();
                    }
                    output.WriteLine("main view " + app.MainWindow?.View?.Id);
                }
                sw.Restart();
                using (HeadlessApp app = db.Start())
                {
                    output.WriteLine("restarted " + sw.ElapsedMilliseconds + " ms");
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                        output.WriteLine("customers " + string.Join(",", os.GetObjects<Customer>().Select(x => x.Name)));
                }
            }
        }
    }
}

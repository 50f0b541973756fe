using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class Scratch
    {
        [Fact]
        public void Dbg()
        {
            string s = "";
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Action<string> step = name => { try { os.CommitChanges(); s += name + " ok\n"; } catch (Exception ex) { s += name + " FAIL " + ex.Message + "\n"; } };
                ReportsTestApp.Vendor(os); step("vendor");
                Currency eur = ReportsTestApp.Currency(os, "EUR"); step("eur");
                Contractor anna = os.CreateObject<Contractor>(); anna.Name = "Anna"; step("contractor");
                TranslationAssignment a = os.CreateObject<TranslationAssignment>(); step("a1");
                a.Contractor = anna; step("a1c");
                TranslationAssignment b = os.CreateObject<TranslationAssignment>(); step("a2");
                b.Contractor = anna; step("a2c");
                WorkingType translation = os.CreateObject<WorkingType>(); translation.Name = "Translation"; step("wt");
                Unit words = os.CreateObject<Unit>(); words.Name = "words"; step("unit");
                TranslationAssignmentPayable line = os.CreateObject<TranslationAssignmentPayable>(); step("payable");
                line.TranslationAssignment = a; step("p.a");
                line.WorkType = translation; step("p.wt");
                line.Unit = words; step("p.u");
                line.Quantity = 2000; line.Rate = 0.08m; line.Amount = 160; step("p.q");
                TranslationAssignment c = os.CreateObject<TranslationAssignment>(); TranslationAssignment d = os.CreateObject<TranslationAssignment>(); s += "ids " + c.Id + " " + d.Id + "\n"; step("two at once");
                foreach (var x in os.ModifiedObjects.Cast<object>()) s += "modified " + x.GetType().Name + "\n";
            }
            File.WriteAllText("/tmp/i5_dbg2.txt", s);
        }
    }
}

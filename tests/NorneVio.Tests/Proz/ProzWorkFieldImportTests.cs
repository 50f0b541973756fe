/*
 * Importing work fields from the ProZ.com list of specializations: "Category: Name" entries become
 * fields of a category, the others fields without one; what exists already is kept, so a second
 * import adds nothing.
 */
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Win.Controllers.Spr;
using Xunit;

namespace NorneVio.Tests.Proz
{
    public class ProzWorkFieldImportTests
    {
        [Fact]
        public void SpecializationsBecomeWorkFieldsOnce()
        {
            using (var app = new ProzTestApp())
            {
                IObjectSpace os = app.CreateObjectSpace();
                WorkingField existing = os.CreateObject<WorkingField>();
                existing.Name = "Engineering (general)";
                os.CommitChanges();
                ListView list = app.CreateListView(os, typeof(WorkingField), true);
                var controller = app.Show(new WorkFieldController(), list);

                ProzTestApp.Run(controller, "WorkFieldImportFromProz");
                ProzTestApp.Run(controller, "WorkFieldImportFromProz");

                using (IObjectSpace check = app.CreateObjectSpace())
                {
                    Assert.Equal(new[] { "Engineering (general)", "Finance (general)", "IT (Information Technology)", "Law/Contract(s)",
                            "Law/Patents, Trademarks, Copyright", "Medical/Pharmaceuticals" },
                        check.GetObjects<WorkingField>().Select(x => x.FullPath).OrderBy(x => x));
                    Assert.Equal(new[] { "Law", "Medical" }, check.GetObjects<WorkingFieldCategory>().Select(x => x.Name).OrderBy(x => x));
                }
            }
        }
    }
}

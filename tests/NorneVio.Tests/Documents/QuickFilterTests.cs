/*
 * Quick filters of the project and assignment lists by party: their customer (projects) and
 * contractor (assignments) items carry the party's Id as text, which the Windows list controllers
 * turn into the grid's active filter.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Tests.Harness;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// One theory covers both lists. The party type comes from the record type's property by
    /// reflection, so the same code seeds customers for projects and contractors for assignments.
    /// </summary>
    public class QuickFilterTests
    {
        [Theory]
        [InlineData(typeof(TranslationProject), "Customer", "TranslationProjectQuickFilterAction")]
        [InlineData(typeof(TranslationAssignment), "Contractor", "AssignmentQuickFilterAction")]
        public void PartyItemShowsOnlyThatPartysRecords(Type type, string party, string actionId)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                string acmeId;
                using (IObjectSpace os = app.CreateObjectSpace(type))
                {
                    // This relies on the party type having a Name and an Id property.
                    PropertyInfo partyProperty = type.GetProperty(party);
                    Type partyType = partyProperty.PropertyType;
                    object acme = os.CreateObject(partyType), globex = os.CreateObject(partyType);
                    partyType.GetProperty("Name").SetValue(acme, "Acme");
                    partyType.GetProperty("Name").SetValue(globex, "Globex");
                    // Acme owns two of the three records and Globex one, so a working filter
                    // leaves 2 visible rows.
                    foreach (object owner in new[] { acme, globex, acme })
                        partyProperty.SetValue(os.CreateObject(type), owner);
                    os.CommitChanges();
                    acmeId = partyType.GetProperty("Id").GetValue(acme).ToString();
                }

                Window list = app.ShowList(type);
                ((ListView)list.View).CreateControls();
                // The item is chosen by the party's Id as text.
                app.Execute(list, actionId, acmeId);

                var grid = (DevExpress.XtraGrid.GridControl)((ListView)list.View).Editor.Control;
                // Visible rows are counted because rows that the filter hides stay in the grid.
                Assert.Equal(2, grid.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Count(x => x.Visible));
            }
        }
    }
}

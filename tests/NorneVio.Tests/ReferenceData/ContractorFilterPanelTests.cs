/*
 * The side filter panel of the contractor list: its fields offer the values found in the
 * contractors' data, and ticking values filters the list's grid by the contractors' real data
 * (language pairs, country, ...).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Templates.Ribbon;
using DevExpress.XtraBars.Navigation;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Tests.ReferenceData
{
    /// <summary>
    /// The helpers below read the panel through its WinForms nodes: each top-level node stands for
    /// one field and carries an AccordionControlElement in its Tag whose Name is the contractor
    /// property, its child nodes are the offered values, and a node's Checked flag is the tick.
    /// </summary>
    public class ContractorFilterPanelTests
    {
        [Fact]
        public void TickedValuesFilterTheContractorGrid()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    // Anna speaks English-German and lives in Norway, Boris English-French in
                    // Latvia, and Clara English-French in Norway. Ticking Norway should therefore
                    // leave Anna and Clara, and also ticking the French pair should leave only
                    // Clara.
                    Language en = CustomerContractorTests.Lang(os, "English"), de = CustomerContractorTests.Lang(os, "German"), fr = CustomerContractorTests.Lang(os, "French");
                    Country norway = os.CreateObject<Country>();
                    norway.Name = "Norway";
                    Country latvia = os.CreateObject<Country>();
                    latvia.Name = "Latvia";
                    Contractor anna = CustomerContractorTests.Vendor(os, "Anna", "anna@example.com");
                    anna.CountryRef = norway;
                    Speaks(os, anna, CustomerContractorTests.Pair(os, en, de));
                    Contractor boris = CustomerContractorTests.Vendor(os, "Boris", "boris@example.com");
                    boris.CountryRef = latvia;
                    // Boris and Clara each get their own LanguageCombination for English-French,
                    // so the Single call further down also expects the panel to offer that pair as
                    // one value.
                    Speaks(os, boris, CustomerContractorTests.Pair(os, en, fr));
                    Contractor clara = CustomerContractorTests.Vendor(os, "Clara", "clara@example.com");
                    clara.CountryRef = norway;
                    Speaks(os, clara, CustomerContractorTests.Pair(os, en, fr));
                    // Committed here, in a space of its own, so that the list's object space loads
                    // these contractors from the database.
                    os.CommitChanges();
                }

                // The list in its own document form, the form being the window's template when the
                // list's controls are made (as in XAF; the shell makes them first: shell request 5).
                Window list = app.ShowList<Contractor>();
                using (var form = new DetailRibbonFormV2())
                {
                    list.SetTemplate(form);
                    // The controls are built explicitly so the list's control exists before it is
                    // put on the form.
                    list.View.CreateControls();
                    form.Controls.Add((Control)list.View.Control);
                    // Showing the form creates the control handles; only after that does the test
                    // look for the panel among the form's controls.
                    form.Show();
                    // Exactly one AccordionControl is expected on the form; Single throws if there
                    // is none or more than one.
                    AccordionControl panel = form.Controls.OfType<AccordionControl>().Single();
                    var grid = ((GridListEditor)((ListView)list.View).Editor).GridView;

                    // Norway belongs to two contractors but is expected once, and the values come
                    // in alphabetical order.
                    Assert.Equal(new[] { "Latvia", "Norway" }, Values(panel, "Country"));
                    // A node's text is the caption the user sees ("Type"), while the element's
                    // Name is the property ("ContractorType").
                    Assert.Equal("Type", Field(panel, "ContractorType").Text);
                    Assert.Contains("Staff", Values(panel, "ContractorType"));
                    Tick(panel, "Country", "Norway");
                    // Filtered runs the grid's active criteria through the object space, so the
                    // criteria must be expressed in the contractors' stored properties and not in
                    // the grid's display text.
                    Assert.Equal(new[] { "Anna", "Clara" }, Filtered(list, grid.ActiveFilterCriteria));

                    string frenchPair = Values(panel, "Language").Single(x => x.Contains("French"));
                    // The second tick adds to the first: Norway and English-French together match
                    // only Clara, because Boris, who also has English-French, is in Latvia.
                    Tick(panel, "Language", frenchPair);
                    Assert.Equal(new[] { "Clara" }, Filtered(list, grid.ActiveFilterCriteria));
                    form.Close();
                }
            }
        }

        /// <summary>
        /// The link is only created in the given object space; the caller's commit saves it.
        /// </summary>
        private static void Speaks(IObjectSpace os, Contractor contractor, LanguageCombination pair)
        {
            ContractorLanguage language = os.CreateObject<ContractorLanguage>();
            language.Contractor = contractor;
            language.Language = pair;
        }

        private static TreeNode Field(AccordionControl panel, string name)
        {
            // Single throws if no field or more than one field has this Name.
            return panel.Nodes.Cast<TreeNode>().Single(x => ((AccordionControlElement)x.Tag).Name == name);
        }

        private static List<string> Values(AccordionControl panel, string field)
        {
            // The values are returned in the panel's own order, so the Country assertion also
            // checks that order.
            return Field(panel, field).Nodes.Cast<TreeNode>().Select(x => x.Text).ToList();
        }

        private static void Tick(AccordionControl panel, string field, string value)
        {
            // Throws if the field does not offer exactly one value with this text.
            Field(panel, field).Nodes.Cast<TreeNode>().Single(x => x.Text == value).Checked = true;
        }

        private static IEnumerable<string> Filtered(Window list, CriteriaOperator criteria)
        {
            // The names are sorted, so the expected arrays do not depend on the order the object
            // space returns.
            return list.View.ObjectSpace.GetObjects<Contractor>(criteria).Select(x => x.Name).OrderBy(x => x);
        }
    }
}

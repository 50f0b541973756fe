/*
 * Adds a filter side panel to contractor grids shown in ribbon, detail or lookup forms, and makes
 * the Notes, Languages and Rates columns show read-only wrapped text. When the view's controls are
 * created, a FilteringUIContext built from Contractor_FilterContext fills an accordion docked at
 * the right of the form, with a splitter for resizing, and is bound to the grid's view. The panel
 * gets lookup values from Fui_QueryLookupData, which gathers distinct sorted names from the object
 * space. Fui_QueryFilterCriteria rewrites language, country, specialization and service conditions
 * into paths on the contractor's real data. Commits and reloads refresh the panel, and its width
 * is read from app settings and written back to them.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.ExpressApp.Win.Templates.Ribbon;
using DevExpress.Utils;
using DevExpress.Utils.Filtering;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers.Spr
{
    /// <summary>
    /// Active only for the three contractor list views named below. The fields stay null in any
    /// other frame, and the handlers check them before use.
    /// </summary>
    public class ContractorListController : ViewController<ListView>
    {
        /// <summary>
        /// Panel context, created in OnViewControlsCreated only when both the editor control and
        /// the form template match.
        /// </summary>
        FilteringUIContext fui;
        /// <summary>
        /// Accordion that hosts the panel's fields. Its width is saved when the controller
        /// deactivates.
        /// </summary>
        AccordionControl acc;
        private System.ComponentModel.IContainer components;

        public ContractorListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);
            // The view ids are joined with semicolons so the controller applies to the main list
            // and to both lookup lists.
            TargetViewId = "Contractor_ListView;" + "Contractor_LookupListView;" + "Contractor_LookupListView_Pick";
        }

        protected override void OnActivated() {
            base.OnActivated();
            // A save or a reload can change which names exist, so the panel's fields and lookup
            // lists are rebuilt after either. Both handlers are removed again in OnDeactivated.
            ObjectSpace.Committed += ObjectSpace_Committed;
            ObjectSpace.Reloaded += ObjectSpace_Reloaded;
        }

        /// <summary>
        /// Rebuilds the fields and re-binds them so the lookups reflect reloaded data. Does nothing
        /// when no panel was created.
        /// </summary>
        private void ObjectSpace_Reloaded(object sender, EventArgs e) {
            if (fui != null) {
                fui.RetrieveFields();
                fui.UpdateMemberBindings();
            }
        }

        /// <summary>
        /// Runs the same refresh after a save, so a newly entered country, city or language appears
        /// in the lookups.
        /// </summary>
        private void ObjectSpace_Committed(object sender, EventArgs e) {
            if (fui != null) {
                fui.RetrieveFields();
                fui.UpdateMemberBindings();
            }
        }

        /// <summary>
        /// Builds the panel once the grid exists. Other list editors and other form templates get
        /// no panel.
        /// </summary>
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            if (View.Editor.Control is GridControl)
            {
                // Only these templates get the panel. They are forms, so the splitter and the
                // accordion are added straight to the window's controls.
                if (Frame.Template as DetailRibbonFormV2 != null ||
                    Frame.Template as LookupForm != null ||
                    Frame.Template as DetailFormV2 != null)
                {
                    var grid = (GridControl)View.Editor.Control;

                    fui = new FilteringUIContext();
                    fui.ModelType = typeof(Contractor_FilterContext);
                    fui.QueryLookupData += Fui_QueryLookupData;
                    fui.QueryFilterCriteria += Fui_QueryFilterCriteria;

                    acc = new AccordionControl();
                    acc.ExpandElementMode = ExpandElementMode.Single;
                    acc.Name = "accordionControl1";
                    acc.ScrollBarMode = ScrollBarMode.Auto;
                    // Restores the width that OnDeactivated saved, passing 320 as the default.
                    acc.Width = AppSetting.GetIntValue(ObjectSpace, "ContractorListFilterWidth", 320);
                    acc.Dock = DockStyle.Right;

                    // The order of the two Add calls matters. Docking is laid out starting from
                    // the last added control, so the accordion takes the right edge and the
                    // splitter sits just inside it, where the user can drag to change the width.
                    SplitterControl spl = new SplitterControl();
                    spl.Dock = DockStyle.Right;
                    ((Form)Frame.Template).Controls.Add(spl);
                    ((Form)Frame.Template).Controls.Add(acc);
                    
                    fui.Control = acc;

                    // Binding happens only for a GridView. The panel then writes its combined
                    // criteria into that view's filter.
                    if (grid.FocusedView is GridView) {
                        var gv = (GridView)grid.FocusedView;
                        fui.SetFilterCriteriaBinding(gv);
                        fui.RetrieveFields();
                        // Fields are collapsed right after retrieval so the panel opens with every
                        // group closed. With ExpandElementMode.Single, at most one group is open
                        // at a time after that.
                        acc.CollapseAll();
                        fui.UpdateMemberBindings();

                        // One read-only, word-wrapping memo editor is shared by all three columns.
                        // AutoHeight lets it size to its text.
                        RepositoryItemMemoEdit re = new RepositoryItemMemoEdit();
                        re.ReadOnly = true;
                        re.AutoHeight = true;
                        re.WordWrap = true;
                        re.Appearance.TextOptions.VAlignment = VertAlignment.Center;

                        // Each column is looked up by field name and skipped if the view does not
                        // contain it.
                        GridColumn col = gv.Columns["Notes"];
                        if (col != null) {
                            col.ColumnEdit = re;
                        }

                        col = gv.Columns["Languages"];
                        if (col != null) {
                            col.ColumnEdit = re;
                        }

                        col = gv.Columns["Rates"];
                        if (col != null) {
                            col.ColumnEdit = re;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the panel's criteria for one field into a condition on the contractor's data.
        /// Paths not tested here (City, AverageRating, ContractorType, Archived) keep the criteria
        /// the panel built. When no string values can be read, the handler returns early and leaves
        /// the criteria unchanged.
        /// </summary>
        private void Fui_QueryFilterCriteria(object sender, QueryFilterCriteriaEventArgs e)
        {
            // Example: picking English and German gives
            // "[ContractorLanguageCollection][[Language.Name] = ? Or [Language.Name] = ?]" with
            // the two names as parameters. A contractor matches if any of its language entries has
            // either name.
            if (e.Path == "Language")
            {
                List<string> list = Fui_QueryFilterCriteriaParseCriteria(e.FilterCriteria);
                if (list.Count < 1) { return; }
                string filterString = "[ContractorLanguageCollection][";
                bool firstTime = true;
                foreach(string item in list)
                {
                    if (firstTime) { firstTime = false; }
                    else { filterString += " Or "; }
                    filterString += "[Language.Name] = ?";
                }
                filterString += "]";
                // If parsing throws, the exception is swallowed and e.FilterCriteria keeps the
                // panel's original criteria.
                try
                {
                    e.FilterCriteria = CriteriaOperator.Parse(filterString, list.Cast<object>().ToArray());
                }
                catch (Exception)
                {
                }
            }

            // The native language is a single reference on the contractor, so the names are joined
            // into a flat Or chain with no collection brackets. Two picks give
            // "[NativeLanguage.Name] = ? Or [NativeLanguage.Name] = ?".
            if(e.Path == "NativeLanguage")
            {
                List<string> list = Fui_QueryFilterCriteriaParseCriteria(e.FilterCriteria);
                if (list.Count < 1) { return; }
                string filterString = "";
                bool firstTime = true;
                foreach (string item in list)
                {
                    if (firstTime) { firstTime = false; }
                    else { filterString += " Or "; }
                    filterString += "[NativeLanguage.Name] = ?";
                }
                filterString = filterString ?? "";
                try
                {
                    e.FilterCriteria = CriteriaOperator.Parse(filterString, list.Cast<object>().ToArray());
                }
                catch (Exception)
                {
                }
            }

            // The panel's country values are names, so they are matched against CountryRef.Name in
            // the same flat way.
            if (e.Path == "Country")
            {
                List<string> list = Fui_QueryFilterCriteriaParseCriteria(e.FilterCriteria);
                if (list.Count < 1) { return; }
                string filterString = "";
                bool firstTime = true;
                foreach (string item in list)
                {
                    if (firstTime) { firstTime = false; }
                    else { filterString += " Or "; }
                    filterString += "[CountryRef.Name] = ?";
                }
                filterString = filterString ?? "";
                try
                {
                    e.FilterCriteria = CriteriaOperator.Parse(filterString, list.Cast<object>().ToArray());
                }
                catch (Exception)
                {
                }
            }

            // Specializations are compared by WorkField.FullPath, the same string that
            // GetWorkFields offers in the lookup, inside an any-match over
            // ContractorWorkFieldCollection.
            if (e.Path == "WorkField")
            {
                List<string> list = Fui_QueryFilterCriteriaParseCriteria(e.FilterCriteria);
                if (list.Count < 1) { return; }
                string filterString = "[ContractorWorkFieldCollection][";
                bool firstTime = true;
                foreach (string item in list)
                {
                    if (firstTime) { firstTime = false; }
                    else { filterString += " Or "; }
                    filterString += "[WorkField.FullPath] = ?";
                }
                filterString += "]";
                try
                {
                    e.FilterCriteria = CriteriaOperator.Parse(filterString, list.Cast<object>().ToArray());
                }
                catch (Exception)
                {
                }
            }

            // A service matches when any default price entry of the contractor has a work type
            // with that name. GetServices supplies the same names.
            if (e.Path == "ServicesProvided")
            {
                List<string> list = Fui_QueryFilterCriteriaParseCriteria(e.FilterCriteria);
                if (list.Count < 1) { return; }
                string filterString = "[ContractorDefaultPriceCollection][";
                bool firstTime = true;
                foreach (string item in list)
                {
                    if (firstTime) { firstTime = false; }
                    else { filterString += " Or "; }
                    filterString += "[WorkType.Name] = ?";
                }
                filterString += "]";
                try
                {
                    e.FilterCriteria = CriteriaOperator.Parse(filterString, list.Cast<object>().ToArray());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reads the chosen string values out of the panel's criteria: one value from a
        /// BinaryOperator whose right operand is an OperandValue, or several from an InOperator.
        /// Non-string values and any other criteria shape are skipped, so the list can be empty.
        /// Null gives an empty list.
        /// </summary>
        private List<string> Fui_QueryFilterCriteriaParseCriteria(CriteriaOperator criteria)
        {
            List<string> list = new List<string>();
            if (criteria == null) { return list; }
            if (criteria is BinaryOperator)
            {
                BinaryOperator binaryOperator = (BinaryOperator)criteria;
                if (binaryOperator.RightOperand is OperandValue)
                {
                    OperandValue value = (OperandValue)binaryOperator.RightOperand;
                    if (value.Value is string)
                    {
                        list.Add(value.Value.ToString());
                    }
                }
            }
            else if (criteria is InOperator)
            {
                foreach (CriteriaOperator item in ((InOperator)criteria).Operands)
                {
                    if (item is OperandValue)
                    {
                        OperandValue value = (OperandValue)item;
                        if (value.Value is string)
                        {
                            list.Add(value.Value.ToString());
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Supplies the panel's lookup lists by property path. Paths not listed here keep the
        /// panel's default lookup data.
        /// </summary>
        private void Fui_QueryLookupData(object sender, QueryLookupDataEventArgs e)
        {
            if (e.PropertyPath == "Country")
            {
                e.Result.DataSource = GetCountryList();
                return;
            }

            if (e.PropertyPath == "City")
            {
                e.Result.DataSource = GetCityList();
                return;
            }

            // The Language lookup lists languages from contractor language entries, while
            // NativeLanguage lists those set directly on contractors. Each lookup therefore offers
            // only values that occur in its own data.
            if (e.PropertyPath == "Language")
            {
                e.Result.DataSource = GetContractorLanguages();
                return;
            }

            if (e.PropertyPath == "NativeLanguage")
            {
                e.Result.DataSource = GetLanguages();
                return;
            }

            if (e.PropertyPath == "WorkField")
            {
                e.Result.DataSource = GetWorkFields();
                return;
            }

            if (e.PropertyPath == "ServicesProvided")
            {
                e.Result.DataSource = GetServices();
                return;
            }
        }

        /// <summary>
        /// Each of these methods loads every object of its type from the object space, drops null
        /// references, and returns distinct names in sorted order. For example, two contractors in
        /// France and one in Spain give France, Spain.
        /// </summary>
        private List<string> GetCountryList()
        {
            return (ObjectSpace.GetObjects<Contractor>()).Where(x => x.CountryRef != null).Select(x => x.CountryRef.Name).Distinct().OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Blank cities, as judged by IsNullOrWhiteSpace, are dropped. Entries that differ only in
        /// case stay separate, because Distinct uses the default string comparison.
        /// </summary>
        private List<string> GetCityList()
        {
            return (ObjectSpace.GetObjects<Contractor>()).Where(x => !x.City.IsNullOrWhiteSpace()).Select(x => x.City).Distinct().OrderBy(x => x).ToList();
        }

        private List<string> GetContractorLanguages()
        {
            return (ObjectSpace.GetObjects<ContractorLanguage>()).Where(x => x.Language != null).Select(x => x.Language.Name).Distinct().OrderBy(x => x).ToList();
        }

        private List<string> GetLanguages()
        {
            return (ObjectSpace.GetObjects<Contractor>()).Where(x => x.NativeLanguage != null).Select(x => x.NativeLanguage.Name).Distinct().OrderBy(x => x).ToList();
        }

        private List<string> GetWorkFields()
        {
            return (ObjectSpace.GetObjects<ContractorWorkField>()).Where(x => x.WorkField != null).Select(x => x.WorkField.FullPath).Distinct().OrderBy(x => x).ToList();
        }

        private List<string> GetServices()
        {
            return (ObjectSpace.GetObjects<ContractorDefaultPrice>()).Where(x => x.WorkType != null).Select(x => x.WorkType.Name).Distinct().OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Detaches the handlers so the object space no longer calls into this controller. The
        /// width is saved only when a panel was created, and OnViewControlsCreated restores it.
        /// </summary>
        protected override void OnDeactivated() {
            ObjectSpace.Committed -= ObjectSpace_Committed;
            ObjectSpace.Reloaded -= ObjectSpace_Reloaded;
            if (acc != null)
            {
                AppSetting.SaveIntValue("ContractorListFilterWidth", acc.Width);
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Model that the panel builds its fields from. Property names are the paths the two query
    /// handlers compare against as strings, so renaming one cuts it off from its lookup and
    /// criteria mapping. Properties with no criteria mapping filter on the contractor member of the
    /// same name.
    /// </summary>
    public class Contractor_FilterContext
    {
        [FilterLookup(DisplayMember = "Name", ValueMember = "Name")]
        public string Language { get; set; }

        [FilterLookup(DisplayMember = "Name")]
        [System.ComponentModel.DataAnnotations.Display(Name = "Native language")]
        public string NativeLanguage { get; set; }

        /// <summary>
        /// The rating filter is bounded from 0 to 5.
        /// </summary>
        [FilterRange(0, 5)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Average rating")]
        public double AverageRating { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Provided service")]
        public string ServicesProvided { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Specialization")]
        public string WorkField { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Type")]
        public BusinessObjects.Enums.ContractorType ContractorType { get; set; }

        [FilterBooleanChoice(false)]
        public bool Archived { get; set; }
    }
}

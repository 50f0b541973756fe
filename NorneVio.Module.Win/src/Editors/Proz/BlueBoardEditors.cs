/*
 * Three lookups turn supplier-rating questions into fixed answer lists. Years in business and
 * number of projects store an int; company size stores a short string code. Each editor builds its
 * list when the control is created, binds DisplayValue as the text and Value as the stored value,
 * and shows one headerless column. The small classes are only rows for those lists.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;

namespace NorneVio.Module.Win.Editors.Proz {
    /// <summary>
    /// Each int is the lower bound of its range; -1 marks an unknown answer and 0 a new company.
    /// Example: a stored 6 displays as 6-10 years, while a value outside the list, such as 3,
    /// matches no row.
    /// </summary>
    [PropertyEditor(typeof(int), "BlueboardYearsInBusinessEditor", false)]
    public class BlueboardYearsInBusinessEditor : DXPropertyEditor
    {
        public BlueboardYearsInBusinessEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            LookUpEdit lookup = new LookUpEdit();
            lookup.Properties.DisplayMember = "DisplayValue";
            lookup.Properties.ValueMember = "Value";
            List<BlueBoardYearsInBusiness> values = new List<BlueBoardYearsInBusiness>();
            values.Add(new BlueBoardYearsInBusiness() { Value = -1, DisplayValue = "I have no idea" });
            values.Add(new BlueBoardYearsInBusiness() { Value = 0, DisplayValue = "They are new" });
            values.Add(new BlueBoardYearsInBusiness() { Value = 1, DisplayValue = "1-5 years" });
            values.Add(new BlueBoardYearsInBusiness() { Value = 6, DisplayValue = "6-10 years" });
            values.Add(new BlueBoardYearsInBusiness() { Value = 11, DisplayValue = "More than 10 years" });
            lookup.Properties.DataSource = values;
            lookup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayValue"));
            lookup.Properties.ShowHeader = false;
            // Clearing is allowed, and an empty value shows the same text as the -1 row, so the
            // two look alike but store different things.
            lookup.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            lookup.Properties.NullText = "I have no idea";
            return lookup;
        }
    }

    /// <summary>
    /// Row for the years list: Value is what is saved and DisplayValue what the user reads.
    /// </summary>
    public class BlueBoardYearsInBusiness
    {
        public int Value { get; set; }
        public string DisplayValue { get; set; }
    }
    [PropertyEditor(typeof(int), "BlueboardNumberOfProjectsEditor", false)]
    public class BlueboardNumberOfProjectsEditor : DXPropertyEditor
    {
        public BlueboardNumberOfProjectsEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            LookUpEdit lookup = new LookUpEdit();
            lookup.Properties.DisplayMember = "DisplayValue";
            lookup.Properties.ValueMember = "Value";
            List<BlueBoardNumberOfProjects> values = new List<BlueBoardNumberOfProjects>();
            // 0 stands for no answer, and 5 covers five or more projects; 1 to 4 are exact counts.
            values.Add(new BlueBoardNumberOfProjects() { Value = 0, DisplayValue = "Not selected" });
            values.Add(new BlueBoardNumberOfProjects() { Value = 1, DisplayValue = "1" });
            values.Add(new BlueBoardNumberOfProjects() { Value = 2, DisplayValue = "2" });
            values.Add(new BlueBoardNumberOfProjects() { Value = 3, DisplayValue = "3" });
            values.Add(new BlueBoardNumberOfProjects() { Value = 4, DisplayValue = "4" });
            values.Add(new BlueBoardNumberOfProjects() { Value = 5, DisplayValue = "5 and more" });
            lookup.Properties.DataSource = values;
            lookup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayValue"));
            lookup.Properties.ShowHeader = false;
            return lookup;
        }
    }
    /// <summary>
    /// Row for the projects list, same shape as the years row.
    /// </summary>
    public class BlueBoardNumberOfProjects
    {
        public int Value { get; set; }
        public string DisplayValue { get; set; }
    }
    [PropertyEditor(typeof(string), "BlueboardCompanySizeEditor", false)]
    public class BlueboardCompanySizeEditor : DXPropertyEditor
    {
        public BlueboardCompanySizeEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            LookUpEdit lookup = new LookUpEdit();
            lookup.Properties.DisplayMember = "DisplayValue";
            lookup.Properties.ValueMember = "Value";
            List<BlueBoardCompanySize> values = new List<BlueBoardCompanySize>();
            values.Add(new BlueBoardCompanySize() { Value = null, DisplayValue = "I have no idea" });
            values.Add(new BlueBoardCompanySize() { Value = "lt5", DisplayValue = "Less than 5 in-house staff" });
            values.Add(new BlueBoardCompanySize() { Value = "6-11", DisplayValue = "6-11 on staff" });
            values.Add(new BlueBoardCompanySize() { Value = "12-20", DisplayValue = "12-20 on staff" });
            values.Add(new BlueBoardCompanySize() { Value = "20-40", DisplayValue = "20-40 on staff" });
            values.Add(new BlueBoardCompanySize() { Value = "gt40", DisplayValue = "More than 40 on staff" });
            lookup.Properties.DataSource = values;
            lookup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayValue"));
            lookup.Properties.ShowHeader = false;
            lookup.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            lookup.Properties.NullText = "I have no idea";
            return lookup;
        }
    }
    /// <summary>
    /// Value is a string here so the unknown row can hold null.
    /// </summary>
    public class BlueBoardCompanySize
    {
        public string Value { get; set; }
        public string DisplayValue { get; set; }
    }
}

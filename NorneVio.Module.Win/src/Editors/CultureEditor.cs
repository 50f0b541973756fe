/*
 * Offers a sorted drop-down of culture names, such as en-US, for a string property, built for each
 * repository item from the cultures the framework reports.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Globalization;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "CultureEditor", false)]
    public class CultureEditor : StringPropertyEditor
    {
        /// <summary>
        /// Holds the control from CreateControlCore; SetupRepositoryItem works on its own local of
        /// the same name instead.
        /// </summary>
        ComboBoxEdit editor;

        public CultureEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model)
            : base(objectType, model)
        {
        }


        protected override RepositoryItem CreateRepositoryItem() 
        {
            return new RepositoryItemComboBox();
        }

        protected override object CreateControlCore()
        {
            editor = new ComboBoxEdit();
            return editor;
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemComboBox editor = (RepositoryItemComboBox)item;
            List<string> lst = new List<string>();

            // Specific cultures and installed Win32 cultures are requested together; the loop then
            // drops LCID 127 and anything flagged neutral.
            CultureInfo[] cInfos = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);

            foreach (var cInfo in cInfos)
            {
                // A culture whose properties throw is skipped by the empty catch rather than
                // ending the list.
                try
                {
                    if (cInfo.LCID != 127 && !cInfo.IsNeutralCulture)
                    {
                        lst.Add(cInfo.Name);
                    }
                }
                catch (Exception) { }
            }

            // Names are sorted with the default string comparison and then added in a single
            // AddRange.
            lst.Sort();

            editor.Items.AddRange(lst);

        }


    }
}

/*
 * Fills a string property's drop-down with sorted English country names derived from the cultures
 * the framework knows, one entry per region. It walks the same culture set as CultureEditor but
 * maps each culture to a RegionInfo and keeps each name once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Globalization;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "CountryPropertyEditor", false)]
    public class CountryEditor : StringPropertyEditor
    {
        ComboBoxEdit editor;

        public CountryEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model)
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

            CultureInfo[] cInfos = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);

            foreach (var cInfo in cInfos)
            {
                try
                {
                    if (cInfo.LCID != 127 && (cInfo.CultureTypes & CultureTypes.NeutralCultures) != CultureTypes.NeutralCultures)
                    {
                        // RegionInfo is built from the culture's LCID; a culture that yields no
                        // region throws and is skipped by the catch below.
                        RegionInfo rinfo = new RegionInfo(cInfo.LCID);
                        // Many cultures share a region, for example en-US and es-US both give
                        // United States, so names already in the list are not added again.
                        // Contains makes this a linear check for each culture.
                        if (!lst.Contains(rinfo.EnglishName))
                        {
                            lst.Add(rinfo.EnglishName);
                        }
                    }
                }
                catch (Exception) { }
            }

            lst.Sort();

            editor.Items.AddRange(lst);

        }
    }
}

/*
 * Shows the property's list of subdomains as a checked list and keeps the chosen ones on the
 * edited object. ReadValueCore binds the list, preselects the subdomains that match the
 * contractor's work fields, and assigns that selection to the object's subDomains. The ItemCheck
 * handler then keeps the selection in step with the user's checks and marks the object modified
 * through the object space passed to Setup.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(List<MemsourceSubDomain>), "CheckedListEditor", false)]
    public class CheckedMemsourceSubDomainListEditorWin : WinPropertyEditor, IComplexViewItem
    {
        private List<MemsourceSubDomain> checkedItems;
        private IObjectSpace objectSpace;

        public CheckedMemsourceSubDomainListEditorWin(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new CheckedListBoxControl();
        }

        protected override void ReadValueCore()
        {
            base.ReadValueCore();
            // Detaching before the rebind and reattaching at the end means the data-source change
            // never reaches the handler, and repeated reads never add a second subscription.
            Control.ItemCheck -= control_ItemCheck;

            checkedItems = new List<MemsourceSubDomain>();
            var memsourceSubDomains = (List<MemsourceSubDomain>)PropertyValue;
            Control.DataSource = memsourceSubDomains;
            Control.DisplayMember = "name";

            var memsourceUserCreate = (MemsourceUserCreate)CurrentObject;

            // Unlike the domain editor, this one matches on the work field itself, not on its
            // category. A subdomain is chosen when its name equals either the field's FullPath or
            // its Name. FirstOrDefault takes the first such item in list order.
            foreach (ContractorWorkField field in memsourceUserCreate.Contractor.ContractorWorkFieldCollection.Where(x => x.WorkField != null))
            {
                var subDomain = memsourceSubDomains.FirstOrDefault(x =>
                x.name == field.WorkField.FullPath ||
                x.name == field.WorkField.Name);
                if (subDomain != null && !checkedItems.Contains(subDomain))
                {
                    checkedItems.Add(subDomain);
                    Control.SetItemChecked(memsourceSubDomains.IndexOf(subDomain), true);
                }
            }

            memsourceUserCreate.subDomains = checkedItems;

            Control.ItemCheck += control_ItemCheck;
        }

        private void control_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            var item = (MemsourceSubDomain)Control.GetItemValue(e.Index);
            // Checked adds the item and Unchecked removes its first occurrence. Any other state
            // leaves the selection as it is.
            switch (e.State)
            {
                case CheckState.Unchecked:
                    checkedItems.Remove(item);
                    break;
                case CheckState.Checked:
                    checkedItems.Add(item);
                    break;
            }

            OnControlValueChanged();
            // This relies on Setup having stored the object space before any check event fires.
            objectSpace.SetModified(CurrentObject);
        }

        public CheckedListBoxControl Control
        {
            get { return (CheckedListBoxControl)base.Control; }
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.objectSpace = objectSpace;
        }
    }
}

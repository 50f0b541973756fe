/*
 * Shows the property's list of domains as a checked list and keeps a separate list of chosen
 * domains on the edited object. ReadValueCore binds the list to the control, preselects each
 * domain whose name equals the category name of one of the contractor's work fields, and assigns
 * that selection to the object's domains. After that, the ItemCheck handler adds or removes one
 * item per check and marks the object modified through the object space passed to Setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects;

namespace NorneVio.Module.Win.Editors
{
    /// <summary>
    /// The last argument registers this editor for the CheckedListEditor alias without making it
    /// the default editor for List&lt;MemsourceDomain&gt; properties.
    /// </summary>
    [PropertyEditor(typeof(List<MemsourceDomain>), "CheckedListEditor", false)]
    public class CheckedMemsourceDomainListEditorWin : WinPropertyEditor, IComplexViewItem
    {
        private List<MemsourceDomain> checkedItems;
        private IObjectSpace objectSpace;

        public CheckedMemsourceDomainListEditorWin(Type objectType, IModelMemberViewItem model)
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
            // Unsubscribing first stops repeated reads from attaching the handler twice and keeps
            // the rebinding from being handled as a user check.
            Control.ItemCheck -= control_ItemCheck;

            checkedItems = new List<MemsourceDomain>();
            var domains = (List<MemsourceDomain>)PropertyValue;
            Control.DataSource = domains;
            Control.DisplayMember = "name";

            var memsourceUserCreate = (MemsourceUserCreate)CurrentObject;

            // Fields with no work field or no category are skipped. If two fields have categories
            // with the same name, the domain is added only once.
            foreach (ContractorWorkField field in memsourceUserCreate.Contractor.ContractorWorkFieldCollection.Where(x => x.WorkField != null && x.WorkField.Category != null))
            {
                var domain = domains.FirstOrDefault(x => x.name == field.WorkField.Category.Name);
                if (domain != null && !checkedItems.Contains(domain))
                {
                    checkedItems.Add(domain);
                    Control.SetItemChecked(domains.IndexOf(domain), true);
                }
            }

            memsourceUserCreate.domains = checkedItems;

            Control.ItemCheck += control_ItemCheck;
        }

        private void control_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            var item = (MemsourceDomain)Control.GetItemValue(e.Index);
            // An indeterminate state matches neither case, so the list stays unchanged.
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
            // objectSpace is assigned only in Setup, so Setup must run before the first check
            // change.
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

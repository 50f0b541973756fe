/*
 * Shows the property's list of clients as a checked list and records the user's choices on the
 * edited object's clients. There is no preselection, so each read starts with an empty selection.
 * The ItemCheck handler adds or removes the toggled client and marks the object modified through
 * the object space passed to Setup.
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

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(List<MemsourceClient>), "CheckedListEditor", false)]
    public class CheckedMemsourceClientListEditorWin : WinPropertyEditor, IComplexViewItem
    {
        private List<MemsourceClient> checkedItems;
        private IObjectSpace objectSpace;

        public CheckedMemsourceClientListEditorWin(Type objectType, IModelMemberViewItem model)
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
            // The handler is detached while the data source is replaced, so binding is not handled
            // as a check, and it is reattached exactly once.
            Control.ItemCheck -= control_ItemCheck;

            checkedItems = new List<MemsourceClient>();
            var clients = (List<MemsourceClient>)PropertyValue;
            Control.DataSource = clients;
            Control.DisplayMember = "name";

            ((MemsourceUserCreate)CurrentObject).clients = checkedItems;

            // From here on, every check change runs control_ItemCheck. The object's selection
            // starts empty, even if the control's own check states say otherwise.
            Control.ItemCheck += control_ItemCheck;
        }

        private void control_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // GetItemValue returns the bound MemsourceClient at the toggled index, because
            // DataSource is the client list itself.
            var item = (MemsourceClient)Control.GetItemValue(e.Index);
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
            // objectSpace comes only from Setup, which must have been called before the user
            // toggles an item.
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

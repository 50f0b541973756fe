/*
 * Offers the file names found in the current NPTradosProjectCreate object's TemplatesFolder as a
 * pick-only list, with a delete button that clears the choice. The list is built when the control
 * is created. It is rebuilt whenever the object raises PropertyChanged for TemplatesFolder,
 * through the editor field that both paths share.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.IO;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "TradosTemplateSelector", false)]
    public class TradosTemplateSelector : StringPropertyEditor
    {
        /// <summary>
        /// Combo created in CreateControlCore; FillItems returns while it is still null.
        /// </summary>
        private ComboBoxEdit editor;
        private BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate subscribedObject;
        public TradosTemplateSelector(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model)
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
            // Typing is disabled, so the value can only be one of the listed names or null, which
            // shows the localized NullText.
            editor.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            editor.Properties.NullText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "TradosTemplateSelectorNullText");

            EditorButton editorButtonClear = new EditorButton(ButtonPredefines.Delete);
            editorButtonClear.Click += ClearButton_Click;
            editor.Properties.Buttons.Add(editorButtonClear);

            FillItems();

            // Only an NPTradosProjectCreate object gets the subscription, and FillItems lists
            // nothing for any other object.
            if(View.CurrentObject is BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate)
            {
                Subscribe();
            }


            return editor;
        }

        private void Subscribe()
        {
            Unsubscribe();
            subscribedObject = (BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate)View.CurrentObject;
            subscribedObject.PropertyChanged += Vm_PropertyChanged;
        }

        private void Unsubscribe()
        {
            if (subscribedObject != null)
            {
                subscribedObject.PropertyChanged -= Vm_PropertyChanged;
                subscribedObject = null;
            }
        }

        protected override void OnCurrentObjectChanging()
        {
            Unsubscribe();
            base.OnCurrentObjectChanging();
        }

        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            if (Control != null && subscribedObject == null && View.CurrentObject is BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate)
            {
                Subscribe();
            }
        }

        public override void BreakLinksToControl(bool unwireEventsOnly)
        {
            Unsubscribe();
            base.BreakLinksToControl(unwireEventsOnly);
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            // Setting EditValue to null empties the choice, which AllowNullInput permits.
            editor.EditValue = null;
        }

        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "TemplatesFolder")
            {
                FillItems();
            }
        }

        private void FillItems()
        {
            if (editor == null) { return; }
            // The list is cleared first so a rebuild after TemplatesFolder changes never keeps
            // names from the old folder.
            editor.Properties.Items.Clear();
            if (View.CurrentObject is BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate)
            {

                BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate vm = (BusinessObjects.NonPersistent.Trados.NPTradosProjectCreate)View.CurrentObject;

                string templatesFolder = vm.TemplatesFolder;
                if (Directory.Exists(templatesFolder))
                {
                    // Only files directly in the folder are listed, by name without path: a file
                    // C:\T\Legal.sdltpl shows as Legal.sdltpl. A missing or null folder leaves the
                    // list empty.
                    string[] items = Directory.GetFiles(templatesFolder);
                    foreach(string newItem in items)
                    {
                        editor.Properties.Items.Add(Path.GetFileName(newItem));
                    }
                }

            }
        }
    }
}

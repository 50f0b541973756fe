/*
 * Shows a string property as an editable drop-down. Its suggestions are every distinct, non-blank
 * Party already used on incoming invoices, sorted alphabetically. Setup supplies the application,
 * and CreateControlCore needs it to open a short-lived object space for the query, so Setup must
 * come first.
 */
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace NorneVio.Module.Win.Editors.Job
{
    [PropertyEditor(typeof(string), "InvoicePartyEditor", false)]
    public class InvoicePartyEditor : DXPropertyEditor, IComplexViewItem
    {
        private XafApplication app;
        ComboBoxEdit editor;
        bool isGetFocus = false;

        public InvoicePartyEditor(System.Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            editor = new ComboBoxEdit();
            using (var os = app.CreateObjectSpace())
            {
                // Values for which IsNullOrWhiteSpace is true are dropped before Distinct, so
                // parties X, blank and X give the single item X; the list is read once per control
                // and not refreshed while the view is open.
                var list = os.GetObjects<InvoiceIn>().Select(x => x.Party).Where(x => !x.IsNullOrWhiteSpace()).Distinct().OrderBy(x => x).ToList();
                editor.Properties.Items.AddRange(list);
            }
            return editor;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            // Repository item for in-place display in lists; it is created without suggestion
            // items.
            return new RepositoryItemComboBox();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);            
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.app = application;
        }

    }
}

/*
 * Offers an editable drop-down for a string property. Its suggestions are the distinct, non-blank
 * DeliveryMethod values of all existing TranslationJob records, sorted alphabetically. Setup must
 * supply the application before the control is created, because the query opens a temporary object
 * space from it.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Linq;

namespace NorneVio.Module.Win.Editors.Job
{
    [PropertyEditor(typeof(string), "DeliveryMethodEditor", false)]
    public class DeliveryMethodEditor : DXPropertyEditor, IComplexViewItem
    {
        private XafApplication app;
        ComboBoxEdit editor;
        bool isGetFocus = false;

        public DeliveryMethodEditor(System.Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            editor = new ComboBoxEdit();
            using (var os = app.CreateObjectSpace())
            {
                // Every job is loaded to collect the methods, so jobs with methods email, email
                // and portal give the two items email and portal; the list is fixed when the
                // control is created.
                var list = os.GetObjects<TranslationJob>().Select(x => x.DeliveryMethod).Where(x => !x.IsNullOrWhiteSpace()).Distinct().OrderBy(x => x).ToList();
                editor.Properties.Items.AddRange(list);
            }
            return editor;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            // Grids and lists get a combo box created without suggestion items.
            return new RepositoryItemComboBox();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            // CreateControlCore needs this application to open its object space.
            this.app = application;
        }
    }
}

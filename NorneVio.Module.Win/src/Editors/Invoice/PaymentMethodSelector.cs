/*
 * Offers a checkbox drop-down of payment methods for a string property and lets the user create a
 * new method in a popup. The list holds every non-archived method from the view's object space. It
 * also holds archived methods the current invoice already uses, so existing choices still display.
 * Items show Name and store Id. Setup must run before the control is built, because FillCombo
 * queries the object space it supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Config;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraEditors.ViewInfo;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.Win.Editors.Invoice
{
    [PropertyEditor(typeof(string), "PaymentMethodsSelector", false)]
    public class PaymentMethodSelector : DXPropertyEditor, IComplexViewItem
    {
        IObjectSpace os;
        XafApplication app;
        CheckedComboBoxEdit combo;
        public PaymentMethodSelector(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            combo = new CheckedComboBoxEdit();
            combo.Properties.DisplayMember = "Name";
            combo.Properties.ValueMember = "Id";
            FillCombo();
            EditorButton createButton = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Captions\\doc", "InvoiceCreatePaymentMethod"));
            createButton.Click += Button_Click;
            combo.Properties.Buttons.Add(createButton);
            return combo;
        }

        private void FillCombo()
        {
            // Archived methods are kept in a separate list so that only the ones the invoice
            // already uses are added back. Example: A and B active, C and D archived, invoice
            // using C, gives the list A, B, C; D stays hidden.
            List<PaymentMethod> availableMethods = os.GetObjects<PaymentMethod>().Where(x => !x.Archived).ToList();
            List<PaymentMethod> archivedMethods = os.GetObjects<PaymentMethod>().Where(x => x.Archived).ToList();
            if (View.CurrentObject is NorneVio.Module.BusinessObjects.Doc.Invoice)
            {
                List<PaymentMethod> selectedMethods = ((NorneVio.Module.BusinessObjects.Doc.Invoice)View.CurrentObject).PaymentMethodsList.Where(x => x.Archived).ToList();
                if (selectedMethods.Any())
                {
                    foreach (PaymentMethod method in selectedMethods)
                    {
                        // The added item is the instance from the archived query, found by Id; a
                        // selected method missing from that query is skipped.
                        PaymentMethod archivedMethod = archivedMethods.FirstOrDefault(x => x.Id == method.Id);
                        if (archivedMethod != null)
                        {
                            availableMethods.Add(archivedMethod);
                        }
                    }
                }
            }
            combo.Properties.DataSource = availableMethods;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // The new method is created in a separate object space and shown in a popup. FillCombo
            // then queries the view's object space again and replaces the data source.
            IObjectSpace nos = app.CreateObjectSpace();
            object createMethod = nos.CreateObject(typeof(PaymentMethod));
            DetailView dv = app.CreateDetailView(nos, createMethod);
            this.app.ShowViewStrategy.ShowViewInPopupWindow(dv);
            FillCombo();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCheckedComboBoxEdit();
        }


        #region IComplexViewItem Members
        /// <summary>
        /// Both arguments are kept: os feeds FillCombo and app opens the create popup.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            os = objectSpace;
            app = application;
        }
        #endregion
    }
}

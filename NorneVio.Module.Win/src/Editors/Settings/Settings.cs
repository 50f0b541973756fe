/*
 * Supplies custom XAF Windows Forms property editors for string settings. The two template editors
 * show a ButtonEdit whose default button opens a non-persistent tester object in a popup detail
 * view, seeded with the current value, and copy the tester's format string back when the popup is
 * accepted. The number template editor adds a glyph button that renumbers every invoice, job or
 * assignment in a fresh object space and commits. The other editors only configure DevExpress
 * repository items: a token list, a fixed colour list, an image list of invoice layouts plus user
 * reports, and a search lookup over system time zones. Editors implementing IComplexViewItem need
 * Setup to run before any button is clicked, because the click handlers use the application it
 * stores.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Win.SystemModule;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.ExpressApp.Win;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Editors.Settings
{
    [PropertyEditor(typeof(string), "PONumberTemplateEditor", false)]
    public class PONumberTemplateEditor : StringPropertyEditor, IComplexViewItem
    {
        ButtonEdit buttonEdit;
        /// <summary>
        /// Stays null until Setup runs, and Editor_ButtonClick dereferences it.
        /// </summary>
        DevExpress.ExpressApp.XafApplication app;
        string propertyName = "";

        public PONumberTemplateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            propertyName = model.PropertyName;
        }
        protected override object CreateControlCore()
        {
             buttonEdit = new ButtonEdit();
            // One handler serves every button on the repository item, so it filters by button kind
            // itself.
            buttonEdit.Properties.ButtonClick += Editor_ButtonClick;           
            return buttonEdit;
        }

        
        // Handle Popup button click
        void Editor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Glyph-kind buttons are skipped, so only other kinds, such as the ButtonEdit's
            // default button, open the popup.
            if (e.Button.Kind == ButtonPredefines.Glyph)
                return;
            // The tester lives in its own object space of its own type, kept apart from the object
            // being edited and disposed when this block ends.
            using (var os = app.CreateObjectSpace(typeof(NPNumberPOFormatTester)))
            {
                var tester = os.CreateObject<NPNumberPOFormatTester>();
		        
				try{
                    // A null PropertyValue throws here and falls back to the default pattern,
                    // which under .NET composite formatting renders 7 as PO-0007.
                    tester.FormatString = PropertyValue.ToString();

                } catch
                {
                    tester.FormatString = "PO-{0:d4}";
                }
                // Runs before the detail view is created, so whatever it sets on the tester is
                // already in place when the popup first shows.
                tester.GetResultString();
                DetailView dv = app.CreateDetailView(os, tester);

                // The delegate runs only when the popup is accepted; a blank format string is
                // ignored, so the setting keeps its previous value.
                app.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    if (!tester.FormatString.IsNullOrWhiteSpace())
                    {
                        PropertyValue = tester.FormatString;
                    }
                }, null);


            }
            
        }

        /// <summary>
        /// Only the application is kept; the view's object space is not needed, because each click
        /// creates its own.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.app = application;
        }
    }

    /// <summary>
    /// Edits a string as tokens joined by commas, letting the user type tokens that are not in any
    /// predefined list.
    /// </summary>
    [PropertyEditor(typeof(string), false)]
    public class FolderListEditor : DXPropertyEditor, IComplexViewItem
    {
        DevExpress.ExpressApp.XafApplication app;
        IObjectSpace os;

        public FolderListEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
           
        }
        protected override object CreateControlCore()
        {
            // Both the control and the repository item are created bare; all configuration happens
            // in SetupRepositoryItem.
            return new TokenEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {

            return new RepositoryItemTokenEdit();
        }

      
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemTokenEdit rep = (RepositoryItemTokenEdit)item;
            rep.EditValueSeparatorChar = ',';
            // Manual mode lets typed text become a token, and ValidateToken decides whether to
            // accept it.
            rep.EditMode = TokenEditMode.Manual;
            rep.ValidateToken += Token_ValidateToken;
        }
        
        /// <summary>
        /// Unknown text arrives with IsValid false; it is added to Tokens, appended to the stored
        /// string, then accepted. If a token with that description already exists, the handler
        /// returns and leaves IsValid false.
        /// </summary>
        private void Token_ValidateToken(object sender, TokenEditValidateTokenEventArgs e)
        {            
            var tokenEdit = (TokenEdit)sender;
            if (!e.IsValid)
            {
                var itemToken = tokenEdit.Properties.Tokens.FirstOrDefault(x => x.Description == e.Description);
                if (itemToken != null)
                    return;
                tokenEdit.Properties.Tokens.AddToken(e.Description, e.Description);
                // The first token is written without a separator: a null EditValue plus "Drafts"
                // gives "Drafts", and a later "Final" makes "Drafts,Final".
                if (tokenEdit.EditValue == null || tokenEdit.EditValue.ToString().IsNullOrWhiteSpace())
                {
                    
                    tokenEdit.EditValue += e.Description;
                }
                else
                {
                    // Each stored name is compared whole, so with "Archive" already stored, a new
                    // token "Arc" is still appended.
                    if (!tokenEdit.EditValue.ToString().Split(',').Any(x => x.Trim() == e.Description))
                        tokenEdit.EditValue += "," + e.Description;
                }
                // Marking the token valid lets the control keep it.
                e.IsValid = true;
            }
            
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;
            os = objectSpace;
        }
    }


    /// <summary>
    /// Behaves like PONumberTemplateEditor for the popup, and adds an apply button that renumbers
    /// existing documents using the property's name.
    /// </summary>
    [PropertyEditor(typeof(string), "NumberTemplateEditor", false)]
    public class NumberTemplateEditor : StringPropertyEditor, IComplexViewItem
    {
        ButtonEdit buttonEdit;
        DevExpress.ExpressApp.XafApplication app;
        string propertyName = "";
        
        public NumberTemplateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            // The property name later selects which document type ButtonApply_Click renumbers.
            propertyName = model.PropertyName;
        }
        protected override object CreateControlCore()
        {
             buttonEdit = new ButtonEdit();
            buttonEdit.Properties.ButtonClick += Editor_ButtonClick;
            Image srcImage = ImageLoader.Instance.GetImageInfo("refresh").Image;
            // The apply button is Glyph kind, which has its own Click handler, and
            // Editor_ButtonClick returns early for it.
            EditorButton refreshButton = new EditorButton(ButtonPredefines.Glyph, CaptionHelper.GetLocalizedText("Captions", "FormatApply"));
            refreshButton.Image = srcImage;
            refreshButton.Click += ButtonApply_Click; 
            buttonEdit.Properties.Buttons.Add(refreshButton);
            
            return buttonEdit;
        }

        private void ButtonEdit_TextChanged(object sender, EventArgs e)
        {
            PropertyValue = buttonEdit.Text;
        }

        /// <summary>
        /// Shows a wait form, loads every object of the matching type into a new object space, and
        /// calls UpdateNumber on each. It then commits the whole batch at once and closes the wait
        /// form after the object space is disposed.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e)
        {
            SplashScreenManager.ShowDefaultWaitForm();
            // UpdateNumber reads the formats from the session parameters, filled at start: take the edited ones.
            SessionParametersUser.FillData(CurrentObject as NorneVio.Module.BusinessObjects.User);
            using (var os = app.CreateObjectSpace())
            { 
                // Exact name matches: at most one branch runs, and any other property name commits
                // an empty change set.
                if (propertyName =="InvoiceNumberFormat")
                {
                    foreach (var item in os.GetObjects<BusinessObjects.Doc.Invoice>())
                    {
                        item.UpdateNumber();
                    }
                }

                if (propertyName == "JobNumberFormat")
                {
                    foreach (var item in os.GetObjects<TranslationJob>())
                    {
                        item.UpdateNumber();
                    }
                }


                if (propertyName == "AssignmentNumberFormat")
                {
                    foreach (var item in os.GetObjects<TranslationAssignment>())
                    {
                        item.UpdateNumber();
                    }
                }


                // The success message appears only when the commit succeeds; on failure the error is
                // shown instead, and the wait form is still closed below.
                try
                {
                    os.CommitChanges();
                    XtraMessageBox.Show("Changes has been successfully applied.");
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message);
                }
            }
            SplashScreenManager.CloseDefaultWaitForm();
        }

        // Handle Popup button click
        void Editor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Glyph)
                return;



            // Same flow as the PO editor, except for the tester type and the default pattern,
            // which renders 7 as 0007.
            using (var os = app.CreateObjectSpace(typeof(NPNumberFormatTester)))
            {
                var tester = os.CreateObject<NPNumberFormatTester>();
		        
				try{
                    tester.FormatString = PropertyValue.ToString();

                } catch
                {
                    tester.FormatString = "{0:d4}";
                }
                tester.GetResultString();
                DetailView dv = app.CreateDetailView(os, tester);

                app.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    if (!tester.FormatString.IsNullOrWhiteSpace())
                    {
                        PropertyValue = tester.FormatString;
                    }
                }, null);


            }
            
        }

        /// <summary>
        /// Only the application is stored; ButtonApply_Click and the popup both create their own
        /// object spaces from it.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.app = application;
        }
    }



    /// <summary>
    /// Offers a fixed list of colour names as the stored string value.
    /// </summary>
    [PropertyEditor(typeof(string), "InvoiceColorEditor", false)]
    public class ColorsTemplate : StringPropertyEditor
    {
        RepositoryItemComboBox combo;

        public ColorsTemplate(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new ComboBoxEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        void FillCombo()
        {
            // combo is assigned in SetupRepositoryItem just before this call, so the guard covers
            // only calls made before that point.
            if (combo == null) return;
            // Clearing first keeps the list free of duplicates if the repository item is set up
            // again.
            combo.Items.Clear();           
            combo.Items.Add("Orange");
            combo.Items.Add("Red");
            combo.Items.Add("Blue");
            combo.Items.Add("Green");
            combo.Items.Add("Yellow");
            combo.Items.Add("Violet");
            combo.Items.Add("LightGrey");
        }
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            combo = (RepositoryItemComboBox)item;            
            // Hiding the text box stops free typing, so a new value can only be one of the listed
            // names.
            combo.TextEditStyle = TextEditStyles.HideTextEditor;
            FillCombo();
        }
    }

    /// <summary>
    /// Lets the user pick an invoice layout by name, with thumbnails, or clear the choice back to
    /// null.
    /// </summary>
    [PropertyEditor(typeof(string), "InvoiceTemplate", false)]
    public class DefaultUserInvoiceTemplate : StringPropertyEditor
    {
        ImageComboBoxEdit combo;

        public DefaultUserInvoiceTemplate(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            combo = new ImageComboBoxEdit();
            // The items are filled on this control's own properties, not on the repository item
            // created below.
            combo.Properties.TextEditStyle = TextEditStyles.Standard;
            combo.Properties.AllowNullInput = DefaultBoolean.True;
            // An extra Combo-kind button clears the value; AllowNullInput lets the editor hold
            // null afterwards.
            EditorButton btncancel = new EditorButton(ButtonPredefines.Combo);
            btncancel.Click += Clrb_Click;
            combo.Properties.Buttons.Add(btncancel);
            FillCombo();
            return combo;
        }

        private void Clrb_Click(object sender, EventArgs e)
        {
            combo.SelectedItem = null;
            this.PropertyValue = null;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemImageComboBox();
        }

        /// <summary>
        /// Value and description are the same name, and the third argument is the image index, so
        /// "Invoice v1" maps to image 0 through "Invoice v8" at image 7.
        /// </summary>
        void FillCombo()
        {
            if (combo == null)
                return;
            var repo = combo.Properties;
            repo.Items.Clear();
            repo.Items.Add("Invoice v1", "Invoice v1", 0);
            repo.Items.Add("Invoice v2", "Invoice v2", 1);
            repo.Items.Add("Invoice v3", "Invoice v3", 2);
            repo.Items.Add("Invoice v4", "Invoice v4", 3);                      
            repo.Items.Add("Invoice v5", "Invoice v5", 4);                      
            repo.Items.Add("Invoice v6", "Invoice v6", 5);                      
            repo.Items.Add("Invoice v7", "Invoice v7", 6);                      
            repo.Items.Add("Invoice v8", "Invoice v8", 7);
            // Both collections get the images in the same order as the items. Only the large set
            // has its size set to 128 by 90; the small set keeps its default size.
            ImageCollection images = new ImageCollection();
            ImageCollection smallImages = new ImageCollection();
            images.ImageSize = new Size(128, 90);           
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp1").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp1").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp2").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp2").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp3").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp3").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp4").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp4").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp5").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp5").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp6").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp6").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp7").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp7").Image);
            images.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp8").Image);
            smallImages.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("inv.invtemp8").Image);
            // User reports are read from the reports object space so that custom invoice layouts
            // appear next to the built-in ones.
            var osReports = DevExpress.ExpressApp.ReportsV2.ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(NorneVio.Module.BusinessObjects.Other.ReportDataV2Evvavo));
            foreach (NorneVio.Module.BusinessObjects.Other.ReportDataV2Evvavo item in osReports.GetObjects<NorneVio.Module.BusinessObjects.Other.ReportDataV2Evvavo>())
            {
                // Only non-predefined reports whose data type is Invoice are added; the stored
                // value is the report's display name.
                if (item.DataTypeName == "NorneVio.Module.BusinessObjects.Doc.Invoice" && !item.IsPredefined)
                {
                    // Image index -1 shows these entries without a thumbnail.
                    repo.Items.Add(item.DisplayName, item.DisplayName, -1);
                }
            }
            osReports.Dispose();
            repo.LargeImages = images;
            repo.SmallImages = smallImages;
            

        }
    }

  

    /// <summary>
    /// Stores a time zone's Id while the user searches and picks by its display name.
    /// </summary>
    [PropertyEditor(typeof(string), "TimeZoneEditor", false)]
    public class TimeZoneEditor : DXPropertyEditor
    {

        public TimeZoneEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new SearchLookUpEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSearchLookUpEdit();
        }
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemSearchLookUpEdit rep = (RepositoryItemSearchLookUpEdit)item; 
            // The list comes from the local machine's registered time zones, read each time the
            // repository item is set up.
            ReadOnlyCollection<TimeZoneInfo> data = TimeZoneInfo.GetSystemTimeZones();
            rep.DataSource = data;
            rep.DisplayMember = "DisplayName";
            // The saved string is the Id, and DisplayMember only controls what is shown.
            rep.ValueMember = "Id";
            rep.PopupFilterMode = PopupFilterMode.Default;
            // An unset value shows as blank instead of the default null text.
            rep.NullText = string.Empty;
            // Both columns are added so the popup search can show, and match on, the display name
            // and the Id.
            rep.PopupView.Columns.AddField("DisplayName").Visible = true;
            rep.PopupView.Columns.AddField("Id").Visible = true;

            
        }

    }

}

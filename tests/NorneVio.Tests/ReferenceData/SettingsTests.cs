/*
 * The settings the user changes from the main window and from any list: UI settings, the
 * application language and locale, favorites, saved filters, appearance rules and custom fields.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.ReferenceData
{
    /// <summary>
    /// Settings are changed through the same actions and popups the user sees. Checks after
    /// restarting use a second HeadlessApp started from the same LocalDatabase.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void UiSettingsWithoutQuotesRemoveTheQuoteListAndColumns()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // ManageUIAction opens a popup on a UISettings object.
                Window popup = app.Execute(app.MainWindow, "ManageUIAction");
                ((UISettings)popup.View.CurrentObject).Quotes = false;
                // Accepting is expected to change the running model at once: the quote list leaves
                // the Workspace navigation group and the job list loses its Quote column.
                app.Accept();

                var workspace = ((IModelRootNavigationItems)app.Model.GetNode("NavigationItems")).Items.First(x => x.Id == "Workspace");
                Assert.DoesNotContain(workspace.Items, x => x.Id == "Quote_ListView");
                Assert.Null(((IModelListView)app.Model.Views["TranslationJob_ListView"]).Columns["Quote"]);
                Assert.Contains(app.Messages, x => x.StartsWith("Changes have been successfully applied"));
                using (IObjectSpace os = app.CreateObjectSpace(typeof(UISettings)))
                    Assert.False(os.GetObjects<UISettings>().Single().Quotes);
            }
        }

        [Fact]
        public void UiSettingsWithoutCustomFiltersRemoveTheFiltersMenuAfterTheNextStartButKeepFavorites()
        {
            using (var db = new LocalDatabase())
            {
                // The first session is disposed before the second starts, so the second reads only
                // what was stored.
                using (HeadlessApp app = db.Start())
                {
                    Window popup = app.Execute(app.MainWindow, "ManageUIAction");
                    ((UISettings)popup.View.CurrentObject).CustomFilters = false;
                    app.Accept();
                }
                using (HeadlessApp app = db.Start())
                {
                    // After the restart the filters menu is inactive on a list, while favorites on
                    // the main window stay active.
                    Assert.False(app.Action(app.ShowList<Customer>(), "ManageFiltersAction").Active.ResultValue);
                    Assert.True(app.Action(app.MainWindow, "FavoritesAction").Active.ResultValue);
                }
            }
        }

        [Fact]
        public void LocaleDropDownOffersTheSpecificCultures()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                var view = (DetailView)app.Execute(app.MainWindow, "SetPrefferedCultureAction").View;
                // The controls are created so the Culture editor's ComboBoxEdit exists and its
                // items can be read.
                view.CreateControls();
                var culture = (DevExpress.XtraEditors.ComboBoxEdit)((DevExpress.ExpressApp.Editors.PropertyEditor)view.FindItem("Culture")).Control;
                // "de-DE" is a specific culture, language plus region, as opposed to the neutral
                // "de".
                Assert.Contains("de-DE", culture.Properties.Items);
            }
        }

        [Fact]
        public void ChosenLocaleIsKeptAndUsedForFormatting()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window popup = app.Execute(app.MainWindow, "SetPrefferedCultureAction");
                ((NPSelectCulture)popup.View.CurrentObject).Culture = "de-DE";
                app.Accept();

                // The choice is kept in the model and also applied to the current thread's
                // culture.
                Assert.Equal("de-DE", ((NorneVio.Module.ModelExtenders.IModelExtenderApplication)app.Model).PreferredCulture);
                Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            }
        }

        [Fact]
        public void ChosenLanguageIsTheModelsPreferredLanguage()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The item "(Default language)" is expected to set the model's preferred language
                // to "en".
                app.Execute(app.MainWindow, "SelectAppLanguageAction", "(Default language)");
                Assert.Equal("en", app.Model.PreferredLanguage);
                // The expected message is looked up through CaptionHelper, so the check does not
                // depend on the wording of any translation.
                Assert.Contains(CaptionHelperText("Messages\\General", "LanguageChanged"), app.Messages);
            }
        }

        private static string CaptionHelperText(string group, string key)
        {
            return DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(group, key);
        }

        [Fact]
        public void AFavoriteAddedFromADetailViewReopensItAfterTheNextStart()
        {
            using (var db = new LocalDatabase())
            {
                Guid id;
                using (HeadlessApp app = db.Start())
                {
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    {
                        id = CustomerContractorTests.Make(os, "Acme", null).Id;
                        os.CommitChanges();
                    }
                    // The detail view the user looks at when choosing "add".
                    IObjectSpace detailSpace = app.CreateObjectSpace(typeof(Customer));
                    // The main window shows the customer's detail view, so "add" makes a favorite
                    // of the record being viewed.
                    app.MainWindow.SetView(app.CreateDetailView(detailSpace, detailSpace.GetObjectByKey<Customer>(id), true));
                    Window popup = app.Execute(app.MainWindow, "FavoritesAction", "add");
                    // The new favorite's name is filled in from the customer's name.
                    Assert.Equal("Acme", ((FavoriteItem)popup.View.CurrentObject).Name);
                    app.Accept();
                }
                using (HeadlessApp app = db.Start())
                {
                    Guid favorite;
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(FavoriteItem)))
                        favorite = os.GetObjects<FavoriteItem>().Single().Id;
                    // After the restart the favorite's key, as a string, is the id of its item in
                    // the action.
                    Window shown = app.Execute(app.MainWindow, "FavoritesAction", favorite.ToString());
                    // Choosing the favorite opens the same customer again.
                    Assert.Equal(id, ((Customer)shown.View.CurrentObject).Id);
                }
            }
        }

        [Fact]
        public void ASavedFilterIsOfferedInTheFilterMenuAndManagedInItsList()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    CustomerContractorTests.Vendor(os, "Anna", "anna@example.com").City = "Oslo";
                    CustomerContractorTests.Vendor(os, "Boris", "boris@example.com").City = "Riga";
                    os.CommitChanges();
                }

                Window list = app.ShowList<Contractor>();
                list.View.CreateControls();
                ((DevExpress.ExpressApp.Win.Editors.GridListEditor)((ListView)list.View).Editor).GridView.ActiveFilterString = "[City] = 'Oslo'";
                // "save" asks for a name, and the name given is how the filter appears in the
                // filter menu.
                Window name = app.Execute(list, "ManageFiltersAction", "save");
                ((DialogOneString)name.View.CurrentObject).StringValue = "Oslo vendors";
                app.Accept();

                app.Execute(list, "SetFilter", "Oslo vendors");
                // Applying the saved filter leaves only Anna, the contractor in Oslo.
                Assert.Equal(new[] { "Anna" }, ((ListView)list.View).CollectionSource.List.Cast<Contractor>().Select(x => x.Name));

                Window manage = app.Execute(list, "ManageFiltersAction", "manage");
                manage.View.CreateControls();
                NPFilterItem saved = Assert.Single(((ListView)manage.View).CollectionSource.List.Cast<NPFilterItem>());
                // The stored criterion is the same text that was typed on the grid.
                Assert.Equal("[City] = 'Oslo'", saved.Criterion);
                app.Select(manage, saved);
                app.Execute(manage, "Delete");
                manage.Close();
                // After the filter is deleted and its list closed, the filter menu must no longer
                // offer it.
                Assert.DoesNotContain(app.Action(list, "SetFilter") is DevExpress.ExpressApp.Actions.SingleChoiceAction filter ? filter.Items : null, x => x.Id == "Oslo vendors");
            }
        }

        [Fact]
        public void AnAppearanceRuleMadeFromTheListColoursItsRows()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid archived, active;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    Contractor anna = CustomerContractorTests.Vendor(os, "Anna", "anna@example.com");
                    // Anna is archived and Boris is not, so the rule must colour only Anna's row.
                    anna.Archived = true;
                    archived = anna.Id;
                    active = CustomerContractorTests.Vendor(os, "Boris", "boris@example.com").Id;
                    os.CommitChanges();
                }

                Window list = app.ShowList<Contractor>();
                Window rules = app.Execute(list, "EditAppearanceRulesAction");
                Window detail = app.Execute(rules, "New");
                var rule = (AppearanceRuleNP)detail.View.CurrentObject;
                rule.RuleName = "ArchivedGrey";
                rule.Criterion = "[Archived] = True";
                // "*" targets every item of the row, so the Name cell checked below is included.
                rule.TargetItems = "*";
                rule.BackgroundColor = System.Drawing.Color.LightGray;
                app.Execute(detail, "Save");
                detail.Close();
                // The rule is saved and both rule windows are closed before the list is asked for
                // appearances.
                rules.Close();

                var appearance = list.GetController<AppearanceController>();
                IObjectSpace listSpace = list.View.ObjectSpace;
                // GetAppearance is asked for the Name cell of each contractor: LightGray for the
                // archived one and no background for the active one.
                Assert.Equal(System.Drawing.Color.LightGray, appearance.GetAppearance(listSpace.GetObjectByKey<Contractor>(archived), "Name").BackColor);
                Assert.Null(appearance.GetAppearance(listSpace.GetObjectByKey<Contractor>(active), "Name").BackColor);
            }
        }

        [Fact]
        public void ANewAppearanceRuleTypedInItsEditorsIsStoredOnSave()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window list = app.ShowList<Contractor>();
                Window rules = app.Execute(list, "EditAppearanceRulesAction");
                Window detail = app.Execute(rules, "New");
                detail.View.CreateControls();
                var name = ((DetailView)detail.View).GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>().First(x => x.PropertyName == "RuleName");
                ((System.Windows.Forms.Control)name.Control).Text = "Typed";
                Assert.True(detail.View.ObjectSpace.IsModified);
                var back = ((DetailView)detail.View).GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>().First(x => x.PropertyName == "BackgroundColor");
                ((System.Windows.Forms.Control)back.Control).Text = "Yellow";
                app.Execute(detail, "Save");
                detail.Close();
                rules.Close();

                var model = (IModelConditionalAppearance)app.Model.BOModel.GetClass(typeof(Contractor));
                // The rule is stored in the model under the Contractor class, as a node named
                // after the rule.
                Assert.Equal(System.Drawing.Color.Yellow, ((IModelAppearanceRule)model.AppearanceRules.GetNode("Typed")).BackColor);
            }
        }

        [Fact]
        public void ANetworkFieldTypedInTheSettingsAloneIsWrittenOnSave()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window settings = app.Execute(app.MainWindow, "SettingsAction");
                settings.View.CreateControls();
                var name = ((DetailView)settings.View).GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>().First(x => x.PropertyName == "NetworkUserName");
                ((System.Windows.Forms.Control)name.Control).Text = "Reception";
                app.Execute(settings, "Save");

                // The value is read back through ProgramSettings, not through the settings view.
                Assert.Equal("Reception", NorneVio.Module.Helpers.ProgramSettings.LoadProgramSettings().NetworkUserName);
            }
        }

        [Fact]
        public void ACustomFieldMadeInTheSettingsIsAFieldOfItsRecordsAfterTheNextStart()
        {
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                {
                    Window settings = app.Execute(app.MainWindow, "SettingsAction");
                    Window fields = app.Execute(settings, "UserEditCustomFields");
                    Assert.Equal(typeof(CustomField), fields.View.ObjectTypeInfo.Type);
                    Window detail = app.Execute(fields, "New");
                    var field = (CustomField)detail.View.CurrentObject;
                    // The field is attached to customers. Its Name is the id the customer detail
                    // view uses for the editor after the restart, and its Caption is the label.
                    field.EntityType = EntityType.Customer;
                    field.Name = "ContractRef";
                    field.Caption = "Contract";
                    field.ValueType = NorneVio.Module.BusinessObjects.Enums.ValueType.String;
                    // The predefined values are one comma-separated string. "Framework, Single
                    // order" is expected to give the two items "Framework" and "Single order",
                    // without the space after the comma.
                    field.PredefinedValues = "Framework, Single order";
                    app.Execute(detail, "Save");
                }
                using (HeadlessApp app = db.Start())
                {
                    Window customer = app.ShowDetail(typeof(Customer));
                    var editor = Assert.IsType<NorneVio.Module.Win.Editors.CustomFieldEditor>(((DetailView)customer.View).FindItem("ContractRef"));
                    Assert.Equal("Contract", editor.Caption);
                    // The controls are created so the editor's ComboBoxEdit exists and its items
                    // can be read.
                    customer.View.CreateControls();
                    Assert.Equal(new[] { "Framework", "Single order" }, ((DevExpress.XtraEditors.ComboBoxEdit)editor.Control).Properties.Items.Cast<object>().Select(x => x.ToString()));
                }
            }
        }
    }
}

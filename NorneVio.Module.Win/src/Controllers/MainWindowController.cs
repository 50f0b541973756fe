/*
 * Adds the main-window features of the desktop shell on top of XAF. When activated, it hooks the
 * window template so it can add a support ribbon page, the window caption and a status-bar
 * database path. It also hides the update notice, starts a background version check, and brings
 * the user's currency rates and model defaults up to date. The actions created in
 * InitializeComponent cover backup, restore, update, idea submission, activation, the radial
 * quick-access menu and opening a detail view for an object passed in Tag. On closing, the window
 * can refuse to close, make an automatic local backup and check the license back in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Controls;
using NorneVio.Module.Win.Helpers;
using NorneVio.Module.Win.Licensing;
using NorneVio.Module.Win.Windows;

namespace NorneVio.Module.Win.Controllers
{
    // For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppWindowControllertopic.aspx.
    public partial class MainWindowController : WindowController
    {
        /// <summary>
        /// These action fields are created and given their captions, ids and Execute handlers in
        /// InitializeComponent, which the constructor calls. They take effect because that method
        /// adds them to this controller's Actions collection.
        /// </summary>
        private SimpleAction createBackupAction;
        private SimpleAction restoreBackupAction;
        /// <summary>
        /// Stays hidden under the "UpdateExists" activation key, which OnActivated sets to false.
        /// Only CheckUpdatesExist switches it back on, once it finds a newer published version.
        /// </summary>
        public SimpleAction MainWindowApplicationUpdateAction;
        private SimpleAction MainWindowSubmitIdeaAction;
        private SimpleAction MainWindowShowRadialMenu;
        /// <summary>
        /// Besides its own toolbar item, this action is run from the "Product Activation" button on
        /// the support ribbon page through DoExecute, so both paths reach the same handler.
        /// </summary>
        private SimpleAction MainWindowActivateAction;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// XAF creates the controller through this constructor. The actions must exist before
        /// activation, because OnActivated changes MainWindowApplicationUpdateAction right away.
        /// </summary>
        public MainWindowController()
        {
            InitializeComponent();
            // Limits the controller to the main window, so the backup-on-close logic and the
            // startup rate download run for that frame alone.
            this.TargetWindowType = WindowType.Main;
        }

        public static BarStaticItem statusMessage;
        /// <summary>
        /// Stays null until InitializeRadialMenu builds it. MainWindowShowRadialMenu_Execute checks
        /// for null, so the Alt+X shortcut does nothing before then.
        /// </summary>
        private RadialMenu radialMenu;

        public void ShowView(object obj)
        {

        }

        /// <summary>
        /// Wires every window-level hook for the main frame and then runs the startup database
        /// work. The template events that are subscribed here are removed again in OnDeactivated.
        /// </summary>
        protected override void OnActivated()
        {
            // The base call comes first so that the frame and its controllers are ready before
            // GetController is queried.
            base.OnActivated();
            // Perform various tasks depending on the target Window.
            WindowTemplateController template = Frame.GetController<WindowTemplateController>();
            // The template controller can be missing, for example in a frame without a
            // customizable template. In that case the caption, status bar and status message hooks
            // are skipped.
            if (template != null)
            {
                template.CustomizeStatusBar += MainWindowController_CustomizeStatusBar;
                template.CustomizeWindowCaption += MainWindowController_CustomizeWindowCaption;
                template.CustomizeWindowStatusMessages += TemplateController_CustomizeWindowStatusMessages;
            }
            // Navigation is shown through ShowNavigationItemAction. Hooking its CustomizeControl
            // lets the accordion be adjusted once its control is created.
            if (Frame.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>() != null)
            {
                Frame.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>().ShowNavigationItemAction
                    .CustomizeControl += MainWindowController_CustomizeNavigation;
            }
            ((WinWindow)Frame).Closing += MainWindowController_Closing;
            ((Frame)Window).TemplateChanged += Window_TemplateChanged;
            // The update notice starts hidden on each activation. It becomes visible only after
            // the background check in CheckUpdatesExist sets the same key to true.
            MainWindowApplicationUpdateAction.Active["UpdateExists"] = false;
            // The version check is started from the control customization handler, so it runs once
            // the action's bar item exists and can be styled.
            MainWindowApplicationUpdateAction.CustomizeControl += MainWindowApplicationUpdateAction_CustomizeControl;
            // The support single-choice action belongs to a controller with the same class name in
            // the platform-independent module. That is why the fully qualified name is used here.
            NorneVio.Module.Controllers.MainWindow.MainWindowController mainWindowController = ((Frame)Window).GetController<NorneVio.Module.Controllers.MainWindow.MainWindowController>();
            if (mainWindowController != null)
            {
                mainWindowController.MainWindowSupportAction.Execute += MainWindowSupportAction_Execute;
            }
            // Every exception from the startup update is swallowed, so a failed rate download or
            // model migration never stops the main window from opening.
            try { UpdateDatabase(); } catch {}
        }

        /// <summary>
        /// Makes the navigation accordion open and close a group when its header is clicked.
        /// Controls of any other type are left as they are.
        /// </summary>
        private void MainWindowController_CustomizeNavigation(object sender, CustomizeControlEventArgs e)
        {
            AccordionControl ac = e.Control as AccordionControl;
            if (ac != null)
            {
                ac.ExpandGroupOnHeaderClick = true;
            }
        }

        /// <summary>
        /// Adds a "Database: &lt;path&gt;" line to the main window's status messages, but only in
        /// local (non-network) mode.
        /// </summary>
        private void TemplateController_CustomizeWindowStatusMessages(object sender, CustomizeWindowStatusMessagesEventArgs e)
        {
            string dbPath = SessionParameters.ProgramSettings.DatabasePath;
            // A blank configured path falls back to the "database" folder under the application
            // path. For example, an application path of C:\App gives C:\App\database.
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(dbPath))
            {
                dbPath = Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), "database");
            }
            // In network mode the line is left out entirely, whatever the configured path is.
            if (!SessionParameters.ProgramSettings.NetworkMode && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(dbPath))
            {
                e.StatusMessages.Add("Database: " + dbPath);
            }
        }

        /// <summary>
        /// Runs once per activation inside one object space. It fills the user session data,
        /// downloads today's missing currency rates and migrates the application model for older
        /// database versions, committing the version bump.
        /// </summary>
        private void UpdateDatabase()
        {
            using (IObjectSpace os = Application.CreateObjectSpace())
            {
                // The first User record drives everything below. If there is none, both the rate
                // download and the model migration are skipped.
                var user = os.GetObjects<NorneVio.Module.BusinessObjects.User>().FirstOrDefault();
                if (user != null)
                {
                    // Copies the user's settings into the session parameters before any other code
                    // reads them.
                    SessionParametersUser.FillData(user);
                    var currencies = new List<Currency>();
                    // Loads the CurrencyRate collection once. The three checks below filter it in
                    // memory against today's window.
                    var rates = os.GetObjects<CurrencyRate>();
                    // A currency is queued only if it is set, differs from the user's base
                    // currency and has no rate dated today. The window runs from 00:00:00 to
                    // 23:59:59 of the current day. For example, if Download1 equals the base
                    // currency it is skipped, and if Download2 has no rate today it is added.
                    if (user.CurrencyRateDownload1 != null && user.CurrencyRateDownload1 != user.Currency &&
                            rates.FirstOrDefault(x => x.Date >= DateTime.Now.Date && x.Date <= DateTime.Now.Date.AddDays(1).AddSeconds(-1) && x.Currency == user.CurrencyRateDownload1) == null)
                    {
                        currencies.Add(user.CurrencyRateDownload1);
                    }
                    if (user.CurrencyRateDownload2 != null && user.CurrencyRateDownload2 != user.Currency &&
                            rates.FirstOrDefault(x => x.Date >= DateTime.Now.Date && x.Date <= DateTime.Now.Date.AddDays(1).AddSeconds(-1) && x.Currency == user.CurrencyRateDownload2) == null)
                    {
                        currencies.Add(user.CurrencyRateDownload2);
                    }
                    if (user.CurrencyRateDownload3 != null && user.CurrencyRateDownload3 != user.Currency &&
                            rates.FirstOrDefault(x => x.Date >= DateTime.Now.Date && x.Date <= DateTime.Now.Date.AddDays(1).AddSeconds(-1) && x.Currency == user.CurrencyRateDownload3) == null)
                    {
                        currencies.Add(user.CurrencyRateDownload3);
                    }

                    // The wait form and the download happen only when at least one currency is
                    // missing, so a day whose rates are already stored causes no network call.
                    if (currencies.Any())
                    {
                        // Shows a modal wait form while the download runs synchronously on the UI
                        // thread.
                        DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm("Downloading exchange rates...", null);
                        try
                        {
                            // Passes the ids of the queued currencies, the user's download source
                            // as an int, and this object space, for the current date and time.
                            HelpersCurrencyRates.DownloadCurrencyRate(DateTime.Now, currencies.Select(x => x.Id).ToArray(), (int)user.CurrencyRateDownloadSource, os);
                        }
                        catch { }
                        // The download's exceptions are caught just above, so the wait form is
                        // always closed afterwards and never left on screen.
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                    }

                }

                // Migrates the saved model once. Databases marked below version 3052 get the
                // standard form style, the ribbon style and skin set here, and any navigation
                // customizations undone. The version is then raised to 3052, so the next start
                // skips this block.
                if (user != null && user.DatabaseVersion < 3052)
                {
                    ((IModelOptionsWin)Application.Model.Options).FormStyle = RibbonFormStyle.Standard;
                    ((IModelOptionsWin)Application.Model.Options).RibbonOptions.RibbonControlStyle = RibbonControlStyle.Office2019;
                    ((IModelApplicationOptionsSkin)Application.Model.Options).Skin = "Office 2019 Colorful";
                    // Undo on the model node discards the user's differences for NavigationItems,
                    // which brings back the navigation tree defined in the module.
                    var node = Application.Model.GetNode("NavigationItems");
                    if (node is DevExpress.ExpressApp.Model.Core.ModelNode)
                    {
                        ((DevExpress.ExpressApp.Model.Core.ModelNode)node).Undo();
                    }
                    // The model changes are saved before the version is committed. If saving
                    // throws, the version stays old and the migration is tried again at the next
                    // start.
                    Application.SaveModelChanges();
                    user.DatabaseVersion = 3052;
                    os.CommitChanges();
                }
            }
        }
        /// <summary>
        /// A one-shot flag set by Ribbon_Merge after it picks a page. The next page change the
        /// ribbon tries is cancelled once, so the merge-time selection stays in place.
        /// </summary>
        bool ribbonBlockPageChanging = false;
        /// <summary>
        /// Cancels exactly one page change after a merge and then clears the flag. Any later change
        /// by the user goes through as usual.
        /// </summary>
        private void Ribbon_SelectedPageChanging(object sender, RibbonPageChangingEventArgs e)
        {
            if (ribbonBlockPageChanging)
            {
                e.Cancel = true;
                ribbonBlockPageChanging = false;
            }
        }

        /// <summary>
        /// Appends ". " and the license text to the caption the template built. For example, "App"
        /// becomes "App. " followed by the text from LicenseHelper.
        /// </summary>
        private void MainWindowController_CustomizeWindowCaption(object sender, CustomizeWindowCaptionEventArgs e)
        {
            e.WindowCaption.Text = e.WindowCaption.Text + ". " + LicenseHelper.GenerateWindowCaption(Application);
        }

        /// <summary>
        /// Decides whether the main window may close and prepares for shutdown. A session-level
        /// block cancels the close with a reason. Otherwise a local database may be backed up, and
        /// the license is checked in last.
        /// </summary>
        private void MainWindowController_Closing(object sender, CancelEventArgs e)
        {
            // check can close
            if (SessionParameters.CantClose)
            {
                // Shows the localized refusal text followed by the session's reason on a new line.
                // The close is then cancelled and nothing below runs.
                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"CantCloseApplication") +
                                    Environment.NewLine + SessionParameters.CantCloseReason);

                e.Cancel = true;
                return;
            }
            // create backup
            if (SessionParametersUser.BackupOn && !SessionParameters.ProgramSettings.NetworkMode)
            {
                // The XPO data layer is disposed and cleared, and the application connection is
                // closed, before the backup. This way the backup does not run while the
                // application still holds its database connection. Errors during this step are
                // ignored so the backup is still attempted.
                try
                {
                    // close connection
                    XpoDefault.DataLayer?.Dispose();
                    // Setting the default data layer to null means no later XPO call reuses the
                    // disposed layer.
                    XpoDefault.DataLayer = null;
                    Application.Connection?.Close();
                }
                catch (Exception)
                {
                }

                try
                {
                    // A failed backup is reported to the user but does not cancel the close.
                    HelpersWin.CreateBackup();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("Error during backup creation. Error message:" + Environment.NewLine + ex.Message,
                            CaptionHelper.GetLocalizedText("Texts", "Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            // Runs on every close that was not cancelled above, in network mode too, and whether
            // or not the backup succeeded.
            LicenseHelper.CheckInProductLicense();
        }

        /// <summary>
        /// Reverses the subscriptions made in OnActivated, using the same null checks, before the
        /// base class deactivates the controller.
        /// </summary>
        protected override void OnDeactivated()
        {
            ((Frame)Window).TemplateChanged -= Window_TemplateChanged;
            ((WinWindow)Frame).Closing -= MainWindowController_Closing;
            WindowTemplateController template = Frame.GetController<WindowTemplateController>();
            if (template != null)
            {
                template.CustomizeStatusBar -= MainWindowController_CustomizeStatusBar;
                template.CustomizeWindowCaption -= MainWindowController_CustomizeWindowCaption;
                template.CustomizeWindowStatusMessages -= TemplateController_CustomizeWindowStatusMessages;
            }
            if (Frame.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>() != null)
            {
                Frame.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>().ShowNavigationItemAction
                    .CustomizeControl -= MainWindowController_CustomizeNavigation;
            }
            MainWindowApplicationUpdateAction.CustomizeControl -= MainWindowApplicationUpdateAction_CustomizeControl;
            NorneVio.Module.Controllers.MainWindow.MainWindowController mainWindowController = ((Frame)Window).GetController<NorneVio.Module.Controllers.MainWindow.MainWindowController>();
            if (mainWindowController != null)
            {
                mainWindowController.MainWindowSupportAction.Execute -= MainWindowSupportAction_Execute;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Builds a "Support" ribbon page with About, activation, help and social buttons. It does
        /// this only when the frame's template is a RibbonForm; other templates get nothing.
        /// </summary>
        private void MainWindowController_CustomizeStatusBar(object sender, EventArgs e)
        {
            // Each button is created on the ribbon's own bar manager and linked into one page
            // group.
            if (Frame.Template is RibbonForm)
            {
                // Get the current Ribbon control.
                RibbonControl ribbon = ((RibbonForm)Frame.Template).Ribbon;
                // Create a Ribbon page.
                RibbonPage page = new RibbonPage(CaptionHelper.GetLocalizedText(@"Captions\other", @"ribbonSupport"));
                // The fixed name "pageSupport" lets the page be found by name, whatever its
                // localized caption is.
                page.Name = "pageSupport";
                // Add a page group.
                RibbonPageGroup pageGroup = new RibbonPageGroup(CaptionHelper.GetLocalizedText(@"Captions\other", @"ribbonSupport"));
                pageGroup.ShowCaptionButton = false;
                page.Groups.Add(pageGroup);
                // Add the Ribbon page to the Ribbon control.
                ribbon.Pages.Add(page);
                // Add the button to the Custom page group.
                BarButtonItem ab = new BarButtonItem(ribbon.Manager, "About");
                // Each button loads a small and a 32x32 image from the XAF image loader. For
                // activation the same image serves both sizes.
                ab.Glyph = ImageLoader.Instance.GetImageInfo("Action_AboutInfo").Image;
                ab.LargeGlyph = ImageLoader.Instance.GetImageInfo("Action_AboutInfo_32x32").Image;
                ab.ItemClick += (s, s1) =>
                {
                    var os = Application.CreateObjectSpace(typeof(AboutInfo));
                    AboutInfo info = os.CreateObject<AboutInfo>();
                    info.Company = Application.Model.Company;
                    info.AboutInfoString = Application.Model.AboutInfoString;
                    info.Copyright = Application.Model.Copyright;
                    info.Description = Application.Model.Description;
                    info.ProductName = Application.Model.Title;
                    var details = Application.CreateDetailView(os, info);
                    Application.ShowViewStrategy.ShowViewInPopupWindow(details);
                };
                pageGroup.ItemLinks.Add(ab);

                BarButtonItem activate = new BarButtonItem(ribbon.Manager, "Product Activation");
                activate.Glyph = ImageLoader.Instance.GetImageInfo("other.copyright").Image;
                activate.LargeGlyph = ImageLoader.Instance.GetImageInfo("other.copyright").Image;
                // Runs the activation action itself rather than repeating its code, so the button
                // and the action behave the same way.
                activate.ItemClick += (s, s1) =>
                {
                    MainWindowActivateAction.DoExecute();
                };
                pageGroup.ItemLinks.Add(activate);
                BarButtonItem bh = new BarButtonItem(ribbon.Manager, "Help");
                bh.Glyph = ImageLoader.Instance.GetImageInfo("social.help").Image;
                bh.LargeGlyph = ImageLoader.Instance.GetImageInfo("social.help_32x32").Image;
                // F1 on the ribbon's bar manager opens the help link through the same handler as
                // clicking the button.
                bh.ItemShortcut = new BarShortcut(Keys.F1);
                // The help and social buttons each open a fixed link through
                // HelpersWin.StartProcess. The Support action handler below opens the same links
                // by choice id.
                bh.ItemClick += (s, s1) =>
                {
                    { HelpersWin.StartProcess("http://docs.vendor.example/product", true); }
                };
                pageGroup.ItemLinks.Add(bh);
                BarButtonItem yt = new BarButtonItem(ribbon.Manager, "YouTube");
                yt.Glyph = ImageLoader.Instance.GetImageInfo("social.youtube").Image;
                yt.LargeGlyph = ImageLoader.Instance.GetImageInfo("social.youtube_32x32").Image;
                yt.ItemClick += (s, s1) =>
                {
                    { HelpersWin.StartProcess("https://www.youtube.com/channel/example-channel", true); }
                };
                pageGroup.ItemLinks.Add(yt);

                BarButtonItem fo = new BarButtonItem(ribbon.Manager, "Forums");
                fo.Glyph = ImageLoader.Instance.GetImageInfo("social.forum").Image;
                fo.LargeGlyph = ImageLoader.Instance.GetImageInfo("social.forum_32x32").Image;
                fo.ItemClick += (s, s1) =>
                {
                    { HelpersWin.StartProcess("https://community.vendor.example/product/", true); }
                };
                pageGroup.ItemLinks.Add(fo);

                BarButtonItem tw = new BarButtonItem(ribbon.Manager, "Twitter");
                tw.Glyph = ImageLoader.Instance.GetImageInfo("social.twitter").Image;
                tw.LargeGlyph = ImageLoader.Instance.GetImageInfo("social.twitter_32x32").Image;
                tw.ItemClick += (s, s1) =>
                {
                    { HelpersWin.StartProcess("http://www.twitter.com/exampleproduct", true); }
                };
                pageGroup.ItemLinks.Add(tw);
                BarButtonItem fb = new BarButtonItem(ribbon.Manager, "Facebook");
                fb.Glyph = ImageLoader.Instance.GetImageInfo("social.facebook").Image;
                fb.LargeGlyph = ImageLoader.Instance.GetImageInfo("social.facebook_32x32").Image;
                fb.ItemClick += (s, s1) =>
                {
                    { HelpersWin.StartProcess("http://www.facebook.com/exampleproduct", true); }
                };
                pageGroup.ItemLinks.Add(fb);
            }
        }

        /// <summary>
        /// Runs when the main window gets its form. A ribbon form has the merge, unmerge and
        /// page-changing handlers below hooked to its ribbon (unhooked first, so a repeated
        /// template change does not hook them twice), and the radial quick-access menu is built
        /// once on the first form.
        /// </summary>
        private void Window_TemplateChanged(object sender, EventArgs e)
        {
            Form form = Frame.Template as Form;
            if (form == null) return;
            RibbonForm ribbonForm = form as RibbonForm;
            if (ribbonForm != null && ribbonForm.Ribbon != null)
            {
                RibbonControl ribbon = ribbonForm.Ribbon;
                ribbon.Merge -= Ribbon_Merge;
                ribbon.Merge += Ribbon_Merge;
                ribbon.UnMerge -= Ribbon_UnMerge;
                ribbon.UnMerge += Ribbon_UnMerge;
                ribbon.SelectedPageChanging -= Ribbon_SelectedPageChanging;
                ribbon.SelectedPageChanging += Ribbon_SelectedPageChanging;
            }
            if (radialMenu == null)
            {
                InitializeRadialMenu(form);
                // Once per start, when the template can take the caption and UpdateDatabase has filled
                // the session: the licence (or ProZ.com membership) check, then the ProZ.com actions.
                LicenseHelper.CheckOutProductLicense(Application);
                ((Frame)Window).GetController<NorneVio.Module.Controllers.MainWindow.MainWindowController>()?.FillFeedbackAction();
            }
        }

        /// <summary>
        /// Chooses which ribbon page is selected when a child form's ribbon merges into the main
        /// ribbon. In both cases it sets ribbonBlockPageChanging so the ribbon's next automatic
        /// page change does not override the choice.
        /// </summary>
        private void Ribbon_Merge(object sender, RibbonMergeEventArgs e)
        {
            // When a print preview form merges, the first merged page is selected, so its tools
            // are in front.
            if (e.MergedChild != null && e.MergedChild.Parent is PrintPreviewForm)
            {
                var firstPage = e.MergeOwner.MergedPages.FirstOrDefault();
                if (firstPage != null)
                {
                    e.MergeOwner.SelectedPage = firstPage;
                    // The flag is set only when a page was actually selected, so nothing is
                    // blocked if there were no merged pages.
                    ribbonBlockPageChanging = true;
                }
            }
            // This rule applies only under the MDI show-view strategy. The active inspector is the
            // form whose ribbon is merging in.
            if (Application.ShowViewStrategy is MdiShowViewStrategy)
            {
                // Проверка вновь создаваемой формы
                var window = ((MdiShowViewStrategy)Application.ShowViewStrategy).GetActiveInspector();
                if (window != null && window.View != null && window.View.ObjectTypeInfo != null && window.View.ObjectTypeInfo.Type == typeof(MyEvent))
                {
                    // For a MyEvent detail form, the first page whose name contains "view" is
                    // selected. The match ignores case because of ToLower, so "ViewPage" also
                    // matches.
                    var firstPage = e.MergeOwner.Pages.FirstOrDefault(x => x.Name.ToLower().Contains("view"));
                    if (firstPage != null)
                    {
                        e.MergeOwner.SelectedPage = firstPage;
                        ribbonBlockPageChanging = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the main ribbon to its first page after a child ribbon unmerges.
        /// </summary>
        private void Ribbon_UnMerge(object sender, RibbonMergeEventArgs e)
        {
            // Pages[0] throws when the ribbon has no pages. The empty catch turns that case into a
            // no-op.
            try { e.MergeOwner.SelectedPage = e.MergeOwner.Pages[0]; }
            catch { }
        }
        /// <summary>
        /// Creates the seven actions on a shared component container, sets their captions,
        /// categories, ids, images and handlers, and adds them to the controller's Actions. The
        /// categories decide where XAF places each action, and the ids are the keys the application
        /// model uses.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.createBackupAction = new SimpleAction(this.components);
            this.restoreBackupAction = new SimpleAction(this.components);
            this.MainWindowApplicationUpdateAction = new SimpleAction(this.components);
            this.MainWindowSubmitIdeaAction = new SimpleAction(this.components);
            this.MainWindowShowRadialMenu = new SimpleAction(this.components);
            this.MainWindowActivateAction = new SimpleAction(this.components);
            this.MainWindowShowViewAction = new SimpleAction(this.components);
            //
            // createBackupAction
            //
            this.createBackupAction.Caption = "Create backup";
            this.createBackupAction.Category = "Options";
            this.createBackupAction.ConfirmationMessage = null;
            this.createBackupAction.Id = "CreateBackup";
            this.createBackupAction.ImageName = "Actions_Database";
            this.createBackupAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.createBackupAction.ToolTip = null;
            this.createBackupAction.Execute += new SimpleActionExecuteEventHandler(this.createBackupAction_Execute);
            // 
            // restoreBackupAction
            // 
            this.restoreBackupAction.Caption = "Restore backup";
            this.restoreBackupAction.Category = "Options";
            this.restoreBackupAction.ConfirmationMessage = null;
            this.restoreBackupAction.Id = "RestoreBackup";
            this.restoreBackupAction.ImageName = "PaymentRefund";
            this.restoreBackupAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.restoreBackupAction.ToolTip = null;
            this.restoreBackupAction.Execute += new SimpleActionExecuteEventHandler(this.restoreBackupAction_Execute);
            // 
            // MainWindowApplicationUpdateAction
            // 
            this.MainWindowApplicationUpdateAction.Caption = "Update available!";
            this.MainWindowApplicationUpdateAction.Category = "Notifications";
            this.MainWindowApplicationUpdateAction.ConfirmationMessage = null;
            this.MainWindowApplicationUpdateAction.Id = "MainWindowApplicationUpdateAction";
            this.MainWindowApplicationUpdateAction.ImageName = "other.download";
            this.MainWindowApplicationUpdateAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.MainWindowApplicationUpdateAction.ToolTip = null;
            this.MainWindowApplicationUpdateAction.Execute += new SimpleActionExecuteEventHandler(this.MainWindowApplicationUpdateAction_Execute);
            // 
            // MainWindowSubmitIdeaAction
            // 
            this.MainWindowSubmitIdeaAction.Caption = "Submit idea/bug";
            this.MainWindowSubmitIdeaAction.Category = "Notifications";
            this.MainWindowSubmitIdeaAction.ConfirmationMessage = null;
            this.MainWindowSubmitIdeaAction.Id = "MainWindowSubmitIdeaAction";
            this.MainWindowSubmitIdeaAction.ImageName = "Business_Idea";
            this.MainWindowSubmitIdeaAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.MainWindowSubmitIdeaAction.ToolTip = "Allows to quickly ask a question, request a feature or submit information about f" +
    "ound bug to the author of the software.";
            this.MainWindowSubmitIdeaAction.Execute += new SimpleActionExecuteEventHandler(this.MainWindowSubmitIdeaAction_Execute);
            // 
            // MainWindowShowRadialMenu
            // 
            this.MainWindowShowRadialMenu.Caption = "Show quick access menu";
            this.MainWindowShowRadialMenu.Category = "Windows";
            this.MainWindowShowRadialMenu.ConfirmationMessage = null;
            this.MainWindowShowRadialMenu.Id = "MainWindowShowRadialMenu";
            this.MainWindowShowRadialMenu.ImageName = "Menu";
            this.MainWindowShowRadialMenu.Shortcut = "Alt+X";
            this.MainWindowShowRadialMenu.ToolTip = null;
            this.MainWindowShowRadialMenu.Execute += new SimpleActionExecuteEventHandler(this.MainWindowShowRadialMenu_Execute);
            // 
            // MainWindowActivateAction
            // 
            this.MainWindowActivateAction.Caption = "Product Activation";
            this.MainWindowActivateAction.Category = "About";
            this.MainWindowActivateAction.ConfirmationMessage = null;
            this.MainWindowActivateAction.Id = "MainWindowActivateAction";
            this.MainWindowActivateAction.ImageName = "other.copyright";
            this.MainWindowActivateAction.ToolTip = null;
            this.MainWindowActivateAction.Execute += new SimpleActionExecuteEventHandler(this.MainWindowActivateAction_Execute);
            // 
            // MainWindowShowViewAction
            // 
            this.MainWindowShowViewAction.Caption = "Show view";
            this.MainWindowShowViewAction.Category = "MyActions";
            this.MainWindowShowViewAction.ConfirmationMessage = null;
            this.MainWindowShowViewAction.Id = "MainWindowShowViewAction";
            this.MainWindowShowViewAction.ToolTip = null;
            this.MainWindowShowViewAction.Execute += new SimpleActionExecuteEventHandler(this.MainWindowShowViewAction_Execute);
            //
            // MainWindowController
            //
            this.Actions.Add(this.createBackupAction);
            this.Actions.Add(this.restoreBackupAction);
            this.Actions.Add(this.MainWindowApplicationUpdateAction);
            this.Actions.Add(this.MainWindowSubmitIdeaAction);
            this.Actions.Add(this.MainWindowShowRadialMenu);
            this.Actions.Add(this.MainWindowActivateAction);
            this.Actions.Add(this.MainWindowShowViewAction);
        }

        /// <summary>
        /// Creating a backup is refused in network mode with a localized message. Otherwise the
        /// work is handed to BackupRestore.BackupCreate.
        /// </summary>
        private void createBackupAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (SessionParameters.ProgramSettings.NetworkMode)
            {
                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"Backup_create_restore_server_mode"));
                return;
            }
            BackupRestore.BackupCreate();
        }

        /// <summary>
        /// Replaces the local database file with a chosen backup and ends the process. Network mode
        /// is refused, and both the confirmation and the file dialog can cancel the restore.
        /// </summary>
        private void restoreBackupAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (SessionParameters.ProgramSettings.NetworkMode)
            {
                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"Backup_create_restore_server_mode"));
                return;
            }
            var question = CaptionHelper.GetLocalizedText(@"Captions\messages", @"Backup_restore_confirmation");
            var caption = CaptionHelper.GetLocalizedText(@"Captions\messages", @"confirmation");
            // Answering No stops here, before any file dialog is shown.
            if (XtraMessageBox.Show(question, caption, MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            // The filter text comes from localization, so the allowed extensions are defined
            // there.
            var dialog = new OpenFileDialog { Filter = CaptionHelper.GetLocalizedText(@"Messages\General", @"DialogFilterBakSdf") };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            string filePath = dialog.FileName;
            // The restore target is baccsdb.sdf in the configured DatabasePath folder, or in the
            // database folder under the application path when none is set.
            var dbFolder = SessionParameters.ProgramSettings.DatabasePath;
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(dbFolder))
                dbFolder = Path.Combine(HelpersWin.GetAppPath(), @"database");
            var currdbPath = Path.Combine(dbFolder, @"baccsdb.sdf");
            // If the target file does not exist, the handler returns without any message.
            if (!File.Exists(currdbPath))
                return;

            try
            {
                // Overwrites the current file in place. Any failure, such as the file being
                // locked, leads to the localized error message.
                // close connection
                XpoDefault.DataLayer?.Dispose();
                XpoDefault.DataLayer = null;
                Application.Connection?.Close();
                File.Copy(filePath, currdbPath, true);
                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"Backup_restore_finish"));
                // Kill ends the process at once. MainWindowController_Closing therefore does not
                // run, and neither its automatic backup nor the license check-in happens after the
                // file is restored.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception)
            {
                XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", @"Backup_restore_error"));
            }
        }
        /// <summary>
        /// Builds the radial quick-access menu on the given form. Its top level holds Dashboards,
        /// Jobs, Invoices, Projects, Assignments, Customers, Reference data, Reports and Planner,
        /// and the Dashboards, Reference data and Reports entries open submenus.
        /// </summary>
        private void InitializeRadialMenu(Form form)
        {
            // Stores the menu in the field that MainWindowShowRadialMenu_Execute pops up.
            radialMenu = new RadialMenu();
            // The bar manager is added to the controller's component container, so it is disposed
            // together with the actions.
            BarManager barManager1 = new BarManager(components);
            BarSubItem barSubItemDash = new BarSubItem();
            BarSubItem barSubItemRef = new BarSubItem();
            BarSubItem barSubItemRep = new BarSubItem();
            BarLargeButtonItem barItemJobs = new BarLargeButtonItem();
            BarLargeButtonItem barItemInv = new BarLargeButtonItem();
            BarLargeButtonItem barItemProjects = new BarLargeButtonItem();
            BarLargeButtonItem barItemAssignments = new BarLargeButtonItem();
            BarLargeButtonItem barItemCust = new BarLargeButtonItem();
            BarLargeButtonItem barItemPlanner = new BarLargeButtonItem();
            BarLargeButtonItem barItemDashMain = new BarLargeButtonItem();
            BarLargeButtonItem barItemDashTrans = new BarLargeButtonItem();
            BarLargeButtonItem barItemDashManager = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefContr = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefCurRates = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefPrices = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefEmail = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefTaxes = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefUnits = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefWorkfields = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefWorkTypes = new BarLargeButtonItem();
            BarLargeButtonItem barItemRefFuzzysets = new BarLargeButtonItem();
            BarLargeButtonItem barItemRepQuick = new BarLargeButtonItem();
            BarLargeButtonItem barItemRepCust = new BarLargeButtonItem();
            BarLargeButtonItem barItemRepLedger = new BarLargeButtonItem();
            ((System.ComponentModel.ISupportInitialize)(radialMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            // 
            // radialMenu1
            // 
            radialMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barSubItemDash),
            new DevExpress.XtraBars.LinkPersistInfo(barItemJobs),
            new DevExpress.XtraBars.LinkPersistInfo(barItemInv),
            new DevExpress.XtraBars.LinkPersistInfo(barItemProjects),
            new DevExpress.XtraBars.LinkPersistInfo(barItemAssignments),
            new DevExpress.XtraBars.LinkPersistInfo(barItemCust),
            new DevExpress.XtraBars.LinkPersistInfo(barSubItemRef),
            new DevExpress.XtraBars.LinkPersistInfo(barSubItemRep),
            new DevExpress.XtraBars.LinkPersistInfo(barItemPlanner)});
            // The menu uses this bar manager, which is attached to the form passed in. The links
            // only work once the items are registered in the manager below.
            radialMenu.Manager = barManager1;
            radialMenu.Name = "radialMenu1";
            radialMenu.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("logo_32x32").Image;
            radialMenu.AllowGlyphSkinning = false;
            // 
            // barManager1
            // 
            barManager1.Form = form;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            barSubItemDash,
            barSubItemRef,
            barSubItemRep,
            barItemJobs,
            barItemInv,
            barItemProjects,
            barItemAssignments,
            barItemCust,
            barItemPlanner,
            barItemDashMain,
            barItemDashTrans,
            barItemDashManager,
            barItemRefContr,
            barItemRefCurRates,
            barItemRefPrices,
            barItemRefEmail,
            barItemRefTaxes,
            barItemRefUnits,
            barItemRefWorkfields,
            barItemRefWorkTypes,
            barItemRefFuzzysets,
            barItemRepQuick,
            barItemRepCust,
            barItemRepLedger});
            // MaxItemId is set to the item count, 24, which equals the highest Id given below (1
            // to 24).
            barManager1.MaxItemId = barManager1.Items.Count;
            // 
            // barSubItemDash
            // 
            barSubItemDash.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialDashboard");
            barSubItemDash.Id = 1;
            barSubItemDash.ImageOptions.LargeImage = ImageLoader.Instance.GetLargeImageInfo("other.dashboard").Image;
            // Submenu entries are links inside a BarSubItem, not direct links of the radial menu,
            // so they open as a second ring.
            barSubItemDash.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barItemDashMain),
            new DevExpress.XtraBars.LinkPersistInfo(barItemDashTrans),
            new DevExpress.XtraBars.LinkPersistInfo(barItemDashManager)});
            barSubItemDash.Name = "barSubItemDash";
            // 
            // barSubItemRef
            // 
            barSubItemRef.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialRefData");
            barSubItemRef.Id = 2;
            barSubItemRef.ImageOptions.LargeImage = ImageLoader.Instance.GetLargeImageInfo("other.refdata").Image;
            barSubItemRef.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefContr),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefCurRates),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefPrices),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefEmail),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefTaxes),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefUnits),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefWorkfields),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefWorkTypes),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRefFuzzysets)});
            barSubItemRef.Name = "barSubItemDash";
            // 
            // barSubItemRep
            // 
            barSubItemRep.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialReports");
            barSubItemRep.Id = 3;
            barSubItemRep.ImageOptions.LargeImage = ImageLoader.Instance.GetLargeImageInfo("BO_Report").Image;
            barSubItemRep.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barItemRepQuick),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRepCust),
            new DevExpress.XtraBars.LinkPersistInfo(barItemRepLedger)});
            barSubItemRep.Name = "barSubItemRep";
            // 
            // barItemJobs
            // 
            barItemJobs.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialJobs");
            barItemJobs.Id = 4;
            barItemJobs.Name = "barItemJobs";
            barItemJobs.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("doc.job").Image;
            // Each list item creates a list view for its business type and shows it through the
            // application's show-view strategy, with this frame as the source. It then collapses
            // the radial menu so the new view is not covered.
            barItemJobs.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(TranslationJob), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemInv
            // 
            barItemInv.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialInvoices");
            barItemInv.Id = 5;
            barItemInv.Name = "barItemJobs";
            barItemInv.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("doc.BO_Invoice").Image;
            barItemInv.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(Invoice), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemProjects
            // 
            barItemProjects.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialProjects");
            barItemProjects.Id = 6;
            barItemProjects.Name = "barItemProjects";
            barItemProjects.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("doc.project").Image;
            barItemProjects.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(TranslationProject), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemAssignments
            // 
            barItemAssignments.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialAsgn");
            barItemAssignments.Id = 7;
            barItemAssignments.Name = "barItemAssignments";
            barItemAssignments.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("doc.assignment").Image;
            barItemAssignments.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(TranslationAssignment), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemCust
            // 
            barItemCust.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialCust");
            barItemCust.Id = 8;
            barItemCust.Name = "barItemCust";
            barItemCust.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("BO_Customer").Image;
            barItemCust.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(Customer), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemPlanner
            // 
            barItemPlanner.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialWorkloadPlanner");
            barItemPlanner.Id = 9;
            barItemPlanner.Name = "barItemPlanner";
            barItemPlanner.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("other.planner").Image;
            // Dashboard entries open a DashboardView by its model id. Each click uses a new object
            // space, so each opened dashboard has its own.
            barItemPlanner.ItemClick += (s, e) =>
            {
                var os = Application.CreateObjectSpace();
                DashboardView dashboardView = Application.CreateDashboardView(os, "WorkloadPlanner", true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dashboardView), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemDashMain
            // 
            barItemDashMain.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialDashboardMain");
            barItemDashMain.Id = 10;
            barItemDashMain.Name = "barItemDashMain";
            barItemDashMain.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("other.dashboard").Image;
            barItemDashMain.ItemClick += (s, e) =>
            {
                var os = Application.CreateObjectSpace();
                DashboardView dashboardView = Application.CreateDashboardView(os, "DashboardMy1", true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dashboardView), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemDashTrans
            // 
            barItemDashTrans.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialDashboardTrans");
            barItemDashTrans.Id = 11;
            barItemDashTrans.Name = "barItemDashTrans";
            barItemDashTrans.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("other.dashboard").Image;
            barItemDashTrans.ItemClick += (s, e) =>
            {
                var os = Application.CreateObjectSpace();
                DashboardView dashboardView = Application.CreateDashboardView(os, "DashboardMy2", true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dashboardView), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemDashManager
            // 
            barItemDashManager.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"Dashboard for manager");
            barItemDashManager.Id = 12;
            barItemDashManager.Name = "barItemDashManager";
            barItemDashManager.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("other.dashboard").Image;
            barItemDashManager.ItemClick += (s, e) =>
            {
                var os = Application.CreateObjectSpace();
                DashboardView dashboardView = Application.CreateDashboardView(os, "DashboardMy3", true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dashboardView), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefContr
            // 
            barItemRefContr.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialContractors");
            barItemRefContr.Id = 13;
            barItemRefContr.Name = "barItemRefContr";
            barItemRefContr.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_contractor").Image;
            barItemRefContr.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(Contractor), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefCurRates
            // 
            barItemRefCurRates.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialCurRates");
            barItemRefCurRates.Id = 14;
            barItemRefCurRates.Name = "barItemRefCurRates";
            barItemRefCurRates.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_currate").Image;
            barItemRefCurRates.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(CurrencyRate), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefPrices
            // 
            barItemRefPrices.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialDefPrices");
            barItemRefPrices.Id = 15;
            barItemRefPrices.Name = "barItemRefPrices";
            barItemRefPrices.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("BO_Price").Image;
            barItemRefPrices.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(DefaultPrice), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefEmail
            // 
            barItemRefEmail.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialEmail");
            barItemRefEmail.Id = 16;
            barItemRefEmail.Name = "barItemRefEmail";
            barItemRefEmail.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("other.mailacc").Image;
            barItemRefEmail.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(EmailAccount), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefTaxes
            // 
            barItemRefTaxes.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialTax");
            barItemRefTaxes.Id = 17;
            barItemRefTaxes.Name = "barItemRefTaxes";
            barItemRefTaxes.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_tax").Image;
            barItemRefTaxes.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(Tax), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefUnits
            // 
            barItemRefUnits.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialUnit");
            barItemRefUnits.Id = 18;
            barItemRefUnits.Name = "barItemRefUnits";
            barItemRefUnits.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_unit").Image;
            barItemRefUnits.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(Unit), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefWorkfields
            // 
            barItemRefWorkfields.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialSpec");
            barItemRefWorkfields.Id = 19;
            barItemRefWorkfields.Name = "barItemRefWorkfields";
            barItemRefWorkfields.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_field").Image;
            barItemRefWorkfields.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(WorkingField), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefWorkTypes
            // 
            barItemRefWorkTypes.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialWorkType");
            barItemRefWorkTypes.Id = 20;
            barItemRefWorkTypes.Name = "barItemRefUnits";
            barItemRefWorkTypes.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_worktype").Image;
            barItemRefWorkTypes.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(WorkingType), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRefFuzzysets
            // 
            barItemRefFuzzysets.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialFuzzyScheme");
            barItemRefFuzzysets.Id = 21;
            barItemRefFuzzysets.Name = "barItemRefFuzzysets";
            barItemRefFuzzysets.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("spr.cat_fuzzy_set").Image;
            barItemRefFuzzysets.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(FuzzyTypeKit), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRepQuick
            // 
            barItemRepQuick.Caption = "QuickReports";
            barItemRepQuick.Id = 22;
            barItemRepQuick.Name = "barItemRepQuick";
            barItemRepQuick.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("BO_Dashboard").Image;
            barItemRepQuick.ItemClick += (s, e) =>
            {
                // Quick reports open the list of XAF DashboardData objects, not a business type
                // from this module.
                var view = Application.CreateListView(typeof(DevExpress.Persistent.BaseImpl.DashboardData), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRepCust
            // 
            barItemRepCust.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialTemplates");
            barItemRepCust.Id = 23;
            barItemRepCust.Name = "barItemRepCust";
            barItemRepCust.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("BO_Report").Image;
            barItemRepCust.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(ReportDataV2Evvavo), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };
            // 
            // barItemRepLedger
            // 
            barItemRepLedger.Caption = CaptionHelper.GetLocalizedText(@"Messages\Editors", @"RadialLedger");
            barItemRepLedger.Id = 24;
            barItemRepLedger.Name = "barItemRepLedger";
            barItemRepLedger.ImageOptions.Image = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("reg.reg_earning").Image;
            barItemRepLedger.ItemClick += (s, e) =>
            {
                var view = Application.CreateListView(typeof(RegEarning), true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(Frame, null));
                radialMenu.Collapse(true, true);
            };


            ((System.ComponentModel.ISupportInitialize)(radialMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
        }
        /// <summary>
        /// Styles the update button with a fixed background color and bold fonts for the normal and
        /// hovered states. It then starts the version check on a thread-pool task, so the network
        /// calls do not block the UI.
        /// </summary>
        private void MainWindowApplicationUpdateAction_CustomizeControl(object sender, CustomizeControlEventArgs e)
        {
            BarButtonItem barButtonItem = e.Control as BarButtonItem;
            
            if (barButtonItem != null)
            {
                barButtonItem.ItemAppearance.Normal.BackColor = System.Drawing.Color.FromArgb(196, 89, 17);
                barButtonItem.ItemAppearance.Normal.Font = new System.Drawing.Font(barButtonItem.ItemAppearance.Normal.Font, System.Drawing.FontStyle.Bold);
                barButtonItem.ItemAppearance.Hovered.Font = barButtonItem.ItemAppearance.Normal.Font;
                // The task is not awaited. All it does is switch on the update action if a newer
                // version is found.
                Task.Run(() =>
                {
                    CheckUpdatesExist();
                    
                });
            }
        }

        /// <summary>
        /// Downloads the latest version text and its release date, and switches on the update
        /// action when the published version is newer than the running assembly. An update whose
        /// release date is later than the license expiry is ignored.
        /// </summary>
        private void CheckUpdatesExist()
        {
            // MaxValue means "no limit". An unlicensed copy, or a license without a due date,
            // never blocks the notice by date.
            System.DateTime licExpire = DateTime.MaxValue;
            LicenseInfo licInfo = LicenseHelper.LicenseInfo;
            if (licInfo != null && licInfo.IsLicensed)
            {
                if (licInfo.LicenseDue != null)
                {
                    licExpire = licInfo.LicenseDue.Value;
                }
            }
            var url = NorneVio.Module.Helpers.Helpers.ServiceAddress("UpdateVersionUrl", @"http://updates.vendor.example/updates/sdl_test/version.txt");
            var yu = NorneVio.Module.Helpers.Helpers.ServiceAddress("UpdateVersionDateUrl", @"http://updates.vendor.example/updates/seq2/versionDate.txt");
            Version latest;
            string ls;
            string lsDate = string.Empty;
            DateTime latestDate;
            using (WebClient web1 = new WebClient())
            {
                try
                {
                    // If the version text cannot be downloaded, the check ends quietly and the
                    // action stays hidden.
                    ls = web1.DownloadString(url);
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    // The release date is optional. A failed download leaves lsDate empty, and the
                    // parse below then gives MinValue.
                    lsDate = web1.DownloadString(yu);
                }
                catch { }
            }
            try
            {
                // The date must be exactly yyyy-MM-dd. Any other text, including an empty string,
                // becomes MinValue, and the expiry rule is skipped.
                latestDate = DateTime.ParseExact(lsDate, "yyyy-MM-dd", null);
            }
            catch
            {
                latestDate = DateTime.MinValue;
            }
            // For example, with a license due at the end of one month and a release dated in the
            // next month, the method returns and no notice appears.
            if (latestDate > DateTime.MinValue)
            {
                if (latestDate > licExpire) { return; }
            }
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(ls) == false)
            {
                var tt = ls.Split('.');
                latest = new Version(Convert.ToInt32(tt[0]), Convert.ToInt32(tt[1]), Convert.ToInt32(tt[2]), Convert.ToInt32(tt[3]));
            }
            else
            {
                // An empty Version has only a major and minor part. It never compares greater than
                // an assembly version, so blank text leaves the notice hidden.
                latest = new Version();
            }

            // The comparison is against this module's assembly version, not the main executable's.
            if (latest.CompareTo(Assembly.GetExecutingAssembly().GetName().Version) > 0)
            {
                System.Windows.Forms.Control uiControl = Frame.Template as System.Windows.Forms.Control;
                if (uiControl != null && uiControl.InvokeRequired)
                {
                    uiControl.BeginInvoke(new Action(() => { MainWindowApplicationUpdateAction.Active["UpdateExists"] = true; }));
                }
                else
                {
                    MainWindowApplicationUpdateAction.Active["UpdateExists"] = true;
                }
            }
        }

        /// <summary>
        /// Starts the updater program found in the application folder. In network mode the user
        /// must first confirm that the other users have logged off.
        /// </summary>
        private void MainWindowApplicationUpdateAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (SessionParameters.ProgramSettings.NetworkMode)
            {
                if (XtraMessageBox.Show("You're using the program in network mode. Before installing update, please confirm that other users logged off and saved their work. Otherwise, they could loose unsaved changes! Continue?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }

            // If the updater file is missing, the handler does nothing and shows no message.
            var updateExe = Path.Combine(HelpersWin.GetAppPath(), "wyUpdate.exe");
            if (File.Exists(updateExe))
            {
                Process p = new Process();
                p.StartInfo.FileName = updateExe;
                // The "runas" verb asks Windows for elevation before the updater starts.
                p.StartInfo.Verb = "runas";
                try
                {
                    // If the user declines elevation, or the start fails, the exception is
                    // swallowed and the application keeps running.
                    p.Start();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Shows the idea/bug form as a modal dialog, blocking the main window until it closes.
        /// </summary>
        private void MainWindowSubmitIdeaAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IdeaWindow idea = new IdeaWindow();
            idea.ShowDialog();
        }

        /// <summary>
        /// Support Single Choice Action: Handle each action depending on ID of item that was pressed
        /// </summary>
        private void MainWindowSupportAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Help
            if (e.SelectedChoiceActionItem.Id == "help")
            {
                HelpersWin.StartProcess("http://docs.vendor.example/product", true);
                return;
            }

            // Forums
            if (e.SelectedChoiceActionItem.Id == "forums")
            {
                HelpersWin.StartProcess("https://community.vendor.example/product/", true);
                return;
            }
            // YouTube
            if (e.SelectedChoiceActionItem.Id == "youtube")
            {
                HelpersWin.StartProcess("https://www.youtube.com/channel/example-channel", true);
                return;
            }
            // Twitter
            if (e.SelectedChoiceActionItem.Id == "twitter")
            {
                HelpersWin.StartProcess("http://www.twitter.com/exampleproduct", true);
                return;
            }
            // Facebook
            if (e.SelectedChoiceActionItem.Id == "facebook")
            {
                HelpersWin.StartProcess("http://www.facebook.com/exampleproduct", true);
                return;
            }

        }

        /// <summary>
        /// Pops up the radial menu at the mouse cursor when Alt+X or the action is used. It does
        /// nothing while the menu has not been built.
        /// </summary>
        private void MainWindowShowRadialMenu_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (radialMenu != null)
            {
                radialMenu.ShowPopup(Cursor.Position, true);
            }
        }

        /// <summary>
        /// All activation paths, both the action and the ribbon button, end in the license dialog
        /// shown here.
        /// </summary>
        private void MainWindowActivateAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            LicenseHelper.ShowLicenseDialog(Application);
        }
        /// <summary>
        /// Other code puts a persistent object into this action's Tag before executing it. The
        /// handler then opens a detail view for that object.
        /// </summary>
        public SimpleAction MainWindowShowViewAction;
        /// <summary>
        /// Opens a detail view for the object in Tag and clears Tag afterwards, so a second execute
        /// without a new Tag does nothing.
        /// </summary>
        private void MainWindowShowViewAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (MainWindowShowViewAction.Tag == null) return;
            // The runtime type of the tagged object picks the object space type, so any persistent
            // class can be shown.
            var objType = MainWindowShowViewAction.Tag.GetType();
            var os = Application.CreateObjectSpace(objType);
            // GetObject loads the same record into the new object space, so the detail view edits
            // it there and not in the caller's space. A null result ends the handler and leaves
            // Tag as it is.
            var objectToShow = os.GetObject(MainWindowShowViewAction.Tag);
            if (objectToShow == null) return;
            var detailView = Application.CreateDetailView(os, objectToShow);
            // Setting CreatedView lets XAF show the detail view by its usual rules once the action
            // finishes.
            e.ShowViewParameters.CreatedView = detailView;
            MainWindowShowViewAction.Tag = null;
        }
    }
}

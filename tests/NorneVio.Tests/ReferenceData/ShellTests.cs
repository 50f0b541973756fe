/*
 * The main window's own tools as the user meets them: the welcome message on the first launch, the
 * lists it opens, the update check against the update server and the start of the updater, the idea
 * or bug report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;
using Application = System.Windows.Forms.Application;
using View = DevExpress.ExpressApp.View;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Tests.ReferenceData
{
    /// <summary>
    /// Each test starts a HeadlessApp on a new LocalDatabase and drives the main window as a user
    /// would: through its actions, through protected key and window-message handlers called by
    /// reflection, or through dialogs answered by callbacks.
    /// </summary>
    public class ShellTests
    {
        [Fact]
        public void WelcomeMessageShowsOnTheFirstLaunchOnly()
        {
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                {
                    // The welcome popup is opened after start-up, so pending window messages are
                    // pumped before its view id is checked.
                    Application.DoEvents();
                    Assert.Equal("NPSimpleMessage_DetailView_FirstLaunch", app.Popup.View.Id);
                    // The welcome view shows its text and no editors.
                    app.Popup.View.CreateControls();
                    Assert.NotNull(((DevExpress.ExpressApp.Win.Editors.StaticTextViewItem)((DetailView)app.Popup.View).FindItem("WelcomeText")).Label.Parent);
                    Assert.All(((DetailView)app.Popup.View).GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>(), x => Assert.Null(((Control)x.Control).Parent));
                }
                // The second start reuses the same database, so the only difference from the first
                // start is whatever the first launch left behind.
                using (HeadlessApp app = db.Start())
                {
                    Application.DoEvents();
                    // The View null check is needed because a window in the list can exist without
                    // a view.
                    Assert.DoesNotContain(app.ShowViewStrategy.Windows, x => x.View != null && x.View.Id == "NPSimpleMessage_DetailView_FirstLaunch");
                }
            }
        }

        [Fact]
        public void MainWindowOpensTheCommonListsAndTheSettings()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window main = app.MainWindow;
                Assert.Equal(typeof(Customer), app.Execute(main, "OpenCustomersAction").View.ObjectTypeInfo.Type);
                Assert.Equal(typeof(TranslationJob), app.Execute(main, "OpenJobsAction").View.ObjectTypeInfo.Type);
                Assert.Equal(typeof(Invoice), app.Execute(main, "OpenInvoicesAction").View.ObjectTypeInfo.Type);
                Assert.Equal(typeof(TranslationProject), app.Execute(main, "OpenProjectsAction").View.ObjectTypeInfo.Type);
                Assert.Equal(typeof(TranslationAssignment), app.Execute(main, "OpenAssignmentsAction").View.ObjectTypeInfo.Type);
                Assert.Equal(typeof(MailSenderMessage), app.Execute(main, "MailSenderAction").View.ObjectTypeInfo.Type);
                // The settings action opens a detail view of a user, not a list, so its current
                // object is inspected instead of its object type.
                View settings = app.Execute(main, "SettingsAction").View;
                Assert.IsType<User>(settings.CurrentObject);
                // This compares against the first User that a new object space returns, so it
                // relies on the new database holding the signed-in user first.
                Assert.Equal(app.CreateObjectSpace(typeof(User)).GetObjects<User>().First().Id, ((User)settings.CurrentObject).Id);
            }
        }

        [Fact]
        public void AltXShowsTheQuickMenuWhoseJobsItemOpensTheJobList()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                bool shown = false;
                // The Executed handler sets the flag only if the key press reached the radial-menu
                // action.
                app.Action(app.MainWindow, "MainWindowShowRadialMenu").Executed += (s, e) => shown = true;
                // OnKeyDown is protected on Control, so it is called by reflection to feed Alt+X
                // to the main template without real keyboard input.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.MainTemplate, new object[] { new KeyEventArgs(Keys.Alt | Keys.X) });
                Application.DoEvents();
                Assert.True(shown);

                // The radial menu is held in a private field of the window's MainWindowController
                // and is read by reflection.
                var menu = (DevExpress.XtraBars.RadialMenu)typeof(NorneVio.Module.Win.Controllers.MainWindowController)
                    .GetField("radialMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(app.MainWindow.GetController<NorneVio.Module.Win.Controllers.MainWindowController>());
                // The caption is looked up through the localization helper, so the match holds
                // whatever text the model gives the jobs item.
                string jobs = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages\Editors", "RadialJobs");
                // Single fails if no link, or more than one link, has the jobs caption.
                menu.LinksPersistInfo.Cast<DevExpress.XtraBars.LinkPersistInfo>().Single(x => x.Item.Caption == jobs).Item.PerformClick();
                Assert.Contains(app.ShowViewStrategy.Windows, x => x.View is ListView && x.View.ObjectTypeInfo.Type == typeof(TranslationJob));
            }
        }

        [Fact]
        public void UpdateCheckShowsTheUpdateActionForANewerVersionAndStartsTheUpdater()
        {
            // The update server is shared through the host, so whatever is published here is reset
            // in the finally block.
            UpdateService server = StandIns.Host.Get<UpdateService>();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wyUpdate.log");
            // The log is deleted first so that a file left by an earlier run cannot end the wait
            // below.
            File.Delete(log);
            try
            {
                // The published version is far above the running assembly's version, so the check
                // must treat it as newer.
                server.Publish("99.0.0.0", DateTime.Today.ToString("yyyy-MM-dd"));
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    var update = (SimpleAction)app.Action(app.MainWindow, "MainWindowApplicationUpdateAction");
                    // Before the check has run, the update action is hidden.
                    Assert.False(update.Active.ResultValue);
                    // The window's toolbar makes the action's control (a bar item), which starts the check.
                    update.OnCustomizeControl(new DevExpress.XtraBars.BarButtonItem());
                    Stopwatch wait = Stopwatch.StartNew();
                    // The check answers on a worker thread and hands the change to the window's thread.
                    while (!update.Active.ResultValue && wait.ElapsedMilliseconds < 10000)
                    {
                        // DoEvents runs the change that the worker marshalled to this thread.
                        // Sleep keeps the loop from spinning, and the loop gives up after 10
                        // seconds.
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    Assert.True(update.Active.ResultValue);

                    // Running the action starts the updater. This loop only sleeps, because the
                    // log it waits for is written by that updater.
                    app.Execute(app.MainWindow, "MainWindowApplicationUpdateAction");
                    wait.Restart();
                    while (!File.Exists(log) && wait.ElapsedMilliseconds < 10000)
                        System.Threading.Thread.Sleep(50);
                    Assert.Contains("started in", File.ReadAllText(log));
                }
            }
            finally
            {
                // Publishing null clears the update, so the next test sees no newer version.
                server.Publish(null, null);
                File.Delete(log);
            }
        }

        [Fact]
        public void NoUpdateActionWhenTheServerHasTheRunningVersion()
        {
            UpdateService server = StandIns.Host.Get<UpdateService>();
            // The published version is exactly the running assembly's version, so the check finds
            // nothing newer.
            server.Publish(typeof(NorneVio.Module.Win.Controllers.MainWindowController).Assembly.GetName().Version.ToString(), null);
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    var update = (SimpleAction)app.Action(app.MainWindow, "MainWindowApplicationUpdateAction");
                    update.OnCustomizeControl(new DevExpress.XtraBars.BarButtonItem());
                    // Nothing changes when no update exists, so there is no state to poll for, and
                    // the test gives the check a fixed 1.5 seconds.
                    System.Threading.Thread.Sleep(1500);
                    Assert.False(update.Active.ResultValue);
                }
            }
            finally
            {
                server.Publish(null, null);
            }
        }

        [Fact]
        public void SubmitIdeaSendsTheMessageWithTheUsersAddressInCopy()
        {
            ErrorReportService mail = StandIns.Host.Get<ErrorReportService>();
            // The collected messages are cleared so that Assert.Single counts only the message
            // this test sends.
            mail.Clear();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The callback is registered before the action runs, because the idea form is
                // modal and is filled in only once it is shown.
                app.Dialogs.AnswerForm(idea =>
                {
                    TextBox[] boxes = idea.Controls.OfType<TextBox>().ToArray();
                    boxes.Single(x => x.Multiline).Text = "Please add a dark theme.\r\nThanks";
                    // The box is chosen by its position in the form's Controls collection, so
                    // changing the order of the form's text boxes breaks this line.
                    boxes[2].Text = "me@example.com";
                    idea.Controls.OfType<Button>().Single(x => x.Text == "Send").PerformClick();
                });
                app.Execute(app.MainWindow, "MainWindowSubmitIdeaAction");

                ErrorReportService.MailgunMessage sent = Assert.Single(mail.Messages);
                // The subject is "Idea: " followed by the first line of the text: "Please add a
                // dark theme.\r\nThanks" gives "Idea: Please add a dark theme.".
                Assert.Equal("Idea: Please add a dark theme.", sent.Field("subject"));
                Assert.Equal("me@example.com", sent.Field("cc"));
                Assert.Contains("Please add a dark theme.", sent.Field("text"));
                // After a successful send, the user is shown this confirmation message.
                Assert.Contains("Thank you, your message was sent.", app.Messages);
            }
        }

        [Fact]
        public void WithTheModelOptionOnTheOpenActionNamesTheClassOfTheFocusedReference()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The customer and its category are committed in their own object space, so the
                // list loads them from the database.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Customer acme = CustomerContractorTests.Make(os, "Acme", null);
                    acme.Category = os.CreateObject<CustomerCategory>();
                    acme.Category.Name = "Key accounts";
                    os.CommitChanges();
                }
                ((NorneVio.Module.Win.Controllers.General.IModelOpenObjectOptions)app.Model.Options).ShowTypeNameInOpenObject = true;
                Window list = app.ShowList<Customer>();
                // The grid's GridView exists only after the controls are created, and the focused
                // column cannot be set before that.
                list.View.CreateControls();
                var grid = (DevExpress.ExpressApp.Win.Editors.GridListEditor)((ListView)list.View).Editor;
                grid.GridView.FocusedColumn = grid.GridView.Columns["Category"];
                app.Select(list, list.View.ObjectSpace.GetObjects<Customer>().Single());
                // The focused column Category refers to a CustomerCategory, so the caption names
                // that class instead of "Open".
                Assert.Equal("Open Customer category", app.Action(list, "OpenObject").Caption);
            }
        }

        [Fact]
        public void DocumentationOpensItsAddressWithTheBrowserFoundOnThePath()
        {
            WithBrowserOnPath(opened =>
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    // The "help" parameter selects which support item the action runs.
                    app.Execute(app.MainWindow, "MainWindowSupportAction", "help");
                    // This polls up to 50 times at 100 ms each, about 5 seconds, for the script to
                    // write the file.
                    for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                    // The script wrote its first argument, so the file holds exactly the address
                    // that the help item passed to the browser.
                    Assert.Equal("http://docs.vendor.example/product", File.ReadAllText(opened).Trim());
                }
            });
        }

        /// <summary>
        /// Mono's shell-execute opens no address; the program's fallback starts IExplore.exe with it, found on PATH
        /// (here a script that writes down its argument in the file handed to the test).
        /// </summary>
        internal static void WithBrowserOnPath(Action<string> test)
        {
            // The "N" format gives 32 hex digits without dashes, so each run gets its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "ie" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string browser = Path.Combine(dir, "IExplore.exe"), opened = Path.Combine(dir, "opened.txt");
            // The script writes its first argument into the opened file, and chmod then makes it
            // executable.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder is put in front of PATH with ':', the Unix separator, so this script is
            // found before any other IExplore.exe.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                test(opened);
            }
            finally
            {
                // PATH is restored and the folder removed even when the test fails, so later tests
                // see the old PATH.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AListTabIsReloadedWhenActivatedAfterASaveElsewhere()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = SavedAcme(app);
                Window list = app.ShowList<Customer>();
                Assert.Equal(new[] { "Acme" }, ((ListView)list.View).CollectionSource.List.Cast<Customer>().Select(x => x.Name));

                // The detail view gets its own object space, so the list learns of the rename only
                // when it refreshes.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(id));
                ((Customer)detail.View.CurrentObject).Name = "Acme Ltd";
                app.Execute(detail, "Save");
                // (The stand-in's object spaces see committed data at once; the list is marked for a reload.)
                var tabs = list.GetController<NorneVio.Module.Win.Controllers.TabsRefreshController>();
                // Saving elsewhere only sets the flag; the list still shows the old name until its
                // tab is activated.
                Assert.True(tabs.NeedRefresh);

                // The main form activates the list's document tab.
                using (var document = new DocumentForm(list.View))
                {
                    // The event wraps a DocumentForm, whose IViewHolder view tells the controller
                    // which tab was activated. Reloading then clears the flag.
                    app.MainWindow.GetController<DevExpress.ExpressApp.Win.SystemModule.WinWindowTemplateController>().RaiseDocumentActivated(
                        new DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs(new DevExpress.XtraBars.Docking2010.Views.BaseDocument(document)));
                }
                Assert.False(tabs.NeedRefresh);
                Assert.Equal(new[] { "Acme Ltd" }, ((ListView)list.View).CollectionSource.List.Cast<Customer>().Select(x => x.Name));
            }
        }

        [Fact]
        public void AToolbarClickRunsItsActionAfterTheToolbarWasMadeAgainUnderTheRestingPointer()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = SavedAcme(app);
                // The record's document form in the Windows program; the pointer rests on its Save button.
                app.ShowViewStrategy = new DevExpress.ExpressApp.Win.MdiShowViewStrategy(app);
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(id));
                using (var form = (DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2)((DevExpress.ExpressApp.Win.WinWindow)detail).Form)
                {
                    // Showing the form creates the window handles and lays out the toolbar, so the
                    // button bounds are real and Mouse can use control.Handle.
                    form.Show();
                    ToolStrip toolbar = form.ViewPanel.Toolbar;
                    System.Drawing.Rectangle save = toolbar.Items.Cast<ToolStripItem>().Single(x => x.Text == "Save").Bounds;
                    // The move message comes first so that the toolbar registers the pointer as
                    // resting over Save before anything changes.
                    Mouse(toolbar, 0x200, save);
                    // An edit typed meanwhile changes the actions, so the toolbar is made again under the pointer; then the click.
                    ((Customer)detail.View.CurrentObject).Name = "Acme Ltd";
                    // DoEvents lets the toolbar be rebuilt between the move and the press.
                    Application.DoEvents();
                    Mouse(toolbar, 0x201, save);
                    Mouse(toolbar, 0x202, save);
                    // The object space is no longer modified only if Save ran after the edit, so
                    // this proves the click reached the rebuilt toolbar.
                    Assert.False(detail.View.ObjectSpace.IsModified);
                }
            }
        }

        /// <summary>The id of a customer "Acme" saved in the database.</summary>
        private static Guid SavedAcme(HeadlessApp app)
        {
            // Only the Id leaves this method, because the customer belongs to an object space that
            // is disposed on return.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
            {
                Guid id = CustomerContractorTests.Make(os, "Acme", null).Id;
                os.CommitChanges();
                return id;
            }
        }

        /// <summary>A mouse message (move, left press, left release) at the middle of the place, as the system sends it to the control.</summary>
        private static void Mouse(Control control, int message, System.Drawing.Rectangle place)
        {
            // The lParam holds y in the high 16 bits and x in the low 16 bits. For place (10, 20,
            // 30, 40), x = 10 + 15 = 25 and y = 20 + 20 = 40, so the value is (40 << 16) | 25.
            IntPtr at = (IntPtr)(((place.Y + place.Height / 2) << 16) | (place.X + place.Width / 2));
            // WndProc is protected, so it is called by reflection. wParam is 1 only for the left
            // press, marking the left button as held; the move and release messages pass 0.
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), at) });
        }

        /// <summary>A document's form as the main form holds it: it shows one view.</summary>
        private sealed class DocumentForm : Form, DevExpress.ExpressApp.Templates.IViewHolder
        {
            public DocumentForm(View view)
            {
                View = view;
            }

            /// <summary>
            /// This is the one member that IViewHolder needs; the activation handler reads the view
            /// through it.
            /// </summary>
            public View View { get; private set; }
        }
    }
}

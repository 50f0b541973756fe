using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using System.IO;
using System.Xml.Linq;

namespace NorneVio.Module.Win.Controllers.NonPersistent
{
    public class NPImportAnalysisMemoQDirectController : ViewController
    {
        private IContainer components;

        private SimpleAction NPImportMemoQDirectRefreshAction;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.NPImportMemoQDirectRefreshAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // NPImportMemoQDirectRefreshAction
            // 
            this.NPImportMemoQDirectRefreshAction.Caption = "Refresh list of projects";
            this.NPImportMemoQDirectRefreshAction.Category = "MyActions";
            this.NPImportMemoQDirectRefreshAction.ConfirmationMessage = null;
            this.NPImportMemoQDirectRefreshAction.Id = "NPImportMemoQDirectRefreshAction";
            this.NPImportMemoQDirectRefreshAction.ToolTip = null;
            this.NPImportMemoQDirectRefreshAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.NPImportMemoQDirectRefreshAction_Execute);
            // 
            // NPImportAnalysisMemoQDirectController
            // 
            this.Actions.Add(this.NPImportMemoQDirectRefreshAction);

        }
        #endregion

        public NPImportAnalysisMemoQDirectController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            this.TargetObjectType = typeof(NPImportAnalysisMemoQDirect);
            // View type
            TargetViewType = ViewType.DetailView; ;
        }

        const long SecondsAtMinSupportedValue = 63333491309;
        const long TicksInASecond = 10000000;

        private DateTime AsLocalDateTime(UInt32 Time)
        {
            if (Time == 0)
            {
                return new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Utc).ToLocalTime();
            }
            if (Time == UInt32.MaxValue)
            {
                return new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc).ToLocalTime();
            }
            return new DateTime((Time + SecondsAtMinSupportedValue) * TicksInASecond, DateTimeKind.Utc).ToLocalTime(); ;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            NPImportMemoQDirectRefreshAction.DoExecute();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            var view = (DevExpress.ExpressApp.DetailView)View;
            var listEditor = view.FindItem(nameof(NPImportAnalysisMemoQDirect.NPImportAnalysisMemoQDirectRowCollection));
            if (listEditor is DevExpress.ExpressApp.Editors.ListPropertyEditor)
            {
                var editor = (DevExpress.ExpressApp.Editors.ListPropertyEditor)listEditor;
                if (editor.ListView != null)
                {
                    editor.ListView.ProcessSelectedItem += ListView_ProcessSelectedItem;
                }
            }
        }

        private void ListView_ProcessSelectedItem(object sender, EventArgs e)
        {
            var dialogController = Frame.GetController<DevExpress.ExpressApp.SystemModule.DialogController>();
            dialogController?.AcceptAction.DoExecute();
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void NPImportMemoQDirectRefreshAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var currentNPImportAnalysisMemoQDirect = (NPImportAnalysisMemoQDirect)View.CurrentObject;
            if (currentNPImportAnalysisMemoQDirect == null)
            {
                return;
            }

            currentNPImportAnalysisMemoQDirect.NPImportAnalysisMemoQDirectRowCollection.Clear();

            string fileName = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MemoQ", @"ProjectRegistry.dat");
            if (!File.Exists(fileName))
            {
                return;
            }

            XDocument xdoc = XDocument.Load(fileName);
            foreach (XElement node in xdoc.Root.Elements("ProjectAdminInfoBlock"))
            {
                var row = new NPImportAnalysisMemoQDirectRow();

                XElement nn = node.Element("CoreInfo");
                if (nn != null)
                {
                    XElement nn2 = nn.Element("Name");
                    if (nn2 != null)
                    {
                        row.Number = nn2.Value;
                    }
                    nn2 = nn.Element("ID");
                    if (nn2 != null)
                    {
                        Guid guid;
                        if (Guid.TryParse(nn2.Value, out guid))
                        {
                            row.Id = guid;
                        }
                    }
                    nn2 = nn.Element("CreationDate");
                    if (nn2 != null)
                    {
                        row.Date = System.Xml.XmlConvert.ToDateTime(nn2.Value, System.Xml.XmlDateTimeSerializationMode.Local);
                    }
                    nn2 = nn.Element("ClientID");
                    if (nn2 != null)
                    {
                        row.Customer = nn2.Value;
                    }
                    nn2 = nn.Element("Description");
                    if (nn2 != null)
                    {
                        row.JobName = nn2.Value;
                    }
                    nn2 = nn.Element("Domain");
                    if (nn2 != null)
                    {
                        row.Domain = nn2.Value;
                    }
                    nn2 = nn.Element("Subject");
                    if (nn2 != null)
                    {
                        row.Subject = nn2.Value;
                    }
                    nn2 = nn.Element("SourceLangCode");
                    if (nn2 != null)
                    {
                        row.SourceLanguage = nn2.Value;
                    }
                    nn2 = nn.Element("TargetLangCodes");
                    if (nn2 != null && nn2.Elements("LangCode").Any())
                    {
                        row.TargetLanguage = nn2.Elements("LangCode").FirstOrDefault().Value;
                    }
                }

                // Deadline
                nn = node.Element("Deadline");
                if (nn != null)
                {
                    uint ti;
                    if (UInt32.TryParse(nn.Element("time").Value, out ti))
                    {
                        row.Deadline = AsLocalDateTime(ti);
                    }
                }

                // Path
                nn = node.Element("ProjectFolderFullPath");
                if (nn != null)
                {
                    row.Path = nn.Value;
                }

                // Counts
                nn = node.Element("WeightedCounts");
                if (nn != null)
                {
                    XElement nn2 = nn.Element("WeightedWords");
                    if (nn2 != null)
                    {
                        decimal x;
                        if (decimal.TryParse(nn2.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out x))
                        {
                            row.Words = (int)Math.Round(x, MidpointRounding.AwayFromZero);
                        }
                    }
                    nn2 = nn.Element("WeightedChars");
                    if (nn2 != null)
                    {
                        decimal x;
                        if (decimal.TryParse(nn2.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out x))
                        {
                            row.Characters = (int)Math.Round(x, MidpointRounding.AwayFromZero);
                        }
                    }
                }

                currentNPImportAnalysisMemoQDirect.NPImportAnalysisMemoQDirectRowCollection.Add(row);
            }
            View.Refresh();
        }
    }
}

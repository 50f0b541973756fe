using System;
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using System.IO;
using System.Xml.Linq;

namespace NorneVio.Module.Win.Controllers.NonPersistent
{
    public class NPImportAnalysisTradosDirectController : ViewController
    {
        private IContainer components;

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
        }
        #endregion

        public NPImportAnalysisTradosDirectController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            this.TargetObjectType = typeof(NPImportAnalysisTradosDirect);
            // View type
            TargetViewType = ViewType.DetailView; ;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            LoadProjects();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            var view = (DetailView)View;
            var listEditor = view.FindItem(nameof(NPImportAnalysisTradosDirect.NPImportAnalysisTradosDirectRowCollection));
            if (listEditor is DevExpress.ExpressApp.Editors.ListPropertyEditor)
            {
                ((DevExpress.ExpressApp.Editors.ListPropertyEditor)listEditor).ListView.ProcessSelectedItem -= ListView_ProcessSelectedItem;
                ((DevExpress.ExpressApp.Editors.ListPropertyEditor)listEditor).ListView.ProcessSelectedItem += ListView_ProcessSelectedItem;
            }

            var entity = (NPImportAnalysisTradosDirect)View.CurrentObject;
            if (entity != null)
            {
                entity.PropertyChanged -= Entity_PropertyChanged;
                entity.PropertyChanged += Entity_PropertyChanged;
            }
        }

        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NPImportAnalysisTradosDirect.TradosPackagePath))
            {
                LoadProjects();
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

        private void LoadProjects()
        {
            var currentNPImportAnalysisTradosDirect = (NPImportAnalysisTradosDirect)View.CurrentObject;
            if (currentNPImportAnalysisTradosDirect == null)
            {
                return;
            }

            currentNPImportAnalysisTradosDirect.NPImportAnalysisTradosDirectRowCollection.Clear();
            if (!File.Exists(currentNPImportAnalysisTradosDirect.TradosPackagePath))
            {
                return;
            }

            XDocument xdoc = XDocument.Load(currentNPImportAnalysisTradosDirect.TradosPackagePath);
            if (xdoc.Root != null)
            {
                if (xdoc.Root.Element("Projects") == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            foreach (XElement node in xdoc.Root.Element("Projects").Elements("ProjectListItem"))
            {
                var row = new NPImportAnalysisTradosDirectRow();
                XElement nn = node.Element("ProjectInfo");
                if (nn != null)
                {
                    XAttribute xa = nn.Attribute("Name");
                    if (xa != null)
                    {
                        row.Number = xa.Value;
                    }
                    xa = node.Attribute("Guid");
                    if (xa != null)
                    {
                        Guid guid;
                        if (Guid.TryParse(xa.Value, out guid))
                        {
                            row.Id = guid;
                        }
                    }
                    xa = nn.Attribute("StartedAt");
                    if (xa != null)
                    {
                        row.Date = System.Xml.XmlConvert.ToDateTime(xa.Value, System.Xml.XmlDateTimeSerializationMode.Local);
                    }
                    xa = nn.Attribute("DueDate");
                    if (xa != null)
                    {
                        row.Deadline = System.Xml.XmlConvert.ToDateTime(xa.Value, System.Xml.XmlDateTimeSerializationMode.Local);
                    }
                    XElement nn2 = nn.Element("Customer");
                    if (nn2 != null)
                    {
                        row.Customer = nn2.Attribute("Name")?.Value;
                    }
                    xa = nn.Attribute("Description");
                    if (xa != null)
                    {
                        row.Description = xa.Value;
                    }
                    xa = node.Attribute("ProjectFilePath");
                    if (xa != null)
                    {
                        row.Path = xa.Value;
                    }
                }

                currentNPImportAnalysisTradosDirect.NPImportAnalysisTradosDirectRowCollection.Add(row);
            }
            View.Refresh();
        }
    }
}

/*
 * Holds the path to a projects.xml file and the list of projects used for analysis import. The
 * path is picked with a file selector editor and posted immediately, so its setter raises
 * PropertyChanged as soon as a file is chosen and listeners can react at once. Nothing here reads
 * the file. The project list is created empty, and nothing in this class adds to it.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Import analysis data from Trados")]
    public class NPImportAnalysisTradosDirect : INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        [XafDisplayName("Path to Trados projects.xml file")]
        [ModelDefault("AllowEdit", "True")]
        [EditorAlias(EditorAliases.FileSelector)]
        [ImmediatePostData()]
        public string TradosPackagePath
        {
            get { return fTradosPackagePath; }
            set
            {
                // There is no equality check, so choosing the same file again raises the event
                // again.
                fTradosPackagePath = value;
                OnPropertyChanged("TradosPackagePath");
            }
        }
        string fTradosPackagePath;


        [Aggregated]
        [XafDisplayName("Projects")]
        public IList<NPImportAnalysisTradosDirectRow> NPImportAnalysisTradosDirectRowCollection { get; }    

        public NPImportAnalysisTradosDirect()
        {
            NPImportAnalysisTradosDirectRowCollection = new List<NPImportAnalysisTradosDirectRow>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Turns acceptance of the create-package dialog into Trados package creation, one package per
 * contractor. While the detail view is active, the controller listens to the dialog's Accepting
 * event. A missing project, package folder or plugin connector cancels acceptance, so the dialog
 * stays open. Otherwise the dialog's files that have a contractor are grouped by contractor, and
 * each group goes to the communicator as one package.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Interfaces;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Validation;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosCreatePackageDialogController : ViewController
    {
        private IContainer components;

        public NPTradosCreatePackageDialogController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosStudioCreatePackage);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                // The handler is attached here and detached in OnDeactivated, so each activation
                // has exactly one handler.
                dc.Accepting += DialogController_Accepting;
            }
        }

        private void DialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            var obj = (NPTradosStudioCreatePackage)View.CurrentObject;
            if (obj == null)
            {
                return;
            }
            if (obj.TranslationProject == null)
            {
                // Cancel keeps the dialog open and nothing is created; none of these checks shows
                // a message.
                e.Cancel = true;
                return;
            }
            if (obj.PackageFolder.IsNullOrWhiteSpace())
            {
                e.Cancel = true;
                return;
            }
            ITradosCommunicator tradosCommunicator = HelpersTrados.GetPluginConnector(Application);
            if (tradosCommunicator == null)
            {
                e.Cancel = true;
                return;
            }
            // Files without a contractor are left out of every package. A group's language pair,
            // term and comment come from its first file only, and the folder name is built from
            // them. For example, EN, DE and a contractor named X give EN_DE_X.
            foreach (var temp in obj.Files.Where(x => x.Contractor != null).GroupBy(x => x.Contractor))
            {
                NPTradosStudioCreatePackageItem s = temp.FirstOrDefault();
                // File ids are passed in their string form.
                string[] files = temp.Select(x => x.FileId.ToString()).ToArray();
                string packageFolder = s.SourceLanguage + "_" + s.TargetLanguage + "_" + s.Contractor.Name;
                // The dialog-wide options and root folder are the same for every package, while
                // the contractor's studio name comes from the group key.
                tradosCommunicator.CreatePackage(obj.TranslationProject.TradosProjectFilePath, temp.Key.StudioName, s.Term, files, obj.PackageFolder, packageFolder, s.Comment, obj.IncludeAutoSuggestDictionaries, obj.IncludeMainTranslationMemories, obj.RemoveServerBasedTranslationMemories, obj.IncludeTermbases, obj.RemoveAutomatedTranslationProviders);
            }            
            HelpersTrados.CloseConnector(tradosCommunicator);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            // The dialog controller is found again here to detach the handler added in
            // OnActivated.
            DialogController dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                dc.Accepting -= DialogController_Accepting;
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

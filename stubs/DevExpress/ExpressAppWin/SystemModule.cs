// Stand-in for DevExpress.ExpressApp.Win.SystemModule (Windows Forms system module, its controllers and model options): only what NorneVio calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.SystemModule
{
    public sealed class SystemWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public SystemWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
        }

        /// <summary>Layout groups carry the Windows Forms group settings (IModelWinLayoutGroup) and what extends those.</summary>
        public override void ExtendModelInterfaces(DevExpress.ExpressApp.Model.ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<DevExpress.ExpressApp.Model.IModelLayoutGroup, DevExpress.ExpressApp.Win.Layout.IModelWinLayoutGroup>();
        }
    }

    /// <summary>Raised when another user saved the object being edited.</summary>
    public class SimultaneousDataModificationException : Exception
    {
        public SimultaneousDataModificationException()
            : base("Another user has changed the record you are editing. Refresh the data to see the changes.")
        {
        }

        public SimultaneousDataModificationException(string message) : base(message)
        {
        }

        public SimultaneousDataModificationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public interface IModelRibbonOptions : IModelNode
    {
        DevExpress.XtraBars.Ribbon.RibbonControlStyle RibbonControlStyle { get; set; }
    }

    /// <summary>Windows Forms options of the application model.</summary>
    public interface IModelOptionsWin : IModelOptions
    {
        DevExpress.XtraBars.Ribbon.RibbonFormStyle FormStyle { get; set; }
        IModelRibbonOptions RibbonOptions { get; }
    }

    public interface IModelApplicationOptionsSkin : IModelNode
    {
        string Skin { get; set; }
    }

    /// <summary>Keeps the main form's template up to date; lets subclasses react when a document (inspector) becomes active.</summary>
    public class WinWindowTemplateController : DevExpress.ExpressApp.SystemModule.WindowTemplateController
    {
        /// <summary>The document manager view of the main form (tabbed or native MDI).</summary>
        public DevExpress.XtraBars.Docking2010.Views.BaseView DocumentManagerView { get; set; }

        public event EventHandler<DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs> DocumentActivated;

        protected virtual void OnDocumentActivated(DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs e)
        {
            EventHandler<DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs> handler = DocumentActivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Called by the main form when a document becomes active.</summary>
        public void RaiseDocumentActivated(DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs e)
        {
            OnDocumentActivated(e);
        }
    }

    /// <summary>Shows the startup navigation item when the main window opens.</summary>
    public class WinShowStartupNavigationItemController : DevExpress.ExpressApp.WindowController
    {
        public WinShowStartupNavigationItemController()
        {
            TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (Frame != null)
            {
                DevExpress.ExpressApp.SystemModule.ShowNavigationItemController controller = Frame.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>();
                if (controller != null)
                {
                    ShowStartupNavigationItem(controller);
                }
            }
        }

        protected virtual void ShowStartupNavigationItem(DevExpress.ExpressApp.SystemModule.ShowNavigationItemController controller)
        {
            if (controller != null)
            {
                controller.ShowStartupNavigationItem();
            }
        }
    }

    public class PrintableComponentLinkEventArgs : EventArgs
    {
        public PrintableComponentLinkEventArgs(DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink)
        {
            PrintableComponentLink = printableComponentLink;
        }

        public DevExpress.XtraPrinting.PrintableComponentLink PrintableComponentLink { get; private set; }
    }

    /// <summary>Prints and previews the view's control; handlers may adjust the print settings once loaded.</summary>
    public class PrintingController : DevExpress.ExpressApp.ViewController
    {
        public event EventHandler<PrintableComponentLinkEventArgs> PrintingSettingsLoaded;

        protected virtual void OnPrintingSettingsLoaded(PrintableComponentLinkEventArgs args)
        {
            EventHandler<PrintableComponentLinkEventArgs> handler = PrintingSettingsLoaded;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }

    /// <summary>The Close action of view windows (documents and dialogs); the main window closes with its form.</summary>
    public class CloseWindowController : WindowController
    {
        public CloseWindowController()
        {
            CloseAction = new SimpleAction(this, "Close", "Close") { Caption = "Close", ImageName = "Action_Close" };
            CloseAction.Execute += (s, e) => Window.Close();
            TargetWindowType = WindowType.Child;
        }

        public SimpleAction CloseAction { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            CloseAction.Active["ViewWindow"] = Window != null && Window.Context == TemplateContext.View;
        }
    }

    /// <summary>
    /// Save and Save and Close in detail views (the grid edits nothing in place; Cancel is a web
    /// action); a document closing with unsaved changes asks whether to save them.
    /// </summary>
    public class WinModificationsController : DevExpress.ExpressApp.SystemModule.ModificationsController
    {
        public WinModificationsController()
        {
            TargetViewType = ViewType.DetailView;
            CancelAction.Active["Win"] = false;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (Frame is Window)
            {
                ((Window)Frame).Closing += Window_Closing;
            }
        }

        protected override void OnDeactivated()
        {
            if (Frame is Window)
            {
                ((Window)Frame).Closing -= Window_Closing;
            }
            base.OnDeactivated();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Window window = (Window)sender;
            if (e.Cancel || window.Context != TemplateContext.View || View == null || !View.IsRoot || ObjectSpace == null || !ObjectSpace.IsModified
                || ModificationsHandlingMode != DevExpress.ExpressApp.SystemModule.ModificationsHandlingMode.Confirmation)
            {
                return;
            }
            DialogResult answer = MessageBox.Show(Form.ActiveForm, "Do you want to save changes?", View.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
            else if (answer == DialogResult.No)
            {
                ObjectSpace.Rollback();
            }
            else
            {
                try
                {
                    e.Cancel = !Save();
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                    Application.HandleException(ex);
                }
            }
        }
    }
}


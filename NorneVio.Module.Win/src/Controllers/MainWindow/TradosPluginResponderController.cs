/*
 * Hosts a WCF named-pipe service for the Trados plugin while the main window controller is active.
 * On activation, a single TradosPluginResponder instance is given the XAF Application and served
 * at a local pipe address. On deactivation, the host is closed. Errors when opening or closing the
 * host are swallowed, so the window's lifecycle never fails because of the service.
 */
using NorneVio.Module.Win.Helpers;
using DevExpress.ExpressApp;
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace NorneVio.Module.Win.Controllers.MainWindow
{
    public class TradosPluginResponderController : WindowController
    {
        private ServiceHost host;
        private IContainer components;

        public TradosPluginResponderController()
        {
            InitializeComponent();
            TargetWindowType = WindowType.Main;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The object is passed to ServiceHost as a singleton instance, so every plugin call
            // reaches this one object and its Application reference.
            var objectSvc = new TradosPluginResponder();
            objectSvc.Application = Application;
            host = new ServiceHost(objectSvc, new Uri[] { new Uri("net.pipe://localhost/TradosPluginResponder")});
            // Metadata publishing is ensured by reusing an existing ServiceMetadataBehavior or
            // adding a new one.
            ServiceMetadataBehavior smd = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if(smd==null)
            {
                smd = new ServiceMetadataBehavior();
                host.Description.Behaviors.Add(smd);
            }
            // The endpoint address is relative to the base pipe address and exposes the
            // ITradosPluginResponder contract over the MEX named-pipe binding.
            host.AddServiceEndpoint(typeof(NorneVio.Module.Interfaces.ITradosPluginResponder), MetadataExchangeBindings.CreateMexNamedPipeBinding(), "TradosPluginResponder");
            try
            {
                // If opening fails, the exception is ignored and the application runs without the
                // service.
                host.Open();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDeactivated()
        {
            if (host != null)
            {
                try
                {
                    // Errors from Close are ignored, so deactivation always reaches
                    // base.OnDeactivated.
                    host.Close();
                }
                catch { }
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }


}

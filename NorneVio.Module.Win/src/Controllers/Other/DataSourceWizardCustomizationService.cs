/*
 * Makes the dashboard data source wizard open on a business-object type chooser, in object data
 * source mode. When that page is committed, the data source name is filled in from the simple name
 * of the chosen type.
 */
using DevExpress.DashboardWin;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.DataAccess.UI.Wizard;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess.Wizard.Model;

namespace NorneVio.Module.Win.Controllers.Other
{
    public class DataSourceWizardCustomizationService : IDataSourceWizardCustomizationService
    {
        private DashboardDataSourceModel model;
        private XafApplication application;
        public DataSourceWizardCustomizationService(XafApplication application)
        {
            this.application = application;
        }
        /// <summary>
        /// Registering the custom page under the base page type means the wizard builds
        /// CustomChooseXafTypePage wherever it would build ChooseXafTypePage. StartPage then makes
        /// that page the first page shown.
        /// </summary>
        public void CustomizeDataSourceWizard(IWizardCustomization<DashboardDataSourceModel> customization)
        {
            customization.RegisterPage<ChooseXafTypePage<DashboardDataSourceModel>, CustomChooseXafTypePage<DashboardDataSourceModel>>();
            customization.StartPage = typeof(ChooseXafTypePage<DashboardDataSourceModel>);
            customization.Model.DataSourceType = DevExpress.DataAccess.Wizard.Model.DataSourceType.Object;
            // Registers the application instance with the wizard's container so its pages can
            // resolve it.
            customization.RegisterInstance(application);
        }
    }
    public class CustomChooseXafTypePage<TModel> : ChooseXafTypePage<TModel> where TModel : DashboardDataSourceModel
    {
        public CustomChooseXafTypePage(IChooseXafTypePageView view) : base(view)
        {
        }
        /// <summary>
        /// For example, if the chosen type is named Invoice, the data source is named "Invoice". If
        /// no type is chosen, the name is left as it was. The name is set before base.Commit, so
        /// the base commit sees it.
        /// </summary>
        public override void Commit()
        {
            var type = View.WizardParameters.DataType;
            if (type != null)
                Model.DataSourceName = type.Name;
            base.Commit();
        }
    }
}

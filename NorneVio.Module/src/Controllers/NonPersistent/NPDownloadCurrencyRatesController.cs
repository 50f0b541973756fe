/*
 * Remembers which exchange-rate source the user last chose in the currency-rate download view.
 */
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPDownloadCurrencyRatesController : ViewController<DetailView>
    {
        public NPDownloadCurrencyRatesController()
        {
            InitializeComponent();

            TargetObjectType = typeof(DownloadCurrencyRates);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (View.CurrentObject is DownloadCurrencyRates)
            {
                var downloader = (DownloadCurrencyRates)View.CurrentObject;
                if (downloader != null)
                {
                    // Each time Source changes, its enum value is stored as an integer under the
                    // CurrencyRateDownloadSource setting, so the choice is written at once rather
                    // than when the view closes. The handler is attached only if the view's
                    // current object is a DownloadCurrencyRates at activation.
                    downloader.PropertyChanged += (s, e) => 
                    {
                        if (e.PropertyName == nameof(DownloadCurrencyRates.Source))
                        {
                            AppSetting.SaveIntValue("CurrencyRateDownloadSource", (int)downloader.Source);
                        }
                        
                    };
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
    }
}

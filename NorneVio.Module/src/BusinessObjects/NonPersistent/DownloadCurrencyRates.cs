/*
 * Parameter form for downloading currency rates: a date, a rate source and the currencies to
 * fetch. OnCreated fills all three with defaults: the current time, the source stored in the
 * "CurrencyRateDownloadSource" app setting, and every Currency in the object space sorted by name.
 * That hook reads objectSpace, so XAF must set the IObjectSpaceLink before it calls OnCreated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.BusinessObjects.Spr;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class DownloadCurrencyRates : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;

        #region OnPropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> This member overrides Object.OnPropertyChanged.</summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public DownloadCurrencyRates()
        {
        }

        #region Input parameters

        /// <summary>
        /// A plain auto-property that raises no PropertyChanged. It is set once in OnCreated.
        /// </summary>
        public DateTime Date { get; set; }

        private CurrencyRatesSource fSource;
        public CurrencyRatesSource Source
        {
            get { return fSource; }
            set { fSource = value; OnPropertyChanged("Source"); }
        }

        private List<Currency> fCurrencyCollection;
        [XafDisplayName("Currencies")]
        public List<Currency> CurrencyCollection
        {
            get { return fCurrencyCollection; }
            set { fCurrencyCollection = value; OnPropertyChanged("CurrencyCollection"); }
        }
        #endregion

        #region IXafEntityObject

        /// <summary>
        /// If this runs before objectSpace is assigned, both the setting lookup and GetObjects fail
        /// with a NullReferenceException.
        /// </summary>
        public void OnCreated()
        {
            Date = DateTime.Now;
            // Reads the stored integer, or 0 if the setting is absent, and casts it to
            // CurrencyRatesSource. The cast succeeds for any integer, even one with no named enum
            // member.
            Source = (CurrencyRatesSource)NorneVio.Module.BusinessObjects.Other.AppSetting.GetIntValue(objectSpace, "CurrencyRateDownloadSource", 0);
            // Copies the currencies into a new list with ToList, so currencies added to the object
            // space later do not appear here. For example, currencies named "USD", "EUR" and "GBP"
            // end up in the order EUR, GBP, USD.
            CurrencyCollection = objectSpace.GetObjects<Currency>().OrderBy(x => x.Name).ToList();
        }

        public void OnLoaded()
        {
        }

        public void OnSaving()
        {
        }
        #endregion

        #region ObjectSpace

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
    }
}

/*
 * Holds the two values for linking a ProZ.com account by hand: the Url the user opens in a browser
 * and the Response code they paste back. XAF shows it as a non-persistent domain component and
 * gives it an object space through IObjectSpaceLink.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.BusinessObjects.Doc;
using System.ComponentModel;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.BaseImpl;


namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DevExpress.ExpressApp.DC.XafDisplayName("Connect ProZ.com account in manual mode")]
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class ProzConnectManualMode : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by XAF through the explicit IObjectSpaceLink property below.
        /// </summary>
        IObjectSpace objectSpace;

        public ProzConnectManualMode()
        {
        }

		#region Fields

        [XafDisplayName("Copy and paste this address into your web-browser address bar")]
        public string Url { get; set; }

        /// <summary>
        /// Size(1000) sizes the editor for a pasted code of up to 1000 characters.
        /// </summary>
        [XafDisplayName("Paste response code here")]
		[Size(1000)]
        public string Response { get; set; }

		#endregion

		#region OnPropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> This member overrides Object.OnPropertyChanged.</summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no view or listener has subscribed.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
		#endregion

        #region IXafEntityObject
		public void OnCreated() { }

		public void OnLoaded() { }

		public void OnSaving() { }
        #endregion

		#region ObjectSpace

        /// <summary>
        /// Explicit implementation, so the object space is reachable only through an
        /// IObjectSpaceLink reference.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
		#endregion
    }

}

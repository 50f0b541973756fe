/*
 * Represents one project template record for choosing in an XAF view, holding a hidden template
 * identifier, a name and a description. Each of these three setters stores its field and then
 * raises PropertyChanged. The integer ID is the key XAF uses to tell instances apart, and the
 * IXafEntityObject hooks do no work.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    /// <summary>
    /// Uses System.ComponentModel's DefaultProperty rather than XafDefaultProperty; XAF reads this
    /// attribute as well and uses Name as the caption in lookups.
    /// </summary>
    [DomainComponent, ImageName("logo.groupshare"), DefaultProperty(nameof(Name))]
    public class NPTradosTemplate : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace = null;

        private string fTemplateId;
        private string fName;
        private string fDescription;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public NPTradosTemplate()
        {
            
        }
        [Browsable(false), Key]
        public int ID { get; set; }

        /// <summary>
        /// Hidden from views but still notifies, so code that watches PropertyChanged also sees
        /// identifier changes.
        /// </summary>
        [Browsable(false)]
        public string TemplateId
        {
            get { return fTemplateId; }
            set { fTemplateId = value; OnPropertyChanged(nameof(TemplateId)); }
        }

        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged(nameof(Name)); }
        }

        public string Description
        {
            get { return fDescription; }
            set { fDescription = value; OnPropertyChanged(nameof(Description)); }
        }

        void IXafEntityObject.OnCreated()
        {
        }

        void IXafEntityObject.OnLoaded()
        {
        }

        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

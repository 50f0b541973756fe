/*
 * Holds one Google Drive file or folder as an in-memory tree node for XAF. ParentFolder points up
 * and NestedItems holds children, which ITreeNode exposes as Parent and Children, while Name
 * serves as both the default property and the node's caption. Each setter raises PropertyChanged
 * so bound views refresh. Adding to NestedItems does not set the child's ParentFolder, so code
 * building the tree must set both.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using System.ComponentModel;
using Newtonsoft.Json;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dropbox
{
    [DomainComponent, XafDisplayName("Google Drive"), DefaultProperty(nameof(Name)), ImageName("logo.googledrive")]
    public class NPGoogleDriveItem : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged, ITreeNode
    {
        IObjectSpace objectSpace;

        /// <summary>
        /// Fires only when a handler is attached, and setters call it without checking whether the
        /// value changed.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The Guid key is local while GoogleDriveId holds the service's own identifier, so each
        /// node needs a distinct Guid to be told apart.
        /// </summary>
        [Browsable(false), DevExpress.ExpressApp.Data.Key]
        public Guid ID { get; set; }

        string fGoogleDriveId;
        [Browsable(false)]
        public string GoogleDriveId
        {
            get => fGoogleDriveId;
            set
            {
                fGoogleDriveId = value;
                OnPropertyChanged(nameof(GoogleDriveId));
            }
        }

        string fName;
        [XafDisplayName("Name")]
        public string Name
        {
            get => fName;
            set
            {
                fName = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        ulong fSize;
        [Browsable(false)]
        public ulong Size
        {
            get => fSize;
            set
            {
                fSize = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        [XafDisplayName("Size, Kb")]
        public String SizeKb
        {
            get
            {
                // ulong division truncates, so 1,700 bytes show as "1 Kb" and sizes under 1,000 as
                // "0 Kb".
                return (Size / 1000).ToString("n0") + " Kb";
            }
        }

        bool fIsFolder;
        [XafDisplayName("Folder")]
        public bool IsFolder
        {
            get => fIsFolder;
            set
            {
                fIsFolder = value;
                OnPropertyChanged(nameof(IsFolder));
            }
        }

        NPGoogleDriveItem fParentFolder;
        [Browsable(false)]
        public NPGoogleDriveItem ParentFolder
        {
            get => fParentFolder;
            set
            {
                fParentFolder = value;
                OnPropertyChanged(nameof(ParentFolder));
            }
        }

        BindingList<NPGoogleDriveItem> fNestedItems;
        [Browsable(false)]
        public BindingList<NPGoogleDriveItem> NestedItems
        {
            get
            {
                // Created once on first read, so Children never returns null and always hands back
                // the same list.
                if (fNestedItems == null)
                {
                    fNestedItems = new BindingList<NPGoogleDriveItem>();

                    return fNestedItems;
                }
                return fNestedItems;
            }
        }

        /// <summary>
        /// Null for a top-level item, which has no ParentFolder.
        /// </summary>
        [Browsable(false)]
        public ITreeNode Parent => ParentFolder;

        [Browsable(false)]
        public IBindingList Children => NestedItems;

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

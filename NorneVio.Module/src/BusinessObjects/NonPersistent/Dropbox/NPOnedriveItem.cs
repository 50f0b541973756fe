/*
 * Holds one OneDrive file or folder as an in-memory node of a browsable XAF tree. The node links
 * up through ParentFolder and down through NestedItems, which ITreeNode exposes as Parent and
 * Children. Setters raise PropertyChanged so bound views refresh. The two links are independent:
 * adding a child to NestedItems leaves its ParentFolder unset, so both must be set when the tree
 * is built.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dropbox
{
    [DomainComponent, XafDisplayName("OneDrive"), DefaultProperty(nameof(Name)), ImageName("logo.onedrive")]
    public class NPOnedriveItem : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged, ITreeNode
    {
        IObjectSpace objectSpace;

        /// <summary>
        /// Raised only when a handler is attached, and on every set, even with an unchanged value.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Local Guid key for XAF; the service's own identifier is kept in OnedriveId.
        /// </summary>
        [Browsable(false), DevExpress.ExpressApp.Data.Key]
        public Guid ID { get; set; }

        string fOnedriveId;
        [Browsable(false)]
        public string OnedriveId
        {
            get => fOnedriveId;
            set
            {
                fOnedriveId = value;
                OnPropertyChanged(nameof(OnedriveId));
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

        /// <summary>
        /// Size is decimal here, so SizeKb divides without truncating and then rounds.
        /// </summary>
        decimal fSize;
        [Browsable(false)]
        public decimal Size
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
                // Decimal division keeps the fraction and "n0" rounds it, so 1,700 bytes show as
                // "2 Kb" and 1,200 as "1 Kb", unlike the truncating Dropbox and Google Drive
                // versions.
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


        NPOnedriveItem fParentFolder;
        [Browsable(false)]
        public NPOnedriveItem ParentFolder
        {
            get => fParentFolder;
            set
            {
                fParentFolder = value;
                OnPropertyChanged(nameof(ParentFolder));
            }
        }

        BindingList<NPOnedriveItem> fNestedItems;
        [Browsable(false)]
        public BindingList<NPOnedriveItem> NestedItems
        {
            get
            {
                // Created once on first read, so Children is never null and always returns the
                // same list.
                if (fNestedItems == null)
                {
                    fNestedItems = new BindingList<NPOnedriveItem>();

                    return fNestedItems;
                }
                return fNestedItems;
            }
        }

        /// <summary>
        /// Null for a top-level item.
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

/*
 * Builds a browsable Dropbox folder tree in XAF without storing it. Each node links up through
 * ParentFolder and down through NestedFolders, and ITreeNode exposes those links as Parent and
 * Children for a tree view. Setters raise PropertyChanged so bound views refresh, and the object
 * space is kept only through IObjectSpaceLink. Code that builds the tree must add each child to
 * its parent's NestedFolders and also set the child's ParentFolder, since neither side updates the
 * other.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.DC;
using System.ComponentModel;
using DevExpress.Persistent.Base.General;
using RestSharp;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;
using DevExpress.Xpo;
using Dropbox.Api.Files;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dropbox
{
    [DomainComponent, ImageName("other.dropbox"), XafDisplayName("Dropbox"), KeyProperty("ID"),
        FriendlyKeyProperty("ID")]
    public class NPDropboxFolder : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged, ITreeNode
    {

        /// <summary>
        /// Raises PropertyChanged only when someone has subscribed; every setter calls it, even
        /// when the new value equals the old one.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        IObjectSpace objectSpace;

        /// <summary>
        /// The string ID is the XAF key and, through the class attributes, also the friendly key
        /// for the object.
        /// </summary>
        [DevExpress.ExpressApp.Data.Key]
        public String ID { get; set; }

        string fDropboxId;
        [Browsable(false)]
        public String DropboxId
        {
            get => fDropboxId;
            set
            {
                fDropboxId = value;
                OnPropertyChanged(nameof(DropboxId));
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


        string fFullPath;
        [XafDisplayName("Path")]
        public string FullPath
        {
            get => fFullPath;
            set
            {
                fFullPath = value;
                OnPropertyChanged(nameof(FullPath));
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
                // Integer division truncates, so 1,700 bytes gives "1 Kb" and anything under 1,000
                // gives "0 Kb". The "n0" format adds group separators for the current culture.
                return (Size /1000).ToString("n0") + " Kb";
            }
        }


        [Browsable(false)]
        public NPDropboxFolder ParentFolder { get; set; }


        BindingList<NPDropboxFolder> fNestedFolders;
        [Browsable(false)]
        public BindingList<NPDropboxFolder> NestedFolders
        {
            get
            {
                // Created on first read and then reused, so Children always returns the same
                // non-null list that holds added items.
                if (fNestedFolders != null)
                    return fNestedFolders;
                fNestedFolders = new BindingList<NPDropboxFolder>();
                return fNestedFolders;
            }
        }

        [XafDisplayName("Parent"), Browsable(false)]
        public ITreeNode Parent => ParentFolder != null ? ParentFolder : null;

        [Browsable(false)]
        public IBindingList Children => NestedFolders;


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

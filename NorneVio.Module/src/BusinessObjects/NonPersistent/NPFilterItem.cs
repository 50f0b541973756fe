/*
 * Represents a saved list filter as an in-memory XAF object: a criterion string for an object
 * type, with a name, an optional index and the name of the view it belongs to. Every setter stores
 * the value and raises PropertyChanged with the property name written as a literal string.
 * ObjectType drives the criterion editor. Criterion's CriteriaOptions points at ObjectType, so the
 * popup criteria editor builds conditions from that type's members. ImmediatePostData on
 * ObjectType sends a change on at once, so the editor follows a newly chosen type.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent, XafDisplayName("Filter item")]
    [VisibleInDashboards(false)]
    [VisibleInReports(false)]
    [ImageName("Action_Filter")]
    public class NPFilterItem : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;

        private string fViewName;
        private int? fIndex;
        private string fName;
        private Type fObjectType;
        private string fCriterion;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public NPFilterItem()
        {
        }

        /// <summary>
        /// The string ID is the hidden key for these non-persistent objects. Nothing here generates
        /// it, so it is null until the creator assigns it.
        /// </summary>
        [DevExpress.ExpressApp.Data.Key, Browsable(false)]
        public string ID { get; set; }

        [Browsable(false)]
        public string ViewName
        {
            get { return fViewName; }
            set
            {
                fViewName = value;
                OnPropertyChanged("ViewName");
            }
        }

        /// <summary>
        /// Index is nullable, so an item can have no position at all; nothing here checks for gaps
        /// or duplicates.
        /// </summary>
        [XafDisplayName("Index")]
        public int? Index
        {
            get { return fIndex; }
            set
            {
                fIndex = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Because AllowEdit is false, Name cannot be typed into views and changes only through
        /// code.
        /// </summary>
        [XafDisplayName("Name")]
        [ModelDefault("AllowEdit", "false")]
        public string Name
        {
            get { return fName; }
            set
            {
                fName = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The converters turn the Type into a string and show it by its XAF class caption rather
        /// than its raw type name.
        /// </summary>
        [ValueConverter(typeof(TypeToStringConverter))]
        [ImmediatePostData]
        [Browsable(false),
        TypeConverter(typeof(LocalizedClassInfoTypeConverter))]
        public Type ObjectType
        {
            get { return fObjectType; }
            set
            {
                fObjectType = value;
                OnPropertyChanged("ObjectType");
            }
        }
    
        /// <summary>
        /// Size(-1) allows a criterion of unlimited length.
        /// </summary>
        [CriteriaOptions("ObjectType"), Size(-1), EditorAlias("PopupCriteriaPropertyEditor")]
        public string Criterion
        {
            get { return fCriterion; }
            set
            {
                fCriterion = value;
                OnPropertyChanged("Criterion");
            }
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

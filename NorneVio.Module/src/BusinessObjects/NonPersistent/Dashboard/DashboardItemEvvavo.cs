/*
 * Holds the settings of one start-page widget as an in-memory domain component and supplies the
 * lookup lists its editors draw from. When an object space is present, FillEntityTypes builds the
 * selectable record types. Picking an EntityType sets ObjectType and calls FillAvailableViews to
 * rebuild the views offered for that choice. Picking a different entity type also drops the chosen
 * view, and a different ObjectType drops the filter. Assigning ParentGroup moves the item between
 * groups' NestedElements lists, and the ITreeNode members read those links back so items show as a
 * tree. MyDashboardEntityType and MyDashboardView are small keyed rows that fill the two lookups,
 * and every setter raises PropertyChanged so bound editors refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp.Xpo;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Model;
using System.Drawing;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dashboard
{
    /// <summary>
    /// Non-persistent widget settings object: no data here is stored by XPO, and values live only
    /// as long as the instance and its object space.
    /// </summary>
    [ImageName("Actions_Options")]
    [XafDisplayName("Dashboard item")]
    [DevExpress.ExpressApp.DC.DomainComponent]
    [DefaultProperty("Caption")]
    public class DashboardItemEvvavo : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged, ITreeNode, ITreeNodeImageProvider
    {
        #region Constructors
        /// <summary>
        /// With no object space, FillEntityTypes returns at once, so EntityTypes stays null until
        /// ObjectSpace is set and FillEntityTypes runs again, as OnCreated does.
        /// </summary>
        public DashboardItemEvvavo()
        {
            NestedElements = new BindingList<DashboardItemEvvavo>();
            AvailableGroups = new BindingList<DashboardItemEvvavo>();
            FillEntityTypes();
        }
        /// <summary>
        /// Stores the object space first because FillEntityTypes needs it to create the entity-type
        /// rows.
        /// </summary>
        public DashboardItemEvvavo(IObjectSpace os)
        {
            objectSpace = os;
            NestedElements = new BindingList<DashboardItemEvvavo>();
            AvailableGroups = new BindingList<DashboardItemEvvavo>();
            FillEntityTypes();
        }

        #endregion
        #region Public members
        /// <summary>
        /// String key of the widget; IDs should differ between items.
        /// </summary>
        [DevExpress.ExpressApp.Data.Key, XafDisplayName("Item ID"), ToolTip("Short unique identifier of the widget")]
        public string ID { get; set; }
        /// <summary>
        /// Must be assigned before an entity type with a non-null Type is chosen, since
        /// FillAvailableViews reads its Views collection.
        /// </summary>
        [Browsable(false)]
        public IModelApplication ApplicationModel { get; set; }
        /// <summary>
        /// Data source of the EntityType lookup; it is replaced as a whole by every FillEntityTypes
        /// call.
        /// </summary>
        [Browsable(false)]
        public BindingList<MyDashboardEntityType> EntityTypes { get; set; }
        /// <summary>
        /// Data source of the ParentGroup lookup; this class only creates it empty.
        /// </summary>
        [Browsable(false)]
        public BindingList<DashboardItemEvvavo> AvailableGroups { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Full type names left out of the entity-type lookup. Matching is exact and case-sensitive
        /// against ITypeInfo.FullName, so a type whose own name is not listed still appears even
        /// when a related type is.
        /// </summary>
        private string[] excludedTypes = new string[]
            {
            "DevExpress.ExpressApp.Xpo.Updating.ModuleInfo",
            "DevExpress.Persistent.BaseImpl.AuditDataItemPersistent",
            "DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference",
            "DevExpress.Xpo.XPWeakReference",
            "DevExpress.Xpo.XPObjectType",
            "NorneVio.Module.BusinessObjects.PermissionPolicyUserEvvavo",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyUser",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRoleBase",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyTypePermissionObject",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyMemberPermissionsObject",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyObjectPermissionsObject",
            "DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyNavigationPermissionObject",
            "NorneVio.Module.BusinessObjects.Spr.CustomerCategory",
            "NorneVio.Module.BusinessObjects.Spr.ContractorDefaultPrice",
            "NorneVio.Module.BusinessObjects.Spr.CustomerDefaultRate",
            "NorneVio.Module.BusinessObjects.Other.LocalizableString",
            "NorneVio.Module.BusinessObjects.Spr.TranslationTermbaseLanguage",
            "NorneVio.Module.BusinessObjects.Spr.TranslationTermbase",
            "NorneVio.Module.BusinessObjects.Spr.ContractorLanguage",
            "NorneVio.Module.BusinessObjects.Spr.WorkingFieldCategory",
            "NorneVio.Module.BusinessObjects.Spr.ContractorWorkField",
            "NorneVio.Module.BusinessObjects.User",
            "NorneVio.Module.BusinessObjects.Spr.FuzzyTypeKitDetail",
            "NorneVio.Module.BusinessObjects.CV.UserEducation",
            "NorneVio.Module.BusinessObjects.CV.UserSkill",
            "NorneVio.Module.BusinessObjects.CV.UserWorkExperience",
            "NorneVio.Module.BusinessObjects.CV.UserDiploma",
            "NorneVio.Module.BusinessObjects.CV.UserLanguage",
            "NorneVio.Module.BusinessObjects.CV.UserField",
            "NorneVio.Module.BusinessObjects.CV.UserFeedback",
            "NorneVio.Module.BusinessObjects.CV.UserReference",
            "NorneVio.Module.BusinessObjects.CV.UserTranslationTool",
            "NorneVio.Module.BusinessObjects.CV.UserSoftwareTool",
            "NorneVio.Module.BusinessObjects.CV.UserCVCustomData",
            "DevExpress.Persistent.BaseImpl.FileData",
            "NorneVio.Module.BusinessObjects.Spr.FileType",
            "NorneVio.Module.BusinessObjects.Doc.PaymentOutDetail",
            "NorneVio.Module.BusinessObjects.Doc.PaymentDetail",
            "NorneVio.Module.BusinessObjects.Spr.ExpenseCategory",
            "NorneVio.Module.BusinessObjects.Other.MailMessageRecipient",
            "NorneVio.Module.BusinessObjects.Other.MailMessageExternalAttachment",
            "NorneVio.Module.BusinessObjects.Doc.TranslationAssignmentPick",
            "NorneVio.Module.BusinessObjects.Doc.TranslationJobReceivable",
            "NorneVio.Module.BusinessObjects.Doc.TranslationJobTime",
            "NorneVio.Module.BusinessObjects.Doc.TranslationJobSchedule",
            "NorneVio.Module.BusinessObjects.Other.BlueBoard",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPosting",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPostingLanguageService",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPostingContactInfo",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPostingSpecializationGeneral",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPostingSpecializationSpecific",
            "NorneVio.Module.BusinessObjects.Other.ProzJobPostingSoftware",
            "DevExpress.Persistent.BaseImpl.ReportDataV2",
            "NorneVio.Module.BusinessObjects.Other.InternalFileAttachment",
            "NorneVio.Module.BusinessObjects.Spr.AutomationRuleFileType",
            "NorneVio.Module.BusinessObjects.Spr.ChecklistItem",
            "NorneVio.Module.BusinessObjects.UserCustomDeadline",
            "NorneVio.Module.BusinessObjects.Doc.InvoiceInDetail",
            "NorneVio.Module.BusinessObjects.Doc.DocumentChecklistItem",
            "NorneVio.Module.BusinessObjects.Doc.DocumentMessage",
            "NorneVio.Module.BusinessObjects.Spr.WorkflowDetail",
            "NorneVio.Module.BusinessObjects.Spr.SoftwareApplication",
            "NorneVio.Module.BusinessObjects.UserPoland",
            "NorneVio.Module.BusinessObjects.UserItaly",
            "NorneVio.Module.BusinessObjects.Spr.TranslationMemory",
            "NorneVio.Module.BusinessObjects.Spr.UnitWeight",
            "NorneVio.Module.BusinessObjects.Spr.ContractorPaymentMethod",
            "NorneVio.Module.BusinessObjects.Spr.PredefinedTaskSetDetail",
            "NorneVio.Module.BusinessObjects.Other.AppSetting",
            "NorneVio.Module.BusinessObjects.Other.ChatMessage",
            "NorneVio.Module.BusinessObjects.Other.CustomField",
            "NorneVio.Module.BusinessObjects.Other.MailMessageInternalAttachment",
            "DevExpress.Persistent.BaseImpl.Event",
            "DevExpress.Persistent.BaseImpl.Resource",
            "DevExpress.Persistent.BaseImpl.ModelDifference",
            "DevExpress.Persistent.BaseImpl.ModelDifferenceAspect",
            "DevExpress.Persistent.BaseImpl.Analysis"
            };
        /// <summary>
        /// Builds a fresh EntityTypes list from the registered type infos plus, outside the web
        /// client, two local widget entries, and leaves it sorted by display name.
        /// </summary>
        public void FillEntityTypes()
        {
            // Without an object space no rows can be created, so the current list is left as it
            // is.
            if (objectSpace == null)
            {
                return;
            }
            BindingList<MyDashboardEntityType> entityTypes = new BindingList<MyDashboardEntityType>();
            // Sequential row key shared by the persistent rows and the local rows that follow
            // them.
            int id = 1;
            foreach (ITypeInfo typeInfo in XafTypesInfo.Instance.PersistentTypes)
            {
                // Accepts persistent types plus four named non-persistent dashboard types, which
                // would otherwise fail the IsPersistent test.
                if (typeInfo.IsPersistent
                    || typeInfo.Type == typeof(DashboardBalance)
                    || typeInfo.Type == typeof(NPReadyToInvoice)
                    || typeInfo.Type == typeof(NPJobKanban)
                    || typeInfo.Type == typeof(NPDashboardEarning))
                {
                    // Null means the name is not in excludedTypes.
                    if (excludedTypes.FirstOrDefault(x => x == typeInfo.FullName) == null)
                    {
                        // Rows are created through the object space so the lookup editor can work
                        // with them as objects of that space.
                        MyDashboardEntityType obj = objectSpace.CreateObject<MyDashboardEntityType>();
                        obj.ID = id;
                        // The shown name is the class caption from the application model, not the
                        // raw type name.
                        obj.Name = DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(typeInfo.FullName);
                        obj.FullName = typeInfo.FullName;
                        obj.Type = typeInfo.Type;
                        entityTypes.Add(obj);
                        id++;
                    }
                }
            }

            //lokalne
            if (!Helpers.SessionParameters.Web)
            {
                // Local widgets have no backing type; Type stays null, which FillAvailableViews
                // uses to fall through to its name checks. If 40 types passed above, Notepad gets
                // ID 41 and the chart 42.
                entityTypes.Add(new MyDashboardEntityType ()
                {
                    FullName = "NorneVio.Module.Win.Controls.DashboardNotepad",
                    ID = id,
                    Name = "Notepad",
                    Type = null
                });
                id++;

                entityTypes.Add(new MyDashboardEntityType()
                {
                    FullName = "NorneVio.Module.Win.Controls.EarningsChart",
                    ID = id,
                    Name = "Earnings chart",
                    Type = null
                });
                id++;
            }
            // Sorting by Name means ID order no longer matches display order; IDs only serve as
            // keys.
            EntityTypes = new BindingList<MyDashboardEntityType>(entityTypes.OrderBy(x => x.Name).ToList());
        }
        #endregion

        #region Properties implementation
        /// <summary>
        /// Marks the item as a container of other widgets; GetImage shows a folder icon for it.
        /// </summary>
        [XafDisplayName("Is group")]
        public bool IsGroup
        {
            get { return fIsGroup; }
            set
            {
                fIsGroup = value;
                OnPropertyChanged("IsGroup");
            }
        }
        [XafDisplayName("Group orientation")]
        public FlowDirection? GroupOrientation
        {
            get { return fGroupOrientation; }
            set
            {
                fGroupOrientation = value;
                OnPropertyChanged("GroupOrientation");
            }
        }
        [XafDisplayName("Group caption visible")]
        public bool GroupCaptionVisible
        {
            get { return fGroupCaptionVisible; }
            set
            {
                fGroupCaptionVisible = value;
                OnPropertyChanged("GroupCaptionVisible");
            }
        }
        /// <summary>
        /// Also serves as the tree node name and the default display property.
        /// </summary>
        [XafDisplayName("Caption")]
        [RuleRequiredField()]
        public string Caption
        {
            get { return fCaption; }
            set
            {
                fCaption = value;
                OnPropertyChanged("Caption");
            }
        }
        [XafDisplayName("Widget visible")]
        public bool Visible
        {
            get { return fVisible; }
            set
            {
                fVisible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Choosing an entry drives ObjectType and the list of offered views.
        /// </summary>
        [XafDisplayName("Entity type")]
        [RuleRequiredField()]
        [DataSourceProperty("EntityTypes"), ImmediatePostData()]
        public MyDashboardEntityType EntityType
        {
            get { return fEntityType; }
            set
            {
                // A different entity type drops the chosen view, since views belong to one type;
                // setting the same entry again keeps it.
                if (value != fEntityType)
                {
                    ViewName = null;
                }
                // Stored before FillAvailableViews runs, because that method reads EntityType for
                // the local widget names.
                fEntityType = value;
                OnPropertyChanged("EntityType");
                if (value != null)
                {
                    // Local widget entries carry a null Type, so ObjectType becomes null for them
                    // too.
                    ObjectType = value.Type;              
                    FillAvailableViews();
                }
                else
                {
                    // With no entity type the offered views are not rebuilt, so AvailableViews
                    // keeps its previous content.
                    ObjectType = null;
                }
                // Raised even when ObjectType did not change, so editors bound to the type, such
                // as the criteria editor, always refresh after an entity pick.
                OnPropertyChanged("ObjectType");
            }
        }

        /// <summary>
        /// Stored as a type-name string through TypeToStringConverter; hidden because users set it
        /// through EntityType.
        /// </summary>
        [ImmediatePostData, Browsable(false), ValueConverter(typeof(DevExpress.ExpressApp.Utils.TypeToStringConverter))]
        [TypeConverter(typeof(LocalizedClassInfoTypeConverter))]
        public Type ObjectType
        {
            get { return objectType; }
            set
            {
                // Only a real change resets the filter and notifies.
                if (objectType != value)
                {
                    objectType = value;
                    // A filter written for the old type cannot apply to the new one, so it is
                    // emptied.
                    Criteria = string.Empty;
                    OnPropertyChanged("ObjectType");
                }
            }
        }

        /// <summary>
        /// The tooltip's Ctrl-Delete resets it to the default Color value.
        /// </summary>
        [XafDisplayName("Widget color")]
        [ToolTip("Press Ctrl-Delete to erase")]
        public System.Drawing.Color Color
        {
            get { return fColor; }
            set
            {
                fColor = value;
                OnPropertyChanged("Color");
            }
        }
        [XafDisplayName("Toolbar visibility")]
        public ActionsToolbarVisibility ActionToolbarVisible
        {
            get { return fActionToolbarVisible; }
            set
            {
                fActionToolbarVisible = value;
                OnPropertyChanged("ActionToolbarVisible");
            }
        }
        /// <summary>
        /// The filter editor builds its field list from the type held in ObjectType.
        /// </summary>
        [CriteriaOptions("ObjectType")]
        public string Criteria
        {
            get { return fCriteria; }
            set
            {
                fCriteria = value;
                OnPropertyChanged("Criteria");
            }
        }
        [XafDisplayName("Index")]
        public int Index
        {
            get { return fIndex; }
            set
            {
                fIndex = value;
                OnPropertyChanged("Index");
            }
        }
        [XafDisplayName("Widget size")]
        [ToolTip("As percentage to other widgets in the same column, from 1 to 100")]
        [Range(1, 100)]
        public double Size
        {
            get { return fSize; }
            set
            {
                fSize = value;
                OnPropertyChanged("Size");
            }
        }
        /// <summary>
        /// Setting this moves the item: it leaves the old group's NestedElements and is appended to
        /// the new group's.
        /// </summary>
        [XafDisplayName("Parent group")]
        [DataSourceProperty("AvailableGroups")]
        public DashboardItemEvvavo ParentGroup
        {
            get { return fParentGroup; }
            set
            {
                if (fParentGroup != null)
                {
                    // Found by reference, so only this item is removed from the old group.
                    DashboardItemEvvavo currentItem = fParentGroup.NestedElements.FirstOrDefault(x => ReferenceEquals(x, this));
                    if (currentItem != null)
                    {
                        fParentGroup.NestedElements.Remove(currentItem);
                    }
                }
                // Assigning the same group again removes the item and re-adds it at the end of
                // that group's list.
                fParentGroup = value;
                if (fParentGroup != null)
                {
                    fParentGroup.NestedElements.Add(this);
                }
                OnPropertyChanged("ParentGroup");
                // Also raised for the ITreeNode parent, so tree views move the node.
                OnPropertyChanged("Parent");
            }
        }
        /// <summary>
        /// Child widgets of a group; filled by the ParentGroup setter of each child and exposed as
        /// ITreeNode.Children.
        /// </summary>
        public BindingList<DashboardItemEvvavo> NestedElements { get; set; }

        /// <summary>
        /// Rebuilds AvailableViews for the current choice. For a real type it lists the model's
        /// object views of exactly that type, apart from lookup and detail views. For the two local
        /// widgets it lists one fixed "Default" view, and in all other cases it leaves the list
        /// empty.
        /// </summary>
        public void FillAvailableViews()
        {
            BindingList<MyDashboardView> views = new BindingList<MyDashboardView>();
            if (objectType != null)
            {
                // IDs restart at 1 on every rebuild, so they are unique only within one list.
                int ID = 1;

                foreach (IModelView view in ApplicationModel.Views)
                {
                    // Compares against the field objectType and needs ApplicationModel set. The
                    // two Contains tests are case-sensitive and match anywhere in the view Id.
                    if (view.AsObjectView != null && view.AsObjectView.ModelClass != null && view.AsObjectView.ModelClass.TypeInfo.Type == objectType && !view.Id.Contains("Lookup") && !view.Id.Contains("DetailView"))
                    {
                        MyDashboardView newView = new MyDashboardView()
                        {
                            ID = ID,
                            ViewId = view.Id,
                            ViewCaption = view.Caption
                        };
                        views.Add(newView);
                        ID++;
                    }
                }
            }
            else if(EntityType != null && EntityType.Name=="Notepad")
            {
                // Only reached when objectType is null, which holds for the local entries; the
                // check relies on Name matching the text set in FillEntityTypes.
                views.Add(new MyDashboardView()
                {
                    ID = 1,
                    ViewId = "Notepad",
                    ViewCaption = "Default"
                });
            }
            else if (EntityType != null && EntityType.Name == "Earnings chart")
            {
                views.Add(new MyDashboardView()
                {
                    ID = 1,
                    ViewId = "Earnings chart",
                    ViewCaption = "Default"
                });
            }
            // Replacing the list and notifying makes the ViewName lookup reload its choices.
            AvailableViews = views;
        }
        [Browsable(false)]
        public BindingList<MyDashboardView> AvailableViews
        {
            get => fAvailableViews; set
            {
                fAvailableViews = value;
                OnPropertyChanged("AvailableViews");
            }
        }

        /// <summary>
        /// Required, and chosen from AvailableViews; it is cleared whenever a different EntityType
        /// is picked.
        /// </summary>
        [XafDisplayName("View name")]
        [DataSourceProperty("AvailableViews")]
        [RuleRequiredField()]
        public MyDashboardView ViewName
        {
            get { return fViewName; }
            set
            {
                fViewName = value;
                OnPropertyChanged("ViewName");
            }
        }

        #endregion
        #region Abstract properties implementation
        /// <summary>
        /// The tree parent is the group set through ParentGroup; top-level items return null.
        /// </summary>
        ITreeNode ITreeNode.Parent
        {
            get
            {
                return ParentGroup;
            }
        }
        string ITreeNode.Name
        {
            get { return Caption; }
        }
        /// <summary>
        /// Creates the list on first access if it was set to null, so tree editors never receive
        /// null.
        /// </summary>
        IBindingList ITreeNode.Children
        {
            get
            {
                if (NestedElements == null)
                {
                    NestedElements = new BindingList<DashboardItemEvvavo>();
                }
                return NestedElements;
            }
        }
        #endregion
        #region IXafEntityObject members

        /// <summary>
        /// Runs when the object space creates the item. It replaces NestedElements, dropping any
        /// children added before, and fills EntityTypes now that the object space is normally
        /// linked.
        /// </summary>
        void IXafEntityObject.OnCreated()
        {
            NestedElements = new BindingList<DashboardItemEvvavo>();
            FillEntityTypes();
        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        /// <summary>
        /// Setting it does not rebuild EntityTypes by itself; FillEntityTypes must be called
        /// afterwards.
        /// </summary>
        [Browsable(false)]
        public IObjectSpace ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
        #region Private members
        /// <summary>
        /// Set by the constructor overload or the ObjectSpace property, and read by
        /// FillEntityTypes.
        /// </summary>
        private IObjectSpace objectSpace;
        private bool fIsGroup;
        private FlowDirection? fGroupOrientation;
        private bool fGroupCaptionVisible;
        private string fCaption;
        private bool fVisible;
        private MyDashboardEntityType fEntityType;
        /// <summary>
        /// Written only by the ObjectType setter; FillAvailableViews reads this field directly.
        /// </summary>
        private Type objectType;
        private System.Drawing.Color fColor;
        private ActionsToolbarVisibility fActionToolbarVisible;
        private string fCriteria;
        private int fIndex;
        private double fSize;
        private DashboardItemEvvavo fParentGroup;
        private BindingList<MyDashboardView> fAvailableViews;
        private MyDashboardView fViewName;

        /// <summary>
        /// Raises the event only when a handler is attached; every property setter routes through
        /// here.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Supplies the tree node icon: groups get the folder image loaded by name, other items get
        /// no image and an empty image name.
        /// </summary>
        public System.Drawing.Image GetImage(out string imageName)
        {
            if (IsGroup)
            {
                imageName = "BO_Folder";
                return DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetSmallImageInfo("BO_Folder").Image;
            }
            imageName = string.Empty;
            return null;
        }
        #endregion
    }
    /// <summary>
    /// Non-persistent lookup row for one selectable record type or local widget.
    /// </summary>
    [DevExpress.ExpressApp.DC.DomainComponent]
    public class MyDashboardEntityType : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        #region Constructors
        public MyDashboardEntityType()
        {

        }
        #endregion
        #region Public members
        /// <summary>
        /// Key assigned by FillEntityTypes; unique within one EntityTypes list.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }
        
        #endregion
        #region Properties implementation
        /// <summary>
        /// Text shown in the lookup; for local widgets it is also what FillAvailableViews matches
        /// on.
        /// </summary>
        [XafDisplayName("Name")]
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
        /// Full type name for real types, or the fixed control name for the local widgets.
        /// </summary>
        [XafDisplayName("Full name")]
        public string FullName
        {
            get { return fFullName; }
            set
            {
                fFullName = value;
                OnPropertyChanged("FullName");
            }
        }
        /// <summary>
        /// Null for the local widgets, which makes ObjectType null when one is chosen.
        /// </summary>
        [XafDisplayName("Type")]
        public Type Type
        {
            get { return fType; }
            set
            {
                fType = value;
                OnPropertyChanged("Type");
            }
        }
        
        #endregion
        #region IXafEntityObject members

        void IXafEntityObject.OnCreated()
        {

        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        /// <summary>
        /// Explicit implementation, so the object space is reachable only through the
        /// IObjectSpaceLink interface.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }
        #endregion
        #region Private members
        private IObjectSpace objectSpace;
        private string fName;
        private string fFullName;
        private Type fType;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
    /// <summary>
    /// Non-persistent lookup row for one view the widget may show; the lookup displays ViewId.
    /// </summary>
    [DevExpress.ExpressApp.DC.DomainComponent, XafDefaultProperty("ViewId")]
    public class MyDashboardView : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        #region Constructors
        public MyDashboardView()
        {

        }
        #endregion
        #region Public members
        /// <summary>
        /// Key assigned by FillAvailableViews, counting from 1 in each rebuild.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        #endregion
        #region Properties implementation
        /// <summary>
        /// An application model view Id for real types, or the local widget name for the two local
        /// widgets.
        /// </summary>
        [XafDisplayName("Id")]
        public string ViewId
        {
            get { return fViewId; }
            set
            {
                fViewId = value;
                OnPropertyChanged("ViewId");
            }
        }
        /// <summary>
        /// The model view's caption, or "Default" for the local widgets.
        /// </summary>
        [XafDisplayName("string")]
        public string ViewCaption
        {
            get { return fViewCaption; }
            set
            {
                fViewCaption = value;
                OnPropertyChanged("ViewCaption");
            }
        }
        #endregion
        #region IXafEntityObject members

        void IXafEntityObject.OnCreated()
        {

        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        /// <summary>
        /// Explicit implementation, matching MyDashboardEntityType; FillAvailableViews creates
        /// these rows with new, so it stays null unless set elsewhere.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }
        #endregion
        #region Private members
        private IObjectSpace objectSpace;
        private string fViewId;
        private string fViewCaption;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

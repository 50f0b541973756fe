/*
 * Holds one user-editable display rule for records: the record type it targets, a filter criterion
 * over that type, the fields it affects, the view context, and the colors, font style, visibility,
 * edit state and priority it applies. Every property with a backing field raises PropertyChanged
 * from its setter through OnPropertyChanged, so bound editors refresh as the user edits. When XAF
 * creates a new rule through an object space, OnCreated sets a black foreground, all fields ("*")
 * and any view context. AvailableProperties reads the application model through the static
 * SessionParameters.app to list the field names that can be typed into TargetItems for the chosen
 * ObjectType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [DefaultClassOptions]
    [XafDisplayName("Appearance rule")]
    [VisibleInDashboards(false)]
    [VisibleInReports(false)]
    [ImageName("ConditionalFormatting")]
    public class AppearanceRuleNP : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by XAF through the explicit IObjectSpaceLink implementation below; the class itself
        /// only stores it.
        /// </summary>
        private IObjectSpace objectSpace;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Without the null check, setting
        /// a property on a rule that nothing listens to would throw NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public AppearanceRuleNP() : base()
        {
        }
        /// <summary>
        /// A string key hidden from views. XAF uses it to tell rule instances apart, because these
        /// objects have no database identity.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public string ID { get; set; }
        public bool IsPredefined { get; set; }
        string fRuleName;
        [XafDisplayName("Rule name")]
        [ToolTip("Names of default rules can't be changed. If you wish to change a name of a default rule, delete that default rule and create a new one with custom name.")]
        [RuleRequiredField]
        public string RuleName {
            get { return fRuleName; }
            set
            {
                fRuleName = value;
                OnPropertyChanged("RuleName");
            }
        }

        Type fObjectType;
        /// <summary>
        /// Stored as a string through TypeToStringConverter. ImmediatePostData posts a newly chosen
        /// type at once, so the parts of the view that depend on it, such as the criterion editor
        /// and AvailableProperties, update before the user leaves the field.
        /// </summary>
        [ValueConverter(typeof(TypeToStringConverter))]
        [TypeConverter(typeof(LocalizedClassInfoTypeConverter))]
        [ImmediatePostData]
        public Type ObjectType
        {
            get { return fObjectType; }
            set
            {
                fObjectType = value;
                OnPropertyChanged("ObjectType");
            }
        }
        string fCriterion;
        /// <summary>
        /// CriteriaOptions ties the popup criteria editor to ObjectType, so the filter offers the
        /// fields of the chosen type. Size(-1) allows criterion text of any length.
        /// </summary>
        [CriteriaOptions("ObjectType")]
        [Size(-1)]
        [EditorAlias(EditorAliases.PopupCriteriaPropertyEditor)]
        public string Criterion
        {
            get { return fCriterion; }
            set
            {
                fCriterion = value;
                OnPropertyChanged("Criterion");
            }
        }
        
        string fTargetItems;
        [XafDisplayName("Target items")]
        [ToolTip("Comma-separated list of field affected by this rule. Type * to apply to all fields (entire row in the list)")]
        public string TargetItems
        {
            get { return fTargetItems; }
            set
            {
                fTargetItems = value;
                OnPropertyChanged("TargetItems");
            }
        }

        // --- Personalization ---

        AppearanceContext fAppearanceContext;
        [XafDisplayName("Rule context")]
        [ToolTip("Allows to select view type to apply this rule: list view, detail view, or both")]
        public AppearanceContext AppearanceContext
        {
            get { return fAppearanceContext; }
            set
            {
                fAppearanceContext = value;
                OnPropertyChanged("AppearanceContext");
            }
        }

        /// <summary>
        /// Nullable, like the other appearance values below, so a rule can leave an aspect unset
        /// instead of being forced to pick a value. OnCreated gives only Color a starting value
        /// (Black).
        /// </summary>
        Color? fColor;
        [XafDisplayName("Foreground color")]
        public Color? Color
        {
            get { return fColor; }
            set
            {
                fColor = value;
                OnPropertyChanged("Color");
            }
        }
        Color? fBackgroundColor;
        [XafDisplayName("Background color")]
        public Color? BackgroundColor
        {
            get { return fBackgroundColor; }
            set
            {
                fBackgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }
        FontStyle? fFontStyle;
        [XafDisplayName("Font style")]
        public FontStyle? FontStyle
        {
            get { return fFontStyle; }
            set
            {
                fFontStyle = value;
                OnPropertyChanged("FontStyle");
            }
        }

        // --- Operational ---

        ViewItemVisibility? fVisibility;
        public ViewItemVisibility? Visibility
        {
            get { return fVisibility; }
            set
            {
                fVisibility = value;
                OnPropertyChanged("Visibility");
            }
        }
        /// <summary>
        /// A three-state value: true, false, or null when the rule sets no edit state at all.
        /// </summary>
        bool? fEnabled;
        [ToolTip("Allows to set field enabled/disabled state")]
        [XafDisplayName("Field edit enabled")]
        public bool? Enabled
        {
            get { return fEnabled; }
            set
            {
                fEnabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        /// <summary>
        /// A plain int, so a new rule starts at 0.
        /// </summary>
        int fPriority;
        [XafDisplayName("Priority")]
        [ToolTip("Higher value - greater priority")]
        public int Priority
        {
            get { return fPriority; }
            set
            {
                fPriority = value;
                OnPropertyChanged("Priority");
            }
        }

        #region IXafEntityObject Members

        /// <summary>
        /// Recomputed on every read. It returns an empty list when SessionParameters.app holds no
        /// application or when no ObjectType has been chosen yet.
        /// </summary>
        [XafDisplayName("Available fields (to use in 'Target Items' field)")]
        public List<string> AvailableProperties
        {
            get
            {
                List<string> fields = new List<string>();

                DevExpress.ExpressApp.XafApplication app = NorneVio.Module.Helpers.SessionParameters.app;

                if (app == null || ObjectType == null)
                { return fields; }

                foreach (IMemberInfo mi in app.Model.BOModel.GetClass(ObjectType).TypeInfo.Members)
                {
                    // Keeps only members that are persistent, public, a property and not a
                    // collection, so each one names a single field. For example, a type with a
                    // persistent Name, a non-persistent Total and a collection Tasks yields just
                    // Name.
                    if (mi.IsPersistent && mi.IsPublic && mi.IsProperty && !mi.IsList)
                    { fields.Add(mi.Name); }
                }

                // Sorted so the user can scan the names alphabetically, whatever order they are
                // declared in on the type.
                fields.Sort();

                return fields;
            }
        }

        /// <summary>
        /// Called by XAF for rules created through an object space, not for instances built with
        /// new, since the constructor is empty. The "*" default makes a new rule affect every
        /// field, which is the whole row in a list.
        /// </summary>
        void IXafEntityObject.OnCreated()
        {
            Color = System.Drawing.Color.Black;
            TargetItems = "*";
            AppearanceContext = AppearanceContext.Any;
        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

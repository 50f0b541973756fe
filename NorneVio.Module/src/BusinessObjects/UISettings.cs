/*
 * Keeps one stored record of boolean feature switches and, while an administrator edits it, builds
 * a sorted, duplicate-free list of screen names that those edits touch. Each switch property
 * writes through SetPropertyValue, which raises the XPO Changed event. UISettings_Changed maps the
 * property name to a matching non-persistent flag and then calls UpdateAffectedViews. That method
 * reads every flag set so far and rebuilds AffectedViews, a non-persistent BindingList shown
 * read-only. The flags and the list live only in memory, so they start out empty for each
 * constructed or loaded instance.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.DataProcessing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace NorneVio.Module.BusinessObjects
{
    /// <summary>
    /// With InvertResult set, saving fails when another UISettings object matches the always-true
    /// criteria, which keeps the record single. The delete rule's criteria is always false, so
    /// every delete attempt fails validation.
    /// </summary>
    [RuleObjectExists("AnotherSingletonExistsUISettings", DefaultContexts.Save, "True", CustomMessageTemplate = "Another user already exists.", InvertResult = true)]
    [RuleCriteria("CannotDeleteSingletonUISettings", DefaultContexts.Delete, "False", CustomMessageTemplate = "Cannot delete settings.")]
    [XafDisplayName("UI settings")]
    [ImageName("Actions_Settings")]
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class UISettings : EntityBase
    {
        #region field changed trackers

        /// <summary>
        /// There is one flag per switch, set by UISettings_Changed and read by UpdateAffectedViews.
        /// The flags are hidden and not stored, and nothing in this class clears them. Once a
        /// switch is touched, its flag stays true for the life of this instance, even if the value
        /// is toggled back.
        /// </summary>
        [Browsable(false)]
        [NonPersistent]
        public bool TranslationProjectsChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool TranslationAssignmentsChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool ReceivablesPayablesChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool QuotesChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool NotificationsChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool FavoritesChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool DashboardTranslatorChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool DashboardManagerChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool CustomFiltersChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool MailSenderChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool SecuritySystemChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool ChecklistsChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool PredefinedSetOfTasksChanged;

        /// <summary>
        /// These are the flags for the single-field switches on translation jobs. Each one
        /// contributes only the job detail view and the job list.
        /// </summary>
        [Browsable(false)]
        [NonPersistent]
        public bool TranslationJobsClientRefChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool TranslationJobsLanguagePairChanged;
        [Browsable(false)]
        [NonPersistent]
        public bool TranslationJobFuzzySchemeChanged;



        #endregion

        #region fields

        /// <summary>
        /// Backing stores for the persisted switch properties. In this class they are written only
        /// through SetPropertyValue, so every write goes through XPO change notification.
        /// </summary>
        private bool fTranslationProjects;
        private bool fTranslationAssignments;
        private bool fReceivablesPayables;
        private bool fQuotes;
        private bool fNotifications;
        private bool fFavorites;
        private bool fDashboardTranslator;
        private bool fDashboardManager;
        private bool fCustomFilters;
        private bool fMailSender;
        private bool fSecuritySystem;
        private bool fChecklists;
        private bool fPredefinedSetOfTasks;

        private bool fTranslationJobsClientRef;
        private bool fTranslationJobsLanguagePair;
        private bool fTranslationJobFuzzyScheme;




        #endregion

        #region constructors

        /// <summary>
        /// AffectedViews is created before the subscription, so the handler never sees a null list.
        /// The subscription is per instance, so the flags and the list describe only edits made to
        /// this object since it was constructed or loaded.
        /// </summary>
        public UISettings(Session session) : base(session)
        {
            AffectedViews = new BindingList<string>();
            Changed += UISettings_Changed;
        }

        #endregion

        #region tracking changes

        private void UISettings_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Changes are ignored when isRestrictedForEditing is set, when the event carries no
            // property name, or once the object is deleted. In those cases neither the flags nor
            // AffectedViews change.
            if (isRestrictedForEditing ||
                e.PropertyName.IsNullOrWhiteSpace() ||
                IsDeleted)
                return;

            // The case strings must match the names passed to SetPropertyValue through nameof.
            // Renaming a property without updating its case here stops its screens from being
            // listed. Other names, such as base-class properties, fall through without setting a
            // flag.
            switch (e.PropertyName)
            {
                case "TranslationProjects":
                    TranslationProjectsChanged = true;
                    break;
                case "TranslationAssignments":
                    TranslationAssignmentsChanged = true;
                    break;
                case "ReceivablesPayables":
                    ReceivablesPayablesChanged = true;
                    break;
                case "Quotes":
                    QuotesChanged = true;
                    break;
                case "Notifications":
                    NotificationsChanged = true;
                    break;
                case "Favorites":
                    FavoritesChanged = true;
                    break;
                case "DashboardTranslator":
                    DashboardTranslatorChanged = true;
                    break;
                case "DashboardManager":
                    DashboardManagerChanged = true;
                    break;
                case "CustomFilters":
                    CustomFiltersChanged = true;
                    break;
                case "MailSender":
                    MailSenderChanged = true;
                    break;
                case "SecuritySystem":
                    SecuritySystemChanged = true;
                    break;
                case "Checklists":
                    ChecklistsChanged = true;
                    break;
                case "PredefinedSetOfTasks":
                    PredefinedSetOfTasksChanged = true;
                    break;

                case "TranslationJobsClientRef":
                    TranslationJobsClientRefChanged = true;
                    break;
                case "TranslationJobsLanguagePair":
                    TranslationJobsLanguagePairChanged = true;
                    break;
                case "TranslationJobFuzzyScheme":
                    TranslationJobFuzzySchemeChanged = true;
                    break;
            }
            // Runs for every accepted change, including property names outside the switch, so the
            // list is rebuilt even when no new flag was set.
            UpdateAffectedViews();
        }


        #endregion

        #region private methods

        /// <summary>
        /// Rebuilds AffectedViews as the union of its current entries and the screens of every flag
        /// that is true. Example: after Quotes is changed, the list becomes Customer - detail view,
        /// Mail sender - detail view, Mail sender - list, Navigation tree, Translation job - detail
        /// view, Translation job - list. Changing Notifications next re-adds Navigation tree and
        /// runs the Quotes block again, and Distinct collapses the repeats, leaving the same six
        /// entries.
        /// </summary>
        private void UpdateAffectedViews()
        {
            // Works on a copy because AffectedViews is cleared below. Seeding the copy with the
            // current entries means that, within this class's code, the list only grows.
            var temp = AffectedViews.ToList();

            if (TranslationProjectsChanged)
            {
                // Entries here repeat some added by other blocks. The Distinct step below removes
                // any repeat, so the order and repetition of adds here do not matter.
                temp.Add("Navigation tree");
                temp.Add("Quote - detail view");
                temp.Add("Quote - list");
                temp.Add("Translation job - detail view");
                temp.Add("Translation project - detail view");
                temp.Add("Customer - detail view");
                temp.Add("Expense - detail view");
                temp.Add("Translation project - list");
                temp.Add("Translation job - list");
                temp.Add("Expense - list");
            }

            if (TranslationAssignmentsChanged)
            {
                temp.Add("Navigation tree");
                temp.Add("Translation job - detail view");
                temp.Add("Customer - detail view");
                temp.Add("Expense - detail view");
                temp.Add("Translation project - detail view");
                temp.Add("Translation job - list");
                temp.Add("Translation project - list");
            }

            if (ReceivablesPayablesChanged)
            {
                temp.Add("Translation job - detail view");
                temp.Add("Translation assignment - detail view");
            }

            if (QuotesChanged)
            {
                temp.Add("Navigation tree");
                temp.Add("Translation job - detail view");
                temp.Add("Customer - detail view");
                temp.Add("Mail sender - detail view");
                temp.Add("Translation job - list");
                temp.Add("Mail sender - list");
            }

            if (NotificationsChanged)
            {
                temp.Add("Navigation tree");
            }

            // Favorites and CustomFilters set their flags but add no screen, so changing only
            // these leaves the contents of AffectedViews as they were.
            if (FavoritesChanged)
            {
                //Only in UI
            }

            if (DashboardTranslatorChanged)
            {
                temp.Add("Navigation tree");
            }

            if (DashboardManagerChanged)
            {
                temp.Add("Navigation tree");
            }

            if (CustomFiltersChanged)
            {
                //Only in UI
            }

            if (MailSenderChanged)
            {
                temp.Add("Navigation tree");
            }

            if (SecuritySystemChanged)
            {
                temp.Add("Navigation tree");
            }

            if (ChecklistsChanged)
            {
                temp.Add("Navigation tree");
                temp.Add("Translation job - detail view");
                temp.Add("Translation project - detail view");
                temp.Add("Translation assignment - detail view");
                temp.Add("Translation job - list");
                temp.Add("Translation assignment - list");
            }

            if (PredefinedSetOfTasksChanged)
            {
                temp.Add("Navigation tree");
            }


            if (TranslationJobsClientRefChanged)
            {
                temp.Add("Translation job - detail view");
                temp.Add("Translation job - list");
            }

            if (TranslationJobsLanguagePairChanged)
            {
                temp.Add("Translation job - detail view");
                temp.Add("Translation job - list");
            }

            if (TranslationJobFuzzySchemeChanged)
            {
                temp.Add("Translation job - detail view");
                temp.Add("Translation job - list");
            }

            // Clearing and refilling keeps the same BindingList instance that editors are bound
            // to, instead of assigning a new list. OrderBy uses the default string comparer, so
            // entries come out in culture-aware alphabetical order.
            AffectedViews.Clear();
            AffectedViews.AddRange(temp.Distinct().OrderBy(x => x));

            // Reports a change of AffectedViews by name, because the list is updated in place and
            // its setter is never called here.
            RaisePropertyChangedEvent("AffectedViews");
        }

        #endregion

        #region properties

        /// <summary>
        /// ImmediatePostData makes XAF write the value to the object as soon as the editor changes.
        /// The Changed handler and AffectedViews therefore update during editing, not only when the
        /// view commits.
        /// </summary>
        [XafDisplayName("Translation projects")]
        [ImmediatePostData]
        [ToolTip("Translation projects will be removed from UI. Different automated actions will be creating job instead of projects with jobs.")]
        public bool TranslationProjects
        {
            get { return fTranslationProjects; }
            set
            {
                SetPropertyValue(nameof(TranslationProjects), ref fTranslationProjects, value);
            }
        }

        [XafDisplayName("Translation assignments")]
        [ImmediatePostData]
        [ToolTip("Allows to remove all functionality linked with outsourcing of projects/jobs. This includes contractors, assignments, incoming invoices, outgoing payments, as well as all corresponding actions/buttons.")]
        public bool TranslationAssignments
        {
            get { return fTranslationAssignments; }
            set
            {
                SetPropertyValue(nameof(TranslationAssignments), ref fTranslationAssignments, value);
            }
        }

        [XafDisplayName("Receivables and payables")]
        [ImmediatePostData]
        [ToolTip("Disables these tabs in jobs and assignments, if you never use them, leaving only Tasks table.")]
        public bool ReceivablesPayables
        {
            get { return fReceivablesPayables; }
            set
            {
                SetPropertyValue(nameof(ReceivablesPayables), ref fReceivablesPayables, value);
            }
        }

        [XafDisplayName("Quotes")]
        [ImmediatePostData]
        [ToolTip("Removes quotes from navigation, as well as possibility to create jobs/projects from quotes.")]
        public bool Quotes
        {
            get { return fQuotes; }
            set
            {
                SetPropertyValue(nameof(Quotes), ref fQuotes, value);
            }
        }

        [XafDisplayName("Notifications")]
        [ImmediatePostData]
        [ToolTip("Removes item from navigation and buttons to create notifications from entities (jobs, invoices, projects, etc.).")]
        public bool Notifications
        {
            get => fNotifications;
            set => SetPropertyValue(nameof(Notifications), ref fNotifications, value);
        }

        [XafDisplayName("Favorites")]
        [ImmediatePostData]
        [ToolTip("Turns off favorites (allows to remove button from tool bar to save some space).")]
        public bool Favorites
        {
            get => fFavorites;
            set => SetPropertyValue(nameof(Favorites), ref fFavorites, value);
        }

        [XafDisplayName("Dashboard (translator)")]
        [ImmediatePostData]
        [ToolTip("Allows to remove this dashboard from the navigation menu.")]
        public bool DashboardTranslator
        {
            get => fDashboardTranslator;
            set => SetPropertyValue(nameof(DashboardTranslator), ref fDashboardTranslator, value);
        }

        [XafDisplayName("Dashboard (manager)")]
        [ImmediatePostData]
        [ToolTip("Allows to remove this dashboard from the navigation menu.")]
        public bool DashboardManager
        {
            get => fDashboardManager;
            set => SetPropertyValue(nameof(DashboardManager), ref fDashboardManager, value);
        }

        [XafDisplayName("Custom filters")]
        [ImmediatePostData]
        [ToolTip("Allows to remove custom filter creation functionality in all list views. Switching this option off removes 1 or 2 buttons in each list view, leaving only default predefined filters.")]
        public bool CustomFilters
        {
            get => fCustomFilters;
            set => SetPropertyValue(nameof(CustomFilters), ref fCustomFilters, value);
        }

        [XafDisplayName("Mail sender")]
        [ImmediatePostData]
        [ToolTip("Allows to remove mail sender and all buttons to create mail messages.")]
        public bool MailSender
        {
            get => fMailSender;
            set => SetPropertyValue(nameof(MailSender), ref fMailSender, value);
        }

        [XafDisplayName("Security system")]
        [ImmediatePostData]
        [ToolTip("Disables access to users and roles.")]
        public bool SecuritySystem
        {
            get => fSecuritySystem;
            set => SetPropertyValue(nameof(SecuritySystem), ref fSecuritySystem, value);
        }

        [XafDisplayName("Checklists")]
        [ImmediatePostData]
        [ToolTip("Allows to remove checklists from navigation and job/project/assignment editing forms.")]
        public bool Checklists
        {
            get => fChecklists;
            set => SetPropertyValue(nameof(Checklists), ref fChecklists, value);
        }

        [XafDisplayName("Predefined set of tasks")]
        [ImmediatePostData]
        [ToolTip("Allows to remove predefined set of tasks from navigation and translation job editing form.")]
        public bool PredefinedSetOfTasks
        {
            get => fPredefinedSetOfTasks;
            set => SetPropertyValue(nameof(PredefinedSetOfTasks), ref fPredefinedSetOfTasks, value);
        }

        [XafDisplayName("Client ref. field")]
        [ImmediatePostData]
        public bool TranslationJobsClientRef
        {
            get => fTranslationJobsClientRef;
            set => SetPropertyValue(nameof(TranslationJobsClientRef), ref fTranslationJobsClientRef, value);
        }

        [XafDisplayName("Language pair")]
        [ImmediatePostData]
        [ToolTip("Useful when you work with single language pair.")]
        public bool TranslationJobsLanguagePair
        {
            get => fTranslationJobsLanguagePair;
            set => SetPropertyValue(nameof(TranslationJobsLanguagePair), ref fTranslationJobsLanguagePair, value);
        }

        [XafDisplayName("Fuzzy scheme")]
        [ImmediatePostData]
        [ToolTip("Removes this field from jobs. Useful when you always use only single fuzzy scheme.")]
        public bool TranslationJobFuzzyScheme
        {
            get => fTranslationJobFuzzyScheme;
            set => SetPropertyValue(nameof(TranslationJobFuzzyScheme), ref fTranslationJobFuzzyScheme, value);
        }
        
        /// <summary>
        /// Not stored and not editable in the UI. UpdateAffectedViews fills it from the tracker
        /// flags, so a freshly loaded object shows an empty list until a switch is changed.
        /// </summary>
        [ModelDefault("AllowEdit", "false")]
        [NonPersistent]
        public BindingList<string> AffectedViews { get; set; }


        #endregion
    }
}

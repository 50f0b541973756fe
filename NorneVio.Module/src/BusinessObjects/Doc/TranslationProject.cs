/*
 * Keeps a translation project record in step with its jobs, their assignments, expenses and
 * checklist. Property changes go through TranslationProject_Changed, which rebuilds Folder via
 * UpdateFolder when the number, customer, field, name or PO number changes, and raises
 * statusChanged when Status changes. DoTransactions is the recalculation entry point: it sums job
 * work time, calls CalculateAmounts, derives per-hour rates and then calls AutoCorrectProjectStatus, and
 * removing a job from TranslationJobCollection also runs it. The read-only task, assignment,
 * invoice and mail collections are rebuilt on every read by walking the jobs and their
 * assignments. Progress asks the translation server through DetectGroupShareProgress when a
 * GroupShareId is set.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Models.Response;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Str is both the default and the friendly-key property, so captions and lookups show the
    /// localized project string built by its getter.
    /// </summary>
    [XafDisplayName("Translation project")]
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [DefaultProperty("Str")]
    [FriendlyKeyProperty("Str")]
    [ImageName("doc.project")]
    public class TranslationProject : EntityBaseDoc, ISupportFileAttchments
    {
        /// <summary>
        /// Set to true by the Changed handler when Status gets a new value; nothing in this class
        /// resets it, so it stays true on this instance until other code clears it, and it is never
        /// stored.
        /// </summary>
        [NonPersistent]
        [Browsable(false)]
        public bool statusChanged;

        /// <summary>
        /// Both handlers are attached in the constructor, so they are active for newly created and
        /// for loaded projects alike.
        /// </summary>
        public TranslationProject(Session session) : base(session) 
        {
            TranslationJobCollection.CollectionChanged += TranslationJobCollection_CollectionChanged;
            Changed += TranslationProject_Changed;
        }

        /// <summary>
        /// Returns early when isRestrictedForEditing is set, the change carries no property name,
        /// or the object is deleted, so those cases never rewrite Folder.
        /// </summary>
        private void TranslationProject_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;
            // Each branch needs a meaningful new value before rebuilding the folder; for example,
            // clearing ProjectName leaves the current Folder as it is rather than building a path
            // without the name.
            if (e.PropertyName == "DocNum")
            {
                if (DocNum > 0) UpdateFolder();
            }
            else if (e.PropertyName == "Field" || e.PropertyName == "Customer")
            {
                if (e.NewValue != null) UpdateFolder();
            }
            else if (e.PropertyName == "ProjectName")
            {
                if (!ProjectName.IsNullOrWhiteSpace()) UpdateFolder();
            }
            else if (e.PropertyName == "PONumber")
            {
                if (!PONumber.IsNullOrWhiteSpace()) UpdateFolder();
            }
            else if (e.PropertyName == "Status")
            {
                // Only the flag is set here; no status work is done in this handler.
                if (e.NewValue != e.OldValue)
                {
                    statusChanged = true;
                }
            }
        }

        /// <summary>
        /// Only removals trigger a full DoTransactions recalculation; other change types just
        /// refresh the merged task list.
        /// </summary>
        private void TranslationJobCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                DoTransactions();
            }
            // Raised for every change type so views bound to TranslationJobTasks rebuild it from
            // the current jobs.
            RaisePropertyChangedEvent(nameof(TranslationJobTasks));
        }

        /// <summary>
        /// The persistent alias, used when querying, joins number and name; the getter builds the
        /// display text instead from a localized format with the project name (the number when the
        /// name is blank) and the customer's short name, falling back to the full name. Example:
        /// blank name, DocNum 42, NameShort "ABC" passes "42" and "ABC" to the format.
        /// </summary>
        [XafDisplayName("Full number"), VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(false), VisibleInDashboards(false)]
        [PersistentAlias("Concat(ToStr([DocNum]), ', ', [ProjectName])")]
        public string Str
        {
            get
            {
                var strCustomer = "";
                if (Customer != null && !Customer.NameShort.IsNullOrWhiteSpace()) strCustomer = Customer.NameShort;
                else if (Customer != null) strCustomer = Customer.Name;
                var strProject = ProjectName;
                if (strProject.IsNullOrWhiteSpace()) strProject = DocNum.ToString();

                return string.Format(CaptionHelper.GetLocalizedText(@"Captions\doc", "ProjectStr"),
                    strProject, strCustomer);
            }
        }

        /// <summary>
        /// NonCloneable, so a copied project starts from the default status instead of the
        /// source's.
        /// </summary>
        [XafDisplayName("Status")]
        [NonCloneable]
        public ProjectBigStatus Status
        {
            get => fStatus;
            set => SetPropertyValue(nameof(Status), ref fStatus, value);
        }
        ProjectBigStatus fStatus;

        /// <summary>
        /// ImmediatePostData posts each edit at once, so the Changed handler rebuilds Folder while
        /// the view is still open.
        /// </summary>
        [XafDisplayName("Number")]
        [NonCloneable]
        [ImmediatePostData]
        public int DocNum
        {
            get => fDocNum;
            set => SetPropertyValue(nameof(DocNum), ref fDocNum, value);
        }
        int fDocNum;

        [XafDisplayName("Date of last job")]
        public DateTime DateLast
        {
            get => fDateLast;
            set => SetPropertyValue(nameof(DateLast), ref fDateLast, value);
        }
        DateTime fDateLast;

        [Size(4000)]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }
        string fDescription;

        [XafDisplayName("Project name"), Size(4000)]
        public string ProjectName
        {
            get => fProjectName;
            set => SetPropertyValue(nameof(ProjectName), ref fProjectName, value);
        }
        string fProjectName;

        /// <summary>
        /// Nullable; when no GroupShareId is set, Progress measures elapsed time between Date and
        /// this deadline.
        /// </summary>
        [XafDisplayName("Deadline"), EditorAlias("DeadlineEditor")]
        public DateTime? Term
        {
            get => fTerm;
            set => SetPropertyValue(nameof(Term), ref fTerm, value);
        }
        DateTime? fTerm;

        [Association("Project-SourceLanguage"), XafDisplayName("Source language")]
        public Language SourceLanguage
        {
            get => fSourceLanguage;
            set => SetPropertyValue(nameof(SourceLanguage), ref fSourceLanguage, value);
        }
        Language fSourceLanguage;

        /// <summary>
        /// Filled by DoTransactions with the distinct names from TargetLanguageCollection joined by
        /// "; ".
        /// </summary>
        [Size(4000), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(true), VisibleInReports(false), XafDisplayName("Languages")]
        public string Languages
        {
            get => fLanguages;
            set => SetPropertyValue(nameof(Languages), ref fLanguages, value);
        }
        string fLanguages;

        [Association]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }
        Customer fCustomer;

        /// <summary>
        /// The lookup offers only employees of the currently selected Customer.
        /// </summary>
        [XafDisplayName("Customer contact"), Association, DataSourceProperty("Customer.EmployeeCollection"), VisibleInListView(false)]
        public Employee CustomerContact
        {
            get => fCustomerContact;
            set => SetPropertyValue(nameof(CustomerContact), ref fCustomerContact, value);
        }
        Employee fCustomerContact;

        [XafDisplayName("PO number"), Size(300)]
        public string PONumber
        {
            get => fPONumber;
            set => SetPropertyValue(nameof(PONumber), ref fPONumber, value);
        }
        string fPONumber;

        [XafDisplayName("Responsible person"), VisibleInListView(false)]
        public Contractor ResponsiblePerson
        {
            get => fResponsiblePerson;
            set => SetPropertyValue(nameof(ResponsiblePerson), ref fResponsiblePerson, value);
        }
        Contractor fResponsiblePerson;

        [Association, XafDisplayName("Specialization")]
        public WorkingField Field
        {
            get => fField;
            set => SetPropertyValue(nameof(Field), ref fField, value);
        }
        WorkingField fField;

        /// <summary>
        /// Written by CalculateAmounts as the sum of job WeightQuantity, so a manual value lasts
        /// only until the next DoTransactions.
        /// </summary>
        [XafDisplayName("Overall volume"), NonCloneable]
        public decimal Quantity
        {
            get => fQuantity;
            set => SetPropertyValue(nameof(Quantity), ref fQuantity, value);
        }
        decimal fQuantity;

        /// <summary>
        /// Sum of job AmountBase, rewritten by CalculateAmounts.
        /// </summary>
        [XafDisplayName("Overall amount (base cur)"), NonCloneable]
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }
        decimal fAmount;

        /// <summary>
        /// Sum of AmountBase over every assignment of every job.
        /// </summary>
        [XafDisplayName("Assigned amount"), VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false), NonCloneable]
        public decimal AmountAssigned
        {
            get => fAmountAssigned;
            set => SetPropertyValue(nameof(AmountAssigned), ref fAmountAssigned, value);
        }
        decimal fAmountAssigned;

        [XafDisplayName("Additional expenses"), NonCloneable]
        public decimal AmountExpenses
        {
            get => fAmountExpenses;
            set => SetPropertyValue(nameof(AmountExpenses), ref fAmountExpenses, value);
        }
        decimal fAmountExpenses;

        /// <summary>
        /// Amount minus AmountAssigned minus AmountExpenses; it goes negative when costs exceed the
        /// client amount.
        /// </summary>
        [XafDisplayName("Margin"), VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false), NonCloneable]
        public decimal AmountMargin
        {
            get => fAmountMargin;
            set => SetPropertyValue(nameof(AmountMargin), ref fAmountMargin, value);
        }
        decimal fAmountMargin;

        /// <summary>
        /// Example: Amount 1000, assigned 600, expenses 50 give a margin of 350 and 35.00 percent;
        /// it is 0 when Amount is not positive.
        /// </summary>
        [XafDisplayName("Margin %"), VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false), NonCloneable]
        public decimal AmountMarginPercentage
        {
            get => fAmountMarginPercentage;
            set => SetPropertyValue(nameof(AmountMarginPercentage), ref fAmountMarginPercentage, value);
        }
        decimal fAmountMarginPercentage;

        /// <summary>
        /// Caches the first User the session returns on first read; AfterConstruction takes the
        /// default fuzzy scheme and checklist from it.
        /// </summary>
        [NonPersistent, VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInReports]
        public User User
        {
            get
            {
                if (fUser == null) fUser = Session.Query<User>().FirstOrDefault();
                return fUser;
            }
        }
        User fUser;

        [XafDisplayName("Memsource ID"), VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInReports(false), NonCloneable]
        public string MemsourceId
        {
            get => fMemsourceId;
            // CATImage is computed from this ID, so the change notification lets bound views
            // redraw the icon.
            set
            {
                SetPropertyValue(nameof(MemsourceId), ref fMemsourceId, value);
                RaisePropertyChangedEvent(nameof(CATImage));
            }
        }
        string fMemsourceId;

        [NonCloneable, Browsable(false)]
        public string GroupShareId { get => fGroupShareId; set => SetPropertyValue(nameof(GroupShareId), ref fGroupShareId, value); }
        string fGroupShareId;

        [NonCloneable, Browsable(false)]
        public string TradosProjectId { get => fTradosProjectId; set => SetPropertyValue(nameof(TradosProjectId), ref fTradosProjectId, value); }
        string fTradosProjectId;

        [Size(2000), NonCloneable, Browsable(false)]
        public string TradosProjectFilePath { get => fTradosProjectFilePath; set => SetPropertyValue(nameof(TradosProjectFilePath), ref fTradosProjectFilePath, value); }
        string fTradosProjectFilePath;

        [XafDisplayName("Include in CV")]
        public bool IncludeInCV
        {
            get => fIncludeInCV;
            set => SetPropertyValue(nameof(IncludeInCV), ref fIncludeInCV, value);
        }
        bool fIncludeInCV;

        /// <summary>
        /// Set in AfterConstruction from User.DefaultFuzzyTypeSet when one exists.
        /// </summary>
        [Association, XafDisplayName("Fuzzy scheme"), ToolTip("Allows to override default fuzzy scheme")]
        public FuzzyTypeKit FuzzyScheme
        {
            get => fFuzzyScheme;
            set => SetPropertyValue(nameof(FuzzyScheme), ref fFuzzyScheme, value);
        }
        FuzzyTypeKit fFuzzyScheme;

        /// <summary>
        /// Rewritten by UpdateFolder unless FolderFixed is true.
        /// </summary>
        [Size(1000), XafDisplayName("Folder with project files"), ImmediatePostData]
        [EditorAlias("FolderFilesBrowseEditor")]
        public string Folder
        {
            get => fFolder;
            set => SetPropertyValue(nameof(Folder), ref fFolder, value);
        }
        string fFolder;

        /// <summary>
        /// When true, UpdateFolder returns at once and the folder path stays as entered.
        /// </summary>
        [VisibleInListView(false), XafDisplayName("Fix folder name"), NonCloneable]
        public bool FolderFixed
        {
            get => fFolderFixed;
            set => SetPropertyValue(nameof(FolderFixed), ref fFolderFixed, value);
        }
        bool fFolderFixed;

        /// <summary>
        /// Summed from job work times by DoTransactions unless EditTimeFixed is set.
        /// </summary>
        [ImmediatePostData, VisibleInListView(false), XafDisplayName("Work time"), ToolTip("Days:Hours:Minutes:Seconds"), EditorAlias("TimeSpanEditor"), NonCloneable]
        public TimeSpan EditTime
        {
            get => fEditTime;
            set
            {
                // DateTime.MinValue.Ticks is zero, so any negative duration is stored as zero.
                if (value.Ticks < DateTime.MinValue.Ticks) value = TimeSpan.Zero;
                SetPropertyValue(nameof(EditTime), ref fEditTime, value);
            }
        }
        TimeSpan fEditTime;

        /// <summary>
        /// Minutes copy of EditTime written by DoTransactions, giving lists and reports a plain
        /// number to aggregate.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false), ModelDefault("AllowEdit", "false"), NonCloneable]
        [XafDisplayName("Work time (minutes)")]
        public double EditTimeMinutes
        {
            get => fEditTimeMinutes;
            set => SetPropertyValue(nameof(EditTimeMinutes), ref fEditTimeMinutes, value);
        }
        double fEditTimeMinutes;

        [XafDisplayName("Fix work time"), VisibleInDashboards(false), VisibleInListView(false), NonCloneable, ToolTip("Allows to fix time to prevent from automatic re-calculation")]
        public bool EditTimeFixed
        {
            get => fEditTimeFixed;
            set => SetPropertyValue(nameof(EditTimeFixed), ref fEditTimeFixed, value);
        }
        bool fEditTimeFixed;

        /// <summary>
        /// Quantity per hour of EditTime, written by DoTransactions. Example: Quantity 3000 over
        /// 240 minutes gives 3000 / 240 * 60 = 750.
        /// </summary>
        [XafDisplayName("Volume per hour"), VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false), ModelDefault("AllowEdit", "false"), NonCloneable]
        public double WordsPerHour
        {
            get => fAverageVolumePerHour;
            set => SetPropertyValue(nameof(WordsPerHour), ref fAverageVolumePerHour, value);
        }
        double fAverageVolumePerHour;

        /// <summary>
        /// Amount per hour of EditTime. Example: Amount 1200 over 240 minutes gives 300.00.
        /// </summary>
        [XafDisplayName("Amount per hour"), VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false), ModelDefault("AllowEdit", "false"), NonCloneable]
        public decimal AmountPerHour
        {
            get => fAmountPerHour;
            set => SetPropertyValue(nameof(AmountPerHour), ref fAmountPerHour, value);
        }
        decimal fAmountPerHour;

        [Association, XafDisplayName("Automation rule"), ToolTip("Automation rule applied to newly created assignments"), VisibleInListView(false)]
        public AutomationRule AutomationRule
        {
            get => fAutomationRule;
            set => SetPropertyValue(nameof(AutomationRule), ref fAutomationRule, value);
        }
        AutomationRule fAutomationRule;

        [Association, XafDisplayName("Workflow"), VisibleInListView(false)]
        public Workflow Workflow
        {
            get => fWorkflow;
            set => SetPropertyValue(nameof(Workflow), ref fWorkflow, value);
        }
        Workflow fWorkflow;

        [XafDisplayName("Analysis import settings"), ToolTip("Allows to override default analysis import settings set in global application settings or customer settings."), VisibleInListView(false), Association]
        public AnalysisImportSettings AnalysisImportSettings { get => fAnalysisImportSettings; set => SetPropertyValue(nameof(AnalysisImportSettings), ref fAnalysisImportSettings, value); }
        AnalysisImportSettings fAnalysisImportSettings;

        [NonPersistent, XafDisplayName("Progress"), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false), EditorAlias("ProgressViewer"), ToolTip("Currently works only for GroupShare projects")]
        public int Progress
        {
            get
            {
                // Any status other than InWork reports 100.
                if (Status != ProjectBigStatus.InWork) return 100;
                int val;
                // With a GroupShareId the value comes from the server, and any exception becomes 0
                // so a failing call does not break the list.
                if (!GroupShareId.IsNullOrWhiteSpace())
                {
                    try
                    {
                        val = DetectGroupShareProgress();
                    }
                    catch
                    {
                        val = 0;
                    }
                }
                else
                {
                    // Without a server project, progress is the share of time elapsed from Date to
                    // Term. Example: Date 10:00, Term 20:00, now 15:00 gives 300 / 600 * 100 = 50.
                    // After the deadline it goes above 100, before Date it is negative, and it is
                    // 0 when Term is missing or not after Date.
                    if (Term != null)
                    {
                        var totalMinute = (Term.Value - Date).TotalMinutes;
                        var currentMinute = (DateTime.Now - Date).TotalMinutes;
                        if (totalMinute > 0) return (int)Math.Round(currentMinute / totalMinute * 100, MidpointRounding.AwayFromZero);
                    }
                    return 0;
                }

                return val;
            }
        }

        [NonPersistent, XafDisplayName("CAT"), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false), ImageEditor(ListViewImageEditorMode = ImageEditorMode.PictureEdit, ListViewImageEditorCustomHeight = 16, DetailViewImageEditorFixedWidth = 16, DetailViewImageEditorFixedHeight = 16, DetailViewImageEditorMode = ImageEditorMode.PictureEdit)]
        public CATTool_Short CATImage
        {
            // Checked in a fixed order: GroupShareId first, then either Trados field, then
            // MemsourceId, so a project with several IDs shows only the first match.
            get
            {
                if (!GroupShareId.IsNullOrWhiteSpace()) return CATTool_Short.GroupShare;
                else if (!TradosProjectId.IsNullOrWhiteSpace() || !TradosProjectFilePath.IsNullOrWhiteSpace()) return CATTool_Short.Trados;
                else if (!MemsourceId.IsNullOrWhiteSpace()) return CATTool_Short.Memsource;
                return CATTool_Short.Empty;
            }
        }

        [NonPersistent, VisibleInDetailView(false), VisibleInListView(true), XafDisplayName("In-work Jobs")]
        public int UndeliveredJobs
        {
            // Counts jobs whose status is PartiallyFinished, Finished or Processing.
            get { return TranslationJobCollection.Count(x => x.Status == ProjectStatus.PartiallyFinished || x.Status == ProjectStatus.Finished || x.Status == ProjectStatus.Processing); }
        }

        [NonPersistent, VisibleInDetailView(false), VisibleInListView(true), XafDisplayName("In-work assignments")]
        public int UndeliveredAssignments
        {
            // Counts assignments whose status is NotDefined or Sent.
            get { return TranslationAssignmentCollection.Count(x => x.Status == ProjectAssignmentStatus.NotDefined || x.Status == ProjectAssignmentStatus.Sent); }
        }

        [VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), XafDisplayName("To-do"), ToolTip("Checklist items not marked as completed")]
        public int UncompletedTodo
        {
            get
            {
                // Items without a priority are left out of this count, while
                // AutoCorrectProjectStatus is blocked by any uncompleted item regardless of
                // priority.
                return ChecklistItemCollection.Count(x => !x.Completed && x.Priority != ChecklistPriority.Optional);
            }
        }

        [Association("Project-TargetLanguages"), XafDisplayName("Target languages"), VisibleInDashboards(false)]
        public XPCollection<Language> TargetLanguageCollection { get { return GetCollection<Language>("TargetLanguageCollection"); } }

        /// <summary>
        /// Aggregated: checklist items belong to the project; AfterConstruction fills it from the
        /// user's default checklist.
        /// </summary>
        [Association, Aggregated, XafDisplayName("Checklist"), VisibleInDashboards(false), NonCloneable]
        public XPCollection<DocumentChecklistItem> ChecklistItemCollection { get { return GetCollection<DocumentChecklistItem>(nameof(ChecklistItemCollection)); } }

        [Association, XafDisplayName("Jobs"), NonCloneable, VisibleInDashboards(false)]
        public XPCollection<TranslationJob> TranslationJobCollection { get { return GetCollection<TranslationJob>(nameof(TranslationJobCollection)); } }

        /// <summary>
        /// Rebuilt on every read. Each job is reloaded before its details are read, and null is
        /// returned once the object is disposed.
        /// </summary>
        [XafDisplayName("Job tasks"), VisibleInDashboards(false)]
        public XPCollection<TranslationJobDetail> TranslationJobTasks
        {
            get
            {
                if (IsDisposed) return null;
                // Created over an empty list, so it holds only the objects added below and does
                // not load every job detail from the store.
                XPCollection<TranslationJobDetail> result = new XPCollection<TranslationJobDetail>(Session, new List<TranslationJobDetail>());
                foreach (var job in TranslationJobCollection)
                {
                    job.Reload();
                    foreach (var detail in job.TranslationJobDetailCollection)
                    {
                        result.Add(detail);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// On deletion, quotes are detached from the project, not deleted.
        /// </summary>
        [Association, NonCloneable, Browsable(false)]
        public XPCollection<Quote> QuotecoCollection { get { return GetCollection<Quote>(nameof(QuotecoCollection)); } }

        /// <summary>
        /// Deleted explicitly in OnDeleting along with the jobs.
        /// </summary>
        [XafDisplayName("File attachments"), VisibleInDashboards(false), Association("Attachments-Projects"), Aggregated]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>(nameof(InternalFileAttachmentCollection)); }
        }

        [XafDisplayName("Messages"), Aggregated, Association, NonCloneable]
        public XPCollection<DocumentMessage> DocumentMessageCollection { get { return GetCollection<DocumentMessage>(nameof(DocumentMessageCollection)); } }

        [XafDisplayName("Additional expenses"), VisibleInDashboards(false)]
        [Association]
        public XPCollection<Expense> ExpenseCollection { get { return GetCollection<Expense>(nameof(ExpenseCollection)); } }

        [Browsable(false), NonCloneable, VisibleInDashboards(false), Association]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection { get { return GetCollection<MailSenderMessage>(nameof(MailSenderMessageCollection)); } }

        /// <summary>
        /// Rebuilt on every read from the jobs' own assignment collections; CalculateAmounts,
        /// UndeliveredAssignments, the assignment task list, incoming invoices and mail messages
        /// all go through it.
        /// </summary>
        [XafDisplayName("Assignments"), VisibleInDashboards(false)]
        public XPCollection<TranslationAssignment> TranslationAssignmentCollection
        {
            get
            {
                XPCollection<TranslationAssignment> result = new XPCollection<TranslationAssignment>(Session, new List<TranslationAssignment>());
                // Returns the empty collection while the session is still loading objects, so job
                // collections are not walked mid-load.
                if (Session.IsObjectsLoading) return result;
                foreach (TranslationJob job in TranslationJobCollection)
                {
                    foreach (TranslationAssignment assignment in job.TranslationAssignmentCollection)
                    {
                        result.Add(assignment);
                    }
                }
                return result;
            }
        }

        [XafDisplayName("Assignment tasks"), VisibleInDashboards(false)]
        public XPCollection<TranslationAssignmentDetail> TranslationAssignmentTasks
        {
            get
            {
                if (IsDisposed) return null;
                XPCollection<TranslationAssignmentDetail> result = new XPCollection<TranslationAssignmentDetail>(Session, new List<TranslationAssignmentDetail>());
                foreach (TranslationAssignment assignment in TranslationAssignmentCollection)
                {
                    assignment.Reload();
                    foreach (TranslationAssignmentDetail detail in assignment.TranslationAssignmentDetailCollection)
                    {
                        result.Add(detail);
                    }
                }
                return result;
            }
        }

        [XafDisplayName("Outgoing invoices"), VisibleInDashboards(false)]
        public XPCollection<Invoice> InvoicesOutgoing
        {
            get
            {
                if (IsDisposed) return null;
                XPCollection<Invoice> result = new XPCollection<Invoice>(Session, new List<Invoice>());
                foreach (var job in TranslationJobCollection)
                {
                    job.Reload();
                    foreach (var invoice in job.InvoiceCollection)
                    {
                        // Checked by Id because one invoice can be linked to several jobs and must
                        // appear only once.
                        if (result.FirstOrDefault(x => x.Id == invoice.Id) == null) result.Add(invoice);
                    }
                }
                return result;
            }
        }

        [XafDisplayName("Incoming invoices"), VisibleInDashboards(false)]
        public XPCollection<InvoiceIn> InvoicesIncoming
        {
            get
            {
                if (IsDisposed) return null;
                XPCollection<InvoiceIn> result = new XPCollection<InvoiceIn>(Session, new List<InvoiceIn>());
                foreach (var assignment in TranslationAssignmentCollection)
                {
                    assignment.Reload();
                    foreach (var detail in assignment.InvoiceInDetailCollection)
                    {
                        // Walks invoice detail lines up to their parent invoice, skipping lines
                        // with no invoice and adding each invoice once by Id.
                        if (detail.Invoice != null && result.FirstOrDefault(x => x.Id == detail.Invoice.Id) == null) result.Add(detail.Invoice);
                    }
                }
                return result;
            }
        }

        [XafDisplayName("Mail messages"), VisibleInDashboards(false)]
        public XPCollection<MailSenderMessage> MailMessageCollection
        {
            get
            {
                if (IsDisposed) return null;
                // Collects the project's own messages, then each job's, then each assignment's;
                // unlike the invoice lists it does not check for repeats.
                XPCollection<MailSenderMessage> result = new XPCollection<MailSenderMessage>(Session, new List<MailSenderMessage>());
                foreach (var message in MailSenderMessageCollection)
                {
                    result.Add(message);
                }
                foreach (var job in TranslationJobCollection)
                {
                    job.Reload();
                    foreach (var message in job.MailSenderMessageCollection)
                    {
                        result.Add(message);
                    }
                }
                foreach (var assignment in TranslationAssignmentCollection)
                {
                    assignment.Reload();
                    foreach (var message in assignment.MailMessageCollection)
                    {
                        result.Add(message);
                    }
                }
                return result;
            }
        }

        public static int GetNewNumber(Session session)
        {
            // QueryInTransaction takes projects created in this session but not yet committed into
            // account. Example: stored maximum 41 and an uncommitted 42 give 43.
            return (session.QueryInTransaction<TranslationProject>().Max(x => (int?)x.DocNum) ?? 0) + 1;
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Number and date are set before UpdateFolder because the folder format uses both.
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
            if (User != null && User.DefaultFuzzyTypeSet != null) FuzzyScheme = User.DefaultFuzzyTypeSet;

            UpdateFolder();

            // Template items are copied as new objects with only contents and priority, so later
            // edits to the template do not change this project's checklist.
            if (User?.DefaultChecklistProjects != null)
            {
                foreach (ChecklistItem item in User.DefaultChecklistProjects.ChecklistItemCollection)
                {
                    DocumentChecklistItem newItem = new DocumentChecklistItem(Session);
                    newItem.Contents = item.Contents;
                    newItem.Priority = item.Priority;
                    ChecklistItemCollection.Add(newItem);
                }
            }
        }
        /// <summary>
        /// Fills Folder from the user's folder-name format: {0} and {13} DocNum, {1} Date as
        /// yyMMdd, {2} customer short name or full name, {3} field category name or field name, {4}
        /// field name, {5} and {10} ProjectName, {6} Customer.Code, {7}/{8}/{9} two-digit year,
        /// month and day, {11} four-digit year, {12} PO number or empty. Example: format "{0}_{2}",
        /// DocNum 42, NameShort "ABC" gives dir\42_ABC.
        /// </summary>
        public void UpdateFolder()
        {
            if (FolderFixed) return;
            string dir = "";
            string format = "";
            // Reads the first User directly rather than through the cached User property.
            var user = Session.Query<User>().FirstOrDefault();
            if (user != null)
            {
                dir = user.DefaultJobsDir;
                format = user.DefaultJobFolderName;
            }
            // Leaves Folder unchanged when either the base directory or the format is blank.
            if (format.IsNullOrWhiteSpace() || dir.IsNullOrWhiteSpace()) return;

            string customerWork = "";
            if (Customer != null) customerWork = Customer.NameShort;
            if (customerWork.IsNullOrWhiteSpace() && Customer != null) customerWork = Customer.Name;

            string specialWork = "";
            if (Field?.Category != null) specialWork = Field.Category.Name;
            else if (Field != null) specialWork = Field.Name;

            string fieldWork = "";
            if (Field != null) fieldWork = Field.Name;

            var projectNameWork = ProjectName;

            string PONumberWork = "";
            if (PONumber != null) PONumberWork = PONumber;

            // Any exception from formatting or combining the path, such as a placeholder index
            // above 13, clears Folder instead of propagating.
            try
            {
                Folder = Path.Combine(dir, string.Format(format, DocNum, Date.ToString("yyMMdd"), customerWork, specialWork, fieldWork,
                    ProjectName, Customer?.Code, Date.ToString("yy"), Date.ToString("MM"), Date.ToString("dd"), projectNameWork, Date.Year,
                PONumberWork, DocNum));
            }
            catch (Exception)
            {
                Folder = "";
            }
            // Replaces every doubled backslash in the result with a single one, keeping a leading
            // network-share prefix.
            Folder = Helpers.Helpers.CollapseDoubledBackslashes(Folder);
        }

        public override void DoTransactions()
        {
            base.DoTransactions();
            // Stops after the base work when the object is invalidated, so no totals are written.
            if (IsInvalidated) return;

            if (!EditTimeFixed)
            {
                // Example: jobs with 90 and 150 minutes give EditTime 4:00:00 and EditTimeMinutes
                // 240.
                var timeSpan = TranslationJobCollection.Sum(x => x.EditTime.TotalMinutes);
                EditTime = TimeSpan.FromMinutes(timeSpan);
            }
            EditTimeMinutes = EditTime.TotalMinutes;
            CalculateAmounts();
            // Guards the per-hour division; both rates are 0 when there is no work time.
            if (EditTimeMinutes > 0)
            {
                WordsPerHour = Math.Round((double)Quantity / EditTimeMinutes * 60, 2, MidpointRounding.AwayFromZero);
                AmountPerHour = Math.Round(Amount / (decimal)EditTimeMinutes * 60, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                WordsPerHour = 0;
                AmountPerHour = 0;
            }
            
            // Totals come before the status check, and the languages summary is written last.
            AutoCorrectProjectStatus();

            Languages = string.Join("; ", TargetLanguageCollection.Select(x => x.Name).Distinct());
        }

        public void AutoCorrectProjectStatus()
        {
            // Any uncompleted checklist item blocks every status change in this call.
            if (ChecklistItemCollection.Where(x => !x.Completed).Any()) return;

            // The steps below run in sequence and each one sees the status set by the previous
            // step, so one call can move a project from Quoted through to Closed. Status is only
            // ever moved forward here. With no jobs every count equals zero, so every condition
            // holds.
            var collCount = TranslationJobCollection.Count;

            // Example: jobs Finished, Sent and Processing on a Quoted project all fall in this
            // set, so it becomes InWork; the next step then fails because one job is still
            // Processing.
            if (Status == ProjectBigStatus.Quoted || Status == ProjectBigStatus.NotDefined)
            {
                if (TranslationJobCollection.Count(x => x.Status == ProjectStatus.Finished
                || x.Status == ProjectStatus.PartiallyFinished || x.Status == ProjectStatus.Processing
                || x.Status == ProjectStatus.Sent) == collCount)
                {
                    Status = ProjectBigStatus.InWork;
                }
            }

            if (Status == ProjectBigStatus.InWork)
            {
                if (TranslationJobCollection.Count(x => x.Status == ProjectStatus.Finished || x.Status == ProjectStatus.Sent) == collCount)
                {
                    Status = ProjectBigStatus.Finished;
                }
            }

            if (Status == ProjectBigStatus.Quoted || Status == ProjectBigStatus.NotDefined
                || Status == ProjectBigStatus.InWork || Status == ProjectBigStatus.Finished)
            {
                // Delivered needs every job Sent, and it also applies to projects still in Quoted
                // or NotDefined.
                if (TranslationJobCollection.Count(x => x.Status == ProjectStatus.Sent) == collCount)
                {
                    Status = ProjectBigStatus.Delivered;
                }
            }

            if (Status == ProjectBigStatus.Delivered)
            {
                // Closed needs every job marked Paid.
                if (TranslationJobCollection.Count(x => x.StatusPayment == JobStatusPayment.Paid) == collCount)
                {
                    Status = ProjectBigStatus.Closed;
                }
            }
        }

        public void CalculateAmounts()
        {
            // All sums are in base currency through AmountBase; Quantity uses the weighted job
            // volume.
            Amount = TranslationJobCollection.Sum(x => x.AmountBase);
            AmountAssigned = TranslationAssignmentCollection.Sum(x => x.AmountBase);
            AmountExpenses = ExpenseCollection.Sum(x => x.AmountBase);

            AmountMargin = Amount - AmountAssigned - AmountExpenses;
            if (Amount > 0)
            {
                AmountMarginPercentage = Math.Round(AmountMargin / Amount * 100, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                AmountMarginPercentage = 0;
            }
            Quantity = TranslationJobCollection.Sum(x => x.WeightQuantity);
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // Attachments and jobs are deleted with the project, and notifications that reference
            // it are deleted too.
            Session.Delete(InternalFileAttachmentCollection);
            Session.Delete(TranslationJobCollection);
            var notifications = Session.Query<MyNotification>().Where(x => x.TranslationProject == this).ToList();
            if (notifications.Any()) Session.Delete(notifications);
            // ToList takes a copy first, because clearing the link removes the quote from the
            // association collection being looped over.
            foreach (var item in QuotecoCollection.ToList())
            {
                item.TranslationProject = null;
            }
            // Mail messages that reference the project are unlinked, not deleted.
            foreach (var item in Session.Query<MailSenderMessage>().Where(x => x.Project == this).ToList())
            {
                item.Project = null;
            }
        }

        /// <summary>
        /// Returns 0 when no client is available, the file request fails, or there are no
        /// translatable words; otherwise the translated share, truncated. Example: 500 of 2000
        /// words gives 25, and 1999 of 2000 gives 99.
        /// </summary>
        public int DetectGroupShareProgress()
        {
            int totalWords = 0;
            int totalTranslatedWords = 0;
            var groupShareClient = HelpersGroupShare.GetGroupShareClient();
            if (!groupShareClient.Key) return 0;
             var client = (GroupShareClient)groupShareClient.Value;
            
            // Starts the async call on the default scheduler and blocks for the result, so its
            // continuations do not need the calling thread's synchronization context.
            var fac = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            IReadOnlyList<Sdl.Community.GroupShareKit.Models.Response.File> listOfFiles = null;
            try
            {
                listOfFiles = fac.StartNew(() => client.Project.GetAllFilesForProject(TradosProjectId)).Unwrap().GetAwaiter().GetResult();
            }
            catch
            {
                return 0;
            }

            if (listOfFiles != null)
            {
                // Only files with role "Translatable" that carry statistics are counted.
                totalWords = listOfFiles.Where(x => x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TotalWords);
                totalTranslatedWords = listOfFiles.Where(x => x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TranslatedWords);
                if (totalWords > 0) return (int)((decimal)totalTranslatedWords / totalWords * 100);
            }
            return 0;
        }


        /// <summary>
        /// Lets callers make bound views re-read the rebuilt job task list.
        /// </summary>
        public void UpdateJobTasks()
        {
            RaisePropertyChangedEvent("TranslationJobTasks");
        }
        /// <summary>
        /// Lets callers make bound views re-read the merged mail message list.
        /// </summary>
        public void UpdateMailMessages()
        {
            RaisePropertyChangedEvent("MailMessageCollection");
        }
    }
}

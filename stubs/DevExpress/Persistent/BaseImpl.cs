// Stand-in for DevExpress.Persistent.BaseImpl (ready-made persistent classes of the business class library): only what NorneVio calls.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl
{
    public enum OidInitializationMode { OnSaving, AfterConstruction }

    /// <summary>A persistent object with a Guid key (Oid), given when the object is constructed or first saved.</summary>
    [NonPersistent]
    public abstract class BaseObject : XPCustomObject
    {
        Guid oid = Guid.Empty;

        public static OidInitializationMode OidInitializationMode { get; set; } = OidInitializationMode.AfterConstruction;

        protected BaseObject(Session session) : base(session) { }

        [Key(true)]
        [Browsable(false)]
        public Guid Oid
        {
            get => oid;
            set => SetPropertyValue(nameof(Oid), ref oid, value);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            if (OidInitializationMode == OidInitializationMode.AfterConstruction) oid = XpoDefault.NewGuid();
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            if (oid == Guid.Empty) oid = XpoDefault.NewGuid();
        }
    }

    /// <summary>A stored file: its name and bytes.</summary>
    [DefaultProperty(nameof(FileName))]
    public class FileData : BaseObject, IFileData
    {
        string fileName = string.Empty;
        byte[] content;
        int size;

        public FileData(Session session) : base(session) { }

        [Size(260)]
        public string FileName
        {
            get => fileName;
            set => SetPropertyValue(nameof(FileName), ref fileName, value);
        }

        public int Size
        {
            get => size;
            private set => SetPropertyValue(nameof(Size), ref size, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public byte[] Content
        {
            get => content;
            set
            {
                SetPropertyValue(nameof(Content), ref content, value);
                Size = value == null ? 0 : value.Length;
            }
        }

        [NonPersistent]
        public bool IsEmpty => string.IsNullOrEmpty(FileName);

        public virtual void LoadFromStream(string fileName, Stream stream)
        {
            FileName = fileName;
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                Content = buffer.ToArray();
            }
        }

        public virtual void SaveToStream(Stream destination)
        {
            if (content != null && content.Length > 0) destination.Write(content, 0, content.Length);
            destination.Flush();
        }

        public void Clear()
        {
            Content = null;
            FileName = string.Empty;
        }

        public override string ToString() => FileName;
    }

    /// <summary>An object that owns one attached file (deleted with it).</summary>
    [FileAttachment(nameof(File))]
    public abstract class FileAttachmentBase : BaseObject
    {
        FileData file;

        protected FileAttachmentBase(Session session) : base(session) { }

        [Aggregated]
        public FileData File
        {
            get => file;
            set => SetPropertyValue(nameof(File), ref file, value);
        }
    }

    /// <summary>A resource (person, room...) that scheduler events are assigned to.</summary>
    [DefaultProperty(nameof(Caption))]
    public class Resource : BaseObject
    {
        string caption;
        int color;

        public Resource(Session session) : base(session) { }

        public string Caption
        {
            get => caption;
            set => SetPropertyValue(nameof(Caption), ref caption, value);
        }

        [Browsable(false)]
        public int Color
        {
            get => color;
            set => SetPropertyValue(nameof(Color), ref color, value);
        }

        [Association("Event-Resource")]
        public XPCollection<Event> Events => GetCollection<Event>(nameof(Events));

        public object Id => Oid;
    }

    /// <summary>A scheduler appointment.</summary>
    [DefaultProperty(nameof(Subject))]
    public class Event : BaseObject, IEvent
    {
        string subject;
        string description;
        DateTime startOn;
        DateTime endOn;
        bool allDay;
        string location;
        int label;
        int status;
        int type;
        string resourceId;
        string recurrenceInfoXml;

        public Event(Session session) : base(session) { }

        [Size(250)]
        public string Subject
        {
            get => subject;
            set => SetPropertyValue(nameof(Subject), ref subject, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get => description;
            set => SetPropertyValue(nameof(Description), ref description, value);
        }

        public DateTime StartOn
        {
            get => startOn;
            set => SetPropertyValue(nameof(StartOn), ref startOn, value);
        }

        public DateTime EndOn
        {
            get => endOn;
            set => SetPropertyValue(nameof(EndOn), ref endOn, value);
        }

        public bool AllDay
        {
            get => allDay;
            set => SetPropertyValue(nameof(AllDay), ref allDay, value);
        }

        public string Location
        {
            get => location;
            set => SetPropertyValue(nameof(Location), ref location, value);
        }

        public int Label
        {
            get => label;
            set => SetPropertyValue(nameof(Label), ref label, value);
        }

        public int Status
        {
            get => status;
            set => SetPropertyValue(nameof(Status), ref status, value);
        }

        [Browsable(false)]
        public int Type
        {
            get => type;
            set => SetPropertyValue(nameof(Type), ref type, value);
        }

        /// <summary>
        /// In this stub ResourceId and the Resources collection are stored independently and never
        /// synced; the real Event rewrites ResourceId from Resources and refills Resources from
        /// ResourceId.
        /// </summary>
        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public string ResourceId
        {
            get => resourceId;
            set => SetPropertyValue(nameof(ResourceId), ref resourceId, value);
        }

        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public string RecurrenceInfoXml
        {
            get => recurrenceInfoXml;
            set => SetPropertyValue(nameof(RecurrenceInfoXml), ref recurrenceInfoXml, value);
        }

        [Association("Event-Resource")]
        public XPCollection<Resource> Resources => GetCollection<Resource>(nameof(Resources));

        [Browsable(false)]
        public object AppointmentId => Oid;

        /// <summary>True when one of the named properties was changed on this stored event since it was loaded or last committed.</summary>
        protected bool Customized(params string[] propertyNames)
        {
            return propertyNames.Any(name => Session.IsPropertyModified(this, name));
        }
    }

    /// <summary>A stored dashboard layout.</summary>
    [DefaultProperty(nameof(Title))]
    public class DashboardData : BaseObject, IDashboardData
    {
        string title;
        string content;
        bool synchronizeTitle = true;

        public DashboardData(Session session) : base(session) { }

        public string Title
        {
            get => title;
            set => SetPropertyValue(nameof(Title), ref title, value);
        }

        [Size(SizeAttribute.Unlimited)]
        [Browsable(false)]
        public string Content
        {
            get => content;
            set => SetPropertyValue(nameof(Content), ref content, value);
        }

        public bool SynchronizeTitle
        {
            get => synchronizeTitle;
            set => SetPropertyValue(nameof(SynchronizeTitle), ref synchronizeTitle, value);
        }
    }

    /// <summary>A stored report: its layout bytes, its data type and, for a predefined report, the report class.</summary>
    [DefaultProperty(nameof(DisplayName))]
    public class ReportDataV2 : BaseObject, DevExpress.ExpressApp.ReportsV2.IReportDataV2
    {
        string displayName;
        byte[] content;
        string dataTypeName;
        string predefinedReportTypeName;
        bool isInplaceReport;
        string parametersObjectTypeName;

        public ReportDataV2(Session session) : base(session) { }

        public ReportDataV2(Session session, Type dataType) : base(session)
        {
            DataType = dataType;
        }

        public string DisplayName
        {
            get => displayName;
            set => SetPropertyValue(nameof(DisplayName), ref displayName, value);
        }

        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public byte[] Content
        {
            get => content;
            set => SetPropertyValue(nameof(Content), ref content, value);
        }

        [Browsable(false)]
        public string DataTypeName
        {
            get => dataTypeName;
            set => SetPropertyValue(nameof(DataTypeName), ref dataTypeName, value);
        }

        [NonPersistent]
        public Type DataType
        {
            get => FindType(dataTypeName);
            set => DataTypeName = value?.FullName;
        }

        [Browsable(false)]
        public string PredefinedReportTypeName
        {
            get => predefinedReportTypeName;
            set
            {
                SetPropertyValue(nameof(PredefinedReportTypeName), ref predefinedReportTypeName, value);
                RaisePropertyChangedEvent(nameof(IsPredefined));
            }
        }

        [NonPersistent]
        [Browsable(false)]
        public Type PredefinedReportType
        {
            get => FindType(predefinedReportTypeName);
            set => PredefinedReportTypeName = value?.AssemblyQualifiedName;
        }

        [NonPersistent]
        public bool IsPredefined => !string.IsNullOrEmpty(predefinedReportTypeName);

        public bool IsInplaceReport
        {
            get => isInplaceReport;
            set => SetPropertyValue(nameof(IsInplaceReport), ref isInplaceReport, value);
        }

        [Browsable(false)]
        public string ParametersObjectTypeName
        {
            get => parametersObjectTypeName;
            set => SetPropertyValue(nameof(ParametersObjectTypeName), ref parametersObjectTypeName, value);
        }

        internal static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            return Type.GetType(typeName, false)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
        }
    }

    /// <summary>A user's (or the shared) model differences, stored per aspect (language).</summary>
    public class ModelDifference : BaseObject
    {
        string userId;
        string contextId;
        int version;
        string userName;

        public ModelDifference(Session session) : base(session) { }

        [Browsable(false)]
        public string UserId
        {
            get => userId;
            set => SetPropertyValue(nameof(UserId), ref userId, value);
        }

        public string UserName
        {
            get => userName;
            set => SetPropertyValue(nameof(UserName), ref userName, value);
        }

        public string ContextId
        {
            get => contextId;
            set => SetPropertyValue(nameof(ContextId), ref contextId, value);
        }

        public int Version
        {
            get => version;
            set => SetPropertyValue(nameof(Version), ref version, value);
        }

        [Association("ModelDifference-Aspects"), Aggregated]
        public XPCollection<ModelDifferenceAspect> Aspects => GetCollection<ModelDifferenceAspect>(nameof(Aspects));
    }

    public class ModelDifferenceAspect : BaseObject
    {
        string name;
        string xml;
        ModelDifference owner;

        public ModelDifferenceAspect(Session session) : base(session) { }

        public string Name
        {
            get => name;
            set => SetPropertyValue(nameof(Name), ref name, value);
        }

        [Size(SizeAttribute.Unlimited)]
        public string Xml
        {
            get => xml;
            set => SetPropertyValue(nameof(Xml), ref xml, value);
        }

        [Association("ModelDifference-Aspects")]
        public ModelDifference Owner
        {
            get => owner;
            set => SetPropertyValue(nameof(Owner), ref owner, value);
        }
    }

    /// <summary>A stored pivot/chart analysis of a class of objects.</summary>
    [DefaultProperty(nameof(Name))]
    public class Analysis : BaseObject
    {
        string name;
        string criteria;
        string objectTypeName;
        byte[] pivotGridSettingsContent;
        byte[] chartSettingsContent;

        public Analysis(Session session) : base(session) { }

        public string Name
        {
            get => name;
            set => SetPropertyValue(nameof(Name), ref name, value);
        }

        [Size(SizeAttribute.Unlimited)]
        [CriteriaOptions(nameof(DataType))]
        public string Criteria
        {
            get => criteria;
            set => SetPropertyValue(nameof(Criteria), ref criteria, value);
        }

        [Browsable(false)]
        public string ObjectTypeName
        {
            get => objectTypeName;
            set => SetPropertyValue(nameof(ObjectTypeName), ref objectTypeName, value);
        }

        [NonPersistent]
        public Type DataType
        {
            get => ReportDataV2.FindType(objectTypeName);
            set => ObjectTypeName = value?.FullName;
        }

        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public byte[] PivotGridSettingsContent
        {
            get => pivotGridSettingsContent;
            set => SetPropertyValue(nameof(PivotGridSettingsContent), ref pivotGridSettingsContent, value);
        }

        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public byte[] ChartSettingsContent
        {
            get => chartSettingsContent;
            set => SetPropertyValue(nameof(ChartSettingsContent), ref chartSettingsContent, value);
        }
    }
}

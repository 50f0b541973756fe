/*
 * Parameter form for creating a project on a GroupShare server: the user picks a template and an
 * organization and enters a project name. The two pick lists are built lazily the first time XAF
 * reads them. Each one gets a client from the helper, blocks on the async GroupShareKit call, and
 * wraps every result in a non-persistent object created in the linked object space. Template and
 * Organization lookups bind to those lists, so XAF must set the object space before either list is
 * read. Once built, a list is cached for the life of the instance.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;


namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DevExpress.ExpressApp.DC.DomainComponent]
    [XafDisplayName("Project creation parameters")]
    [DefaultProperty("Template")]
    public class NPGroupShareProjectCreateParameters : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;
        /// <summary>
        /// A null field here means the list has not been loaded yet. After the first read the list
        /// is never null again.
        /// </summary>
        private IList<NPTradosTemplate> templateList;
        private IList<NPTradosOrganisation> organizationList;
        private NPTradosTemplate fTemplate;
        private NPTradosOrganisation fOrganization;
        private string fProjectName;

        /// <summary>
        /// Key of this non-persistent object, hidden from views.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        #region OnPropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public NPGroupShareProjectCreateParameters()
        {
        }

        #region Lists

        /// <summary>
        /// Hidden in the detail view. It exists only to feed the Template lookup.
        /// </summary>
        [VisibleInDetailView(false)]
        public IList<NPTradosTemplate> TemplateList
        {
            get
            {
                // The empty list is cached before anything can fail. If the client is unavailable
                // or the call throws, later reads return this empty list and do not try the server
                // again.
                if (templateList == null)
                {
                    templateList = new List<NPTradosTemplate>();
                    // The helper's result carries a success flag in Key and the client in Value.
                    var gs = NorneVio.Module.Helpers.Trados.HelpersGroupShare.GetGroupShareClient();
                    if (!gs.Key)
                        return templateList;
                    var groupShareClient = (Sdl.Community.GroupShareKit.GroupShareClient)gs.Value;
                    TaskFactory taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
                    // StartNew runs the call on the default thread-pool scheduler. Unwrap turns
                    // the resulting Task<Task<T>> into the inner task.
                    var task = taskFactory.StartNew(() => groupShareClient.Project.GetAllTemplates()).Unwrap().GetAwaiter();
                    // GetResult blocks the calling thread until the templates arrive. A failure is
                    // rethrown as the original exception, not an AggregateException.
                    var projectTemplates = task.GetResult();

                    // Gives each wrapper a local sequential ID: three templates get 1, 2 and 3.
                    // The server's own identifier goes into TemplateId.
                    int i = 1;
                    foreach (var projectTemplate in projectTemplates)
                    {
                        // Needs objectSpace to be linked already, otherwise this throws a
                        // NullReferenceException.
                        NPTradosTemplate wrapper = objectSpace.CreateObject<NPTradosTemplate>();
                        wrapper.Name = projectTemplate.Name;
                        wrapper.ID = i++;
                        wrapper.TemplateId = projectTemplate.Id;
                        wrapper.Description = projectTemplate.Description;
                        templateList.Add(wrapper);
                    }
                }
                return templateList;
            }
        }

        /// <summary>
        /// Hidden in the detail view. It feeds only the Organization lookup.
        /// </summary>
        [VisibleInDetailView(false)]
        public IList<NPTradosOrganisation> OrganizationList
        {
            get
            {
                // Uses the same caching as TemplateList: an empty list stored on failure stays in
                // place for the life of the instance.
                if (organizationList == null)
                {
                    organizationList = new List<NPTradosOrganisation>();
                    var gs = NorneVio.Module.Helpers.Trados.HelpersGroupShare.GetGroupShareClient();
                    if (!gs.Key)
                        return organizationList;
                    var groupShareClient = (Sdl.Community.GroupShareKit.GroupShareClient)gs.Value;
                    TaskFactory taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
                    // Blocks in the same way as the template load, with the request built by
                    // OrganizationRequest(true).
                    var task = taskFactory.StartNew(() => groupShareClient.Organization.GetAll(new Sdl.Community.GroupShareKit.Clients.OrganizationRequest(true))).Unwrap().GetAwaiter();
                    var organizations = task.GetResult();

                    int i = 1;
                    foreach (var organization in organizations)
                    {
                        NPTradosOrganisation wrapper = objectSpace.CreateObject<NPTradosOrganisation>();
                        wrapper.Name = organization.Name;
                        wrapper.ID = i++;
                        wrapper.Path = organization.Path;
                        // UniqueId is stored as a string in OrgId.
                        wrapper.OrgId = organization.UniqueId.ToString();
                        organizationList.Add(wrapper);
                    }
                }
                return organizationList;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The lookup offers only TemplateList entries, so reading it triggers the first server
        /// call. RuleRequiredField rejects saving with no template, and ImmediatePostData posts the
        /// choice at once.
        /// </summary>
        [DataSourceProperty("TemplateList"), ImmediatePostData()]
        [EditorAlias("LookupProperty"), RuleRequiredField()]
        public NPTradosTemplate Template
        {
            get { return fTemplate; }
            set { fTemplate = value; OnPropertyChanged("Template"); }
        }

        /// <summary>
        /// Same setup as Template, but drawing on OrganizationList. An organization is required.
        /// </summary>
        [DataSourceProperty("OrganizationList"), ImmediatePostData()]
        [EditorAlias("LookupProperty"), RuleRequiredField()]
        public NPTradosOrganisation Organization
        {
            get { return fOrganization; }
            set { fOrganization = value; OnPropertyChanged("Organization"); }
        }

        /// <summary>
        /// No validation rule, so the name can be null or empty.
        /// </summary>
        [XafDisplayName("Project name")]
        public string ProjectName
        {
            get { return fProjectName; }
            set { fProjectName = value; OnPropertyChanged("ProjectName"); }
        }
        #endregion

        #region IXafEntityObject
        /// <summary>
        /// The hooks do nothing. The lists are loaded only on first access, not at creation.
        /// </summary>
        public void OnCreated()
        {
        }

        public void OnLoaded()
        {
        }

        public void OnSaving()
        {
        }
        #endregion

        #region ObjectSpace

        /// <summary>
        /// Set by XAF. Both list getters depend on this value being present before they first run.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
    }
}

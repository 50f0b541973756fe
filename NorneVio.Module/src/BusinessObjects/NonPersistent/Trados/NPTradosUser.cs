/*
 * Holds a server user's details for entry in an XAF view, in memory only. The Organization lookup
 * takes its choices from OrganizationList. On its first read, OrganizationList fetches every
 * organisation from the server, wraps each one in an NPTradosOrganisation created in the linked
 * object space, and caches the result. The object space must therefore be set through
 * IObjectSpaceLink before that first read. Every setter raises PropertyChanged with its property
 * name so bound editors refresh. The IXafEntityObject hooks do nothing.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Data;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Clients;


namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent]
    [ImageName("BO_User")]
    [XafDisplayName("User")]
    public class NPTradosUser : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private System.Collections.Generic.IList<NPTradosOrganisation> organizationList;

        /// <summary>
        /// Does nothing when no handler is subscribed, so setting a property before the object is
        /// bound is harmless.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public NPTradosUser()
        {
            // Roles starts as an empty list that the view can add to. The setter on Roles can
            // still replace it.
            Roles = new BindingList<NPTradosRole>();
        }

        [VisibleInDetailView(false)]
        public System.Collections.Generic.IList<NPTradosOrganisation> OrganizationList
        {
            get
            {
                // The list is assigned before the fetch. Once set, later reads never call the
                // server again, even when no client was available, and they return whatever the
                // first read produced.
                if (organizationList == null)
                {
                    organizationList= new System.Collections.Generic.List<NPTradosOrganisation>();
                    var c = HelpersGroupShare.GetGroupShareClient();
                    // When the helper's Key is false, no client is used and the empty list is
                    // returned and kept.
                    if(!c.Key)return organizationList;
                    var client = (Sdl.Community.GroupShareKit.GroupShareClient)c.Value;
                    // The server call runs on the default thread-pool scheduler, and the getter
                    // blocks until it finishes. Its continuations therefore never need the
                    // caller's thread, which is blocked in GetResult. Unwrap turns the task that
                    // returns a task into the organisation list itself.
                    var taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
                    var res = taskFactory.StartNew(() => client.Organization.GetAll(new OrganizationRequest(false))).Unwrap().GetAwaiter().GetResult();
                    // The local ID is the 1-based position in the server's response: three
                    // organisations get IDs 1, 2 and 3. The server's own identity is kept in OrgId
                    // as the text of UniqueId.
                    int i = 1;
                    foreach (Sdl.Community.GroupShareKit.Models.Response.Organization item in res)
                    {
                        // The wrapper is created through objectSpace, so this throws if the object
                        // space was never linked.
                        var wrapper = objectSpace.CreateObject<NPTradosOrganisation>();
                        wrapper.Name = item.Name;
                        wrapper.ID = i;
                        wrapper.Path = item.Path;
                        wrapper.OrgId = item.UniqueId.ToString();
                        organizationList.Add(wrapper);
                        i++;
                    }

                    

                }

                return organizationList;
            }
        }

        /// <summary>
        /// Hidden key used by XAF to tell instances apart. Nothing in this class sets it.
        /// </summary>
        [Browsable(false)]
        [Key]
        public int ID { get; set; }
        
        /// <summary>
        /// The editor is a lookup over OrganizationList and is required. The value must be one of
        /// the cached wrappers.
        /// </summary>
        [XafDisplayName("Organization")]
        [VisibleInListView(false)]
        [RuleRequiredField()]
        [DataSourceProperty("OrganizationList")]
        [EditorAlias("LookupProperty")]
        public NPTradosOrganisation Organization
        {
            get { return fOrganization; }
            set { fOrganization = value; OnPropertyChanged("Organization"); }
        }
        private NPTradosOrganisation fOrganization;
        
        
        [Browsable(false)]
        public string UserId
        {
            get { return fUserId; }
            set { fUserId = value; OnPropertyChanged("UserId"); }
        }
        private string fUserId;
        
        [XafDisplayName("User name")]
        [RuleRequiredField()]
        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged("Name"); }
        }
        private string fName;
        
        [XafDisplayName("Display name")]
        [RuleRequiredField()]
        public string DisplayName
        {
            get { return fDisplayName; }
            set { fDisplayName = value; OnPropertyChanged("DisplayName"); }
        }
        private string fDisplayName;
        
        [XafDisplayName("Password")]
        [VisibleInListView(false)]
        [RuleRequiredField()]
        public string Password
        {
            get { return fPassword; }
            set { fPassword = value; OnPropertyChanged("Password"); }
        }
        private string fPassword;
        
        [XafDisplayName("Description")]
        [VisibleInListView(false)]
        public string Description
        {
            get { return fDescription; }
            set { fDescription = value; OnPropertyChanged("Description"); }
        }
        private string fDescription;
        
        [XafDisplayName("E-mail")]
        [RuleRequiredField()]
        public string EmailAddress
        {
            get { return fEmailAddress; }
            set { fEmailAddress = value; OnPropertyChanged("EmailAddress"); }
        }
        private string fEmailAddress;
        
        [XafDisplayName("Phone")]
        public string PhoneNumber
        {
            get { return fPhoneNumber; }
            set { fPhoneNumber = value; OnPropertyChanged("PhoneNumber"); }
        }
        private string fPhoneNumber;
        
        public BindingList<NPTradosRole> Roles { get; set; }

        void IXafEntityObject.OnCreated()
        {
            // nothing
        }
        void IXafEntityObject.OnLoaded()
        {
            // nothing
        }
        void IXafEntityObject.OnSaving()
        {
            // nothing
        }
        /// <summary>
        /// The object space is stored here and read by OrganizationList to create organisation
        /// objects.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;

    }
}

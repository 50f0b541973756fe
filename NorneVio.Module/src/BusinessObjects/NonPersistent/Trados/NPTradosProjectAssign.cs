/*
 * Backs a form that moves a project's files to a new phase and suggests contractors for each file.
 * Phases lazily loads the project's phases from the server using ProjectId, and feeds the Phase
 * lookup. Choosing a phase runs the Phase setter straight away. The setter clears every file's
 * suggested contractors and refills them from the file's translation job assignments whose working
 * type matches the one set for that phase on the first User record. ProjectId, Files and the
 * object space link must all be in place before the phases are read or a phase is picked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers.Trados;
using DevExpress.DataProcessing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Models.Enums;
using Sdl.Community.GroupShareKit.Models.Response;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent, ImageName("logo.trados")]
    [XafDisplayName("Trados project assignment")]
    public class NPTradosProjectAssign : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private NPTradosPhase fPhase;
        private string fComment;
        
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public NPTradosProjectAssign()
        {
            Files = new BindingList<NPTradosProjectAssignFile>();
        }
        
        [Browsable(false)]
        [Key]
        public int ID { get; set; }

        [Browsable(false)]
        public string ProjectId { get; set; }
        
        [Browsable(false)]
        public TranslationProject TranslationProject { get; set; }
        
        [XafDisplayName("New phase")]
        [RuleRequiredField]
        [ImmediatePostData]
        [EditorAlias("LookupProperty")]
        [DataSourceProperty("Phases")]
        public NPTradosPhase Phase
        {
            // ImmediatePostData makes the editor commit the choice at once, so the suggestions
            // update as soon as a phase is picked.
            get { return fPhase; }
            set
            {
                fPhase = value;
                OnPropertyChanged("Phase");
                // Setting null leaves the existing suggestions untouched.
                if(value != null)
                {
                    // The old suggestions are cleared first, so every early exit below leaves all
                    // files with empty suggestion lists.
                    foreach (var item in Files)
                    {
                        item.AssignedUsersNew.Clear();
                    }
                    
                
                    // The working type for each phase comes from the first User record only. With
                    // no User, the lists stay cleared.
                    var user = objectSpace.GetObjects<User>().FirstOrDefault();

                    NorneVio.Module.BusinessObjects.Spr.WorkingType wt = null;
                    if (user != null)
                    {
                        // Lists the phases a file may currently be in to get suggestions, which
                        // are the phases before the target. For example, target "Review" accepts
                        // files in "Preparation" or "Translation".
                        var lstPhase = new List<string>();
                        if (value.Name == "Translation")
                        {
                            wt = user.SDLGroupShareWorkTypeTranslation;
                            lstPhase.Add("Preparation");
                        }
                        else if (value.Name == "Review")
                        {
                            wt = user.SDLGroupShareWorkTypeReview;
                            lstPhase.Add("Preparation");
                            lstPhase.Add("Translation");
                        }
                        if (value.Name == "Finalization")
                        {
                            wt = user.SDLGroupShareWorkTypeFinalization;
                            lstPhase.Add("Preparation");
                            lstPhase.Add("Translation");
                            lstPhase.Add("Review");
                        }

                        // Any phase name other than the three checked, or a phase whose working
                        // type is not set on the user, ends here with no suggestions.
                        if (wt == null)
                        {
                            return;
                        }
                        foreach (var file in Files)
                        {
                            // A file qualifies only if it has a job with at least one assignment
                            // and its current phase text is in lstPhase.
                            if (file.TranslationJob != null && file.TranslationJob.TranslationAssignmentCollection.Any() && lstPhase.Contains(file.Phase))
                            {
                                var lst = new List<Spr.Contractor>();
                                foreach (var assignment in file.TranslationJob.TranslationAssignmentCollection.Where(
                                    x =>
                                    x.Contractor != null))
                                {
                                    // An assignment counts when any of its details has the target
                                    // working type, matched by Id.
                                    if (assignment.TranslationAssignmentDetailCollection.Any(x =>
                                            x.WorkingType != null && x.WorkingType.Id == wt.Id))
                                    {
                                        // Removes duplicates by contractor Id. A contractor with
                                        // two matching assignments is suggested once.
                                        if (lst.FirstOrDefault(x => x.Id == assignment.Contractor.Id) == null)
                                            lst.Add(assignment.Contractor);
                                    }
                                }


                                file.AssignedUsersNew.AddRange(lst);
                            }
                        }


                    }

                    
                }
            }
        }
        
        [XafDisplayName("Comment for changes being made")]
        public string Comment
        {
            get { return fComment; }
            set { fComment = value; OnPropertyChanged("Comment"); }
        }
        /// <summary>
        /// Cache for Phases. It is filled only after a successful fetch.
        /// </summary>
        private BindingList<NPTradosPhase> fPhases;
        [VisibleInDetailView(false)]
        public BindingList<NPTradosPhase> Phases
        {
            get
            {
                if (fPhases == null)
                {
                    var c=HelpersGroupShare.GetGroupShareClient();
                  // Without a client, a fresh empty list is returned and not cached, so the next
                  // read tries the server again.
                  if(!c.Key)return new BindingList<NPTradosPhase>();
                  var client = (GroupShareClient)c.Value;
                    // The server call runs on the thread pool and the getter blocks on it, which
                    // keeps its continuations off the blocked caller's thread. ProjectId must
                    // already be set.
                    var taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
                    var res = taskFactory.StartNew(() => client.Project.GetAllPhasesForProject(ProjectId)).Unwrap().GetAwaiter().GetResult();
                    fPhases = new BindingList<NPTradosPhase>();
                    // ID is the 1-based position in the server's order. PhaseId keeps the server's
                    // project phase id.
                    int i = 1;
                    foreach (var item in res)
                    {
                        fPhases.Add(new NPTradosPhase() {Name = item.Name,ID= i,Order=item.Order, Description = item.Description, PhaseId = item.ProjectPhaseId});
                        i++;
                    }
                }

                return fPhases;
            }
        }

        /// <summary>
        /// Starts empty from the constructor and is filled by whoever opens the form. The Phase
        /// setter walks this list.
        /// </summary>
        [XafDisplayName("Files")]
        public BindingList<NPTradosProjectAssignFile> Files { get; set; }
        
        #region IXafEntityObject Members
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
            //nothing
        }
        #endregion

        #region IObjectSpaceLink Members
        /// <summary>
        /// The object space is stored here. The Phase setter reads User records through it.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

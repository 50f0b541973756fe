/*
 * Forms one row of the assignment form for a single project file. It holds the file's server id,
 * its current phase and users as text, the translation job linked to the file, and a list of
 * suggested contractors for the new phase. The constructor creates that list and subscribes to its
 * ListChanged event. Each addition, removal or clear then raises PropertyChanged for
 * AssignedUsersNewStr, so the computed "New users" column redraws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers.Trados;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

using UserDetails = Sdl.Community.GroupShareKit.Models.Response.UserDetails;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [XafDisplayName("Project file")]
    [DomainComponent]
    public class NPTradosProjectAssignFile : INotifyPropertyChanged
    {
        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public NPTradosProjectAssignFile()
        {
            AssignedUsersNew = new BindingList<Contractor>();
            // The handler is attached only to the list created here. A list assigned later through
            // the setter is not watched.
            AssignedUsersNew.ListChanged += AssignedUsersNew_ListChanged;
        }


        [Browsable(false)]
        [Key]
        public int ID { get; set; }

        [Browsable(false)]
        public string FileId { get; set; }
        
        [XafDisplayName("File name")]
        public string Name { get; set; }
        
        public string Language { get; set; }

        [XafDisplayName("Due date")]
        public DateTime? DueDate { get; set; }


        /// <summary>
        /// Plain text that NPTradosProjectAssign matches against phase names to decide whether the
        /// file gets suggestions.
        /// </summary>
        [XafDisplayName("Current phase")]
        public string Phase { get; set; }


        [XafDisplayName("Current users")]
        public string AssignedUsers { get; set; }

        [Browsable(false)]
        public List<UserDetails> AssignedUsersList { get; set; }

        [Browsable(false)]
        public TranslationJob TranslationJob { get; set; }

        [Browsable(false)]
        public BindingList<Contractor> AssignedUsersNew { get; set; }
        
        [XafDisplayName("New users")]
        public string AssignedUsersNewStr
        {
            // Puts one contractor's FullName per line. Two contractors give two lines, and an
            // empty list gives an empty string.
            get { 
                return string.Join(Environment.NewLine, AssignedUsersNew.Select(x => x.FullName).ToList());
            }
        }

        private void AssignedUsersNew_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("AssignedUsersNewStr");
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}

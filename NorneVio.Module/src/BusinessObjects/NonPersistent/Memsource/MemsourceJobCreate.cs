/*
 * Collects the settings for creating one job: deadline, target languages, an optional contractor,
 * notification and analysis choices, a mail template and the file to upload. Only Contractor and
 * NotifyVendor raise PropertyChanged, so only changes to them reach listeners; the other
 * properties are plain auto-properties. The file name and bytes are hidden and excluded from JSON.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Job")]
    public class MemsourceJobCreate: INotifyPropertyChanged
    {
        public MemsourceJobCreate()
        {
            
        }
        [Browsable(false), Key, JsonIgnore]
        public int ID { get; set; }
        /// <summary>
        /// Non-nullable, so an unset deadline is DateTime.MinValue rather than null.
        /// </summary>
        [XafDisplayName("Deadline")]
        public DateTime Deadline { get; set; }
        [Browsable(false)]
        public string[] TargetLanguage { get; set; }
        /// <summary>
        /// Kept apart from TargetLanguage and never serialized; this class does not convert between
        /// the semicolon-separated text and the array.
        /// </summary>
        [XafDisplayName("Target language"), ToolTip("Semicolon-separated list of language codes"), JsonIgnore]
        public string TargetLanguageEditable { get; set; }
        [XafDisplayName("Contractor"), ToolTip("Assigned vendor. Leave empty to create a job without assigning a vendor. When selected, translation assignment will be created automatically after creating a job.")]
        Contractor fContractor;
        public Contractor Contractor { 
            get {
                return fContractor;
            } 
            set {
                fContractor = value;
                OnPropertyChanged(nameof(Contractor));
        } }

        [XafDisplayName("Create and import analysis")]
        public bool CreateAnalysis { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        bool fNotifyVendor;
        [XafDisplayName("Notify assigned linguist")]
        public bool NotifyVendor {
            get
            {
                return fNotifyVendor;
            }
            set
            {
                fNotifyVendor = value;
                OnPropertyChanged(nameof(NotifyVendor));
            } }

        [XafDisplayName("Email template"), EditorAlias("LookupProperty")]
        public MemsourceMailTemplate MailTemplate { get; set; }
        [Browsable(false), JsonIgnore]
        public string FileName { get; set; }
        /// <summary>
        /// Raw file bytes held in memory for upload; JsonIgnore keeps them out of any serialized
        /// job.
        /// </summary>
        [Browsable(false), JsonIgnore]
        public byte[] FileContents { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Carries one project template from the platform with its source and target language codes. It
 * adds two screen-only views of the targets that JSON serialization skips.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Project template")]
    public class MemsourceProjectTemplate
    {
        /// <summary>
        /// Starts the Language list empty so the detail-view editor always has a collection to
        /// bind.
        /// </summary>
        public MemsourceProjectTemplate()
        {
            TargetLangsList = new List<Language>();
        }
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Name")]
        public string templateName { get; set; }
        [XafDisplayName("Source language")]
        public string sourceLang { get; set; }
        [Browsable(false)]
        public List<string> targetLangs { get; set; }
        [XafDisplayName("Target languages"), VisibleInDetailView(false), JsonIgnore]
        public string TargetLangsStr 
        {
            get
            {
                // Joins codes with a comma and a space, so ["de", "fr"] shows as "de, fr"; a null
                // or empty list shows as an empty string.
                if (targetLangs != null && targetLangs.Any())
                {
                    return string.Join(", ", targetLangs);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        [XafDisplayName("Target languages"), JsonIgnore]
        public List<Language> TargetLangsList { get; set; }
    }
}

/*
 * Carries one translation memory as exchanged with the platform, with its language codes, client,
 * domain, subdomain and note. Each language field has a JsonIgnore twin for editing:
 * sourceLangEdit and targetLangsEdit hold Language objects. Nothing in this class copies values
 * between the code strings and those objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Newtonsoft.Json;
using KeyAttribute = DevExpress.ExpressApp.Data.KeyAttribute;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDefaultProperty("name"), XafDisplayName("Translation memory")]
    public class MemsourceTranslationMemory
    {
        /// <summary>
        /// Local integer ID for XAF, excluded from JSON; the platform's own identifier is the
        /// string id below.
        /// </summary>
        [Browsable(false), Key, JsonIgnore]
        public int ID { get; set; }
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Name")]
        public string name { get; set; }
        [XafDisplayName("Source language")]
        public string sourceLang { get; set; }
        [XafDisplayName("Source language"), JsonIgnore]
        public Language sourceLangEdit { get; set; }
        [Browsable(false)]
        public List<string> targetLangs { get; set; }
        /// <summary>
        /// XPO collection edited with a checked list. It starts null, and this class never creates
        /// it.
        /// </summary>
        [XafDisplayName("Target languages"), EditorAlias("CheckedListEditor"), JsonIgnore]
        public XPCollection<Language> targetLangsEdit { get; set; }
        [XafDisplayName("Target languages"), JsonIgnore, VisibleInDetailView(false)]
        public string targetLangsStr 
        { 
            get 
            { 
                // Same join as the project template: ["en", "de"] gives "en, de", and a null or
                // empty list gives an empty string.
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
        [XafDisplayName("Client")]
        public MemsourceClient client { get; set; }
        [XafDisplayName("Domain")]
        public MemsourceDomain domain { get; set; }
        [XafDisplayName("Subdomain")]
        public MemsourceSubDomain subDomain { get; set; }
        [XafDisplayName("Note")]
        public string note { get; set; }
    }
}

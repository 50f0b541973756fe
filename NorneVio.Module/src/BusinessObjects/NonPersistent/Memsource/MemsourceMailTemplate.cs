/*
 * Carries one mail template with its subject, body text and copy addresses. It is shown by name in
 * lookups such as the job form's email template picker.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, DefaultProperty("name"), XafDisplayName("Mail template")]
    public class MemsourceMailTemplate
    {
        [Browsable(false), Key]
        public string id { get; set; }
        [XafDisplayName("Name")]
        public string name { get; set; }
        [XafDisplayName("Subject")]
        public string subject { get; set; }
        [XafDisplayName("Type")]
        public string type { get; set; }
        /// <summary>
        /// Labelled Text on screen but named body, the name Newtonsoft.Json writes and reads, so
        /// renaming it changes the JSON field.
        /// </summary>
        [XafDisplayName("Text")]
        public string body { get; set; }
        [XafDisplayName("CC")]
        public string ccAddress { get; set; }
        [XafDisplayName("BCC")]
        public string bccAddress { get; set; }
    }
}

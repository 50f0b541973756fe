/*
 * Carries the text for a yes/no confirmation dialog. The object holds only the message and has no
 * field for the answer.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Dialog")]
    public class DialogYesNo
    {
        public DialogYesNo() { }

        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        /// <summary>
        /// Shown as a read-only label: AllowEdit is off and the uneditable label editor is used, so
        /// the user can read the text but not change it.
        /// </summary>
        [ModelDefault("AllowEdit", "False")]
        [EditorAlias(EditorAliases.UneditableLabel)]
        public string ConfirmationMessage { get; set; }
    }
}

/*
 * Defines a reusable message template: subject, rich text, a read-notification default, notes and
 * an optional message type for which it serves as default. MailSenderMessage.ApplyTemplate copies
 * Subject, Text and IncludeReadNotificationRequest into a message. Automation rules point at
 * templates, and a template cannot be deleted while any rule still references it.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// InvertResult turns the referenced check into a must-not-be-referenced rule for the Delete
    /// context, and InTransaction evaluation also counts uncommitted AutomationRule changes in the
    /// current session.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [RuleIsReferenced("IsRef.MessageTemplate.AutomationRule", DefaultContexts.Delete, typeof(AutomationRule), "MessageTemplate", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class MessageTemplate : EntityBaseSpr
    {
        public MessageTemplate(Session session) : base(session) { }

        /// <summary>
        /// Hidden back-reference to the automation rules that use this template.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<AutomationRule> AutomationRuleCollection
        {
            get { return GetCollection<AutomationRule>(nameof(AutomationRuleCollection)); }
        }

        private string fSubject;
        [Size(500), XafDisplayName("Subject"), ToolTip("Parameters are supported as in message text")]
        public string Subject
        {
            get { return fSubject; }
            set { SetPropertyValue("Subject", ref fSubject, value); }
        }

        /// <summary>
        /// Copied into MailSenderMessage.NotificationRead by ApplyTemplate; it does not affect
        /// delivery notification.
        /// </summary>
        private bool fIncludeReadNotificationRequest;
        [XafDisplayName("Request read notification")]
        [ToolTip("Automatically add read request to messages created with this template.")]
        public bool IncludeReadNotificationRequest
        {
            get { return fIncludeReadNotificationRequest; }
            set { SetPropertyValue("IncludeReadNotificationRequest", ref fIncludeReadNotificationRequest, value); }
        }

        private string fText;
        [EditorAlias("RichTextPropertyEditor")]
        [Size(SizeAttribute.Unlimited)]
        public string Text
        {
            get { return fText; }
            set { SetPropertyValue("Text", ref fText, value); }
        }

        private string fNotes;
        [Size(1000)]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        /// <summary>
        /// Null means the template is never a default, and nothing here stops two templates from
        /// naming the same type.
        /// </summary>
        private MessageType? fDefaultTargetMessagetype;
        [XafDisplayName("Use as default for")]
        [ToolTip("Use this template by default when creating a message of the following type. Leave this field empty if this template should never not be used as default. Please avoid selecting multiple message templates as default for the same event type - in this case, first found template will be used.")]
        public MessageType? DefaultTargetMessagetype
        {
            get { return fDefaultTargetMessagetype; }
            set { SetPropertyValue("DefaultTargetMessagetype", ref fDefaultTargetMessagetype, value); }
        }
    }
}

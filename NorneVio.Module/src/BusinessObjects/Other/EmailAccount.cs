/*
 * Holds the settings for sending mail from one account: the address, login, password, sender name,
 * SMTP server, port and SSL flag. Two reference rules on the class block deleting an account while
 * any MailSenderMessage or AutomationRule still points at it. A save rule lets at most one account
 * carry the Default flag. The two hidden collections are the other ends of those message and rule
 * references.
 */
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// InvertResult on the two RuleIsReferenced attributes below makes a delete fail when any
    /// MailSenderMessage.EmailAccount or AutomationRule.MailAccount refers to this account.
    /// BeforeTransaction makes the rule check the references as they stood before the current
    /// transaction.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [XafDisplayName("E-mail account")]
    [XafDefaultProperty("Name")]
    [FriendlyKeyProperty("Name")]
    [ImageName("other.mailacc")]
    // Rules.
    [RuleIsReferenced("IsRf.EmailAccount.MailMessage",
        DefaultContexts.Delete,
        typeof(MailSenderMessage),
        "EmailAccount",
        InvertResult = true,
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.EmailAccount.AutomationRule",
        DefaultContexts.Delete,
        typeof(NorneVio.Module.BusinessObjects.Spr.AutomationRule),
        "MailAccount",
        InvertResult = true,
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class EmailAccount : EntityBase
    {
        public EmailAccount(Session session)
            : base(session)
        {
        }

        private string fName;

        [XafDisplayName("E-mail address")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        private bool fDefault;

        /// <summary>
        /// Only objects matching TargetCriteria take part in the uniqueness check, so any number of
        /// accounts may be non-default. Example: A is default and B is not; saving B with Default
        /// set fails until A is cleared and saved.
        /// </summary>
        [RuleUniqueValue(DefaultContexts.Save,
            MessageTemplateMustBeUnique = "Only one account can be set as default",
            TargetCriteria = "[Default] == true")]
        [XafDisplayName("Is default account")]
        public bool Default
        {
            get { return fDefault; }
            set { SetPropertyValue("Default", ref fDefault, value); }
        }

        private string fLogin;

        [XafDisplayName("Login")]
        public string Login
        {
            get { return fLogin; }
            set { SetPropertyValue("Login", ref fLogin, value); }
        }

        private string fPassword;

        [XafDisplayName("Password")]
        [EditorAlias("PasswordEditor")]
        public string Password
        {
            get { return fPassword; }
            set { SetPropertyValue("Password", ref fPassword, value); }
        }

        private string fFromName;

        [XafDisplayName("Sender name")]
        public string FromName
        {
            get { return fFromName; }
            set { SetPropertyValue("FromName", ref fFromName, value); }
        }

        private string fSmtp;

        [XafDisplayName("Smtp server")]
        public string Smtp
        {
            get { return fSmtp; }
            set { SetPropertyValue("Smtp", ref fSmtp, value); }
        }

        /// <summary>
        /// A new account starts with zero here until a port is entered.
        /// </summary>
        private int fPort;

        [XafDisplayName("Port")]
        public int Port
        {
            get { return fPort; }
            set { SetPropertyValue("Port", ref fPort, value); }
        }

        private bool fSSL;

        [XafDisplayName("Require SSL")]
        public bool SSL
        {
            get { return fSSL; }
            set { SetPropertyValue("SSL", ref fSSL, value); }
        }

        /// <summary>
        /// Hidden from views; the unnamed association pairs by type with the account reference on
        /// MailSenderMessage, so a message appears here once it is linked to this account.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection
        {
            get { return GetCollection<MailSenderMessage>("MailSenderMessageCollection"); }
        }

        /// <summary>
        /// The same pairing for AutomationRule, whose MailAccount reference is the property the
        /// delete rule checks.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<NorneVio.Module.BusinessObjects.Spr.AutomationRule> AutomationRuleCollection
        {
            get
            {
                return GetCollection<NorneVio.Module.BusinessObjects.Spr.AutomationRule>(
                    "AutomationRuleCollection");
            }
        }
    }
}

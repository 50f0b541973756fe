/*
 * A stored chat message: when it was sent, the sending user and workstation as text, and the
 * message body. Each property keeps its value through the inherited SetPropertyValue, and Size
 * attributes set the column widths.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class ChatMessage : EntityBase
    {
        private DateTime fTime;
        public DateTime Time
        {
            get
            {
                return fTime;
            }
            set
            {
                SetPropertyValue<DateTime>(nameof(Time), ref fTime, value);
            }
        }
        private string fUser;
        /// <summary>
        /// The user is stored as a plain string of at most 100 characters, not as a reference to
        /// another record.
        /// </summary>
        [Size(100)]
        public string User
        {
            get
            {
                return fUser;
            }
            set
            {
                SetPropertyValue<string>(nameof(User), ref fUser, value);
            }
        }
        private string fMessage;
        /// <summary>
        /// Unlimited maps the body to an unbounded text column, so messages have no declared length
        /// cap.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Message
        {
            get
            {
                return fMessage;
            }
            set
            {
                SetPropertyValue<string>(nameof(Message), ref fMessage, value);
            }
        }
        private string fWorkstationID;
        [Size(100)]
        public string WorkstationID
        {
            get
            {
                return fWorkstationID;
            }
            set
            {
                SetPropertyValue<string>(nameof(WorkstationID), ref fWorkstationID, value);
            }
        }

        public ChatMessage(Session session) : base(session) { }
    }
}

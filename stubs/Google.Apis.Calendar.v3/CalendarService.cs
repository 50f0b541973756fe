// Stand-in for the Google Calendar API v3 client (Google.Apis.Calendar.v3): the events resource over the Google.Apis request machinery, only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The calendar service. Requests go to the initializer's BaseUri when it is set, else to
    /// DefaultBaseUri (the appSetting "GoogleCalendar.BaseUri", else the real API address; settable).
    /// </summary>
    public class CalendarService : BaseClientService
    {
        public static string DefaultBaseUri { get; set; } = ConfigurationManager.AppSettings["GoogleCalendar.BaseUri"] ?? "https://www.googleapis.com/calendar/v3/";

        public CalendarService(BaseClientService.Initializer initializer)
            : base(initializer)
        {
            Events = new EventsResource(this);
        }

        public override string Name { get { return "calendar"; } }
        public override string BaseUri { get { return BaseUriOverride ?? DefaultBaseUri; } }
        public override string BasePath { get { return "calendar/v3/"; } }
        public override IList<string> Features { get { return new string[0]; } }

        public virtual EventsResource Events { get; }

        /// <summary>OAuth scopes of the API.</summary>
        public static class Scope
        {
            public static readonly string Calendar = "https://www.googleapis.com/auth/calendar";
        }
    }

    /// <summary>The events of a calendar.</summary>
    public class EventsResource
    {
        readonly CalendarService service;

        public EventsResource(CalendarService service)
        {
            this.service = service;
        }

        public virtual InsertRequest Insert(Event body, string calendarId)
        {
            return new InsertRequest(service, body, calendarId);
        }

        public virtual GetRequest Get(string calendarId, string eventId)
        {
            return new GetRequest(service, calendarId, eventId);
        }

        public virtual PatchRequest Patch(Event body, string calendarId, string eventId)
        {
            return new PatchRequest(service, body, calendarId, eventId);
        }

        public virtual DeleteRequest Delete(string calendarId, string eventId)
        {
            return new DeleteRequest(service, calendarId, eventId);
        }

        /// <summary>POST calendars/{calendarId}/events</summary>
        public class InsertRequest : CalendarRequest<Event>
        {
            readonly Event body;

            public InsertRequest(CalendarService service, Event body, string calendarId)
                : base(service, calendarId, null)
            {
                this.body = body;
                InitParameters();
            }

            public override string MethodName { get { return "insert"; } }
            public override string HttpMethod { get { return "POST"; } }
            public override string RestPath { get { return "calendars/{calendarId}/events"; } }

            protected override object GetBody()
            {
                return body;
            }
        }

        /// <summary>GET calendars/{calendarId}/events/{eventId}</summary>
        public class GetRequest : CalendarRequest<Event>
        {
            public GetRequest(CalendarService service, string calendarId, string eventId)
                : base(service, calendarId, eventId)
            {
                InitParameters();
            }

            public override string MethodName { get { return "get"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "calendars/{calendarId}/events/{eventId}"; } }
        }

        /// <summary>PATCH calendars/{calendarId}/events/{eventId}</summary>
        public class PatchRequest : CalendarRequest<Event>
        {
            readonly Event body;

            public PatchRequest(CalendarService service, Event body, string calendarId, string eventId)
                : base(service, calendarId, eventId)
            {
                this.body = body;
                InitParameters();
            }

            public override string MethodName { get { return "patch"; } }
            public override string HttpMethod { get { return "PATCH"; } }
            public override string RestPath { get { return "calendars/{calendarId}/events/{eventId}"; } }

            protected override object GetBody()
            {
                return body;
            }
        }

        /// <summary>DELETE calendars/{calendarId}/events/{eventId}; the answer is empty.</summary>
        public class DeleteRequest : CalendarRequest<string>
        {
            public DeleteRequest(CalendarService service, string calendarId, string eventId)
                : base(service, calendarId, eventId)
            {
                InitParameters();
            }

            public override string MethodName { get { return "delete"; } }
            public override string HttpMethod { get { return "DELETE"; } }
            public override string RestPath { get { return "calendars/{calendarId}/events/{eventId}"; } }
        }
    }

    /// <summary>A request on one calendar, and on one event when eventId is given.</summary>
    public abstract class CalendarRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected CalendarRequest(CalendarService service, string calendarId, string eventId)
            : base(service)
        {
            CalendarId = calendarId;
            EventId = eventId;
        }

        [RequestParameter("calendarId", RequestParameterType.Path)]
        public virtual string CalendarId { get; private set; }

        [RequestParameter("eventId", RequestParameterType.Path)]
        public virtual string EventId { get; private set; }

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters["calendarId"] = new Parameter { Name = "calendarId", IsRequired = true, ParameterType = "path" };
            if (EventId != null)
            {
                RequestParameters["eventId"] = new Parameter { Name = "eventId", IsRequired = true, ParameterType = "path" };
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>A calendar event.</summary>
    public class Event
    {
        /// <summary>
        /// Only six fields are mapped, so other fields of an answer, such as location or attendees,
        /// are dropped, which the real Event class keeps; a Patch sends only these.
        /// </summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        [JsonProperty("summary")]
        public virtual string Summary { get; set; }

        [JsonProperty("description")]
        public virtual string Description { get; set; }

        [JsonProperty("status")]
        public virtual string Status { get; set; }

        [JsonProperty("start")]
        public virtual EventDateTime Start { get; set; }

        [JsonProperty("end")]
        public virtual EventDateTime End { get; set; }
    }

    /// <summary>The start or end of an event.</summary>
    public class EventDateTime
    {
        /// <summary>
        /// Only dateTime is mapped: an all-day event's date and the timeZone field are lost,
        /// leaving DateTime null, while the real class also has Date and TimeZone.
        /// </summary>
        [JsonProperty("dateTime")]
        public virtual DateTime? DateTime { get; set; }
    }
}

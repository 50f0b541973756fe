// Stand-in for the Mailgun messages API that NorneVio sends its error reports and ideas through (Helpers.SendMessageViaMailgun
// in NorneVio.Module, called by ProcessException and NorneVio.Module.Win's IdeaWindow): POST {base}/{domain}/messages with basic
// authentication and the form fields from, to, cc, subject, text or html and an attachment file. It keeps every message it
// accepts; a test reads Messages, a run reads GET /mailgun/received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddErrorReport(StandInHost host) { host.Add(new ErrorReportService()); }
    }

    /// <summary>
    ///   POST /mailgun/v3/{domain}/messages   form (urlencoded or multipart) -> {"id": "&lt;n.stand-in@domain&gt;", "message": "Queued. Thank you."};
    ///                                        401 without basic authentication, 400 when from, to or subject is missing
    ///   GET  /mailgun/received               JSON list of the messages kept
    /// </summary>
    public class ErrorReportService : IStandInService
    {
        private const string Prefix = "/mailgun/";

        /// <summary>One message as received: its domain, the API user, the form fields and the attached files by name.</summary>
        public class MailgunMessage
        {
            public string Id { get; set; }
            public string Domain { get; set; }
            public string ApiUser { get; set; }
            public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
            public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

            public string Field(string name)
            {
                string value;
                return Fields.TryGetValue(name, out value) ? value : null;
            }
        }

        private readonly List<MailgunMessage> messages = new List<MailgunMessage>();

        /// <summary>The messages accepted so far, oldest first (a copy).</summary>
        public List<MailgunMessage> Messages
        {
            get { lock (messages) return messages.ToList(); }
        }

        public void Clear()
        {
            lock (messages) messages.Clear();
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Prefix)) return false;
            string[] parts = path.Substring(Prefix.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string method = context.Request.HttpMethod;
            if (method == "GET" && parts.Length == 1 && parts[0] == "received")
            {
                StandInHost.Reply(context, 200, "application/json", JsonConvert.SerializeObject(Messages));
                return true;
            }
            if (method != "POST" || parts.Length != 3 || parts[0] != "v3" || parts[2] != "messages") return false;

            string apiUser = BasicUser(context.Request.Headers["Authorization"]);
            if (apiUser == null)
            {
                StandInHost.Reply(context, 401, "text/plain", "Forbidden");
                return true;
            }
            MailgunMessage message = ReadForm(context);
            message.Domain = parts[1];
            message.ApiUser = apiUser;
            foreach (string required in new[] { "from", "to", "subject" })
            {
                if (string.IsNullOrEmpty(message.Field(required)))
                {
                    StandInHost.Reply(context, 400, "application/json", JsonConvert.SerializeObject(new { message = "'" + required + "' parameter is missing" }));
                    return true;
                }
            }
            lock (messages)
            {
                message.Id = "<" + (messages.Count + 1) + ".stand-in@" + message.Domain + ">";
                messages.Add(message);
            }
            StandInHost.Reply(context, 200, "application/json", JsonConvert.SerializeObject(new { id = message.Id, message = "Queued. Thank you." }));
            return true;
        }

        /// <summary>The user name of a Basic Authorization header, or null without one.</summary>
        private static string BasicUser(string header)
        {
            if (header == null || !header.StartsWith("Basic ")) return null;
            try
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                return pair.Split(':')[0];
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>Reads a urlencoded or multipart/form-data body into the message's fields and files.</summary>
        private static MailgunMessage ReadForm(HttpListenerContext context)
        {
            var message = new MailgunMessage();
            byte[] body;
            using (var buffer = new System.IO.MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string contentType = context.Request.ContentType ?? string.Empty;
            if (!contentType.StartsWith("multipart/form-data"))
            {
                foreach (string pair in Encoding.UTF8.GetString(body).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    message.Fields[name] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
                return message;
            }
            // Latin-1 maps every byte to one char, so file bytes come back unchanged after the split.
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            string boundary = contentType.Split(';').Select(p => p.Trim()).First(p => p.StartsWith("boundary=")).Substring(9).Trim('"');
            string text = latin1.GetString(body);
            foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0) continue;
                string headers = part.Substring(0, headerEnd);
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                string name = HeaderParameter(headers, "name");
                string fileName = HeaderParameter(headers, "filename");
                if (name == null) continue;
                if (fileName != null)
                    message.Files[fileName] = latin1.GetBytes(content);
                else
                    message.Fields[name] = Encoding.UTF8.GetString(latin1.GetBytes(content));
            }
            return message;
        }

        /// <summary>A parameter of the part's Content-Disposition header, e.g. name="subject".</summary>
        private static string HeaderParameter(string headers, string parameter)
        {
            foreach (string piece in headers.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string p = piece.Trim();
                if (p.StartsWith(parameter + "=", StringComparison.OrdinalIgnoreCase))
                    return p.Substring(parameter.Length + 1).Trim('"');
            }
            return null;
        }
    }
}

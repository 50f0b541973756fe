// Stand-in host for the outside web services NorneVio calls: an HttpListener on 127.0.0.1 that hands each request to the
// services registered on it. Each service keeps its own state and answers from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace StandInServers
{
    /// <summary>One service of the host: answers the requests it knows and returns false for the others.</summary>
    public interface IStandInService
    {
        bool Handle(HttpListenerContext context, string path);
    }

    public class StandInHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<IStandInService> services = new List<IStandInService>();
        private Thread thread;

        /// <summary>Address the services are reached at, e.g. http://127.0.0.1:18080/ .</summary>
        public string BaseAddress { get; private set; }

        public StandInHost(int port)
        {
            BaseAddress = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseAddress);
        }

        public StandInHost Add(IStandInService service)
        {
            services.Add(service);
            return this;
        }

        public T Get<T>() where T : IStandInService
        {
            return services.OfType<T>().First();
        }

        public StandInHost Start()
        {
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
            return this;
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    string path = context.Request.Url.AbsolutePath;
                    bool handled;
                    lock (services)
                    {
                        handled = services.Any(s => s.Handle(context, path));
                    }
                    if (!handled)
                        Reply(context, 404, "text/plain", "no stand-in for " + path);
                }
                catch (Exception e)
                {
                    try { Reply(context, 500, "text/plain", e.ToString()); } catch (Exception) { }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static string ReadBody(HttpListenerContext context)
        {
            using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            Reply(context, status, contentType, Encoding.UTF8.GetBytes(body ?? ""));
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }
    }

    public static class Program
    {
        /// <summary>Runs every service on one port (default 18080) until stdin closes or the process is stopped.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            using (StandInHost host = Services.All(new StandInHost(port)).Start())
            {
                Console.WriteLine("stand-in services at " + host.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    /// <summary>The services of the host; each area adds its own in its file.</summary>
    public static partial class Services
    {
        public static StandInHost All(StandInHost host)
        {
            foreach (var add in typeof(Services).GetMethods().Where(m => m.Name.StartsWith("Add") && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(StandInHost)))
                add.Invoke(null, new object[] { host });
            return host;
        }
    }
}

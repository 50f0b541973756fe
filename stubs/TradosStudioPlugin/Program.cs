// Stand-in for the running Trados Studio with the EvvaVo plugin loaded: serves the plugin's contract on the named pipe the
// program calls, and (as the plugin's buttons do) calls the program's responder.
//   TradosStudioPlugin.exe serve [projectsFolder]               serve until stdin closes
//   TradosStudioPlugin.exe responder <Operation> [argument]     call one responder operation and print its answer
//                                                               (LinkProjectWithJob takes "jobId|projectId|projectPath")
using System;
using System.ServiceModel;

namespace TradosStudioPlugin
{
    public static class Program
    {
        public const string PluginAddress = "net.pipe://localhost/TradosPlugin";
        public const string ResponderAddress = "net.pipe://localhost/TradosPluginResponder/TradosPluginResponder";

        public static int Main(string[] args)
        {
            try
            {
                if (args.Length > 0 && args[0] == "responder")
                {
                    Console.WriteLine(CallResponder(args[1], args.Length > 2 ? args[2] : null));
                    return 0;
                }
                using (ServiceHost host = Host(new StudioPlugin(args.Length > 1 ? args[1] : null)))
                {
                    Console.WriteLine("plugin serving at " + PluginAddress + "/TradosPlugin (" + host.State + ")");
                    Console.In.ReadToEnd();
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().FullName + ": " + e.Message);
                return 1;
            }
        }

        public static ServiceHost Host(StudioPlugin plugin)
        {
            var host = new ServiceHost(plugin, new Uri(PluginAddress));
            host.AddServiceEndpoint(typeof(ITradosCommunicator), new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue }, "TradosPlugin");
            host.Open();
            return host;
        }

        /// <summary>One call of the program's responder, over the binding the program hosts it with.</summary>
        public static string CallResponder(string operation, string argument)
        {
            var factory = new ChannelFactory<ITradosPluginResponder>(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue }, new EndpointAddress(ResponderAddress));
            ITradosPluginResponder responder = factory.CreateChannel();
            switch (operation)
            {
                case "CreateQuote": return responder.CreateQuote(argument).ToString();
                case "CreateJob": return responder.CreateJob(argument).ToString();
                case "CreateInvoice": return responder.CreateInvoice(argument).ToString();
                case "JobExists": return responder.JobExists(argument).ToString();
                case "GetProjects": return responder.GetProjects();
                case "GetCustomers": return responder.GetCustomers();
                case "GetServiceTypes": return responder.GetServiceTypes();
                case "GetCurrencies": return responder.GetCurrencies();
                case "GetFields": return responder.GetFields();
                case "GetJobs": return responder.GetJobs(int.Parse(argument ?? "1"));
                case "LinkProjectWithJob":
                    string[] parts = (argument ?? "").Split('|');
                    return responder.LinkProjectWithJob(Guid.Parse(parts[0]), parts[1], parts[2]).ToString();
                default: return responder.CheckService().ToString();
            }
        }
    }
}

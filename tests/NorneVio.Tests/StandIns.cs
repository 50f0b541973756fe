/*
 * The stand-in services of stubs/StandInServers, started once for all tests on 127.0.0.1:18081,
 * the address App.config points the program's outside services at.
 */
using StandInServers;

namespace NorneVio.Tests
{
    public static class StandIns
    {
        private static StandInHost host;

        public static StandInHost Host
        {
            get
            {
                lock (typeof(StandIns))
                {
                    if (host == null)
                        host = Services.All(new StandInHost(18081)).Start();
                    return host;
                }
            }
        }
    }
}

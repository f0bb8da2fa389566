// Stand-in for the web app bridge library: finds the first loopback port from a given one that nothing listens on.
namespace WebAppBridge.Utilities
{
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    public class PortFinder
    {
        private readonly TextWriter m_log;

        public PortFinder(TextWriter log)
        {
            m_log = log;
        }

        public int GetNextAvailablePort(int firstPort)
        {
            for (int port = firstPort; port <= IPEndPoint.MaxPort; port++)
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                try
                {
                    listener.Start();
                    return port;
                }
                catch (SocketException)
                {
                    m_log?.WriteLine("port " + port + " is taken");
                }
                finally
                {
                    listener.Stop();
                }
            }
            throw new IOException("no free port from " + firstPort);
        }
    }
}

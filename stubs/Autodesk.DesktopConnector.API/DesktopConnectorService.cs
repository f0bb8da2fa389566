// Stand-in for the desktop connector API (another product, not installed here): the client of the local
// connector service. Discovery finds no connector on this machine, so no web service is ever known.
namespace Autodesk.DesktopConnector.API
{
    using System;

    public class DesktopConnectorService : IDisposable
    {
        public DesktopConnectorService(ExecutionContext context)
        {
        }

        public void Discover()
        {
            throw new DesktopConnectorNotInstalledException("The desktop connector is not installed on this machine.");
        }

        public DesktopConnectorWebServiceInfo GetWebServiceInfo()
        {
            throw new DesktopConnectorNotRunningException("No desktop connector service has been discovered.");
        }

        public void Dispose()
        {
        }
    }
}

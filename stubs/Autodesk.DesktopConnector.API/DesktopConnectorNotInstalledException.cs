// Stand-in for the desktop connector API (another product, not installed here): the connector is not installed.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorNotInstalledException : ApiExpectedException
    {
        public DesktopConnectorNotInstalledException(string message) : base(message)
        {
        }
    }
}

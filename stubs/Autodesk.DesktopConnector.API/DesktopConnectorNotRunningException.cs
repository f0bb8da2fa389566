// Stand-in for the desktop connector API (another product, not installed here): the connector is not running.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorNotRunningException : ApiExpectedException
    {
        public DesktopConnectorNotRunningException(string message) : base(message)
        {
        }
    }
}

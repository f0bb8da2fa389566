// Stand-in for the desktop connector API (another product, not installed here): the connector API needs an update.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorApiRequiresUpdateException : ApiExpectedException
    {
        public DesktopConnectorApiRequiresUpdateException(string message) : base(message)
        {
        }
    }
}

// Stand-in for the desktop connector API (another product, not installed here): the connector needs an update.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorRequiresUpdateException : ApiExpectedException
    {
        public DesktopConnectorRequiresUpdateException(string message) : base(message)
        {
        }
    }
}

// Stand-in for the desktop connector API (another product, not installed here): the connector is being updated.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorForcedUpdateException : ApiExpectedException
    {
        public DesktopConnectorForcedUpdateException(string message) : base(message)
        {
        }
    }
}

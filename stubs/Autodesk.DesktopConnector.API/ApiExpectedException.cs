// Stand-in for the desktop connector API (another product, not installed here): a failure that the connector API expects and names.
namespace Autodesk.DesktopConnector.API
{
    public class ApiExpectedException : ApiException
    {
        public ApiExpectedException(string message) : base(message)
        {
        }
    }
}

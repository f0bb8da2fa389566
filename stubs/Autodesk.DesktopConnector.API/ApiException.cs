// Stand-in for the desktop connector API (another product, not installed here): any failure of the connector API.
namespace Autodesk.DesktopConnector.API
{
    using System;

    public class ApiException : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}

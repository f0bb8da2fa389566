// Stand-in for the desktop connector API (another product, not installed here): the endpoint and token of a discovered connector service.
namespace Autodesk.DesktopConnector.API
{
    using System;

    public class DesktopConnectorWebServiceInfo
    {
        public string Token { get; set; }
        public Uri Endpoint { get; set; }
    }
}

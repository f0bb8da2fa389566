// Stand-in for the desktop connector API (another product, not installed here): the context a connector client runs in.
namespace Autodesk.DesktopConnector.API
{
    public class ExecutionContext
    {
    }
}

// Stand-in for the ribbon control library: what a toolbar asks when it saves its items as cookies and finds them again.
namespace Autodesk.Windows.ToolBars
{
    public interface IPersistentObjectSource
    {
        string GetCookieForObject(object obj);

        object GetObjectFromCookie(string cookie);
    }
}

// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the callback that answers a credentials request.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IAuthCallback
    {
    }
}

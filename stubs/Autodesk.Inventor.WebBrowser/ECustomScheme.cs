// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the custom URL schemes that serve local files.
namespace Autodesk.Inventor.WebBrowser
{
    public enum ECustomScheme
    {
        Local,
        Inventor
    }
}

// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the start of a frame load.
namespace Autodesk.Inventor.WebBrowser
{
    public class InvFrameLoadStartEventArgs
    {
    }
}

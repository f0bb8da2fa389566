// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): a change of a control's loading state.
namespace Autodesk.Inventor.WebBrowser
{
    public class InvLoadingStateChangedEventArgs
    {
    }
}

// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the handler of a control's frame loads and load errors.
namespace Autodesk.Inventor.WebBrowser
{
    public interface ILoadHandlerEvents
    {
        void OnLoadingStateChange(InvWebBrowserUserControl browserUserControl, InvLoadingStateChangedEventArgs loadingStateChangedArgs);
        void OnFrameLoadStart(InvWebBrowserUserControl browserUserControl, InvFrameLoadStartEventArgs frameLoadStartArgs);
        void OnFrameLoadEnd(InvWebBrowserUserControl browserControl, InvFrameLoadEndEventArgs frameLoadEndArgs);
        void OnLoadError(InvWebBrowserUserControl browserControl, InvLoadErrorEventArgs loadErrorArgs);
    }
}

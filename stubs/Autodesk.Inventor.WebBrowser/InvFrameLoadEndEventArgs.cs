// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the end of a frame load with its URL and HTTP status.
namespace Autodesk.Inventor.WebBrowser
{
    public class InvFrameLoadEndEventArgs
    {
        public string Url { get; set; }
        public int HttpStatusCode { get; set; }
    }
}

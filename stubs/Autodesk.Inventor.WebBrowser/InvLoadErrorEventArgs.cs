// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): a failed load with its URL and error code.
namespace Autodesk.Inventor.WebBrowser
{
    public class InvLoadErrorEventArgs
    {
        public string FailedUrl { get; set; }
        public ErrorCodes ErrorCode { get; set; }
    }
}

// Stand-in for the CAD host's API: a browser pane object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserPane
    {
        BrowserNode TopNode { get; }
        void Activate();
        BrowserNode GetBrowserNodeFromObject(object Object);
    }
}

// Stand-in for the CAD host's API: a browser pane object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserPane
    {
        BrowserNode TopNode { get; }
        BrowserNode GetBrowserNodeFromObject(object Object);
        object Parent { get; }
        void Reorder(BrowserNode TargetNode, bool Before, object ObjectsToReorder, object Reserved = null);
        void Update();
        void Refresh();
        void Activate();
        string InternalName { get; }
        void Delete();
    }
}

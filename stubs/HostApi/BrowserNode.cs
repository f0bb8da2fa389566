// Stand-in for the CAD host's API: a browser node object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserNode
    {
        BrowserNodesEnumerator AllReferencedNodes(BrowserNodeDefinition BrowserNodeDefinition);
        BrowserFoldersEnumerator BrowserFolders { get; }
        BrowserNodeDefinition BrowserNodeDefinition { get; }
        BrowserNodesEnumerator BrowserNodes { get; }
        string FullPath { get; }
        object NativeObject { get; }
        object Parent { get; }
        bool Expanded { get; set; }
        bool Visible { get; set; }
        void Delete();
    }
}

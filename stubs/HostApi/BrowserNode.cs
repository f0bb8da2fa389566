// Stand-in for the CAD host's API: a browser node object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserNode
    {
        object Parent { get; }
        bool Expanded { get; set; }
        BrowserNodesEnumerator BrowserNodes { get; }
        BrowserNodeDefinition BrowserNodeDefinition { get; }
        object NativeObject { get; }
        BrowserFoldersEnumerator BrowserFolders { get; }
    }
}

// Stand-in for the CAD host's API: a collection of browser panes, with the members that the callers read.
namespace Inventor
{
    public interface BrowserPanes : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] BrowserPaneObject this[object Index] { get; }
        BrowserNodeDefinition GetNativeBrowserNodeDefinitionWithOptions(object NativeObject, NameValueMap Options);
        BrowserPane ActivePane { get; }
        int Count { get; }
        BrowserPanesEvents BrowserPanesEvents { get; }
    }
}

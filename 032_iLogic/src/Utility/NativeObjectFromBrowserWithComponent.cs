/*
 * Extends the browser-node wrapper with the chain of component occurrences above the node,
 * collected once at construction by walking up the parent nodes. ContainingOccurrencePath runs
 * from the outermost occurrence to the innermost. FullOccurrencePath appends the node's own object
 * when that object is itself an occurrence.
 */
namespace iLogic.Utility;
using Inventor;

internal class NativeObjectFromBrowserWithComponent : NativeObjectFromBrowser
{
    internal List<ComponentOccurrence> ContainingOccurrencePath { get; }

    internal List<ComponentOccurrence> FullOccurrencePath
    {
        get
        {
            // A new copy is built on every call, so callers can change it without affecting
            // ContainingOccurrencePath.
            var fullList = new List<ComponentOccurrence>(ContainingOccurrencePath);
            try
            {
                if (NativeObject is ComponentOccurrence occurrence)
                {
                    fullList.Add(occurrence);
                }
            }
            catch { } // Might throw exception when note on own line is selected
            return fullList;
        }
    }

    internal ComponentOccurrence? ContainingOccurrence => ContainingOccurrencePath.LastOrDefault();

    internal NativeObjectFromBrowserWithComponent(BrowserNode? node)
        : base(node)
    {
        ContainingOccurrencePath = [];
        SetContainingOccurrence();
    }

    private void SetContainingOccurrence()
    {
        // With no native object, the path stays empty.
        if (NativeObject is null)
            return;

        var node = BrowserNode;
        if (node is null)
            return;

        while (true)
        {
            node = node.Parent as BrowserNode;
            if (node is null)
                break;

            if (node.BrowserNodeDefinition is NativeBrowserNodeDefinition definition)
            {
                try
                {
                    var currentOccurrence = definition.NativeObject as ComponentOccurrence;
                    if (currentOccurrence is not null)
                        ContainingOccurrencePath.Add(currentOccurrence);
                }
                catch
                {
                } // Can get an exception for "Project" node in browser
            }
        }

        // Nodes are collected walking upward, innermost first. Reversing puts the outermost
        // occurrence at index 0, so ContainingOccurrence returns the nearest one.
        ContainingOccurrencePath.Reverse();
    }
}

// Stand-in for the CAD host's API: the model browser of an assembly: the document's node on top, a node under it for
// each occurrence in the assembly's order and under each the nodes of its sub-occurrences (no folders). Reordering a
// node moves its occurrence in the assembly.
namespace Inventor
{
    using System.Collections.Generic;

    public partial class BrowserPaneObject : BrowserPane
    {
        private readonly Dictionary<object, BrowserNodeObject> m_nodes = new Dictionary<object, BrowserNodeObject>();

        internal BrowserPaneObject(DocumentObject document)
        {
            Parent = document;
        }

        public object Parent { get; }
        public BrowserNode TopNode => Node(Parent, null);

        public BrowserNode GetBrowserNodeFromObject(object Object) => m_nodes.TryGetValue(Object, out BrowserNodeObject node) ? node : Node(Object, TopNode);

        /// <summary>Moves the occurrence of the node to reorder before (or after) the target's, in the same assembly.</summary>
        public void Reorder(BrowserNode TargetNode, bool Before, object ObjectsToReorder, object Reserved = null)
        {
            var moved = (ComponentOccurrenceObject)((BrowserNode)ObjectsToReorder).NativeObject;
            moved.Owner.Move(moved, (ComponentOccurrence)TargetNode.NativeObject, Before);
        }

        // Nothing is drawn: there is nothing to bring up to date.
        public void Update()
        {
        }

        public void Refresh()
        {
        }

        internal BrowserNodeObject Node(object native, BrowserNode parent)
        {
            if (!m_nodes.TryGetValue(native, out BrowserNodeObject node))
            {
                m_nodes[native] = node = new BrowserNodeObject(this, native, parent);
            }
            return node;
        }
    }
}

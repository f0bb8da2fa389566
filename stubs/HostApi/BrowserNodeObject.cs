// Stand-in for the CAD host's API: a node of the model browser, showing a document or an occurrence (labelled with its
// name); its full path is its parents' labels and its own, joined by ":".
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public partial class BrowserNodeObject : BrowserNode
    {
        private readonly BrowserPaneObject m_pane;

        internal BrowserNodeObject(BrowserPaneObject pane, object native, BrowserNode parent)
        {
            m_pane = pane;
            NativeObject = native;
            Parent = parent;
        }

        public object NativeObject { get; }
        public object Parent { get; }
        public BrowserNodeDefinition BrowserNodeDefinition => new NativeBrowserNodeDefinitionObject(NativeObject);
        public string FullPath => (Parent is BrowserNode parent ? parent.FullPath + ":" : "") + BrowserNodeDefinition.Label;
        public BrowserFoldersEnumerator BrowserFolders => new BrowserFoldersEnumeratorObject();

        public BrowserNodesEnumerator BrowserNodes
        {
            get
            {
                ComponentOccurrencesEnumerator children = NativeObject is AssemblyDocumentObject assembly
                    ? assembly.ComponentDefinition.OccurrencesObject
                    : (NativeObject as ComponentOccurrence)?.SubOccurrences;
                return new BrowserNodesEnumeratorObject(children?.Cast<object>().Select(o => (BrowserNode)m_pane.Node(o, this)) ?? Enumerable.Empty<BrowserNode>());
            }
        }

        /// <summary>This node and the nodes below it that show the definition's object.</summary>
        public BrowserNodesEnumerator AllReferencedNodes(BrowserNodeDefinition BrowserNodeDefinition)
        {
            object native = ((NativeBrowserNodeDefinition)BrowserNodeDefinition).NativeObject;
            var found = new List<BrowserNode>();
            var pending = new Stack<BrowserNode>(new[] { (BrowserNode)this });
            while (pending.Count > 0)
            {
                BrowserNode node = pending.Pop();
                if (node.NativeObject == native)
                {
                    found.Add(node);
                }
                foreach (BrowserNode child in node.BrowserNodes.Cast<BrowserNode>().Reverse())
                {
                    pending.Push(child);
                }
            }
            return new BrowserNodesEnumeratorObject(found);
        }
    }
}

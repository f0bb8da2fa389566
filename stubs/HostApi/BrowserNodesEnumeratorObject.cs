// Stand-in for the CAD host's API: browser nodes by one-based index or by label.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class BrowserNodesEnumeratorObject : BrowserNodesEnumerator
    {
        private readonly List<BrowserNode> m_nodes;

        internal BrowserNodesEnumeratorObject(IEnumerable<BrowserNode> nodes)
        {
            m_nodes = nodes.ToList();
        }

        public int Count => m_nodes.Count;

        public BrowserNode this[object Index] =>
            Index is string label ? m_nodes.FirstOrDefault(n => n.BrowserNodeDefinition.Label == label) ?? throw new ArgumentException("No browser node labelled " + label)
            : m_nodes[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => m_nodes.GetEnumerator();
    }
}

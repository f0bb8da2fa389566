// Stand-in for the CAD host's API: a fixed list of document descriptors.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class DocumentDescriptorsEnumeratorObject : DocumentDescriptorsEnumerator
    {
        private readonly List<DocumentDescriptor> m_items;

        internal DocumentDescriptorsEnumeratorObject(IEnumerable<DocumentDescriptor> items)
        {
            m_items = new List<DocumentDescriptor>(items);
        }

        public int Count => m_items.Count;
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}

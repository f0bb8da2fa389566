// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the lines of a snapshot in order.
namespace ActiproSoftware.Text.Implementation
{
    using System.Collections;
    using System.Collections.Generic;

    internal class TextSnapshotLineCollection : ITextSnapshotLineCollection
    {
        private readonly List<ITextSnapshotLine> m_lines;

        internal TextSnapshotLineCollection(List<ITextSnapshotLine> lines)
        {
            m_lines = lines;
        }

        public int Count => m_lines.Count;

        public ITextSnapshotLine this[int index] => m_lines[index];

        public IEnumerator<ITextSnapshotLine> GetEnumerator() => m_lines.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

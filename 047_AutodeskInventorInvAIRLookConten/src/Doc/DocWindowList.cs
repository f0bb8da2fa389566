// The open documents in tab order, and which one is active.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookContent.Doc
{
    /// <summary>
    /// Keeps the documents in the order they were added, identified by hItem. AddDoc skips a handle
    /// that is already listed.
    /// </summary>
    public class DocWindowList
    {
        private readonly List<DocTabItemData> m_docs = new List<DocTabItemData>();

        public ulong ActiveItem { get; private set; }

        public IReadOnlyList<DocTabItemData> Docs => m_docs;

        public void AddDoc(DocTabItemData data)
        {
            if (!m_docs.Any(doc => doc.hItem == data.hItem))
            {
                m_docs.Add(data);
            }
        }

        public bool RemoveDoc(ulong hItem)
        {
            // Removes every entry with that handle and reports whether any was removed.
            return m_docs.RemoveAll(doc => doc.hItem == hItem) > 0;
        }

        public bool RemoveAt(int index)
        {
            if (index < 0 || index >= m_docs.Count)
            {
                return false;
            }
            m_docs.RemoveAt(index);
            return true;
        }

        public bool SetDoc(DocTabItemData data)
        {
            // Replaces the entry where it stands, so its tab position is kept; a handle that is
            // not listed is not added.
            int index = m_docs.FindIndex(doc => doc.hItem == data.hItem);
            if (index < 0)
            {
                return false;
            }
            m_docs[index] = data;
            return true;
        }

        public bool ActivateDoc(ulong hItem)
        {
            // The handle becomes active even when no listed document has it; the return value
            // tells whether one does.
            ActiveItem = hItem;
            return m_docs.Any(doc => doc.hItem == hItem);
        }

        /// <summary>The open document windows, without those of the given kind (the home page is not a document).</summary>
        public IEnumerable<MDIWindowInfo> GetOpenWindows(DocTypeEnum excluded)
        {
            // A document's kind is matched by comparing the enum's name with TypeName. Every
            // window returned is marked Model, and ToList takes a snapshot, so later list changes
            // do not affect the result.
            return m_docs.Where(doc => doc.TypeName != excluded.ToString()).Select(doc => new MDIWindowInfo
            {
                hItem = doc.hItem,
                DisplayName = doc.DisplayName,
                FullPath = doc.FullPath,
                WindowIndex = doc.WindowIndex,
                DocType = DocTypeEnum.Model
            }).ToList();
        }
    }
}

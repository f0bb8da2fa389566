// Stand-in for the CAD host's API: what the iLogic add-in reads of a document: its
// references as descriptors and all documents below it, its saves; the command types it disables.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public partial class DocumentObject
    {
        public CommandTypesEnum DisabledCommandTypes { get; set; }
        public bool DisplayNameOverridden => false;
        /// <summary>How often the document was saved (a document read from a file has been saved once).</summary>
        public int FileSaveCounter { get; internal set; }
        // Every document of the stand-in may be changed (none is a library or read-only member).
        public bool IsModifiable => true;
        public void Rebuild() => Update();
        public SoftwareVersion SoftwareVersionCreated => new SoftwareVersionObject(CreatedVersion);

        /// <summary>One descriptor for each referenced file, whether it is there or not.</summary>
        public DocumentDescriptorsEnumerator ReferencedDocumentDescriptors =>
            new DocumentDescriptorsEnumeratorObject(Enumerable.Range(0, m_referencedFiles.Count).Select(i => new FileReferenceDescriptorObject(this, i)));

        internal string ReferencedFile(int index) => m_referencedFiles[index];

        internal void ReplaceReferencedFile(int index, string fullFileName) => m_referencedFiles[index] = System.IO.Path.GetFullPath(fullFileName);

        internal Document OpenReferenced(int index) =>
            System.IO.File.Exists(m_referencedFiles[index]) ? m_documents.FindOrOpenReferenced(m_referencedFiles[index]) : null;

        /// <summary>Every document below this one, each once.</summary>
        public DocumentsEnumerator AllReferencedDocuments
        {
            get
            {
                var all = new List<Document>();
                var stack = new Stack<Document>(ReferencedDocuments.Cast<Document>().Reverse());
                while (stack.Count > 0)
                {
                    Document doc = stack.Pop();
                    if (all.Contains(doc))
                        continue;
                    all.Add(doc);
                    foreach (Document sub in doc.ReferencedDocuments.Cast<Document>().Reverse())
                        stack.Push(sub);
                }
                return new DocumentsEnumeratorObject(all);
            }
        }

        public AttributeManager AttributeManager => new AttributeManagerObject(this);

        internal DocumentEventsObject DocumentEventsObject { get; } = new DocumentEventsObject();
        public DocumentEvents DocumentEvents => DocumentEventsObject;
    }
}

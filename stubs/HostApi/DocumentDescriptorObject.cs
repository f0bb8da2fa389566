// Stand-in for the CAD host's API: the document that an occurrence places; the reference is missing when its file is
// gone.
namespace Inventor
{
    public partial class DocumentDescriptorObject : DocumentDescriptor
    {
        private readonly ComponentOccurrenceObject m_occurrence;

        internal DocumentDescriptorObject(ComponentOccurrenceObject occurrence)
        {
            m_occurrence = occurrence;
        }

        public string FullDocumentName => m_occurrence.File;
        public object ReferencedDocument => m_occurrence.ReferencedDocument;
        public bool ReferenceMissing => !System.IO.File.Exists(m_occurrence.File);
    }
}

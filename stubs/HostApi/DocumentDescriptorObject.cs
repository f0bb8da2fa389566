// Stand-in for the CAD host's API: a document's reference to another document: its file, whether the file is there;
// the reference can be pointed at another file.
namespace Inventor
{
    public class DocumentDescriptorObject : DocumentDescriptor
    {
        private readonly DocumentObject m_owner;
        private readonly int m_index;

        internal DocumentDescriptorObject(DocumentObject owner, int index)
        {
            m_owner = owner;
            m_index = index;
        }

        public string FullDocumentName => m_owner.ReferencedFile(m_index);
        public object ReferencedDocument => m_owner.OpenReferenced(m_index);
        public FileDescriptor ReferencedFileDescriptor =>
            new FileDescriptor(() => m_owner.ReferencedFile(m_index), name => m_owner.ReplaceReferencedFile(m_index, name));
        public bool ReferenceMissing => !System.IO.File.Exists(FullDocumentName);
        // The stand-in suppresses no reference and substitutes no model state.
        public bool ReferenceSuppressed => false;
        public ModelStateTypeEnum ReferencedModelState => ModelStateTypeEnum.kPrimaryModelStateType;
    }
}

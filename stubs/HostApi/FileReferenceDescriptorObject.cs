// Stand-in for the CAD host's API: a document's reference to another file (one of its referenced files): the file,
// whether it is there; the reference can be pointed at another file. None is suppressed or names a model state.
namespace Inventor
{
    public class FileReferenceDescriptorObject : DocumentDescriptor
    {
        private readonly DocumentObject m_owner;
        private readonly int m_index;

        internal FileReferenceDescriptorObject(DocumentObject owner, int index)
        {
            m_owner = owner;
            m_index = index;
        }

        public string FullDocumentName => m_owner.ReferencedFile(m_index);
        public object ReferencedDocument => m_owner.OpenReferenced(m_index);
        public FileDescriptor ReferencedFileDescriptor =>
            new FileDescriptor(() => m_owner.ReferencedFile(m_index), name => m_owner.ReplaceReferencedFile(m_index, name));
        public bool ReferenceMissing => !System.IO.File.Exists(FullDocumentName);
        public bool ReferenceSuppressed => false;
        public ModelStateTypeEnum ReferencedModelState => ModelStateTypeEnum.kPrimaryModelStateType;
    }
}

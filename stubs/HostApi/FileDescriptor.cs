// Stand-in for the CAD host's API: where a reference of a document or a sketch image points; it can be pointed at another file.
namespace Inventor
{
    using System.IO;

    public class FileDescriptor
    {
        private readonly ReferencedOLEFileDescriptor m_reference;

        internal FileDescriptor(ReferencedOLEFileDescriptor reference)
        {
            m_reference = reference;
        }

        public string FullFileName => m_reference.FullFileName;

        // The stand-in does not track whether a reference is resolved.
        public ReferenceStatusEnum ReferenceStatus => ReferenceStatusEnum.kUnknownReferenceStatus;

        public void ReplaceReference(string FullFileName)
        {
            m_reference.FullFileName = Path.GetFullPath(FullFileName);
        }
    }
}

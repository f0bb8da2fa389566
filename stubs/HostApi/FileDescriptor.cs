// Stand-in for the CAD host's API: where a reference of a document or a sketch image points; it can be pointed at another file.
namespace Inventor
{
    using System.IO;

    public class FileDescriptor
    {
        private readonly System.Func<string> m_fullFileName;
        private readonly System.Action<string> m_replace;

        internal FileDescriptor(ReferencedOLEFileDescriptor reference)
            : this(() => reference.FullFileName, name => reference.FullFileName = name)
        {
        }

        internal FileDescriptor(System.Func<string> fullFileName, System.Action<string> replace)
        {
            m_fullFileName = fullFileName;
            m_replace = replace;
        }

        public string FullFileName => m_fullFileName();

        // The stand-in does not track whether a reference is resolved.
        public ReferenceStatusEnum ReferenceStatus => ReferenceStatusEnum.kUnknownReferenceStatus;

        public void ReplaceReference(string FullFileName)
        {
            m_replace(Path.GetFullPath(FullFileName));
        }
    }
}

// Stand-in for the CAD host's API: the file that an occurrence places; the reference is missing when the file is gone.
namespace Inventor
{
    public class DocumentDescriptorObject : DocumentDescriptor
    {
        private readonly string m_file;

        internal DocumentDescriptorObject(string file)
        {
            m_file = file;
        }

        public bool ReferenceMissing => !System.IO.File.Exists(m_file);
    }
}

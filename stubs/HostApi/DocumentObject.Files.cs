// Stand-in for the CAD host's API: a document's file and references as a copy tool reads them: its file, its references
// (documents, then linked files), the version its file records; a stand-in document is always fully loaded.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public partial class DocumentObject
    {
        public File File => new FileObject(this);
        public ReferencedFileDescriptors ReferencedFileDescriptors => new ReferencedFileDescriptorsObject(ReferencedFiles);
        public ReferencedOLEFileDescriptors ReferencedOLEFileDescriptors
        {
            get
            {
                int index = ReferencedFiles.Count();
                foreach (ReferencedOLEFileDescriptor linked in LinkedFiles)
                {
                    linked.Index = ++index;
                }
                return new ReferencedOLEFileDescriptors(LinkedFiles);
            }
        }
        public bool Open => true;
        public SoftwareVersion SoftwareVersionSaved => new SoftwareVersionObject(CreatedVersion);
        public PropertySets FilePropertySets => PropertySets;
        public Application Parent => m_documents.Application;

        public DocumentOwnershipEnum OwnershipType =>
            FullFileName.Length > 0 && new FileInfo(FullFileName).IsReadOnly ? DocumentOwnershipEnum.kReadOnlyDocumentOwnership : 0;

        /// <summary>Every reference of the file, in the order that numbers them from 1.</summary>
        internal IEnumerable<string> AllReferences => ReferencedFiles.Concat(LinkedFiles.Select(l => l.FullFileName));
    }
}

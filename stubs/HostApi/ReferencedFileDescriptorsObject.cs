// Stand-in for the CAD host's API: a document's references to other documents, each with its status (a file not on disk is missing).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ReferencedFileDescriptorsObject : ReferencedFileDescriptors
    {
        private readonly List<ReferencedFileDescriptor> m_descriptors;

        internal ReferencedFileDescriptorsObject(IEnumerable<string> files)
        {
            m_descriptors = files.Select(f => (ReferencedFileDescriptor)new Descriptor(f)).ToList();
        }

        public int Count => m_descriptors.Count;

        public IEnumerator GetEnumerator() => m_descriptors.GetEnumerator();

        private sealed class Descriptor : ReferencedFileDescriptor
        {
            internal Descriptor(string fullFileName)
            {
                FullFileName = fullFileName;
            }

            public string FullFileName { get; }
            public string DisplayName => Path.GetFileName(FullFileName);
            /// <summary>
            /// This stub checks the disk on each read and reports only up-to-date or missing, while
            /// the host can also report other statuses, such as out of date.
            /// </summary>
            public ReferenceStatusEnum ReferenceStatus =>
                System.IO.File.Exists(FullFileName) ? ReferenceStatusEnum.kUpToDateReferenceStatus : ReferenceStatusEnum.kMissingReferencedFileStatus;
        }
    }
}

// Stand-in for the CAD host's API: the files linked into a document (a live view of the document's list).
namespace Inventor
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class ReferencedOLEFileDescriptors : ReadOnlyCollection<ReferencedOLEFileDescriptor>
    {
        internal ReferencedOLEFileDescriptors(IList<ReferencedOLEFileDescriptor> descriptors) : base(descriptors)
        {
        }
    }
}

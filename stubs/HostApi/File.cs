// Stand-in for the CAD host's API: a document's file: the files it references and its revision.
namespace Inventor
{
    using System.Collections;

    public interface File
    {
        string FullFileName { get; }
        string DatabaseRevisionId { get; }
        IEnumerable ReferencedFiles { get; }
        void _GetAllReferencedFilesInfo(ref string FileHandling, ref object FileIndices, ref object FileInternalIds, ref object FileNames);
    }
}

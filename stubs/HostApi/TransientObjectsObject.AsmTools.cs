// Stand-in for the CAD host's API: makes file names about to be made and object lists.
namespace Inventor
{
    public partial class TransientObjectsObject
    {
        public FileMetadata CreateFileMetadata(object FullFileName = null) => new FileMetadataObject { FullFileName = FullFileName as string ?? "" };
    }
}

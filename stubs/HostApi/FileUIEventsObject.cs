// Stand-in for the CAD host's API: the host offers the names of files it is about to make to the add-ins that take
// its file events (OnPopulateFileMetadata); without one the names stay as they are offered.
namespace Inventor
{
    public class FileUIEventsObject : FileUIEvents
    {
        public event FileUIEventsSink_OnPopulateFileMetadataEventHandler OnPopulateFileMetadata;

        public void PopulateFileMetadata(ObjectCollection FileMetadataObjects, string Formulae, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            OnPopulateFileMetadata?.Invoke(FileMetadataObjects, Formulae, Context, out HandlingCode);
        }
    }
}

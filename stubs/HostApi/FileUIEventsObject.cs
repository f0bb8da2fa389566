// Stand-in for the CAD host's API: asks the add-ins that name files (OnPopulateFileMetadata) for the names of the files a command writes; without one the names stay as given.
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

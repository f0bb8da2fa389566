// Stand-in for the CAD host's API: the events of the host's file dialogs (the names of the files that a command writes).
namespace Inventor
{
    public interface FileUIEvents
    {
        event FileUIEventsSink_OnPopulateFileMetadataEventHandler OnPopulateFileMetadata;
        void PopulateFileMetadata(ObjectCollection FileMetadataObjects, string Formulae, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    }
}

// Stand-in for the CAD host's API: the events through which add-ins take part in the host's file dialogs.
namespace Inventor
{
    public interface FileUIEvents
    {
        event FileUIEventsSink_OnPopulateFileMetadataEventHandler OnPopulateFileMetadata;
        void PopulateFileMetadata(ObjectCollection FileMetadataObjects, string Formulae, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    }
}

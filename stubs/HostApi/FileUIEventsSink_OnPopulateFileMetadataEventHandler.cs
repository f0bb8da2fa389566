// Stand-in for the CAD host's API: the handler of the file UI event OnPopulateFileMetadata (an add-in names the files).
namespace Inventor
{
    public delegate void FileUIEventsSink_OnPopulateFileMetadataEventHandler(ObjectCollection FileMetadataObjects, string Formulae, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}

// Stand-in for the CAD host's API: the factory of free-standing helper objects.
namespace Inventor
{
    public interface TransientObjects
    {
        NameValueMap CreateNameValueMap();
        TranslationContext CreateTranslationContext();
        DataMedium CreateDataMedium();
        ObjectCollection CreateObjectCollection(object Collection = null);
        FileMetadata CreateFileMetadata(string FullFileName);
    }
}

// Stand-in for the CAD host's API: the factory of free-standing helper objects.
namespace Inventor
{
    public interface TransientObjects
    {
        NameValueMap CreateNameValueMap();
        TranslationContext CreateTranslationContext();
        DataMedium CreateDataMedium();
        FileMetadata CreateFileMetadata(object FullFileName = null);
        ObjectCollection CreateObjectCollection(object Collection = null);
        Color CreateColor(byte Red, byte Green, byte Blue, double Opacity = 1);
    }
}

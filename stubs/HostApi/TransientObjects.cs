// Stand-in for the CAD host's API: the factory of free-standing helper objects.
namespace Inventor
{
    public interface TransientObjects
    {
        NameValueMap CreateNameValueMap();
        ObjectCollection CreateObjectCollection(object Collection = null);
        TranslationContext CreateTranslationContext();
        DataMedium CreateDataMedium();
        Color CreateColor(byte Red, byte Green, byte Blue, double Opacity = 1);
    }
}

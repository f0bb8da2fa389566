// Stand-in for the CAD host's API: the transient objects that the MCP tools make: colours, object collections;
// translation contexts and data media serve a translator, which the stand-in does not have.
namespace Inventor
{
    public partial class TransientObjectsObject
    {
        public Color CreateColor(byte Red, byte Green, byte Blue, double Opacity) => new ColorObject(Red, Green, Blue);
        public DataMedium CreateDataMedium() => throw new System.NotSupportedException("CreateDataMedium: the host stand-in does not do this.");
        public ObjectCollection CreateObjectCollection(object Collection) => new ObjectCollectionObject();
        public TranslationContext CreateTranslationContext() => throw new System.NotSupportedException("CreateTranslationContext: the host stand-in does not do this.");
    }
}

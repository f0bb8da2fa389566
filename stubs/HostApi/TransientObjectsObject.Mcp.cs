// Stand-in for the CAD host's API: what the MCP tools read and change of TransientObjectsObject.
namespace Inventor
{
    public partial class TransientObjectsObject
    {
        public Color CreateColor(byte Red, byte Green, byte Blue, double Opacity) => throw new System.NotSupportedException("CreateColor: the host stand-in does not do this.");
        public DataMedium CreateDataMedium() => throw new System.NotSupportedException("CreateDataMedium: the host stand-in does not do this.");
        public ObjectCollection CreateObjectCollection(object Collection) => throw new System.NotSupportedException("CreateObjectCollection: the host stand-in does not do this.");
        public TranslationContext CreateTranslationContext() => throw new System.NotSupportedException("CreateTranslationContext: the host stand-in does not do this.");
    }
}

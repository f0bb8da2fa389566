// Stand-in for the CAD host's API: the transient objects that the MCP tools make: colours, object collections.
namespace Inventor
{
    public partial class TransientObjectsObject
    {
        public Color CreateColor(byte Red, byte Green, byte Blue, double Opacity) => new ColorObject(Red, Green, Blue);
    }
}

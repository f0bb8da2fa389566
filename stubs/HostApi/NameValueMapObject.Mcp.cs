// Stand-in for the CAD host's API: what the MCP tools read and change of NameValueMapObject.
namespace Inventor
{
    public partial class NameValueMapObject
    {
        public void set_Value(string Name, object Value) => throw new System.NotSupportedException("set_Value: the host stand-in does not do this.");
    }
}

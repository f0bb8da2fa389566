// Stand-in for the CAD host's API: what the MCP tools read and change of UserCoordinateSystemsObject.
namespace Inventor
{
    public partial class UserCoordinateSystemsObject
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new System.NotSupportedException("GetEnumerator: the host stand-in does not do this.");
    }
}

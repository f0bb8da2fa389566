// Stand-in for the CAD host's API: what the MCP tools read and change of DocumentsObject.
namespace Inventor
{
    public partial class DocumentsObject
    {
        public void CloseAll(bool UnreferencedOnly) => throw new System.NotSupportedException("CloseAll: the host stand-in does not do this.");
    }
}

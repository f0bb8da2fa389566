// Stand-in for the CAD host's API: what the MCP tools read and change of PropertyObject.
namespace Inventor
{
    public partial class PropertyObject
    {
        public void Delete() => throw new System.NotSupportedException("Delete: the host stand-in does not do this.");
        public string DisplayName { get; set; }
    }
}

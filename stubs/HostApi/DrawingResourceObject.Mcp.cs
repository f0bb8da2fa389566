// Stand-in for the CAD host's API: what the MCP tools read and change of DrawingResourceObject.
namespace Inventor
{
    public partial class DrawingResourceObject
    {
        public ObjectTypeEnum Type { get; set; }
    }
}

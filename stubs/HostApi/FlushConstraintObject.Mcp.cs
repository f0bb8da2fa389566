// Stand-in for the CAD host's API: what the MCP tools read of a flush constraint: its kind and visibility as plain values.
namespace Inventor
{
    public partial class FlushConstraintObject
    {
        public ObjectTypeEnum Type { get; set; }
        public bool Visible { get; set; }
    }
}

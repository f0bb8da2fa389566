// Stand-in for the CAD host's API: what the MCP tools read of a body: plain values; no faces.
namespace Inventor
{
    public partial class SurfaceBodyObject
    {
        public Asset Appearance { get; set; }
        public Faces Faces { get; set; } = EmptyCollection.Instance;
        public bool IsSolid { get; set; }
        public ObjectTypeEnum Type { get; set; }
        public bool Visible { get; set; }
    }
}

// Stand-in for the CAD host's API: what the MCP tools read of a user coordinate system: plain values; no parameters.
namespace Inventor
{
    public partial class UserCoordinateSystemObject
    {
        public HealthStatusEnum HealthStatus { get; set; }
        public bool IsOwnedByFeature { get; set; }
        public string Name { get; set; }
        public WorkPoint Origin { get; set; }
        public object OwnedBy { get; set; }
        public bool Visible { get; set; }
        public Parameter XAngle { get; set; }
        public Parameter XOffset { get; set; }
        public Parameter YAngle { get; set; }
        public Parameter YOffset { get; set; }
        public Parameter ZAngle { get; set; }
        public Parameter ZOffset { get; set; }
    }
}

// Stand-in for the CAD host's API: what the MCP tools read of a work point: plain values.
namespace Inventor
{
    public partial class WorkPointObject
    {
        public bool Adaptive { get; set; }
        public bool Construction { get; set; }
        public bool ConsumeInputs { get; set; }
        public bool Consumed { get; set; }
        public WorkPointDefinitionEnum DefinitionType { get; set; }
        public bool Exported { get; set; }
        public bool Grounded { get; set; }
        public bool HasReferenceComponent { get; set; }
        /// <summary>
        /// A stored value, zero by default and settable here, unlike the host, where the health
        /// status is read-only.
        /// </summary>
        public HealthStatusEnum HealthStatus { get; set; }
        public bool IsCoordinateSystemElement { get; set; }
        public bool IsOwnedByFeature { get; set; }
        public bool IsParentSketch { get; set; }
        public bool IsPatternElement { get; set; }
        public object OwnedBy { get; set; }
        public bool Shared { get; set; }
        public bool Visible { get; set; }
    }
}

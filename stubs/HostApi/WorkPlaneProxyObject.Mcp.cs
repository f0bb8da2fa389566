// Stand-in for the CAD host's API: what the MCP tools read of a work plane in an occurrence: the component's own
// plane's values.
namespace Inventor
{
    public partial class WorkPlaneProxyObject
    {
        public bool Adaptive => NativeObject.Adaptive;
        public bool Construction => NativeObject.Construction;
        public bool ConsumeInputs => NativeObject.ConsumeInputs;
        public bool Consumed => NativeObject.Consumed;
        public WorkPlaneDefinitionEnum DefinitionType => NativeObject.DefinitionType;
        public bool Exported => NativeObject.Exported;
        public bool Grounded => NativeObject.Grounded;
        public bool HasReferenceComponent => NativeObject.HasReferenceComponent;
        public HealthStatusEnum HealthStatus => NativeObject.HealthStatus;
        public bool IsCoordinateSystemElement => NativeObject.IsCoordinateSystemElement;
        public bool IsOwnedByFeature => NativeObject.IsOwnedByFeature;
        public bool IsParentSketch => NativeObject.IsParentSketch;
        public bool IsPatternElement => NativeObject.IsPatternElement;
        public object OwnedBy => NativeObject.OwnedBy;
        /// <summary>
        /// Plane is the component's own, untransformed; the host gives a proxy's geometry in the
        /// assembly's space.
        /// </summary>
        public Plane Plane => NativeObject.Plane;
        public bool Shared => NativeObject.Shared;
        public bool Visible => NativeObject.Visible;
    }
}

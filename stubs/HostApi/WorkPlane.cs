// Stand-in for the CAD host's API: a work plane object, with the members that the callers read.
namespace Inventor
{
    public interface WorkPlane
    {
        string Name { get; }
        WorkPlaneDefinitionEnum DefinitionType { get; }
        bool Visible { get; }
        bool Adaptive { get; }
        bool Grounded { get; }
        bool Construction { get; }
        bool Consumed { get; }
        bool ConsumeInputs { get; }
        bool Exported { get; }
        bool HasReferenceComponent { get; }
        HealthStatusEnum HealthStatus { get; }
        bool IsCoordinateSystemElement { get; }
        bool IsOwnedByFeature { get; }
        bool IsParentSketch { get; }
        bool IsPatternElement { get; }
        object OwnedBy { get; }
        Plane Plane { get; }
        bool Shared { get; }
    }
}

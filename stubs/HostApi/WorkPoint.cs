// Stand-in for the CAD host's API: a named work point of a part or assembly, at a point in database units.
namespace Inventor
{
    public interface WorkPoint
    {
        string Name { get; }
        Point Point { get; }
        ObjectTypeEnum Type { get; }
        WorkPointDefinitionEnum DefinitionType { get; }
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
        bool Shared { get; }
    }
}

// Stand-in for the CAD host's API: a planar sketch object, with the members that the callers read.
namespace Inventor
{
    public interface PlanarSketch
    {
        string Name { get; }
        bool Adaptive { get; }
        bool Consumed { get; }
        bool DeferUpdates { get; }
        bool DimensionsVisible { get; }
        bool Exported { get; }
        HealthStatusEnum HealthStatus { get; }
        bool IsOwnedByFeature { get; }
        PartFeature OwnedBy { get; }
        bool Visible { get; }
        bool VisibleBelowEndOfPart { get; }
        bool Shared { get; }
    }
}

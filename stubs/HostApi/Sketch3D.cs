// Stand-in for the CAD host's API: a sketch3 d object, with the members that the callers read.
namespace Inventor
{
    public interface Sketch3D
    {
        string Name { get; }
        bool Consumed { get; }
        bool DeferUpdates { get; }
        bool DimensionsVisible { get; }
        bool Exported { get; }
        HealthStatusEnum HealthStatus { get; }
        bool IsOwnedByFeature { get; }
        PartFeature OwnedBy { get; }
        bool Visible { get; }
        bool Shared { get; }
    }
}

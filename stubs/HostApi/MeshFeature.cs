// Stand-in for the CAD host's API: a mesh feature object, with the members that the callers read.
namespace Inventor
{
    public interface MeshFeature
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Suppressed { get; }
        bool Visible { get; }
        Entities Entities { get; }
    }
}

// Stand-in for the CAD host's API: a user coordinate system, its transformation in database units.
namespace Inventor
{
    public interface UserCoordinateSystem
    {
        Matrix Transformation { get; }
        string Name { get; }
        bool Visible { get; }
        HealthStatusEnum HealthStatus { get; }
        bool IsOwnedByFeature { get; }
        object OwnedBy { get; }
        WorkPoint Origin { get; }
        Parameter XAngle { get; }
        Parameter YAngle { get; }
        Parameter ZAngle { get; }
        Parameter XOffset { get; }
        Parameter YOffset { get; }
        Parameter ZOffset { get; }
    }
}

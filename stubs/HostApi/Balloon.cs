// Stand-in for the CAD host's API: a balloon object, with the members that the callers read.
namespace Inventor
{
    public interface Balloon
    {
        BalloonValueSets BalloonValueSets { get; }
        ObjectTypeEnum Type { get; }
        void GetBalloonType(out BalloonTypeEnum BalloonType, out object AssociatedView);
        BalloonDirectionEnum PlacementDirection { get; }
        Style Style { get; }
    }
}

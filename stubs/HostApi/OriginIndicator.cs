// Stand-in for the CAD host's API: a origin indicator object, with the members that the callers read.
namespace Inventor
{
    public interface OriginIndicator
    {
        ObjectTypeEnum Type { get; }
        bool Attached { get; }
        bool InUse { get; }
        bool Visible { get; }
        double RelativeX { get; }
        double RelativeY { get; }
    }
}

// Stand-in for the CAD host's API: a revision cloud definition object, with the members that the callers read.
namespace Inventor
{
    public interface RevisionCloudDefinition
    {
        bool Inverted { get; }
        double MinimumArcRadius { get; }
        double MaximumArcRadius { get; }
    }
}

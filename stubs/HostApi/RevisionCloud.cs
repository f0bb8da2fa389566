// Stand-in for the CAD host's API: a revision cloud object, with the members that the callers read.
namespace Inventor
{
    public interface RevisionCloud
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        DrawingSketch Sketch { get; }
        Point2d Position { get; }
        RevisionCloudDefinition Definition { get; }
    }
}

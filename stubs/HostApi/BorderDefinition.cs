// Stand-in for the CAD host's API: a border definition of a drawing, which can be copied into another drawing.
namespace Inventor
{
    public interface BorderDefinition
    {
        string Name { get; }
        bool IsDefault { get; }
        DrawingSketch Sketch { get; }
        BorderDefinition CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting = false);
        ObjectTypeEnum Type { get; }
    }
}

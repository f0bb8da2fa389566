// Stand-in for the CAD host's API: a sketched symbol definition of a drawing, which can be copied into another drawing.
namespace Inventor
{
    public interface SketchedSymbolDefinition
    {
        string Name { get; }
        DrawingSketch Sketch { get; }
        SketchedSymbolDefinition CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting = false);
        ObjectTypeEnum Type { get; }
    }
}
